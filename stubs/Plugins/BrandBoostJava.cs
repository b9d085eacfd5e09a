// Stand-in for the Java side of the brand boost plug-in (com.valdefen.brandboost.WTBrandBoostWrapper):
// there is never a campaign. CheckForCampaign answers ExistCampaign("false") and ShowBrandBoost
// closes at once with BrandBoostFinished("no campaign") (neither accepted nor dismissed, so no
// reward), both as native callbacks a frame later on the game object named in SetWTParameters.
using UnityEngine;

public class BrandBoostJava
{
	private const string CLASS_NAME = "com.valdefen.brandboost.WTBrandBoostWrapper";

	private static string _callbackObjectName;

	public static void Register()
	{
		_callbackObjectName = null;
		EngineHost.RegisterJavaClass(CLASS_NAME, CallStatic);
	}

	private static object CallStatic(string method, object[] args)
	{
		switch (method)
		{
			case "SetWTParameters":
				_callbackObjectName = (string)args[3];
				break;
			case "StartBrandBoost":
				break;
			case "CheckForCampaign":
				NativeCallbacks.Post(_callbackObjectName, "ExistCampaign", "false");
				break;
			case "ShowBrandBoost":
				Debug.Log("WTBrandBoostWrapper: no campaign to show");
				NativeCallbacks.Post(_callbackObjectName, "BrandBoostFinished", "no campaign");
				break;
			default:
				Debug.Log("WTBrandBoostWrapper: unknown method " + method);
				break;
		}
		return null;
	}
}
