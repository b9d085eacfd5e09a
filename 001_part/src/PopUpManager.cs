/*
 * A modal popup: ShowPopup pushes a navigator, sets the text, optionally shows the close button
 * and disables all UI components. A close click or gamepad A or B leads to ClosePopup, which
 * DestroyPopup uses to undo that setup and remove the object before the caller's callback runs.
 */
using UnityEngine;

public class PopUpManager : MonoBehaviour {

	public delegate void OnPopupClosed( PopUpManager pSender );

	public BELVONIAText popUpText;
	public FPLUIButton closeButton;
	
	public OnPopupClosed onPopupClosed;
	
	/// <summary>
	/// Keeps repeated ShowPopup calls to a single pushed navigator, matching the single
	/// PopNavigator in DestroyPopup.
	/// </summary>
	private bool _hasSetupPopup = false;
	private bool _closed = false;
	
	void Start()
	{
		if (closeButton != null)
		{
			closeButton.OnClick += ClosePopup;
		}
		
		GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_A, ControllerPopupClosed);
		GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_B, ControllerPopupClosed);
	}
	
	public void ShowPopup( string pText, bool showCloseButton, OnPopupClosed pPopupClosed = null  )
	{
		if ( !_hasSetupPopup )
		{
			SelectableComponentNavigatorManager.Instance.PushNewNavigator();
			
			_hasSetupPopup = true;
		}
		// Replaced on every call, so passing null drops a callback given earlier.
		onPopupClosed = pPopupClosed;
		
		popUpText.Text = pText;
		
		if (closeButton != null)
		{
			ShowCloseButton( showCloseButton );
		}
		
		FPLUIComponent.AreAllComponentsDisabled = true;
	}
	
	public void ShowCloseButton( bool pShowButton )
	{
		// Assumes closeButton is set; ShowPopup checks it before calling.
		closeButton.gameObject.SetActiveRecursively( pShowButton );
		if ( pShowButton )
		{
			SelectableComponentNavigatorManager.Instance.Subscribe( closeButton );
			SelectableComponentNavigatorManager.Instance.SetFocus( closeButton );
		}
	}
	
	public void DestroyPopup()
	{
		if (closeButton != null)
		{
			SelectableComponentNavigatorManager.Instance.Unsubscribe( closeButton );
		}
		
		GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_A, ControllerPopupClosed);
		GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_B, ControllerPopupClosed);
		SelectableComponentNavigatorManager.Instance.PopNavigator();
		
		FPLUIComponent.AreAllComponentsDisabled = false;
		
		if ( gameObject )
		{
			Destroy(gameObject);
		}
	}

	void ControllerPopupClosed(JoystickButtons pButton)
	{
		// A popup with no visible, enabled close button cannot be dismissed from the gamepad.
		if (closeButton != null && closeButton.enabled && closeButton.Visible)
		{
			ClosePopup(null);
		}
	}

	private void ClosePopup(FPLUIButton sender)
	{
		// Makes closing happen once even if a click and a gamepad press both arrive.
		if (!_closed)
		{
			_closed = true;
			DestroyPopup();
			
			// Runs after DestroyPopup; because Destroy is deferred, this object is still usable
			// inside the callback.
			if ( onPopupClosed != null )
			{
				onPopupClosed(this);	
			}
		}
	}
}
