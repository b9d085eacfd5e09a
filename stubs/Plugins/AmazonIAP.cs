// Stand-in for the Amazon in-app purchasing plug-in (AmazonIAP, AmazonIAPManager, AmazonItem,
// AmazonReceipt). The store answers unpaid: the SDK reports itself available (not sandbox), an item
// data request returns every requested SKU as an available item, and every purchase fails.
// Answers come back in a later frame the way the native side sends them: by name to the
// "AmazonIAPManager" object (the manager names its object so), whose methods (onSdkAvailable,
// itemDataRequestFailed, itemDataRequestFinished, purchaseUpdatesRequestFailed,
// purchaseUpdatesRequestSuccessful, purchaseSuccessful, purchaseFailed; JSON as built or read
// below) raise the manager's static events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public class AmazonItem
{
	public string sku;

	internal AmazonItem(JsonElement json)
	{
		sku = json.GetProperty("sku").GetString();
	}
}

public class AmazonReceipt
{
	public string sku;

	internal AmazonReceipt(JsonElement json)
	{
		sku = json.GetProperty("sku").GetString();
	}
}

public class AmazonIAP
{
	private const string MANAGER = "AmazonIAPManager";

	public static void initiateItemDataRequest(string[] items)
	{
		string json = JsonSerializer.Serialize(new { unavailableSkus = new string[0], availableItems = items.Select(s => new { sku = s }) });
		NativeCallbacks.Post(MANAGER, "itemDataRequestFinished", json);
	}

	public static void initiatePurchaseRequest(string sku)
	{
		Debug.Log("AmazonIAP: purchase of " + sku + " failed");
		NativeCallbacks.Post(MANAGER, "purchaseFailed", "FAILED");
	}
}

public class AmazonIAPManager : MonoBehaviour
{
	public static event Action<bool> onSdkAvailableEvent;
	public static event Action itemDataRequestFailedEvent;
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static event Action purchaseUpdatesRequestFailedEvent;
	public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static event Action<string> purchaseFailedEvent;

	private void Awake()
	{
		gameObject.name = "AmazonIAPManager";
		NativeCallbacks.Post(gameObject.name, "onSdkAvailable", "False");
	}

	public void onSdkAvailable(string isSandbox)
	{
		if (onSdkAvailableEvent != null) onSdkAvailableEvent(bool.Parse(isSandbox));
	}

	public void itemDataRequestFailed(string empty)
	{
		if (itemDataRequestFailedEvent != null) itemDataRequestFailedEvent();
	}

	public void itemDataRequestFinished(string json)
	{
		JsonElement root = JsonDocument.Parse(json).RootElement;
		List<string> unavailable = root.GetProperty("unavailableSkus").EnumerateArray().Select(e => e.GetString()).ToList();
		List<AmazonItem> items = root.GetProperty("availableItems").EnumerateArray().Select(e => new AmazonItem(e)).ToList();
		if (itemDataRequestFinishedEvent != null) itemDataRequestFinishedEvent(unavailable, items);
	}

	public void purchaseUpdatesRequestFailed(string empty)
	{
		if (purchaseUpdatesRequestFailedEvent != null) purchaseUpdatesRequestFailedEvent();
	}

	public void purchaseUpdatesRequestSuccessful(string json)
	{
		JsonElement root = JsonDocument.Parse(json).RootElement;
		List<string> revoked = root.GetProperty("revokedSkus").EnumerateArray().Select(e => e.GetString()).ToList();
		List<AmazonReceipt> receipts = root.GetProperty("receipts").EnumerateArray().Select(e => new AmazonReceipt(e)).ToList();
		if (purchaseUpdatesRequestSuccessfulEvent != null) purchaseUpdatesRequestSuccessfulEvent(revoked, receipts);
	}

	public void purchaseSuccessful(string json)
	{
		if (purchaseSuccessfulEvent != null) purchaseSuccessfulEvent(new AmazonReceipt(JsonDocument.Parse(json).RootElement));
	}

	public void purchaseFailed(string reason)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent(reason);
	}
}
