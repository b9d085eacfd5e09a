/*
 * Implements PurchasesManager on top of Google Play billing. Awake registers for the
 * billing-supported event and initialises billing. Once billing is supported, the inventory is
 * queried for the four product ids. A successful query marks the manager initialised, restores ad
 * removal from an owned purchase, caches the returned SKU details and consumes every other owned
 * product. Purchase requests check initialisation and SKU availability, then start a purchase with
 * result handlers attached. A success credits crates or removes ads, detaches the handlers and
 * shows a popup, and closing that popup raises PurchaseCompleted.
 */
using UnityEngine;
using System.Collections.Generic; 

public class GooglePlayAppPurchasesManager : PurchasesManager {
	
	[SerializeField] private PopUpManager _popupManagerPrefab;
	
	private const string item10crate = "test_ten_crate";
	private const string item25crate = "test_25_crate";
	private const string item50crate = "test_50crates";	
	private const string itemRemoveAds = "test_remove_ads";
	
	private const string publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	
	/// <summary>
	/// Holds SKU details from the inventory query, keyed by product id. A product can be bought
	/// only if its id is present here.
	/// </summary>
	private Dictionary<string, GoogleSkuInfo> availableProducts;
	private bool initialized;
	
	public void Awake() {
		availableProducts = new Dictionary<string, GoogleSkuInfo>();
		this.AdRemoved = false;
		// Paid builds, which per PaidVersionManager include a stored ad-removal flag, start with
		// ads already removed.
		if(PaidVersionManager.IsPaidVersion) {
			this.AdRemoved = true;
		}
		// Registering before init means a billing-supported callback leads on to the inventory
		// query.
		GoogleIABManager.billingSupportedEvent += OnBillingIsSupported;
		GoogleIAB.init(publicKey);
	}
	
	void OnBillingIsSupported() {
		GoogleIABManager.queryInventorySucceededEvent += OnQuerySucceeded;
		GoogleIAB.queryInventory(new string[] {item10crate, item25crate, item50crate, itemRemoveAds});
	}
	
	void OnQuerySucceeded(List<GooglePurchase> pPurchases, List<GoogleSkuInfo> pSkus) {
		// Until a query succeeds, PurchaseCrates and RemoveAd refuse with a connection popup.
		initialized = true;
		List<string> leftoverItemIds = new List<string>();
		foreach(GooglePurchase purchase in pPurchases) {
			if(purchase.productId == itemRemoveAds) {
				if(purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased) {
					AdRemoved = true;
					PlayerPrefs.SetString(Definitions.REMOVE_ADS, "true");
				} 
			} else {
				// Every owned product other than ad removal is collected here for the consume call
				// at the end of this method.
				leftoverItemIds.Add(purchase.productId);
			}					
		}
		Debug.Log("Query succeeded: ");
		foreach(GoogleSkuInfo sku in pSkus) {
			// Assigning through the indexer overwrites a repeated product id instead of throwing.
			availableProducts[sku.productId] = sku;
			Debug.Log("GPIAP: " + sku.productId);
		}
		GoogleIAB.consumeProducts(leftoverItemIds.ToArray());
	}
	
	public override void RemoveAd() {
		if(!initialized) {
			CannotPurchase("Check your internet\nconnection");	
		} else {
			// If ads are already removed, the call does nothing and shows no popup.
			if(! this.AdRemoved) {
				if(productAvailable(itemRemoveAds)) {	
					
					StartPurchase(itemRemoveAds);
				} else {
					CannotPurchase("Cannot purchase\nthis product");
				}
			}
		}
	}
	
	private bool productAvailable(string sku) {
		return availableProducts.ContainsKey(sku) && availableProducts[sku] != null;
	}
	
	public override void PurchaseCrates(int pAmount) {
		if(!initialized) {
			CannotPurchase("Check your internet\nconnection");	
			return;
		}
		// Only 10, 25 and 50 map to products. Any other amount returns silently, without a popup.
		if(pAmount == 10 || pAmount == 25 || pAmount == 50) {
			if(pAmount == 10) {
				if(productAvailable(item10crate)) {
					StartPurchase(item10crate);
				}
				else {
					CannotPurchase("Cannot purchase\nthis product");
				}
			} else if(pAmount == 25) {
				if(productAvailable(item25crate)) {
					StartPurchase(item25crate);
				}
				else {
					CannotPurchase("Cannot purchase\nthis product");
				}
			} else if(pAmount == 50) {
				if(productAvailable(item50crate)) {
					StartPurchase(item50crate);
				}
				else {
					CannotPurchase("Cannot purchase\nthis product");
				}
			}
		} 
	}
	
	private void StartPurchase(string pProductSku) {
		// Removing the handlers before adding them keeps at most one subscription of each, even
		// when purchases are started repeatedly. Removing a handler that is not subscribed has no
		// effect.
		GoogleIABManager.purchaseSucceededEvent -= OnItemPurchased;
        GoogleIABManager.purchaseFailedEvent -= OnPurchaseFailed;
		
		GoogleIAB.purchaseProduct(pProductSku);
		
		GoogleIABManager.purchaseSucceededEvent += OnItemPurchased;
        GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;
	}
	
	void OnItemPurchased(GooglePurchase pPurchase) {
		Debug.Log("Purchase successful");
		// The product id decides the effect. Crate packs are credited and then consumed, while ad
		// removal is only recorded. An unmatched id still ends the purchase and shows the
		// completed popup.
		switch(pPurchase.productId) {
		case item10crate:
			CrateInventoryManager.Instance.CratesWerePurchased(10);
			GoogleIAB.consumeProduct(pPurchase.productId);
			break;
		case item25crate:
			CrateInventoryManager.Instance.CratesWerePurchased(25);
			GoogleIAB.consumeProduct(pPurchase.productId);
			break;
		case item50crate:
			CrateInventoryManager.Instance.CratesWerePurchased(50);
			GoogleIAB.consumeProduct(pPurchase.productId);
			break;
		case itemRemoveAds:
			PlayerPrefs.SetString(Definitions.REMOVE_ADS, "true");
			this.AdRemoved = true;
			break;
		}
		EndPurchase();
		OnPurchaseComplete();
	}
	
	void OnPurchaseFailed(string msg) {
		Debug.Log("Purchase Failed");
		// A failure only detaches the handlers: no popup is shown and PurchaseCompleted is not
		// raised.
		EndPurchase();
	}
	
	void EndPurchase() {
		GoogleIABManager.purchaseSucceededEvent -= OnItemPurchased;
        GoogleIABManager.purchaseFailedEvent -= OnPurchaseFailed;
	}
	
	void OnPurchaseComplete() {
		PopUpManager popupInc = Instantiate(_popupManagerPrefab) as PopUpManager;
		popupInc.ShowPopup(BELVONIALocalizer.LocalizeText("PurchaseCompletedText"), true, OnPurchaseSuccessfulPopupClosed);		
	}
	
	void CannotPurchase(string message) {
		PopUpManager popupInc = Instantiate(_popupManagerPrefab) as PopUpManager;
		// The refusal popup closes through the same callback as the success popup, so
		// PurchaseCompleted listeners are raised after a refusal too.
		popupInc.ShowPopup(message, true, OnPurchaseSuccessfulPopupClosed);	
	}
	
	void OnPurchaseSuccessfulPopupClosed(PopUpManager pSender) {
		if(PurchaseCompleted != null) {
			PurchaseCompleted(this);
		}
	}
	
	public override void RestorePurchases() {
		
	}
}
