/*
 * Connects in-app purchases to the game account. Start checks for the inventory resource,
 * subscribes handlers to Unibiller's events, initialises it and caches the item list. Buy methods
 * start a purchase by an item's position in that list, and onPurchased maps the finished item's id
 * to a cash grant, fuel, coffee or a restart through Account.
 */
using UnityEngine;
using Unibill;
using Unibill.Impl;


public class UnibillManager : MonoBehaviour {

	public Account account;

	private PurchasableItem[] items;

	void Start () {
		// Without the inventory resource the object disables itself before subscribing, and items
		// stays null.
		if (Resources.Load("unibillInventory.json") == null)
		{
			Debug.LogError("You must define your purchasable inventory within the inventory editor!");
			gameObject.SetActive(false);
			return;
		}
		
		// Subscriptions come before Initialise so events raised by it reach these handlers.
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseCancelled += onCancelled;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		
		Unibiller.Initialise();
		
		// Not necessary to use the Unibiller.CreateInstance()
		// and Unibiller.AllPurchasableItems methods; 
		// you can always access items through the Unibiller API,
		// but using these avoids any typos, because you can
		// just set the string in the editor, and access it with 
		// the field initialised with its id from anywhere in
		// your code.
		items = Unibiller.AllPurchasableItems;

		// Account may be assigned in the editor; otherwise it is looked up here, and again in
		// onPurchased if still missing.
		if(account == null){
			account = (Account)FindObjectOfType(typeof(Account));
		}
	}

	void onBillerReady(UnibillState state)
	{
	}

	void onTransactionsRestored (bool success)
	{
		Debug.Log ("Transactions restored.");
	}

	void onPurchased (PurchaseEvent e)
	{
		Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
		Debug.Log (string.Format("{0} has now been purchased {1} times.", 
		                         e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));
		if(account == null){
			account = (Account)FindObjectOfType(typeof(Account));
		}
		// Each pack id grants a fixed cash amount through BuyMoney. "fuel" and "aaafuel" share one
		// grant, and "aaatow" restarts through the account's GameManager. An id matching none of
		// these is only logged.
		if(e.PurchasedItem.Id == "pack_1"){
			account.BuyMoney(750);
		}
		if(e.PurchasedItem.Id == "pack_2"){
			account.BuyMoney(1575);
		}
		if(e.PurchasedItem.Id == "pack_3"){
			account.BuyMoney(4125);
		}
		if(e.PurchasedItem.Id == "pack_4"){
			account.BuyMoney(8625);
		}
		if(e.PurchasedItem.Id == "pack_5"){
			account.BuyMoney(13500);
		}
		if(e.PurchasedItem.Id == "pack_6"){
			account.BuyMoney(18750);
		}
		if(e.PurchasedItem.Id == "fuel" || e.PurchasedItem.Id == "aaafuel"){
			account.BuyFuel();
		}
		if(e.PurchasedItem.Id == "coffee"){
			account.BuyCoffee();
		}
		if(e.PurchasedItem.Id == "aaatow"){
			account.gameManager.Restart();
		}
	}

	void onCancelled (PurchasableItem item)
	{
		Debug.Log("Purchase cancelled: " + item.Id);	
	}

	void onFailed (PurchasableItem item)
	{
		Debug.Log("Purchase failed: " + item.Id);	
	}

	// And to initiate the purchase, 
	public void BuyPack1 ()
	{
		// Indexes are fixed positions in AllPurchasableItems: packs at 0–5, then fuel, coffee, AAA
		// fuel and tow at 6–9, so the inventory must list items in that order.
		Unibiller.initiatePurchase(items[0], "");
	}
	public void BuyPack2 ()
	{
		Unibiller.initiatePurchase(items[1], "");
	}
	public void BuyPack3 ()
	{
		Unibiller.initiatePurchase(items[2], "");
	}
	public void BuyPack4 ()
	{
		Unibiller.initiatePurchase(items[3], "");
	}
	public void BuyPack5 ()
	{
		Unibiller.initiatePurchase(items[4], "");
	}
	public void BuyPack6 ()
	{
		Unibiller.initiatePurchase(items[5], "");
	}
	public void BuyFuel(){
		Unibiller.initiatePurchase(items[6], "");
	}

	public void BuyCoffee(){
		Unibiller.initiatePurchase(items[7], "");
	}

	public void BuyAAAFuel(){
		Unibiller.initiatePurchase(items[8], "");
	}

	public void BuyAAATow(){
		Unibiller.initiatePurchase(items[9], "");
	}
}
