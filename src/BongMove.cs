/*
 * Player ball that follows a moving touch, with x clamped to ±2.2, until OnEndGame stops movement.
 * Trigger contacts are handled by tag: coins add to numberCoin and the label, balls grow the ball,
 * items grow it and attach a rocket type, and TNT shrinks it twice. curBongLevel indexes levelSize
 * for scale, and level 0 makes the collider a trigger and shows bongSprite[0].
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class BongMove : MonoBehaviour {
	public Sprite[] bongSprite;
	public UILabel lbCoin;
	/// <summary>
	/// Index into levelSize; 0 is the deflated state.
	/// </summary>
	public int curBongLevel = 3;
	public Vector3[] levelSize;
	public GameObject eatCoinPref, bongnoPre, tntNoPre;
	/// <summary>
	/// -1 means no rocket; 0 to 2 match the typeBong sprites.
	/// </summary>
	public int intTypeBong = -1;
	public ObscuredInt numberCoin = 0;
	public SpriteRenderer rocket;
	public Sprite[] typeBong;
	bool isEndgame = false;
	

	void Start () {
		
	}
	
	void Update () {
		
		if(isEndgame){
			return ;		
		}
		// Moves only while touch 0 is moving; the pointer position is converted to world space
		// with z forced to 0.
		if (Input.touchCount > 0)
			if (Input.GetTouch (0).phase == TouchPhase.Moved){
				Vector3 touch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				transform.position = new Vector3(touch.x, touch.y, 0);
			}
		
		// The clamp runs every frame, so x stays within -2.2 to 2.2 however the ball was moved.
		Vector3 finalpos = transform.position;
		if(finalpos.x < -2.2){
			finalpos.x = -2.2f;
		}
		else if(finalpos.x > 2.2){
			finalpos.x = 2.2f;
		}
		transform.position = finalpos;
	}
	
	void OnEndGame(){
		isEndgame = true;
	}
	
	void OnTriggerEnter2D(Collider2D other){ 
		switch (other.tag) {	
			case "coin":
				AudioGame.Instance.coin();
				GameObject eatCoinObj = Instantiate (eatCoinPref, other.transform.position, Quaternion.identity) as GameObject;
				Destroy (eatCoinObj, 1);
				Destroy (other.gameObject);
				numberCoin++;
				// N0 formats without decimals and with group separators.
				lbCoin.text = numberCoin.ToString("N0");
			break;
			
			case "ball":
				AudioGame.Instance.anBong();
				GameObject eatobj = Instantiate (bongnoPre, other.gameObject.transform.position, Quaternion.identity) as GameObject;
				Destroy (eatobj, 0.5f);
				Destroy (other.gameObject);
				tangSizeBong(); 
			break;
			
			case "item":
				AudioGame.Instance.anBong();
				GameObject eatitemObj = Instantiate (bongnoPre, other.gameObject.transform.position, Quaternion.identity) as GameObject;
				Destroy (eatitemObj, 0.5f);
			
				Destroy (other.gameObject);
				// Destroy is deferred, so the name is still readable. The first nine characters
				// pick the rocket, e.g. "ballitem2(Clone)" gives "ballitem2"; a name shorter than
				// nine characters throws.
				changeTypeBong(other.name.Substring(0,9));
				break;
			
			case "tnt":
				Debug.Log ("gặp vật cản tnt-----");
				GameObject eatTNTObj = Instantiate (tntNoPre, other.gameObject.transform.position, Quaternion.identity) as GameObject;
				Destroy (eatTNTObj, 0.3f);
				Destroy (other.gameObject);
				// TNT costs two steps; a held rocket is removed on the first call.
				giamSizeBong (); 
				giamSizeBong();
			break;
		
		} 
	}

	/// <summary>
	/// Example: at level 3 holding a rocket, the first call removes the rocket and goes to level 2,
	/// and the second goes to level 1. From level 1, the result is level 0, and further calls stay
	/// at 0.
	/// </summary>
	public void giamSizeBong(){
		if(intTypeBong >= 0){
			rocket.gameObject.SetActive(false);
			intTypeBong = -1;
			if(curBongLevel > 1){
				GetComponent<SpriteRenderer>().sprite = bongSprite[1];
			}
		}
		if (curBongLevel > 0) { 
			curBongLevel--; 
		}
		
		if (curBongLevel == 0) {
			Debug.Log("bóng xịt");
			collider2D.isTrigger = true;

			GetComponent<SpriteRenderer>().sprite = bongSprite[0];
		}
		Debug.Log("Bong level: " +curBongLevel);
		// levelSize needs an entry at index 0 for the deflated size.
		transform.localScale = levelSize [curBongLevel];
	}

	/// <summary>
	/// Leaving level 0 restores a solid collider and the normal sprite. The level then rises by
	/// one, capped at the last levelSize index.
	/// </summary>
	void tangSizeBong(){
		if (curBongLevel == 0) {
			Debug.Log("bóng Lên");
			collider2D.isTrigger = false;
			GetComponent<SpriteRenderer>().sprite = bongSprite[1];
		
		}

		curBongLevel++; 		
		
		if (curBongLevel > levelSize.Length - 1) {
			curBongLevel = levelSize.Length - 1;
		}
		transform.localScale = levelSize [curBongLevel];
	}

	/// <summary>
	/// An item always grows the ball, and sprite 2 is set only if no rocket was held. A name
	/// matching no case shows the rocket with its previous type and sprite.
	/// </summary>
	void changeTypeBong(string type){
		Debug.Log("type bóng = " +type);
		tangSizeBong ();	
		if(intTypeBong < 0){
			GetComponent<SpriteRenderer>().sprite = bongSprite[2];
		}
		rocket.gameObject.SetActive(true);
		switch(type){
		case "ballitem1":
			intTypeBong = 0;
			rocket.sprite = typeBong[0];
			break;
		case "ballitem2":
			intTypeBong = 1;
			rocket.sprite = typeBong[1];
			break;
		case "ballitem3":
			intTypeBong = 2;
			rocket.sprite = typeBong[2];
			break;
		}
	}
}
