/*
 * Sells crate packs and ad removal through the Amazon in-app purchase plugin. Awake creates one
 * persistent callback handler object, subscribes to its static events and requests item data for
 * the four SKUs; the item data callbacks set initialized and record the items StartPurchase checks
 * against. Each purchase shows a waiting popup, attaches the result handlers for that request and
 * detaches them in EndPurchase. A success grants crates or ad removal and turns the popup into a
 * completion message whose closing raises PurchaseCompleted, while purchase updates restore ad
 * removal from an existing receipt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AmazonInAppPurchasesManager : PurchasesManager
{
	/// <summary>
	/// These SKU strings are both what Awake requests from the store and what OnItemPurchased
	/// switches on, so they must match the store's product ids.
	/// </summary>
	private const String item10crate = "10crate";
	private const String item25crate = "25crate";
	private const String item50crate = "50crate";
	private const String itemRemoveAds = "removeAds";
	
	[SerializeField]
	private PopUpManager _popupManagerPrefab;
	
	string[] productSKUs = {item10crate, item25crate, item50crate, itemRemoveAds};
	/// <summary>
	/// Set by either item data callback, failure included; until then RemoveAd and PurchaseCrates
	/// only show the failure popup.
	/// </summary>
	private bool initialized;
	/// <summary>
	/// The single popup carried through a purchase: StartPurchase replaces it, and the result
	/// handlers and CannotPurchase rewrite its text.
	/// </summary>
	private PopUpManager _currentPopup;
	
	/// <summary>
	/// Static, so only the first instance creates the handler object, which DontDestroyOnLoad keeps
	/// across scene loads.
	/// </summary>
	private static AmazonIAPManager callbackHandler;
	private List<AmazonItem> availableItems;
	
	#region MonoBehaviour methods
	
	private void Awake()
	{
		Debug.Log("AMAZONIAP: Awake");
		AdRemoved = false;
		if(PaidVersionManager.IsPaidVersion)
		{
			AdRemoved = true;
		}
		
		//callbacks
		if(callbackHandler == null)
		{
			GameObject callbackHandlerGameObject = new GameObject();
			callbackHandler = callbackHandlerGameObject.AddComponent<AmazonIAPManager>();
			
			GameObject.DontDestroyOnLoad(callbackHandlerGameObject);
		}
		// The events are static on AmazonIAPManager, so these handlers are attached to the class
		// rather than to the handler instance.
		AmazonIAPManager.onSdkAvailableEvent += OnSDKAvailable;
		AmazonIAPManager.itemDataRequestFailedEvent += OnItemDataRequestFailed;
		AmazonIAPManager.itemDataRequestFinishedEvent += OnItemDataRequestFinished;
		AmazonIAPManager.purchaseUpdatesRequestFailedEvent += OnPurchaseUpdateFailed;
		AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += OnPurchaseUpdateSuccessful;
		
		AmazonIAP.initiateItemDataRequest(productSKUs);
	}
	
	private void OnSDKAvailable(bool isDebug)
	{
		Debug.Log("AMAZONIAP: is debug: " + isDebug);
	}
	
	private void OnItemDataRequestFailed()
	{
		// After a failure availableItems stays null, so productAvailable returns false and every
		// purchase ends in CannotPurchase.
		initialized = true;
		Debug.Log("AMAZONIAP: itemDataRequestFailedEvent");
	}
	
	private void OnItemDataRequestFinished(List<string> unavailableSkus, List<AmazonItem> pAvailableItems)
	{
		initialized = true;
		availableItems = pAvailableItems;
		Debug.Log("AMAZONIAP: itemDataRequestFinishedEvent. unavailable skus: "+unavailableSkus.Count + ", avaiable items: " + availableItems.Count);
	}
	
	private void OnPurchaseUpdateFailed()
	{
		Debug.Log("AMAZONIAP: purchase updates failed");
	}
	
	private void OnPurchaseUpdateSuccessful(List<string> revokedSkus, List<AmazonReceipt> receipts)
	{
		Debug.Log("AMAZONIAP: OnPurchaseUpdateSuccess");
		
		// Only the ad removal receipt is acted on; Find returns null when no receipt has that SKU,
		// leaving AdRemoved unchanged.
		AmazonReceipt removeAds = receipts.Find(delegate(AmazonReceipt receipt) {
			return receipt.sku == itemRemoveAds;
		});
		
		if(removeAds != null)
		{
			AdRemoved = true;
			PlayerPrefs.SetString(Definitions.REMOVE_ADS, "true");
		}
	}

	#endregion
	#region helper methods
	
	/// <summary>
	/// True only when the item data request returned an item with this SKU.
	/// </summary>
	private bool productAvailable(string sku)
	{
		if(availableItems == null)
		{
			return false;
		}
		
		AmazonItem product = availableItems.Find(delegate(AmazonItem item) {
		   return item.sku == sku;
		});
		
		return product != null;
	}
	
	#endregion
	#region PurchasesManager
	
	public override void RemoveAd()
	{
		if(!initialized)
		{
			CannotPurchase();
			return;
		}
		// Once ads are removed this returns without any popup.
		if(!AdRemoved)
		{
			StartPurchase(itemRemoveAds);
		}
	}
	
	public override void PurchaseCrates(int pAmount)
	{
		if(!initialized)
		{
			CannotPurchase();
			return;
		}
		
		// Amounts other than 10, 25 or 50 do nothing, with no popup; for example 20 starts no
		// purchase.
		if (pAmount == 10 || pAmount == 25 || pAmount == 50)
		{
			if(pAmount == 10)
			{
				StartPurchase(item10crate);
			}
			else if(pAmount == 25)
			{
				StartPurchase(item25crate);
			}
			else if(pAmount == 50)
			{
				StartPurchase(item50crate);
			}
		}
	}
	
	private void StartPurchase(string pProductSku)
	{
		// dispose currentPopUp if it's there.
		if(_currentPopup != null)
		{
			_currentPopup.DestroyPopup();
			_currentPopup = null;
		}
        
		// Show the popUp
		 _currentPopup = Instantiate(_popupManagerPrefab) as PopUpManager;
	        _currentPopup.ShowPopup(BELVONIALocalizer.LocalizeText("WaitingText"),
	            false);
		
		
		Debug.Log("AMAZONIAP: StartPurchase: " + pProductSku);
		
		if(productAvailable(pProductSku))
		{
			// Removing before adding keeps exactly one subscription of each handler, even if
			// StartPurchase runs again before a result arrives.
			AmazonIAPManager.purchaseFailedEvent -= OnPurchaseFailed;
			AmazonIAPManager.purchaseSuccessfulEvent -= OnItemPurchased;
			AmazonIAPManager.purchaseFailedEvent += OnPurchaseFailed;
			AmazonIAPManager.purchaseSuccessfulEvent += OnItemPurchased;
			
			AmazonIAP.initiatePurchaseRequest(pProductSku);
		}
		else
		{
			// CannotPurchase finds the waiting popup just created and turns it into the failure
			// message.
			CannotPurchase();
		}
		
	}
	
	private void OnItemPurchased(AmazonReceipt pPurchase)
	{
		Debug.Log("AMAZONIAP: Purchase successful");

		switch (pPurchase.sku)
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
		
	 	 // Detaching first means later purchase events are ignored until the next StartPurchase
	 	 // attaches the handlers again.
	 	 EndPurchase();
			
		OnPurchaseComplete();
	}
	
	private void OnPurchaseFailed(string msg)
	{
		// Change the PopUp text to Purchase Failed
		Debug.Log("AMAZONIAP: Purchase Failed");
		
		// Relies on the popup that StartPurchase created for this purchase.
		_currentPopup.popUpText.Text = BELVONIALocalizer.LocalizeText("PurchaseFailedText");
        _currentPopup.ShowCloseButton(true);
        
        EndPurchase();
	}
	
	private void EndPurchase()
	{
		AmazonIAPManager.purchaseSuccessfulEvent -= OnItemPurchased;
		AmazonIAPManager.purchaseFailedEvent -= OnPurchaseFailed;
	}
	
	private void CannotPurchase()
	{
		// A popup is created here when none exists, as when RemoveAd or PurchaseCrates runs before
		// initialization.
		if(_currentPopup == null)
		{
			_currentPopup = Instantiate(_popupManagerPrefab) as PopUpManager;
			_currentPopup.ShowPopup(BELVONIALocalizer.LocalizeText("PurchaseFailedText"), false);
		}
		
		// Show the popUp
		_currentPopup.popUpText.Text = BELVONIALocalizer.LocalizeText("PurchaseFailedText");
		 _currentPopup.ShowCloseButton(true);
		 // Closing the failure popup goes through the same handler, so PurchaseCompleted is raised
		 // on failure too.
		 _currentPopup.onPopupClosed += OnPurchaseSuccessfulPopupClosed;
	}
	
	private void OnPurchaseComplete()
	{
		// Show the popUp
		_currentPopup.popUpText.Text = BELVONIALocalizer.LocalizeText("PurchaseCompletedText");
					_currentPopup.ShowCloseButton(true);
		 _currentPopup.onPopupClosed += OnPurchaseSuccessfulPopupClosed;
	}
	
	private void OnPurchaseSuccessfulPopupClosed(PopUpManager pSender)
    {        
        if (PurchaseCompleted != null)
        {
            //popup invokes the popup closed event, maybe the shop needs to refresh something
            PurchaseCompleted(this);
        }
    }	
	
	/// <summary>
	/// Empty; ad removal is restored only through OnPurchaseUpdateSuccessful.
	/// </summary>
	public override void RestorePurchases()
	{
	}
	
	#endregion
}
