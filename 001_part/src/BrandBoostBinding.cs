using UnityEngine;

/// <summary>
/// Binding to the native brand boost plug-in. The plug-in calls back (ExistCampaign,
/// BrandBoostTapped, BrandBoostFinished) on the BrandBoostManager's game object, whose name it
/// gets with the parameters.
/// </summary>
public class BrandBoostBinding
{
	private const string CLASS_NAME_ANDROID_BRAND_BOOST = "com.valdefen.brandboost.WTBrandBoostWrapper";

	private const string SET_WT_PARAMETERS = "SetWTParameters";
	private const string START_BRAND_BOOST = "StartBrandBoost";
	private const string CHECK_FOR_CAMPAIGN = "CheckForCampaign";
	private const string SHOW_BRAND_BOOST = "ShowBrandBoost";

	private static AndroidJavaClass classHandler = null;

	private static AndroidJavaClass ClassHandler
	{
		get
		{
			if (null == classHandler)
			{
				classHandler = new AndroidJavaClass(CLASS_NAME_ANDROID_BRAND_BOOST);
			}
			return classHandler;
		}
	}

	public static void SetWTParameters(string pPartner, string pSite, string pGame)
	{
		ClassHandler.CallStatic(SET_WT_PARAMETERS, pPartner, pSite, pGame, BrandBoostManager.Singleton.name);
	}

	public static void StartBrandBoost()
	{
		ClassHandler.CallStatic(START_BRAND_BOOST);
	}

	public static void CheckForCampaign()
	{
		ClassHandler.CallStatic(CHECK_FOR_CAMPAIGN);
	}

	public static void ShowBrandBoost()
	{
		ClassHandler.CallStatic(SHOW_BRAND_BOOST);
	}
}
