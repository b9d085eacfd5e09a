// Stand-in for the Java store class the purchase binding calls ("com.valdefen.purchases.WTIAPWrapper",
// methods StartService and StartPurchase). It answers unpaid: a purchase is cancelled, so the store
// never calls back the "GiveItem" method of the callback object (the only answer the binding listens
// to) and nothing is granted.
using UnityEngine;

public static class PurchaseServiceJava
{
	public const string CLASS_NAME = "com.valdefen.purchases.WTIAPWrapper";

	public static void Register()
	{
		EngineHost.RegisterJavaClass(CLASS_NAME, CallStatic);
	}

	private static object CallStatic(string method, object[] args)
	{
		if (method == "StartPurchase")
		{
			Debug.Log("WTIAPWrapper: purchase of " + args[0] + " cancelled, nothing granted");
		}
		return null;
	}
}
