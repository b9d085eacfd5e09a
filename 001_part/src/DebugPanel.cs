/*
 * Debug settings panel where each DebugPairParameter binds one text input to one PlayerPrefs
 * entry, keyed by the name of a PREF_KEY value and stored as float, int or string. On Start a pair
 * shows the saved value if the key exists, else its default, or hides itself when disabled.
 * DebugPanel applies or resets all its pairs in array order.
 */
using UnityEngine;

public class DebugPairParameter : MonoBehaviour {
	
	public FPLUITextInput inputText;
	public DebugPanel.PREF_KEY inputKey;
	public DebugPanel.DATA_TYPE dataType;
	
	/// <summary>
	/// When false, Start hides this row and loads nothing; ApplyChange and SetDefaultValue still
	/// write if called.
	/// </summary>
	public bool enabled = true;
	public string defaultValue = "0";
	
	// Use this for initialization
	void Start () {
		if (enabled)
		{
			// The key is the enum member's name, so GRAVITY is stored under "GRAVITY"; the default
			// passed to each getter is only a fallback, since the key is already known to exist
			// here.
			if (PlayerPrefs.HasKey(inputKey.ToString())) 
			{
				if (dataType == DebugPanel.DATA_TYPE.FLOAT)
				{
					inputText.Text = PlayerPrefs.GetFloat(inputKey.ToString(), PolarBowlerUtils.StringToFloat(defaultValue)).ToString();
				}
				else if (dataType == DebugPanel.DATA_TYPE.INT)
				{
					inputText.Text = PlayerPrefs.GetInt(inputKey.ToString(), PolarBowlerUtils.StringToInt(defaultValue)).ToString();
				}
				else if (dataType == DebugPanel.DATA_TYPE.STRING)
				{
					inputText.Text = PlayerPrefs.GetString(inputKey.ToString(), defaultValue);
				}
			}
			else
			{
				inputText.Text = defaultValue;
			}
		}
		else
		{
			PolarBowlerUtils.SetVisible(gameObject, false);
		}
	}
	
	public void ApplyChange() {
		if (dataType == DebugPanel.DATA_TYPE.FLOAT)
		{
			// Invalid float or int text is ignored and the saved value is left as it was; string
			// text is saved as typed.
			if (PolarBowlerUtils.ValidateFloat(inputText.Text))
			{
				PlayerPrefs.SetFloat(inputKey.ToString(), PolarBowlerUtils.StringToFloat(inputText.Text));
			}
		}
		else if (dataType == DebugPanel.DATA_TYPE.INT)
		{
			if (PolarBowlerUtils.ValidateInt(inputText.Text))
			{
				PlayerPrefs.SetInt(inputKey.ToString(), PolarBowlerUtils.StringToInt(inputText.Text));
			}
		}
		else if (dataType == DebugPanel.DATA_TYPE.STRING)
		{
			PlayerPrefs.SetString(inputKey.ToString(), inputText.Text);
		}
	}
	
	public void SetDefaultValue() {
		if (dataType == DebugPanel.DATA_TYPE.FLOAT)
		{
			if (PolarBowlerUtils.ValidateFloat(defaultValue))
			{
				PlayerPrefs.SetFloat(inputKey.ToString(), PolarBowlerUtils.StringToFloat(defaultValue));
			}
		}
		else if (dataType == DebugPanel.DATA_TYPE.INT)
		{
			if (PolarBowlerUtils.ValidateInt(defaultValue))
			{
				PlayerPrefs.SetInt(inputKey.ToString(), PolarBowlerUtils.StringToInt(defaultValue));
			}
		}
		else if (dataType == DebugPanel.DATA_TYPE.STRING)
		{
			PlayerPrefs.SetString(inputKey.ToString(), defaultValue);
		}
		
		// The input shows the default afterward even when an invalid default was not saved.
		inputText.Text = defaultValue.ToString();	
	}
}

public class DebugPanel : MonoBehaviour {

	/// <summary>
	/// Each name becomes a PlayerPrefs key string, so renaming a member changes where its value is
	/// stored.
	/// </summary>
	public enum PREF_KEY
	{
		PURE_ICE_KEY,
        CRACKED_ICE_KEY,
        SNOW_KEY,
        DIRTY_SNOW_KEY,
        SNOWY_ROCKS_KEY,
        BALLOON_POP_FORCE_KEY,
        JETPACK_ACCEL_KEY,
        SNOWGUN_SHOOTS_KEY,
        INFLATE_MAX_SIZE,
        SLINGSHOOT_POWER,
        BEAR_MAX_SPEED,
        JET_MAX_SPEED,
		GRAVITY,
		PIN_WEIGHT,
		SLINGSHOT_CAMERA_DISTANCE,
		SLINGSHOT_CAMERA_HEIGHT,
		SLINGSHOT_CAMERA_FIELD_OF_VIEW,
		SLINGSHOT_CAMERA_TARGET_LOOK_DISTANCE,
		REGULAR_CAMERA_DISTANCE,
		REGULAR_CAMERA_HEIGHT,
		REGULAR_CAMERA_FIELD_OF_VIEW,
		REGULAR_CAMERA_TARGET_LOOK_DISTANCE,
		BRANDBOOST_ACTIVE,
		BRANDBOOST_PARTNER_NAME,
		BRANDBOOST_SITE_NAME,
		BRANDBOOST_GAME_NAME,
		AD_SYSTEM_ACTIVE,
		AD_SYSTEM_PARTNER_NAME,
		AD_SYSTEM_SITE_NAME,
		AD_SYSTEM_GAME_NAME,
		MESSAGE_SYSTEM_URL,
		MESSAGE_SYSTEM_DISTRIBUTOR,
		ANALYTICS_DISTRIBUTOR
	}
	
	public enum DATA_TYPE
	{
		FLOAT,
		INT,
		STRING
	}
	
	public BELVONIAText titleText;
	public DebugPairParameter[] pairs;
	
	public virtual void ApplyChanges() {
		foreach(DebugPairParameter pair in pairs) 
		{
			pair.ApplyChange();
		}
	}
	
	public virtual void SetDefaultValues() {
		foreach(DebugPairParameter pair in pairs) 
		{
			pair.SetDefaultValue();
		}
	}
}
