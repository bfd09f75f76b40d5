/*
 * Runs the shop screen, using the static coin balance and the rocket and character ownership
 * arrays on DontDestroy as shared state. Start hides the free-coin object when its flag is
 * nonzero, refreshes the buttons and hides the banner. If Unibiller is not yet initialised, Start
 * attaches its event handlers and initialises it, then caches its purchasable items. updateCoin
 * shows the balance and enables each buy button only when the balance reaches that item's price
 * and the item is unowned (0); owned items (1) get the label "ok". Coin purchases deduct a price,
 * mark the item owned and call updateCoin again; a completed real-money purchase adds coins the
 * same way.
 */
using System;
using System.Collections.Generic;
using Unibill;
using Unibill.Impl;
using UnityEngine;

public class ShopManager : MonoBehaviour
{
    public UILabel lbCoin;
    public UIButton[] btnRocket;
    public UIButton[] btnCharac;
    public GameObject freeCoin;
	private PurchasableItem[] items;
	static Dictionary<string,int> cg;
	
	// Use this for initialization
	void Start ()
	{

		        if (DontDestroy.isGetFreeCoint != 0)
                {
                    freeCoin.SetActive(false);
                }
		        updateCoin();
		GameObject.Find("Admob").GetComponent<Admob>().showBanner(false);
		// Handlers are attached only while Unibiller reports it is not initialised, so a later
		// Start after initialisation does not add them a second time.
		if (!Unibiller.Initialised)
		{
				// Subscribe to Unibiller's events
				// N.B. This must be done *before* Unibiller.Initialise is called
				Unibiller.onBillerReady += onBillerReady;
				Unibiller.onPurchaseCancelled += onCancelled;
				Unibiller.onPurchaseFailed += onFailed;
				Unibiller.onPurchaseCompleteEvent += onPurchased;
				Unibiller.onPurchaseDeferred += onDeferred;
				Unibiller.Initialise();
		}
		// OnBtnPucharse uses items[0] from this cached array.
		items = Unibiller.AllPurchasableItems;
	}
	
