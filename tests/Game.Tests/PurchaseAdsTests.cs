// Jobs 7 and 8 (purchases, paid version, ads, brand boost): the store stand-ins answer unpaid, so
// nothing is granted; a paid answer is simulated here only, by sending the store's native callback.
using System.Collections;
using UnityEngine;

namespace Game.Tests;

public class PurchaseAdsTests
{
	static int PurchasedCrates => CrateInventoryManager.Instance.AmountOfPurchasedCrates();

	static bool Logged(string line) => EngineHost.LogLines.Exists(l => l.Contains(line));

	[Fact]
	public void BuyingCratesFromTheHudEndsInTheFailurePopupWithNothingGranted()
	{
		GameSession.Start(GameSession.Settings("Amazon", "Production-Free"));
		GameSession.Run("tap polarCaveButton", "wait 4", "tap purchasedCratesButton", "wait 1");
		Assert.Equal(MenuManager.Screens.PURCHASE_CRATES_SCREEN, MenuManager.saveScreen);
		GameSession.Run("tap buy25CratesButton", "wait 1");
		Assert.Contains("popUpText: " + BELVONIALocalizer.LocalizeText("PurchaseFailedText"), PlayerCommands.Look());
		Assert.Equal(0, PurchasedCrates);
		Assert.False(PaidVersionManager.IsPaidVersion);
		GameSession.Run("tap storePopupCloseButton", "wait 1");
		Assert.DoesNotContain("popUpText", PlayerCommands.Look());
	}

	[Fact]
	public void PaidAnswersGrantCratesAndRemoveAdsAndBothPersist()
	{
		GameSession.Start(GameSession.Settings("ValdeFen", "Production-Free"));
		InAppPurchasesManager.Singleton.PurchaseCrates(25);
		EngineHost.UnitySendMessage("WTIAPCallbackHandler", "GiveItem", "{\"ItemName\":\"25crate\"}");
		Assert.Equal(25, PurchasedCrates);

		GameSession.Start(GameSession.Settings("GooglePlay", "Production-Free"));
		InAppPurchasesManager.Singleton.PurchaseCrates(50);
		EngineHost.UnitySendMessage("GoogleIABManager", "purchaseSucceeded", "{\"productId\":\"test_50crates\",\"purchaseState\":0}");
		Assert.Equal(50, PurchasedCrates);

		string data = GameSession.Start(GameSession.Settings("Amazon", "Production-Free"));
		Assert.False(PaidVersionManager.IsPaidVersion);
		InAppPurchasesManager.Singleton.RemoveAd();
		EngineHost.UnitySendMessage("AmazonIAPManager", "purchaseSuccessful", "{\"sku\":\"removeAds\"}");
		InAppPurchasesManager.Singleton.PurchaseCrates(10);
		EngineHost.UnitySendMessage("AmazonIAPManager", "purchaseSuccessful", "{\"sku\":\"10crate\"}");
		Assert.True(InAppPurchasesManager.Singleton.AdRemoved);
		// Saved: a fresh engine reading the data folder sees both.
		EngineHost.Reset(data, Path.Combine(AppContext.BaseDirectory, "Resources"));
		Assert.True(PaidVersionManager.IsPaidVersion);
		Assert.Equal(10, new InventoryManager().AmountOfInventoryItem(InventoryKeys.PURCHASED_CRATES_KEY));
	}

	[Fact]
	public void AdsAreAskedBeforeConfiguredFramesOnlyWhenNotPaid()
	{
		GameSession.Start();
		ConfigureAdsBeforeFirstFrame();
		GameSession.Run("tap polarCaveButton", "wait 4");
		Assert.True(Logged("FRAME WITH AD! 0"));
		Assert.True(Logged("WTAddsWrapper: no ad to show"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(AddSystemManager.Singleton.StopDrag);

		// Remove ads bought from the main menu's button (paid answer simulated): no ad is asked.
		GameSession.Start();
		// Tapped frame by frame, so the paid answer comes as soon as the store is asked (before the stand-in's cancel).
		EngineHost.SetMousePosition(PlayerCommands.At("buyRemoveAdsButton"));
		for (int frame = 0; frame < 10; frame++)
		{
			EngineHost.SetMouseButton(0, frame == 1);
			EngineHost.Frame();
			if (Logged("GoogleIAB: purchase of test_remove_ads"))
			{
				EngineHost.UnitySendMessage("GoogleIABManager", "purchaseSucceeded", "{\"productId\":\"test_remove_ads\",\"purchaseState\":0}");
				break;
			}
		}
		GameSession.Run("wait 1");
		Assert.True(PaidVersionManager.IsPaidVersion);
		Assert.Null(GameObject.Find("buyRemoveAdsButton"));
		ConfigureAdsBeforeFirstFrame();
		GameSession.Run("tap polarCaveButton", "wait 4");
		Assert.False(Logged("WTAddsWrapper: no ad to show"));
	}

	[Fact]
	public void FreeCrateBannerFollowsTheCampaignCheck()
	{
		// A campaign reported by the native side puts up the banner in a single-player game; the
		// next check (the stand-in has none) takes it down.
		GameSession.Start();
		GameSession.Run("tap playButton", "wait 4");
		TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
		EngineHost.UnitySendMessage("BrandBoostManager", "ExistCampaign", "true");
		EngineHost.Frame();
		Assert.NotNull(GameObject.Find("pb_free_crate_banner(Clone)"));
		GameSession.Run("wait 1");
		Assert.False(BrandBoostManager.campaignAvailable);
		Assert.Null(GameObject.Find("pb_free_crate_banner(Clone)"));
	}

	static void ConfigureAdsBeforeFirstFrame()
	{
		ShowAdsBeforeFramesGameModifierMessage adConfig = new ShowAdsBeforeFramesGameModifierMessage();
		adConfig.InterpretData(new Hashtable { { "showAdsBeforeFrames", new ArrayList { "1" } } });
		adConfig.SendMessageToGame();
	}
}
