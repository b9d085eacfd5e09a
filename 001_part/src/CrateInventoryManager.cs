/*
 * Keeps a count of the player's purchased crates in the shared InventoryManager under one key, and
 * raises OnCrateAmountChange after each change. Purchases add to the count and using a crate
 * removes one. On a first launch of a paid build, the player gets a one-time batch of free crates,
 * guarded by a PlayerPrefs flag.
 */
using UnityEngine;

public class CrateInventoryManager {
    
    private const int AMOUNT_OF_FREE_CRATES_ON_START = 5;
	private const string DID_GIVE_FREE_CRATES_TO_PLAYER_KEY = "CRATE_INV_MANAGER_DID_GIVE_FREE_CRATES_TO_PLAYER";
    
    public delegate void CrateAmountChanged(CrateInventoryManager pSender);
    public CrateAmountChanged OnCrateAmountChange;
    
    private static CrateInventoryManager _instance;
    
    /// <summary>
    /// Created on first access and reused on later calls.
    /// </summary>
    public static CrateInventoryManager Instance {
        get {
            if(_instance == null) {
                _instance = new CrateInventoryManager();
            }
            return _instance;
        }
    }
    
    public bool HasPurchasedCrates() {
        // A missing inventory key reads as zero, so this is false until a crate has been added.
        return AmountOfPurchasedCrates() > 0;
    }
    
    public int AmountOfPurchasedCrates() {
        return InventoryManager.Instance.AmountOfInventoryItem(InventoryKeys.PURCHASED_CRATES_KEY);
    }
    
    public void SingleCrateWasPurchased() {
        CratesWerePurchased(1);
        if(OnCrateAmountChange != null)
            OnCrateAmountChange(this);
    }
    
    public void CratesWerePurchased(int pAmount) {
        InventoryManager.Instance.AddInventoryItem(InventoryKeys.PURCHASED_CRATES_KEY, pAmount);
        if(OnCrateAmountChange != null)
            OnCrateAmountChange(this);
    }
    
    public void CrateWasntUsed(int pAmount) {
        InventoryManager.Instance.AddInventoryItem(InventoryKeys.PURCHASED_CRATES_KEY);
        if(OnCrateAmountChange != null)
            OnCrateAmountChange(this);
    }
    
    public void CrateWasUsed() {
        // Removes one crate. At zero, InventoryManager leaves the count unchanged, but listeners
        // are still notified.
        InventoryManager.Instance.RetrieveInventoryItem(InventoryKeys.PURCHASED_CRATES_KEY);
        if(OnCrateAmountChange != null)
            OnCrateAmountChange(this);
    }
    
    public void AppWasLaunchedForTheFirstTime() {
        GiveFreeCratesToPlayer();
    }
    
    void GiveFreeCratesToPlayer() {
		// The flag is written before crates are granted, so later calls skip the grant. Builds
		// that are not paid get nothing. With the constant set to 5, a first paid launch raises
		// the count by 5.
		if(PaidVersionManager.IsPaidVersion && ! PlayerPrefs.HasKey(DID_GIVE_FREE_CRATES_TO_PLAYER_KEY)) {	
			Debug.Log("Giving free crates to player...");
			PlayerPrefs.SetInt(DID_GIVE_FREE_CRATES_TO_PLAYER_KEY, 1);
			CratesWerePurchased(AMOUNT_OF_FREE_CRATES_ON_START);
			if(OnCrateAmountChange != null)
		        OnCrateAmountChange(this);
		}
    }
}
