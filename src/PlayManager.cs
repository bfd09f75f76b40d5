/*
 * Runs one round of play. At start it builds the pool of playable characters from the first five
 * prefabs plus those flagged as unlocked in DontDestroy.characArr, then poolStartGame launches a
 * random one from mayKhoiDong. Each frame the distance shown is the camera parent's height times
 * ten. When Player sets isNewCharacter, the camera climbs to currentMayKD and poolCreatNewLevel
 * launches the next character. While a launch runs, bongMove's collider is a trigger, so bodies
 * pass through it. OnEndGame, reached by broadcast message, shows the end panel, best score and
 * coins after a delay.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public class PlayManager : MonoBehaviour {
	public GameObject mayKhoiDong;
	public GameObject nuoc;
	public GameObject bongMove;
	public GameObject panelEndGame;
	public GameObject[] playerPrefArr;
	public UILabel lbDistan;
	public UILabel lbDetail;
	public UILabel lbKQ;
	public UILabel lbBest;
	public bool isNewCharacter = false;
	public GameObject currentMayKD;
	Transform parentCamera;
	/// <summary>
	/// Indexed by prefab index, the same index intNhanvat stores, so the label matches the spawned
	/// prefab.
	/// </summary>
	string[] nhanvatArr = {"WHITE ROBOT","RED ROBOT","ROBO RAMPAGE","HULK","GRAVITY GUY","SUPER MAN","CAPTAIN AMERICA","BATMAN","IRON MAN","SPIDER MAN"};
	/// <summary>
	/// Maps a slot in playerRandomList to its index in playerPrefArr and nhanvatArr; e.g. with only
	/// characArr[2] == 1, slot 5 holds prefab 7, so intNhanvat[5] = 7.
	/// </summary>
	int[] intNhanvat = new int[10];
	List<GameObject> playerRandomList;
	
	/// <summary>
	/// Overwritten every frame from the camera height, then read at the end for best score and
	/// rank.
	/// </summary>
	ObscuredFloat distan;
	int currentLevel;
	
	private GoogleMobileAds.Api.InterstitialAd interstitial;
	
	void Start () {
		parentCamera = Camera.main.transform .parent ;
		panelEndGame.SetActive(false);
		bongMove.collider2D.isTrigger = true;
		
		playerRandomList = new List<GameObject>();
		
		// The first five prefabs are always playable and map to themselves.
		for(int i =0;i<5;i++){                     //-------------------------KHỞI TẠO NHÂN VẬT BAN ĐẦU
			playerRandomList.Add(playerPrefArr[i]);
			intNhanvat[i] = i;
		}
		
		// Each flag equal to 1 at position i adds prefab 5+i and records that index at the slot it
		// lands in.
		for (int i=0;i<DontDestroy.characArr.Length;++i){
			if(DontDestroy.characArr[i] ==1){
				playerRandomList.Add(playerPrefArr[5+i]);
				intNhanvat[playerRandomList.Count -1] = 5+i;
			}
		}
		Debug.Log("So nhân vật: "+playerRandomList.Count);
		
		StartCoroutine(poolStartGame());
		GameObject.Find("Admob").GetComponent<Admob>().showBanner(true);
		// The integer overload returns 0 or 1, so about half the rounds request an ad; otherwise
		// interstitial stays null and poolEndGame shows nothing.
		if(Random.Range(0,2) ==1 ){
			RequestInterstitial();
		}

	}
	
	IEnumerator poolStartGame(){
		// Picked once before the waits so the sprite, the name and the spawned prefab all use the
		// same slot.
		int nhanvat = Random.Range(0,playerRandomList.Count);
		
		yield return new WaitForSeconds(1);
		
		mayKhoiDong.GetComponent<Animator>().SetInteger("status",1);
		nuoc.animation.Play("nuocLen");
		
		yield return new WaitForSeconds(2.8f);
		
		mayKhoiDong.GetComponent<MayKD>().SetSpriteKD(intNhanvat[nhanvat]);
		
		lbDetail.text = nhanvatArr[intNhanvat[nhanvat]];
		
		yield return new WaitForSeconds(2);
		
		lbDetail.text = string.Empty;

		// Spawned at the launcher's player position and pushed up with force 1000; later levels
		// use 1200.
		GameObject ob = Instantiate(playerRandomList[nhanvat],mayKhoiDong.GetComponent<MayKD>().getPosPlayer(), Quaternion.identity) as GameObject;
		ob.rigidbody2D.AddForce(new Vector2(0,1000));
		
		AudioGame.Instance.jumpOut();
		
		nuoc.animation.Play("nuocXuong");
		
		yield return new WaitForSeconds(1);
		
		// The ball turns solid again one second after the launch.
		bongMove.collider2D.isTrigger = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKey(KeyCode.Escape)){
			if(panelEndGame.activeSelf){
				Application.LoadLevel("Menu");
			}
		}
		// E.g. a camera parent at y 12.34 gives 123.4, shown as "123" since N0 rounds to a whole
		// number with group separators.
		distan = parentCamera.position.y *10;
		lbDistan.text = distan.ToString("N0");
		if(isNewCharacter){
			// Climbs 4 units per second until the camera is no more than 0.6 below the launcher.
			parentCamera.Translate(Vector3.up * Time.deltaTime*4);
			if(Camera.main.transform.position.y +0.6f>=currentMayKD.transform.position.y){
				// Cleared before starting the coroutine so it starts only once per launcher.
				isNewCharacter = false;
				StartCoroutine(poolCreatNewLevel());
				Debug.Log(currentMayKD.transform.position);
				Debug.Log(Camera.main.transform.position);
			}
		}
	}
	
	IEnumerator poolCreatNewLevel(){
		int nhanvat = Random.Range(0,playerRandomList.Count);
		bongMove.collider2D.isTrigger = true;
		
		yield return new WaitForSeconds(1);	
		
		// Status 3 here against 1 for the first launcher.
		currentMayKD.GetComponent<Animator>().SetInteger("status",3);	
		yield return new WaitForSeconds(2.8f);
		
		currentMayKD.GetComponent<MayKD>().SetSpriteKD(intNhanvat[nhanvat]);
		
		lbDetail.text = nhanvatArr[intNhanvat[nhanvat]];
		
		yield return new WaitForSeconds(2);
		
		lbDetail.text = string.Empty;
		
		GameObject ob = Instantiate(playerRandomList[nhanvat],currentMayKD.GetComponent<MayKD>().getPosPlayer(), Quaternion.identity) as GameObject;
		ob.rigidbody2D.AddForce(new Vector2(0,1200));
		
		AudioGame.Instance.jumpOut();
		
		yield return new WaitForSeconds(1f);
		
		bongMove.collider2D.isTrigger = false;
		
	}
	
	void OnEndGame(){
		Camera.main.animation .Play();
		StartCoroutine(poolEndGame());
	}
	
	IEnumerator poolEndGame(){
		// The camera animation gets two seconds before the ad and panel appear.
		yield return new WaitForSeconds(2f);
		if(interstitial != null && interstitial.IsLoaded()){
			interstitial.Show();
		}
		
		panelEndGame.SetActive(true);
		// Copies the last displayed, already rounded distance.
		lbKQ.text = lbDistan.text;
		// Both sides are truncated to whole numbers, so 123.9 against a best of 123.2 is not a new
		// best.
		if((int)distan >(int)DontDestroy.intBest){
			lbBest.text = "new best";	
			DontDestroy.intBest = distan;
		}else{
			lbBest.text = DontDestroy.intBest.ToString("N0");
		}
		// Coins gathered by bongMove during the round are added to the saved total.
		DontDestroy.intCoin +=bongMove.GetComponent<BongMove>().numberCoin;
		
		Debug.Log(distan);
		Debug.Log(DontDestroy.intBest);
	}
	
	public void OnMenuBtnClick(){
		DontDestroy.Instance.btnClick();
		// Dispatches on the clicked NGUI button's object name; any other name does nothing.
		switch(UIButton.current.name){
		case "btnPlayAgain":
			Application.LoadLevel(Application.loadedLevelName);
			break;
		case "btnMenu":
			Application.LoadLevel("Menu");
			break;
		case "btnRank":
			// The truncated distance is handed to the Rank scene, which saves it when nonzero.
			DontDestroy.intNowScore = (int)distan;
			Application.LoadLevel("Rank");
			break;
		}
	}
	
	/// <summary>
	/// Creates the ad, releases it on close and starts loading; poolEndGame shows it only if it
	/// finished loading.
	/// </summary>
	private void RequestInterstitial(){
		string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

		// Create an interstitial.
		interstitial = new GoogleMobileAds.Api.InterstitialAd(adUnitId);

		// Register for ad events.
		interstitial.AdClosed  += HandleInterstitialClosed;
		// Load an interstitial ad.
		interstitial.LoadAd(createAdRequest());
		
	}
	private void HandleInterstitialClosed(object sender, System.EventArgs e)
	{
		interstitial.Destroy();
	}
	
	// An interstitial that was never shown is released with the round.
	void OnDestroy(){
		if(interstitial != null){
			interstitial.Destroy();
		}
	}
	
	/// <summary>
	/// A request with no extra targeting.
	/// </summary>
	private GoogleMobileAds.Api.AdRequest createAdRequest()
	{
		return new GoogleMobileAds.Api.AdRequest.Builder().Build();
	}
}
