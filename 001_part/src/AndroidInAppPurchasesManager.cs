/*
 * Sells crate packs and ad removal through WTAppPurchasesBinding. Start starts the service, and
 * every purchase request passes OnItemPurchased as its callback. That callback decodes the JSON
 * result, grants crates or ad removal, and shows a completion popup whose closing raises
 * PurchaseCompleted.
 */
using System;
using System.Collections;
using UnityEngine;

public class AndroidInAppPurchasesManager : PurchasesManager
{
	private const String item10crate = "10crate";
	private const String item25crate = "25crate";
	private const String item50crate = "50crate";
	private const String itemRemoveAds = "removeAds";
	
	[SerializeField]
	private PopUpManager _popupManagerPrefab;
	
	public void Awake()
	{
		// A paid version starts with ads already removed.
		AdRemoved = false;
		if(PaidVersionManager.IsPaidVersion)
		{
			AdRemoved = true;
		}
	}
	
	#region MonoBehaviour methods
	
	private void Start()
	{
		WTAppPurchasesBinding.StartService();
	}
	
	#endregion
	
	#region PurchasesManager
	
	public override void RemoveAd()
	{
		if(!AdRemoved)
		{
			// No request is started once ads are removed.
			WTAppPurchasesBinding.StartPurchase(itemRemoveAds, OnItemPurchased);
		}
	}
	
	public override void PurchaseCrates(int pAmount)
	{
        // Amounts other than 10, 25 or 50 start no purchase.
        if (pAmount == 10 || pAmount == 25 || pAmount == 50)
        {
			if(pAmount == 10)
			{
				WTAppPurchasesBinding.StartPurchase(item10crate, OnItemPurchased);
				
			}
			else if(pAmount == 25)
			{
				WTAppPurchasesBinding.StartPurchase(item25crate, OnItemPurchased);
			}
			else if(pAmount == 50)
			{
				WTAppPurchasesBinding.StartPurchase(item50crate, OnItemPurchased);
			}
        }	
	}
	
	/// <summary>
	/// Returns true when the JSON decodes and ItemName is read; for example {"ItemName":"25crate"}
	/// grants 25 crates. An unknown name still returns true with nothing granted. A decode or cast
	/// exception returns false and shows no popup.
	/// </summary>
	private bool OnItemPurchased(String json)
	{
		bool success = false;
		try
		{
			Hashtable data = (Hashtable)BELVONIAMiniJSON.jsonDecode(json);
			string itemName = data["ItemName"] as string;
			
			Debug.Log("ItemPurchase: " + itemName);

			switch (itemName)
			{
			    case item10crate:
	                CrateInventoryManager.Instance.CratesWerePurchased(10);
					break;
			    case item25crate:
	                CrateInventoryManager.Instance.CratesWerePurchased(25);
					break;
				case item50crate:
	                CrateInventoryManager.Instance.CratesWerePurchased(50);
					break;
	 			case itemRemoveAds:
				    PlayerPrefs.SetString(Definitions.REMOVE_ADS, "true");
	                AdRemoved = true;
					break;
			}
			
			success = true;
		}
		catch (Exception ex)
		{
			Debug.LogError("Error: " + ex.Message);
			
			success = false;
		}
		
		if (success)
		{
			OnPurchaseComplete();
		}
		
		return success;
		
	}
	
	private void OnPurchaseComplete()
	{
		// Show the popUp
		PopUpManager popup = Instantiate(_popupManagerPrefab) as PopUpManager;
        popup.ShowPopup(BELVONIALocalizer.LocalizeText("PurchaseCompletedText"),
                        true, OnPurchaseSuccessfulPopupClosed);
	}
	
	/// <summary>
	/// Shows the failure message; closing it raises PurchaseCompleted just as a success does.
	/// </summary>
	private void OnPurchaseFailed()
	{
		// Show the popUp
		PopUpManager popup = Instantiate(_popupManagerPrefab) as PopUpManager;
        popup.ShowPopup(BELVONIALocalizer.LocalizeText("PurchaseFailedText"),
                        true, OnPurchaseSuccessfulPopupClosed);
	}
	
	private void OnPurchaseSuccessfulPopupClosed(PopUpManager pSender)
    {        
        if (PurchaseCompleted != null)
        {
            //popup invokes the popup closed event, maybe the shop needs to refresh something
            PurchaseCompleted(this);
        }
    }	
	
	public override void RestorePurchases()
	{
		
	}
	
	#endregion
}
