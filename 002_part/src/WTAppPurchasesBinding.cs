using UnityEngine;
using System;

public class WTAppPurchasesBinding
{
	private static string CLASS_NAME_ANDROID_PURCHASES = "com.valdefen.purchases.WTIAPWrapper";
	private const string CONFIRM_PURCHASE = "ConfirmPurchase";
	private const string ITEM_NOT_GRANTED = "ItemNotGranted";
	
	private static String START_SERVICE = "StartService";
	private static String START_PURCHASE = "StartPurchase";
	
	private const string partner = "valdefen";
#if UNITY_IPHONE
	private const string site = "YOUR_IOS_SITE_ID";
	private const string game = "YOUR_IOS_GAME_ID";
#elif UNITY_ANDROID && (AMAZON_LEGACY || AMAZONBUILD)
	private const string site = "YOUR_KINDLE_SITE_ID";
	private const string game = "YOUR_KINDLE_GAME_ID";
#elif UNITY_ANDROID
	private const string site = "YOUR_ANDROID_SITE_ID";
	private const string game = "YOUR_ANDROID_GAME_ID";
#else
	private const string site = "";
	private const string game = "";
#endif
	private const string userId = "";
	
	private const string callbackHandlerName = "WTIAPCallbackHandler";
	
	private const string signature = "YOUR_LICENSE_PUBLIC_KEY";
	
	private static AndroidJavaClass classHandler = null;
	private static WTIAPCallbackHandler callbackHandler = null;
	
	public static void StartService()
	{
		if (null == classHandler)
		{
			classHandler = new AndroidJavaClass(CLASS_NAME_ANDROID_PURCHASES);
			classHandler.CallStatic(START_SERVICE, partner, site, game, string.Empty, signature, callbackHandlerName);
		}
		
		if (null == callbackHandler)
		{
			GameObject go = new GameObject(callbackHandlerName);
			callbackHandler = go.AddComponent<WTIAPCallbackHandler>();
			
			GameObject.DontDestroyOnLoad(go);
		}
	}
	
	public static void StartPurchase(string pItemName, Func<string,bool> grantItem)
	{
		classHandler.CallStatic(START_PURCHASE, pItemName);
		callbackHandler.grantItem = MakeHandler(grantItem);
	}
	
	static Action<string> MakeHandler (Func<string,bool> fun) 
	{
		return (string json)=>{
			fun(json);
		};
	}
	
}

public class WTIAPCallbackHandler : MonoBehaviour
{
	public Action<string> grantItem;
	
	public void GiveItem(string itemJson)
	{
		if (grantItem != null)
		{
			grantItem(itemJson);
			grantItem = null;
		}
	}
}
