using UnityEngine;

/**
 * This script controls the removal of ads button. The button is removed
 * on any platform other than iOS and Android, and once the paid version is active.
 */ 

public class RemoveAdsButtonController : MonoBehaviour {

	public FPLUIButton removeAdsButton;
	
	private bool _hideButton = false;

	private void Awake()
	{
		if ( Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android ) 
		{
			DestroyImmediate(this.gameObject);
		}
	}

	// Use this for initialization
	void Start () 
	{
		removeAdsButton.OnClick += PurchaseRemoveAds;
	}
	
	// Update is called once per frame
	void Update() 
	{
		if ( PaidVersionManager.IsPaidVersion && !_hideButton )
		{
			_hideButton = true;
			Destroy( this.gameObject );
		}
	}
	
	private void PurchaseRemoveAds( FPLUIButton sender )
	{
		InAppPurchasesManager.Singleton.RemoveAd();
	}
	
}
