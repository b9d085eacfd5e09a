using UnityEngine;

/// Dummy IAP Class for testing. This will "Purchase" without having to do anything.
public class DummyInAppPurchasesManager : PurchasesManager
{
	[SerializeField]
	private PopUpManager _popupManagerPrefab;
	
	public override void RemoveAd()
	{
        PlayerPrefs.SetString(Definitions.REMOVE_ADS, "true");
	}
	
	public override void PurchaseCrates(int pAmount)
	{
        CrateInventoryManager.Instance.CratesWerePurchased(pAmount);        
		OnPurchaseComplete();
	}
	
	private void OnPurchaseComplete()
	{
		// Show the popUp
		PopUpManager popup = Instantiate(_popupManagerPrefab) as PopUpManager;
        popup.ShowPopup(BELVONIALocalizer.LocalizeText("PurchaseCompletedText"),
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
	
}
