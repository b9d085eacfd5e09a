using UnityEngine;

/// <summary>
/// Binding to the native interstitial ads plug-in. The plug-in calls back (InterstitialReady,
/// PauseGameJNI, ResumeGameJNI) on the AddSystemManager's game object, whose name it gets with
/// the parameters.
/// </summary>
public class AddsSystemBinding
{
	private const string CLASS_NAME_ANDROID_ADDS = "com.valdefen.adds.WTAddsWrapper";

	private const string SET_WT_PARAMETERS = "SetWTParameters";
	private const string START_ADDS_SYSTEM = "StartAddsSystem";
	private const string SHOW_INTERSTITIAL = "ShowInterstitial";

	private static AndroidJavaClass classHandler = null;

	private static AndroidJavaClass ClassHandler
	{
		get
		{
			if (null == classHandler)
			{
				classHandler = new AndroidJavaClass(CLASS_NAME_ANDROID_ADDS);
			}
			return classHandler;
		}
	}

	public static void SetWTParameters(string pPartner, string pSite, string pGame)
	{
		ClassHandler.CallStatic(SET_WT_PARAMETERS, pPartner, pSite, pGame, AddSystemManager.Singleton.name);
	}

	public static void StartAddsSystem()
	{
		ClassHandler.CallStatic(START_ADDS_SYSTEM);
	}

	public static void ShowInterstitial()
	{
		ClassHandler.CallStatic(SHOW_INTERSTITIAL);
	}
}