	/// <summary>
	/// Updates the coin.
	/// </summary>
	void updateCoin(){
		// "N0" adds group separators and drops decimals; for example, 12500 shows as "12,500" in a
		// culture that uses commas.
		lbCoin.text = DontDestroy.intCoin.ToString("N0");
		// Example: with 2500 coins, rocket 0 (1000) is enabled and rocket 1 (3000) is disabled. An
		// array value other than 0 or 1 leaves the button disabled without changing its label.
		if (DontDestroy.intCoin >= 1000 && DontDestroy.rocketArr [0] == 0) {
			btnRocket [0].isEnabled = true;
		} else {
				btnRocket [0].isEnabled = false;
				if (DontDestroy.rocketArr [0] == 1) {
						btnRocket [0].GetComponentInChildren<UILabel> ().text = "ok";
			}
		}
		if (DontDestroy.intCoin >= 3000 && DontDestroy.rocketArr [1] == 0) {
			btnRocket [1].isEnabled = true;
		} else {
				btnRocket [1].isEnabled = false;
				if (DontDestroy.rocketArr [1] == 1) {
						btnRocket [1].GetComponentInChildren<UILabel> ().text = "ok";
			}
		}

		// Character prices 600, 900, 1200, 1500 and 3000 must match the amounts deducted in
		// OnBuyCharacter.
		if (DontDestroy.intCoin >= 600 && DontDestroy.characArr [0] == 0) {
			btnCharac [0].isEnabled = true;
		} else {
				btnCharac [0].isEnabled = false;
				if (DontDestroy.characArr [0] == 1) {
						btnCharac [0].GetComponentInChildren<UILabel> ().text = "ok";
			}
		}
		if (DontDestroy.intCoin >= 900 && DontDestroy.characArr [1] == 0) {
			btnCharac [1].isEnabled = true;
		} else {
				btnCharac [1].isEnabled = false;
				if (DontDestroy.characArr [1] == 1) {
						btnCharac [1].GetComponentInChildren<UILabel> ().text = "ok";
			}
		}

		if (DontDestroy.intCoin >= 1200 && DontDestroy.characArr [2] == 0) {
			btnCharac [2].isEnabled = true;
		} else {
				btnCharac [2].isEnabled = false;
				if (DontDestroy.characArr [2] == 1) {
						btnCharac [2].GetComponentInChildren<UILabel> ().text = "ok";
			}
		}
		if (DontDestroy.intCoin >= 1500 && DontDestroy.characArr [3] == 0) {
			btnCharac [3].isEnabled = true;
		} else {
				btnCharac [3].isEnabled = false;
				if (DontDestroy.characArr [3] == 1) {
						btnCharac [3].GetComponentInChildren<UILabel> ().text = "ok";
			}
		}
		if (DontDestroy.intCoin >= 3000 && DontDestroy.characArr [4] == 0) {
			btnCharac [4].isEnabled = true;
		} else {
				btnCharac [4].isEnabled = false;
				if (DontDestroy.characArr [4] == 1) {
						btnCharac [4].GetComponentInChildren<UILabel> ().text = "ok";
			}
		}
				}
	public void OnBtnMenuClick(){
        DontDestroy.Instance.btnClick();
		Application.LoadLevel("Menu");
	}
	public void OnBuyRocket(){
        DontDestroy.Instance.buyClick();
        // UIButton.current is the button that raised this event. Any name other than "btnBuy1"
        // takes the 3000-coin branch.
        if(UIButton.current.name.Equals("btnBuy1"))
        {
            // This price must equal the threshold in updateCoin that enabled the button.
            DontDestroy.intCoin -= 1000;
            DontDestroy.rocketArr[0] = 1;
            updateCoin();
		}else{
            DontDestroy.intCoin -= 3000;
            DontDestroy.rocketArr[1] = 1;
            updateCoin();			
		}
	}
	public void OnBuyCharacter(){
        DontDestroy.Instance.buyClick();
		// An unmatched button name changes nothing here, but the buttons are still refreshed.
		switch(UIButton.current.name){
		case "btnBuy1":
			DontDestroy.intCoin -= 600;
			DontDestroy.characArr[0] = 1;
			break;
		case "btnBuy2":
			DontDestroy.intCoin -= 900;
			DontDestroy.characArr[1] = 1;

			break;		
		case "btnBuy3":
			DontDestroy.intCoin -= 1200;
			DontDestroy.characArr[2] = 1;

			break;
		case "btnBuy4":
			DontDestroy.intCoin -= 1500;
			DontDestroy.characArr[3] = 1;

			break;
		case "btnBuy5":
			DontDestroy.intCoin -= 3000;
			DontDestroy.characArr[4] = 1;
			break;
		}
		updateCoin();
		}
	public void OnBuyMachine(){
		}
	void Update()
	{
		if (Input.GetKey(KeyCode.Escape))
		{
			Application.LoadLevel("Menu");
		}
	}
	private void onBillerReady(UnibillState state){
		Debug.Log("onBillerReady:" +  state );
	}

	private void onPurchased(PurchaseEvent e)
	{
		Debug.Log ("Purchase OK: " + e.PurchasedItem.Id);
        // Adds 3000 coins for every completed purchase, whatever e.PurchasedItem is.
        DontDestroy.intCoin += 3000;
        updateCoin();

	}

	private void onCancelled(PurchasableItem item)
	{		
		Debug.Log ("Purchase cancelled " + item.Id);

	}
		
	private void onDeferred(PurchasableItem item)
	{
		Debug.Log ("Purchase deferred blud: " + item.Id);
		
	}
		private void onFailed(PurchasableItem item)
		{
			Debug.Log ("Purchase failed: " + item.Id);
			
			Debug.Log("Nạp In-app purchase không thành công!");
		}
	public void OnBtnPucharse(){
		// If items is empty, this throws an IndexOutOfRangeException.
		Unibiller.initiatePurchase(items[0], string.Empty);


	}
}
