/*
 * Screen offering crate packs: Start wires each purchase button and the close button, binds
 * gamepad B to closing and focuses the close button. A purchase listens for completion and then
 * requests the crates; completion or closing unsubscribes and returns to the regular in-game
 * screen.
 */
using UnityEngine;

public class PurchaseCratesScreen : PolarBowlerMenuScreen 
{
	
	[SerializeField]
	private PurchaseCratesButton[] _purchaseButtons = default( PurchaseCratesButton[] );
	
	[SerializeField]
	private FPLUIButton _closeButton = default( FPLUIButton );
	
	/// <summary>
	/// Does not call base.Start, so Initialize is not run for this screen.
	/// </summary>
	public override void Start()
	{
		for(int i = 0; i < _purchaseButtons.Length; ++i )
		{
			_purchaseButtons[i].OnClick += PurchaseButtonPressed;
		}
		
		_closeButton.OnClick += CloseButtonPressed;
		
		GamepadController.Instance.SetDelegate( JoystickButtons.BUTTON_B, LoadOptionsScreen );
		
		SelectableComponentNavigatorManager.Instance.SetFocus( _closeButton );
	}
	
	void LoadOptionsScreen( JoystickButtons pButton )
	{
		// B closes only while the close button exists and is active and enabled.
		if (_closeButton!= null
			&& _closeButton.gameObject.activeSelf
			&& _closeButton.enabled)
		{
			CloseButtonPressed(null);
		}
	}
		
	void PurchaseButtonPressed( FPLUIAnimatedButton pSender )
	{
		PurchaseCratesButton button = ( pSender as PurchaseCratesButton );
		
		// Removing before adding keeps one subscription when several packs are pressed in a row.
		InAppPurchasesManager.Singleton.PurchaseCompleted -= OnPurchaseCompleted;
		
		if ( button != null ) {
			InAppPurchasesManager.Singleton.PurchaseCompleted += OnPurchaseCompleted;
			InAppPurchasesManager.Singleton.PurchaseCrates( button.AmountOfCrates );
		}
		
	}
	
	void CloseButtonPressed( FPLUIButton pSender )
	{
		InAppPurchasesManager.Singleton.PurchaseCompleted -= OnPurchaseCompleted;
				
		_menuController.Goto( MenuManager.Screens.INGAME_REGULAR );
	}
	
	void OnPurchaseCompleted( PurchasesManager pSender )
	{
		InAppPurchasesManager.Singleton.PurchaseCompleted -= OnPurchaseCompleted;
		
		_menuController.Goto( MenuManager.Screens.INGAME_REGULAR );
	}
	
	private void OnEnable()
	{
		// Removing before setting pairs with OnDisable so the B binding is held only while the
		// screen is enabled.
		GamepadController.Instance.RemoveDelegate( JoystickButtons.BUTTON_B, LoadOptionsScreen );
		GamepadController.Instance.SetDelegate( JoystickButtons.BUTTON_B, LoadOptionsScreen );
	}

	private void OnDisable()
	{
		GamepadController.Instance.RemoveDelegate( JoystickButtons.BUTTON_B, LoadOptionsScreen );
	}	
}
