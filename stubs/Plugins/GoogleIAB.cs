// Stand-in for the Google Play in-app billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase,
// GoogleSkuInfo). The store answers unpaid: billing is supported, an inventory query lists the
// queried products with nothing owned, every purchase fails as cancelled and nothing is consumed.
// Answers come back in a later frame the way the native side sends them: by name to the
// "GoogleIABManager" object, whose methods (billingSupported, queryInventorySucceeded,
// purchaseSucceeded, purchaseFailed; JSON as built below) raise the manager's static events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public class GooglePurchase
{
	public enum GooglePurchaseState { Purchased, Canceled, Refunded }

	public string productId;
	public GooglePurchaseState purchaseState;

	internal GooglePurchase(JsonElement json)
	{
		productId = json.GetProperty("productId").GetString();
		purchaseState = (GooglePurchaseState)json.GetProperty("purchaseState").GetInt32();
	}
}

public class GoogleSkuInfo
{
	public string productId;

	internal GoogleSkuInfo(JsonElement json)
	{
		productId = json.GetProperty("productId").GetString();
	}
}

public class GoogleIAB
{
	private const string MANAGER = "GoogleIABManager";

	public static void init(string publicKey)
	{
		if (GameObject.Find(MANAGER) == null)
		{
			GameObject manager = new GameObject(MANAGER);
			GameObject.DontDestroyOnLoad(manager);
			manager.AddComponent<GoogleIABManager>();
		}
		NativeCallbacks.Post(MANAGER, "billingSupported", string.Empty);
	}

	public static void queryInventory(string[] skus)
	{
		string json = JsonSerializer.Serialize(new { purchases = new object[0], skus = skus.Select(s => new { productId = s }) });
		NativeCallbacks.Post(MANAGER, "queryInventorySucceeded", json);
	}

	public static void purchaseProduct(string sku)
	{
		Debug.Log("GoogleIAB: purchase of " + sku + " cancelled");
		NativeCallbacks.Post(MANAGER, "purchaseFailed", "User cancelled the purchase of " + sku);
	}

	public static void consumeProduct(string sku)
	{
		Debug.Log("GoogleIAB: " + sku + " is not owned, nothing consumed");
	}

	public static void consumeProducts(string[] skus)
	{
		foreach (string sku in skus)
		{
			consumeProduct(sku);
		}
	}
}

public class GoogleIABManager : MonoBehaviour
{
	public static event Action billingSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;

	public void billingSupported(string empty)
	{
		if (billingSupportedEvent != null) billingSupportedEvent();
	}

	public void queryInventorySucceeded(string json)
	{
		JsonElement root = JsonDocument.Parse(json).RootElement;
		List<GooglePurchase> purchases = root.GetProperty("purchases").EnumerateArray().Select(e => new GooglePurchase(e)).ToList();
		List<GoogleSkuInfo> skus = root.GetProperty("skus").EnumerateArray().Select(e => new GoogleSkuInfo(e)).ToList();
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
	}

	public void purchaseSucceeded(string json)
	{
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(new GooglePurchase(JsonDocument.Parse(json).RootElement));
	}

	public void purchaseFailed(string error)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent(error);
	}
}
