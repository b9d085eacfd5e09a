/*
 * iOS store manager that adds a waiting-popup prefab field and keeps the base class's empty
 * methods.
 */
using UnityEngine;

public class IphoneInAppPurchasesManager : PurchasesManager {
	
	public GameObject waitingPopUpPrefab;

}
