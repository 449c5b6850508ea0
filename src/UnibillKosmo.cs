/*
 * Wraps Unibill in-app purchases. Start registers the result handlers and initialises the biller
 * unless the static isInit is already true, which happens only when the biller reports ready
 * without a critical error. Once ready, it caches localized prices for two products in static
 * strings. Each Purchase method shows the loading canvas before starting a purchase, and every
 * result handler hides it; a completed purchase writes its unlock flags to ObscuredPrefs.
 */
using UnityEngine;
using Unibill;
using Unibill.Impl;
using CodeStage.AntiCheat.ObscuredTypes;

public class UnibillKosmo : MonoBehaviour {
	private static UnibillKosmo Instance;
	
	public static bool isInit;
	/// <summary>
	/// These stay string.Empty until onBillerReady sees the matching item available to purchase.
	/// </summary>
	public static string GoldenKosmoPrice = string.Empty;
	public static string checkpointSpacePrice = string.Empty;
	
	private PurchasableItem[] items;
	
	void Awake(){
		Instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		if(!isInit){
			if(Resources.Load ("unibillInventory.json") == null)
			{
				// If defaultInventory is null, it means we didn't find unibillInventory.json -
				// which suggests there's a problem with the installation.
				Debug.LogError("You must define your purchasable inventory within the inventory editor!");
				gameObject.SetActive(false);
				return;
			}

			Unibiller.onBillerReady += onBillerReady;
			Unibiller.onTransactionsRestored += onTransactionsRestored;
			Unibiller.onPurchaseFailed += onFailed;
			Unibiller.onPurchaseCompleteEvent += onPurchased;
			Unibiller.onPurchaseDeferred += onDeferred;
			Unibiller.Initialise();
		}
	}
	
	// Implement Unibill Handlers.
	void onBillerReady(UnibillState state){
		
		Debug.Log("onBillerReady:" +  state);
		
		// A critical error leaves isInit false, so a later Start tries initialising again.
		if (state != UnibillState.CRITICAL_ERROR)
		{
			isInit = true;
			foreach(PurchasableItem item in Unibiller.AllPurchasableItems){
				if (item.AvailableToPurchase) {
					if(item.Id == "com.ixbedor.cosmo.golden")
						GoldenKosmoPrice = item.localizedPriceString;
					if(item.Id == "com.ixbedor.cosmo.checkpoint")
						checkpointSpacePrice = item.localizedPriceString;
				}
			}
		}
		
		Debug.Log("GoldenKosmo:"+GoldenKosmoPrice);
	}
	
	/// <summary>
	/// Hides the canvas whether or not the restore succeeded, even though RestorePurchases itself
	/// never shows it.
	/// </summary>
	void onTransactionsRestored (bool success) {
		UIController.GetInstance ().HideLoadingIAPCanvas ();
		Debug.Log("Transactions restored.");
	}

	void onPurchased(PurchaseEvent e) {
		UIController.GetInstance ().HideLoadingIAPCanvas ();
		// AdsRemoved is the flag AdsController checks before showing interstitials, rewarded
		// videos and banners; all three products set it.
		if (e.PurchasedItem.Id == "com.ixbedor.cosmo.removeads") {
			ObscuredPrefs.SetBool ("AdsRemoved", true);
			Debug.Log ("Ads successfully removed!");
		}
		if (e.PurchasedItem.Id == "com.ixbedor.cosmo.golden") {
			// Unlocks player 30 through the flag named "30", selects that player instead of a
			// random one, and adds PlayerController's coint to the saved coins.
			ObscuredPrefs.SetBool ("30", true);
			ObscuredPrefs.SetBool ("AdsRemoved", true);
			SkinActionButton.GetInstance ().ChangeBuyToSelect ();
			UIController.GetInstance().HideGoldCharacter();
			ObscuredPrefs.SetBool ("Random", false);
			PlayerSpawner.GetInstance().SelectPlayer(30);
			SoundController.GetInstance().SwitchCharacterSounds();
			int currentCoins = ObscuredPrefs.GetInt ("coins");
			ObscuredPrefs.SetInt ("coins", currentCoins + PlayerController.GetInstance().coint);
			Debug.Log ("GOLDEN KOSMO successfully unlocked!");
		}
		if (e.PurchasedItem.Id == "com.ixbedor.cosmo.checkpoint") {
			ObscuredPrefs.SetBool ("CheckpointSpacePurchased", true);
			ObscuredPrefs.SetBool ("AdsRemoved", true);
			Debug.Log ("CHECKPOINT SPACE successfully unlocked!");
			CheckpointUI.GetInstance ().CheckCheckpointUnlock ();
		}
		Debug.Log(string.Format("Purchase OK: {0}", e.PurchasedItem.Id));
		Debug.Log("Receipt received: " + !string.IsNullOrEmpty(e.Receipt));
		Debug.Log(string.Format("{0} has now been purchased {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));
	}
	
	void onDeferred(PurchasableItem item)
	{
		UIController.GetInstance ().HideLoadingIAPCanvas ();
		Debug.Log("Purchase deferred blud: "+item.Id);
	}
	
	void onFailed(PurchaseFailedEvent e)
	{
		UIController.GetInstance ().HideLoadingIAPCanvas ();
		Debug.Log("Purchase failed: "+e.PurchasedItem.Id);
		Debug.Log (e.Reason);
	}
	
	public void PurchaseRemoveAds(){// Buy Remove Ads
		UIController.GetInstance ().ShowLoadingIAPCanvas ();
		Unibiller.initiatePurchase("com.ixbedor.cosmo.removeads", string.Empty);
	}

	public void PurchaseGoldenKosmo(){ // Buy Golden Kosmo
		UIController.GetInstance ().ShowLoadingIAPCanvas ();
		Unibiller.initiatePurchase("com.ixbedor.cosmo.golden", string.Empty);
	}

	public void PurchaseCheckpointSpace(){ // Buy Checkpoint Space
		UIController.GetInstance ().ShowLoadingIAPCanvas ();
		Unibiller.initiatePurchase("com.ixbedor.cosmo.checkpoint", string.Empty);
	}
	
	public void RestorePurchases(){
		Unibiller.restoreTransactions ();
	}

	public static UnibillKosmo GetInstance(){
		return Instance;
	}
}
