/*
 * Keeps the tap-or-slide steering choice consistent across the checkbox group,
 * RegularGameplayManager's alternate-control flag and saved preferences. On the first Update, the
 * stored HudControlsScreen.selectedControl decides which box is checked and sets the flag to
 * match. After that, each tap sets the flag at once. If the current scheme passes a guard, the tap
 * also plays a click, stores the new scheme and saves it to preferences with that scheme's steer
 * power.
 */
using UnityEngine;

public class ControlsManager : MonoBehaviour {
	
	public FPLUICheckBox sliderButton;
	public FPLUICheckBox tapButton;
	public FPLUICheckBoxGroup checkBoxController;
	
	/// <summary>
	/// Stays true until the first Update has matched the checkboxes and the flag to the stored
	/// scheme.
	/// </summary>
	private bool _loadState = true;
	
	private void Start () {
		tapButton.OnTap += new FPLUITap.OnTapDelegate(ActivateTapControl);
		sliderButton.OnTap += new FPLUITap.OnTapDelegate(ActivateSliderControl);
	}

	private void Update () {
	
		if(_loadState){
			LoadControlSelected();
			_loadState = false;
		}
	}
	
	private void LoadControlSelected(){
		if(HudControlsScreen.selectedControl == HudControlsScreen.ControlsScheme.SLIDE){
			checkBoxController.SelectedCheckBox = sliderButton;
			RegularGameplayManager.Singleton.IsAltControlActive = true;
		} else {
			checkBoxController.SelectedCheckBox = tapButton;
			RegularGameplayManager.Singleton.IsAltControlActive = false;
		}
	}
	
	public void ActivateTapControl(FPLUITap sender){
		
		// The flag is cleared before the guard, so it still applies when tap is already selected
		// and nothing gets saved.
		RegularGameplayManager.Singleton.IsAltControlActive = false;
		
		if(HudControlsScreen.selectedControl == HudControlsScreen.ControlsScheme.TAP){
			return;
		}
		BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);
		
		HudControlsScreen.selectedControl = HudControlsScreen.ControlsScheme.TAP;
		PlayerPrefsKeys.SaveFloat(PlayerPrefsKeys.TAP_STEER_POWER_KEY,TapControl.TAP_STEER_POWER);
		PlayerPrefsKeys.SaveInt(PlayerPrefsKeys.SELECTED_CONTROL_KEY,(int)HudControlsScreen.selectedControl);
	}
	
	public void ActivateSliderControl(FPLUITap sender){
		
		// The flag is set before the guard, so it takes effect even when the guard returns early
		// and nothing is saved.
		RegularGameplayManager.Singleton.IsAltControlActive = true;
		
		if(HudControlsScreen.selectedControl == HudControlsScreen.ControlsScheme.SLIDE){
			return;
		}
		BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);
		
		HudControlsScreen.selectedControl = HudControlsScreen.ControlsScheme.SLIDE;
		PlayerPrefsKeys.SaveFloat(PlayerPrefsKeys.SLIDE_STEER_POWER_KEY, Slider.SLIDE_STEER_POWER);
		PlayerPrefsKeys.SaveInt(PlayerPrefsKeys.SELECTED_CONTROL_KEY, (int)HudControlsScreen.selectedControl);
	}
}
