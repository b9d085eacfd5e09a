// Stand-in for the Java side of the interstitial ads plug-in (com.valdefen.adds.WTAddsWrapper):
// it has no ad to show, so every ShowInterstitial is answered, a frame later as a native callback
// would be, with ResumeGameJNI("no ad") on the game object named in SetWTParameters.
using UnityEngine;

public class AddsSystemJava
{
	private const string CLASS_NAME = "com.valdefen.adds.WTAddsWrapper";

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
			case "StartAddsSystem":
				break;
			case "ShowInterstitial":
				Debug.Log("WTAddsWrapper: no ad to show");
				NativeCallbacks.Post(_callbackObjectName, "ResumeGameJNI", "no ad");
				break;
			default:
				Debug.Log("WTAddsWrapper: unknown method " + method);
				break;
		}
		return null;
	}
}
