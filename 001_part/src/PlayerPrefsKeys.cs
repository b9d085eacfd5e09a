/*
 * Shared PlayerPrefs key strings, thin save helpers, and a reader for the selected control scheme.
 */
using UnityEngine;

public class PlayerPrefsKeys 
{
    public static string TILT_STEER_POWER_KEY = "TiltPower";
    public static string TAP_STEER_POWER_KEY = "TapPower";
    public static string SLIDE_STEER_POWER_KEY = "SlidetPower";

    public static string SELECTED_CONTROL_KEY = "SelectedControl";

    /// <summary>
    /// These values equal the matching DebugPanel.PREF_KEY member names, so they address the same
    /// PlayerPrefs entries the debug panel writes for those members.
    /// </summary>
    public static string PURE_ICE_KEY = "PURE_ICE_KEY";
    public static string CRACKED_ICE_KEY = "CRACKED_ICE_KEY";
    public static string SNOW_KEY = "SNOW_KEY";
    public static string DIRTY_SNOW_KEY = "DIRTY_SNOW_KEY";
    public static string SNOWY_ROCKS_KEY = "SNOWY_ROCKS_KEY";

	public static string MOUSE_KEY_TYPE_1 = "MOUSE_KEY_TYPE_1";
	public static string MOUSE_KEY_TYPE_2 = "MOUSE_KEY_TYPE_2";
	public static string ONLY_KEY_TYPE = "ONLY_KEY_TYPE";
	public static string PC_CONTROL_TYPE = "PC_CONTROL_TYPE";

    public static void SaveFloat(string pKey, float pValue)
    {
        PlayerPrefs.SetFloat(pKey, pValue);
    }

    public static void SaveInt(string pKey, int pValue)
    {
        PlayerPrefs.SetInt(pKey, pValue);
    }

    public static HudControlsScreen.ControlsScheme GetControl()
    {
        // Casts the stored int straight to the enum; with no saved key GetInt returns 0, giving
        // the scheme whose value is 0.
        return (HudControlsScreen.ControlsScheme)PlayerPrefs.GetInt(SELECTED_CONTROL_KEY);
    }
	
}
