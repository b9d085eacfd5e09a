/*
 * Base for store managers. Subclasses override the virtual purchase methods, which do nothing by
 * default, and raise PurchaseCompleted when a flow finishes.
 */
using UnityEngine;

public abstract class PurchasesManager : MonoBehaviour {

    
    public delegate void OnPurchaseCompleted(PurchasesManager pSender);
    public OnPurchaseCompleted PurchaseCompleted;

	public virtual bool AdRemoved {
		get;
		set;
	}
	
    public virtual void RemoveAd() {
        
    }
    
    public virtual void PurchaseCrates(int pAmount) {
		
    }
	
	public virtual void RestorePurchases() {
		
	}
    
}
