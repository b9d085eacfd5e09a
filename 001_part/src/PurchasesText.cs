/*
 * Localization keys for purchase messages. GooglePlayAppPurchasesManager passes the completed key
 * literally.
 */
using UnityEngine;

public class PurchasesText {
	public const string PURCHASE_FAILED = "PurchaseFailedText";
	public const string PURCHASE_COMPLETE = "PurchaseCompletedText";
	public const string PURCHASE_CANCELLED = "PurchaseCancelledText";
	public const string WAITING = "WaitingText";
}
