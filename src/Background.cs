/*
 * Keeps a vertical chain of background tiles under this object and fills each new tile with random
 * content as the camera climbs. Start must run before Update: it collects the existing child
 * tiles, caches the camera's parent and builds the item pool from DontDestroy.rocketArr. Each
 * frame Update drops the lowest tile once it is 5 units below the camera and adds a tile 8 units
 * above the top one when the top nears view. A new tile gets clouds and then either a level marker
 * or random balls, coins, items, obstacles and TNT, all parented to the tile so they are destroyed
 * with it. TrigerVatcan switches the colliders of every obstacle spawned.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class Background : MonoBehaviour {
	public GameObject bgPart;
	public GameObject playManager;
	public GameObject mayKDPref;
	public GameObject[] ttList;
	public GameObject[] bongList;
	public GameObject[] coinList;
	public GameObject[] itemList;
	public GameObject vatCan;
	public GameObject tnt;
	public int[] levelArr;
	
	/// <summary>
	/// Pool for the 1-in-10 extra item: itemList[0] plus one entry for each owned rocket.
	/// </summary>
	private List<GameObject> itemListRandom;
	/// <summary>
	/// Every obstacle spawned, kept so TrigerVatcan can switch their colliders; destroyed entries
	/// are pruned there.
	/// </summary>
	private List<GameObject> listVatcan;
	/// <summary>
	/// Tiles from bottom to top: index 0 is the lowest and the last entry is the highest.
	/// </summary>
	private List<Transform> bgList;
	private Transform parentCamera;
	/// <summary>
	/// Count of level markers spawned so far; below 10 it indexes levelArr, and it gates items and
	/// hazards.
	/// </summary>
	private int currentLevel = 0;
	/// <summary>
	/// Trigger state given to each newly spawned obstacle, kept in step by TrigerVatcan.
	/// </summary>
	private bool isTrigerVatcan = false;
	
	void Start () {
		bgList = new List<Transform>();
		// Children are added in hierarchy order, which must run from the lowest tile to the
		// highest for the first and last checks in Update.
		foreach (Transform child in transform){
			bgList.Add (child);
		}
		
		parentCamera = Camera.main.transform.parent;
	
		itemListRandom = new List<GameObject> ();
		listVatcan = new List<GameObject>();
		itemListRandom.Add(itemList [0]);
		// rocketArr[i] == 1 unlocks itemList[i+1], so with two rockets itemList needs at least
		// three entries.
		for (int i=0; i<DontDestroy.rocketArr.Length; i++) {
			if(DontDestroy.rocketArr[i] == 1){
				itemListRandom.Add(itemList [i+1]);
			}
		}
	}
	
	void Update () {
		Transform firstChild = bgList.FirstOrDefault ();
		// At most one tile is removed per frame.
		if (firstChild.renderer.bounds.max.y < Camera.main.transform.position.y - 5) {
			Destroy(firstChild.gameObject);
			bgList.RemoveAt(0);
		}
		
		Transform lastChild = bgList.LastOrDefault ();
		// At most one tile is added per frame, when the top tile's upper edge is below camera y +
		// 4.2.
		if (lastChild.renderer.bounds.max.y < Camera.main.transform.position.y + 4.2f) {
			GameObject bgNew = Instantiate(bgPart) as GameObject;
			bgNew.transform.parent = transform;
			bgNew.transform.position = new Vector3(0, lastChild.position.y + 8, 0);

			// Set after parenting, because reparenting adjusts local scale to keep the world
			// scale.
			bgNew.transform.localScale = new Vector3(1,1,1);
			bgList.Add(bgNew.transform);
			
			// Tao dam may
			int randomNumber = UnityEngine.Random.Range(1, 6);
			// Integer Random.Range excludes its max: 1 to 5 clouds, each from ttList[0..4], placed
			// at a whole-number height 4 to 11 above the camera parent.
			for (int i = 0; i < randomNumber; i++) {
				GameObject mayObj = Instantiate(ttList [UnityEngine.Random.Range(0, 5)]) as GameObject;
				mayObj.transform.parent = bgNew.transform;
				mayObj.transform.position = parentCamera.position + new Vector3(UnityEngine.Random.Range(-2.5f, 2.5f), UnityEngine.Random.Range(4,12), 0);
			}
			
			// Example: below level 10, a camera parent at y 120 gives 1200, which is compared with
			// levelArr[currentLevel]; from level 10 the threshold is currentLevel*5000-9000, so
			// level 10 needs y above 4100. A tile that gets a marker gets no pickups or hazards.
			if((currentLevel < 10 && (parentCamera.position.y * 10 > levelArr[currentLevel])) ||
			 (currentLevel >= 10 && (parentCamera.position.y * 10 > ((currentLevel * 5000) - 9000)))){
				currentLevel++;
				Debug.Log("Tao may KD");
				GameObject mayKDObj = Instantiate(mayKDPref) as GameObject;
				mayKDObj.transform.parent = bgNew.transform;
				// The clone's world position still equals the prefab's here, so the prefab
				// position serves as an offset from the tile.
				mayKDObj.transform.position = bgNew.transform.position + mayKDObj.transform.position;
				mayKDObj.GetComponent<Animator>().SetInteger("status", 2);	
				playManager.GetComponent<PlayManager>().currentMayKD = mayKDObj;
			}
			else{
			
				// Tao item
				if(UnityEngine.Random.Range(0, 2) == 1){
					int randomNumberItem = UnityEngine.Random.Range(1,3);
					for (int i = 0; i < randomNumberItem; i++) {
						// One or two balls: the first is always bongList[0], the second
						// bongList[1].
						GameObject itemObj = Instantiate(bongList [i]) as GameObject;
						itemObj.transform.parent = bgNew.transform;
						itemObj.transform.position = parentCamera.position + new Vector3(UnityEngine.Random.Range(-2.1f, 2.1f), UnityEngine.Random.Range(4,12), 0);
					}
				}
		
				// Tao coin
				if(UnityEngine.Random.Range(0, 2) == 1){
					int randomNumberCoin = UnityEngine.Random.Range(1,6);
					for (int i = 0; i < randomNumberCoin; i++) {
						GameObject coinObj = Instantiate(coinList [0]) as GameObject;
						coinObj.transform.parent = bgNew.transform;
						coinObj.transform.position = parentCamera.position + new Vector3(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(4,12), 0);
					}
				}
		
				// One-in-three chance of a single coin from coinList[1..4].
				if(UnityEngine.Random.Range(0, 3) == 1){
					GameObject coinObj = Instantiate(coinList [UnityEngine.Random.Range(1,5)]) as GameObject;
					coinObj.transform.parent = bgNew.transform;
					coinObj.transform.position = parentCamera.position + new Vector3(UnityEngine.Random.Range(-1.7f, 1.7f), UnityEngine.Random.Range(4,12), 0);
				}
		
				// Only after the first marker: a 1-in-10 chance of an item from the pool built in
				// Start.
				if (currentLevel > 0 && UnityEngine.Random.Range(0,10) == 0){
					GameObject coinObj = Instantiate(itemListRandom [UnityEngine.Random.Range(0,itemListRandom.Count)]) as GameObject;
					coinObj.transform.parent = bgNew.transform;
					coinObj.transform.position = parentCamera.position + new Vector3(UnityEngine.Random.Range(-2.1f, 2.1f), UnityEngine.Random.Range(4,12), 0);
				}
		
				if(currentLevel > 1){
					// The rolls short-circuit. Levels 2 to 3 give 1/4; levels 4 to 5 give 1/3;
					// from level 6 a failed 1/3 roll gets a further 1/2 roll, 2/3 in total.
					if((currentLevel < 4 && UnityEngine.Random.Range(0,4) == 0) || 
					   (currentLevel >= 4 && UnityEngine.Random.Range(0,3) == 0) || 
					   (currentLevel >= 6 && UnityEngine.Random.Range(0,2) == 0)){
						GameObject vachchanObj = Instantiate(vatCan) as GameObject;
						vachchanObj.transform.parent = bgNew.transform;
						vachchanObj.transform.position = parentCamera.position + new Vector3(UnityEngine.Random.Range(-1.6f, 1.6f), UnityEngine.Random.Range(4,12), 0);
						
						// Random scale between half and full size.
						float finalRatioDevice = UnityEngine.Random.Range(0.5f, 1f);
						vachchanObj.transform.localScale = new Vector3(finalRatioDevice, finalRatioDevice, 1);
						
						vachchanObj.collider2D.isTrigger = isTrigerVatcan;
						
						listVatcan.Add(vachchanObj);
						
					}
				}
		
				if(currentLevel > 1){
					// Same odds as obstacles, except the 2/3 chance starts at level 7.
					if((currentLevel < 4 && UnityEngine.Random.Range(0,4) == 0) || 
					   (currentLevel >= 4 && UnityEngine.Random.Range(0,3) == 0) || 
					   (currentLevel >= 7 && UnityEngine.Random.Range(0,2) == 0)){
						GameObject tntObj = Instantiate(tnt) as GameObject;
						tntObj.transform.parent = bgNew.transform;
						tntObj.transform.position = parentCamera.position + new Vector3(UnityEngine.Random.Range(-1.7f, 1.7f), UnityEngine.Random.Range(4,12), 0);
						tntObj.transform.eulerAngles = new Vector3(0 ,0 ,UnityEngine.Random.Range(0, 360));
					}
				}
			}

		}		
	}
	
	/// <summary>
	/// The flag is set first so later spawns match. Destroyed objects compare equal to null in
	/// Unity, so obstacles removed with their tile drop out here. Stepping i back after RemoveAt
	/// keeps the next entry from being skipped.
	/// </summary>
	public void TrigerVatcan(bool isTriger){
		isTrigerVatcan = isTriger;
		for(int i=0; i<listVatcan.Count; i++){
			if(listVatcan[i] == null){
				listVatcan.RemoveAt(i);
				i--;
			}
			else{
				listVatcan[i].collider2D.isTrigger = isTriger;
			}
		}
	}
}
