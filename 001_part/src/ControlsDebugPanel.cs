/*
 * Debug panel for picking the steering scheme (tilt, slide or tap) and editing each scheme's
 * sensitivity. Start wires the three checkboxes to one tap handler and fills the text fields from
 * the static steer-power fields on TiltControl, Slider and TapControl. A tap selects that scheme,
 * applies its own field's value and saves both the scheme and the value to PlayerPrefs, while
 * ApplyChanges applies all three fields. Update keeps the check group in step with the selected
 * scheme every frame.
 */
using UnityEngine;

public class ControlsDebugPanel : DebugPanel
{
	public FPLUICheckBox tiltButton;
	public FPLUICheckBox slideButton;
	public FPLUICheckBox tapButton;
	public FPLUICheckBoxGroup checkGroup;
	public FPLUITextInput tiltSensitivityText;
	public FPLUITextInput slideSensitivityText;
	public FPLUITextInput tapSensitivityText;
	
	public float slideDefaultValue = 45f;
	public float tapDefaultValue =  45f;
	public float tiltDefaultValue =  45f;

	/// <summary>
	/// Each checkbox and field is optional here; a missing one is simply not wired or filled.
	/// </summary>
	void Start ()
	{
		if(tiltButton)
			tiltButton.OnTap += OnButtonPressedDelegate;
		if (slideButton)
			slideButton.OnTap += OnButtonPressedDelegate;
		if (tapButton)
			tapButton.OnTap += OnButtonPressedDelegate;
		if (tapSensitivityText)
			tapSensitivityText.Text = TapControl.TAP_STEER_POWER.ToString();
		if (slideSensitivityText)
			slideSensitivityText.Text = Slider.SLIDE_STEER_POWER.ToString();
		if (tiltSensitivityText)
			tiltSensitivityText.Text = TiltControl.TILT_STEER_POWER.ToString();
		
		SyncCheckGroup();
	}

	public void OnButtonPressedDelegate (FPLUITap sender)
	{
		if (tiltButton == sender)
		{			
			HudControlsScreen.selectedControl = HudControlsScreen.ControlsScheme.TILT;
			
			if(PolarBowlerUtils.ValidateFloat(tiltSensitivityText.Text)) 
			{
				// Parsing writes straight into the static steer power. ValidateFloat guards this
				// call because float.TryParse sets its out field to 0 when the text does not
				// parse.
				float.TryParse(tiltSensitivityText.Text, out TiltControl.TILT_STEER_POWER);
				PlayerPrefsKeys.SaveFloat(PlayerPrefsKeys.TILT_STEER_POWER_KEY, TiltControl.TILT_STEER_POWER);
			}
		}
		else if (slideButton == sender)
		{			
			HudControlsScreen.selectedControl = HudControlsScreen.ControlsScheme.SLIDE;
			
			if(PolarBowlerUtils.ValidateFloat(slideSensitivityText.Text)) 
			{
				float.TryParse(slideSensitivityText.Text, out Slider.SLIDE_STEER_POWER);
				PlayerPrefsKeys.SaveFloat(PlayerPrefsKeys.SLIDE_STEER_POWER_KEY, Slider.SLIDE_STEER_POWER);
			}
		}
		else if (tapButton == sender)
		{
			HudControlsScreen.selectedControl = HudControlsScreen.ControlsScheme.TAP;			
			
			if(PolarBowlerUtils.ValidateFloat(tapSensitivityText.Text)) 
			{
				float.TryParse(tapSensitivityText.Text, out TapControl.TAP_STEER_POWER);
				PlayerPrefsKeys.SaveFloat(PlayerPrefsKeys.TAP_STEER_POWER_KEY, TapControl.TAP_STEER_POWER);
			}
		}
		// Saved on every tap. If the sender matches none of the three checkboxes, the unchanged
		// selection is written again.
		PlayerPrefsKeys.SaveInt(PlayerPrefsKeys.SELECTED_CONTROL_KEY, (int)HudControlsScreen.selectedControl);
		SyncCheckGroup();
	}

	/// <summary>
	/// Unlike Start, this assumes all three text fields are assigned. Each field is applied on its
	/// own, so one invalid entry leaves only its own power unchanged.
	/// </summary>
	public override void ApplyChanges()
	{			
		if(PolarBowlerUtils.ValidateFloat(tiltSensitivityText.Text)) 
		{
			float.TryParse(tiltSensitivityText.Text, out TiltControl.TILT_STEER_POWER);
			PlayerPrefsKeys.SaveFloat(PlayerPrefsKeys.TILT_STEER_POWER_KEY, TiltControl.TILT_STEER_POWER);
		}
		
		if(PolarBowlerUtils.ValidateFloat(slideSensitivityText.Text)) 
		{
			float.TryParse(slideSensitivityText.Text, out Slider.SLIDE_STEER_POWER);
			PlayerPrefsKeys.SaveFloat(PlayerPrefsKeys.SLIDE_STEER_POWER_KEY, Slider.SLIDE_STEER_POWER);
		}
		
		if(PolarBowlerUtils.ValidateFloat(tapSensitivityText.Text)) 
		{
			float.TryParse(tapSensitivityText.Text, out TapControl.TAP_STEER_POWER);
			PlayerPrefsKeys.SaveFloat(PlayerPrefsKeys.TAP_STEER_POWER_KEY, TapControl.TAP_STEER_POWER);
		}
	}

	/// <summary>
	/// Defaults go only to PlayerPrefs and the text fields. The static powers take them when
	/// ApplyChanges or a checkbox tap next parses the fields.
	/// </summary>
	public override void SetDefaultValues ()
	{
		PlayerPrefsKeys.SaveFloat(PlayerPrefsKeys.TILT_STEER_POWER_KEY, tiltDefaultValue);
		tiltSensitivityText.Text = tiltDefaultValue.ToString();
		PlayerPrefsKeys.SaveFloat(PlayerPrefsKeys.SLIDE_STEER_POWER_KEY, slideDefaultValue);
		slideSensitivityText.Text = slideDefaultValue.ToString();
		PlayerPrefsKeys.SaveFloat(PlayerPrefsKeys.TAP_STEER_POWER_KEY, tapDefaultValue);
		tapSensitivityText.Text = tapDefaultValue.ToString();
	}

	/// <summary>
	/// This only syncs the check group's selection, and only when the inherited titleText is set; a
	/// scheme outside the three cases leaves the group as it is.
	/// </summary>
	private void SyncCheckGroup()
	{
		if(titleText)
		{
			if(HudControlsScreen.selectedControl == HudControlsScreen.ControlsScheme.SLIDE) 
				checkGroup.SelectedCheckBox = slideButton;
			else if(HudControlsScreen.selectedControl == HudControlsScreen.ControlsScheme.TAP) 
				checkGroup.SelectedCheckBox = tapButton;
			else if(HudControlsScreen.selectedControl == HudControlsScreen.ControlsScheme.TILT) 
				checkGroup.SelectedCheckBox = tiltButton;
		}
	}
	
	/// <summary>
	/// Polling each frame lets the check group follow selectedControl when it changes outside this
	/// panel.
	/// </summary>
	void Update()
	{
		SyncCheckGroup();
	}
}
