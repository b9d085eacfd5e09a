// Stand-in for the Java store class the purchase binding calls ("com.valdefen.purchases.WTIAPWrapper",
// methods StartService and StartPurchase). It keeps the service settings and every requested item,
// and answers unpaid: a purchase is cancelled, so the store never calls back the "GiveItem" method
// of the callback object (the only answer the binding listens to) and nothing is granted.
using System.Collections.Generic;
using UnityEngine;

public static class PurchaseServiceJava
{
	public const string CLASS_NAME = "com.valdefen.purchases.WTIAPWrapper";

	private static readonly List<string> _requested = new List<string>();

	public static bool Started { get; private set; }
	public static string CallbackObjectName { get; private set; }

	public static IReadOnlyList<string> RequestedItems
	{
		get { return _requested; }
	}

	public static void Register()
	{
		Started = false;
		CallbackObjectName = null;
		_requested.Clear();
		EngineHost.RegisterJavaClass(CLASS_NAME, CallStatic);
	}

	private static object CallStatic(string method, object[] args)
	{
		if (method == "StartService")
		{
			// partner, site, game, user id, licence key, callback object name.
			Started = true;
			CallbackObjectName = (string)args[5];
		}
		else if (method == "StartPurchase")
		{
			_requested.Add((string)args[0]);
			Debug.Log("WTIAPWrapper: purchase of " + args[0] + " cancelled, nothing granted");
		}
		return null;
	}
}
