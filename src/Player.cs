/*
 * Drives one launched character. Each frame it raises the camera parent to keep the character no
 * more than 2.5 units above the camera, picks a sprite from vertical velocity and faces it along
 * horizontal motion. intSprite holds the state: 1 rising, 2 falling, 3 on a rocket. Landing on
 * BongMove while falling bounces it or fits a rocket through poolTenLua. Touching a mayKD object
 * hands over to PlayManager and destroys this character, and touching "Nuoc" broadcasts OnEndGame
 * to every object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Player : MonoBehaviour {
	public GameObject jet;
	public Sprite[] playerArr;
	public Transform rocket;
	public GameObject[] listTenlua;
	public GameObject vatcanNoPref;
	public GameObject endRocketPre;
	
	public int intSprite;
	public bool isEndGame =false; 
	
	Transform parentCamera;
	GameObject background;
	
	// Use this for initialization
	void Start () {
		parentCamera = Camera.main.transform.parent;
		background = GameObject.Find("Background");
	}
	
	// Update is called once per frame
	void Update () {
		float a =transform.position.y - Camera.main.transform.position.y;
		// E.g. 3.1 units above the camera moves it up 0.6; the camera is never moved down here.
		if(a>2.5){
			parentCamera.Translate(new Vector3(0,a -2.5f,0));
		}
		
		// The rising sprite is skipped during a rocket (3) and set only once per rise.
		if(rigidbody2D.velocity.y >0 && intSprite!=3 && intSprite!=1){
			intSprite = 1;
			GetComponent<SpriteRenderer>().sprite = playerArr[1];
			jet.SetActive(true);
		}
		// Any downward motion switches to state 2 and turns the jet off, whatever the previous
		// state.
		if(rigidbody2D.velocity.y <0){
			if(intSprite!=2){ //Bay ngang
				intSprite = 2;
				GetComponent<SpriteRenderer>().sprite = playerArr[2];
				jet.SetActive(false);
			}
		}
		
		// Zero horizontal velocity also gives the mirrored, 180-degree facing.
		if(rigidbody2D.velocity.x >0){
			transform.eulerAngles = Vector3.zero;
		}else{
			transform.eulerAngles = new Vector3(0,180,0);
		}
		
		
		
	}
	void FixedUpdate(){
	}
	void OnCollisionEnter2D(Collision2D coll) {
		Debug.Log("Va cham "+coll.gameObject.name);
		if(isEndGame){
			return;
		}
		// Only a falling character hits the ball; intTypeBong of 0 or more fits a rocket, a
		// negative one gives a plain bounce.
		if(intSprite ==2 && coll.collider.name.Equals("BongMove")){
			AudioGame.Instance.ballhit();
			int intType = coll.collider.GetComponent<BongMove>().intTypeBong;
			coll.collider.GetComponent<BongMove>().giamSizeBong();
			if(intType >=0){
				Debug.Log("Gắn tên lửa ==========>");
				StartCoroutine(poolTenLua(intType));
			}else{
				Debug.Log(transform.localPosition +"/");
				// Horizontal push is velocity times 200, clamped to ±400; e.g. 1.5 gives 300 and 3
				// gives 400.
				float velocX = rigidbody2D.velocity.x *200;
				if(velocX >400){
					velocX = 400;
				}else if (velocX <-400){
					velocX = -400;
				}
				// Zeroing velocity first makes every bounce start from the same 850 upward push.
				rigidbody2D.velocity = Vector2.zero;
				rigidbody2D.AddForce(new Vector2(velocX,850));	
			}
			
			
		}else if(coll.collider.tag.Equals("mayKD")){
			AudioGame.Instance.stopRocketNo1();
			AudioGame.Instance.jumpIn();
			background.GetComponent<Background>().TrigerVatcan(false);
			Debug.Log("New Level");
			GameObject.Find("PlayManager").GetComponent<PlayManager>().isNewCharacter = true;
			Destroy(this.gameObject);
		}else if(coll.collider.tag.Equals("vatcan")){
			Debug.Log(coll.collider.isTrigger);
			AudioGame.Instance.bomberHit();
			GameObject ob = Instantiate(vatcanNoPref,coll.transform.position,Quaternion.identity) as GameObject;
			// The effect lives 0.3 s, and the obstacle itself is removed.
			Destroy(ob,0.3f);
			Destroy(coll.gameObject);
		}
	}
	
	/// <summary>
	/// Fits the rocket prefab under rocket, turns gravity off and pushes up for 4.5 s, then
	/// restores gravity, removes the first child of rocket and plays a 1.5 s effect attached to the
	/// character.
	/// </summary>
	IEnumerator poolTenLua(int type){
		background.GetComponent<Background>().TrigerVatcan(true);
		GameObject tenlua = Instantiate(listTenlua[type])as GameObject;
		tenlua.transform.parent = rocket;
		tenlua.transform.localPosition = Vector3.zero;
		tenlua.transform.localEulerAngles = Vector3.zero;
		intSprite = 3;
		GetComponent<SpriteRenderer>().sprite = playerArr[3];
		jet.SetActive(true);
		AudioGame.Instance.makeRocketNo1();
		rigidbody2D.gravityScale = 0;
		float velocx = rigidbody2D.velocity.x *200;
		if(velocx >400){
			velocx = 400;
		}else if (velocx <-400){
			velocx = -400;
		}
		rigidbody2D.velocity = Vector2.zero;
		// Type 0 pushes 500, type 1 550, and any higher type 600; listTenlua must hold an entry
		// for every type a ball can report.
		if(type ==0){ //NHỎ
			rigidbody2D.AddForce(new Vector2(velocx,500));
		}else if(type ==1){//TB
			rigidbody2D.AddForce(new Vector2(velocx,550));
		}else{// To
			rigidbody2D.AddForce(new Vector2(velocx,600));
		}
		yield return new WaitForSeconds(4.5f);
		rigidbody2D.gravityScale = 1;
		Destroy(rocket.GetChild(0).gameObject) ;
		AudioGame.Instance.endRocket();
		GameObject ob = Instantiate(endRocketPre,transform.position,Quaternion.identity) as GameObject ;
		ob.transform.parent = transform;
		Destroy(ob,1.5f);
		
		background.GetComponent<Background>().TrigerVatcan(false);
	}
	void OnTriggerEnter2D(Collider2D other) {
		Debug.Log("triger "+other.name);
		if(other.name.Equals("Nuoc")){
			AudioGame.Instance.roiNuoc();
			Debug.Log("Die");
			// Set before the broadcast so any later collision is ignored.
			isEndGame = true;
			Object[] arrayOb = GameObject.FindObjectsOfType(typeof(GameObject));
			foreach(GameObject obj in arrayOb){
				// DontRequireReceiver lets objects without OnEndGame ignore it; PlayManager
				// receives it here.
				obj.SendMessage("OnEndGame",SendMessageOptions. DontRequireReceiver);
			}
		}
	}
	

}
