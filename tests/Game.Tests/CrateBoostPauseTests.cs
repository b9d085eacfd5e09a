// Jobs 5, 6 and 14 (boosts, crates, pause): a crate on the lane is collected and opened on the crate
// screen, its prize drawn by the prizes' probabilities; a chosen boost fires in the roll, is used up and
// its pins give the boost bonus; pause, resume, options and quit with confirmation lead where the code says.
using UnityEngine;

namespace Game.Tests;

public class CrateBoostPauseTests
{
	// A finished tutorial on a PC build (rolls by keys); a paid build starts with its free crates.
	static void StartGame(string buildType = "Production-Free")
	{
		GameSession.Start(GameSession.Settings("Standalone-PC", buildType));
		PlayerPrefs.SetInt(Definitions.TUTORIAL_STATE, (int)TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP);
		TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
		GameSession.Run("tap playButton", "wait 4");
	}

	// Runs the game until the condition holds (at most the given game seconds).
	static void WaitFor(System.Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds && !condition(); t += 0.5f)
		{
			GameSession.Run("wait 0.5");
		}
	}

	static Player CurrentPlayer => RegularGameplayManager.Singleton.CurrentPlayer;

	// Only the named prize can come out of a crate.
	static void OnlyPrize(CratePrize prize)
	{
		foreach (Boost boost in BoostManager.Singleton.RegularGameBoosts)
		{
			boost.ProbabilityOfAppearance = boost == (object)prize ? 1f : 0f;
		}
		foreach (Multiplier multiplier in MultiplierManager.Singleton.RegularGameMultipliers)
		{
			multiplier.ProbabilityOfAppearance = multiplier == (object)prize ? 1f : 0f;
		}
	}

	[Fact]
	public void PurchasedCrateIsCollectedOnTheLaneAndItsPrizeFollowsTheProbabilities()
	{
		StartGame("Production-Paid");
		Assert.Equal(5, CrateInventoryManager.Instance.AmountOfPurchasedCrates());
		// A seed whose first draw puts the crate on a centre spot, in the bear's straight line.
		int seed = 1;
		while (true)
		{
			EngineHost.SetRandomSeed(seed);
			if (UnityEngine.Random.Range(0, 24) % 3 == 1) break;
			seed++;
		}
		EngineHost.SetRandomSeed(seed);
		GameSession.Run("tap purchasedCratesButton", "wait 0.5");
		Assert.Equal(4, CrateInventoryManager.Instance.AmountOfPurchasedCrates());
		Assert.Equal(0f, GameObject.FindGameObjectWithTag(Definitions.CRATER_TAG).transform.position.x);
		OnlyPrize(BoostManager.Singleton.GetBoost(Boost.POWER_TYPE.INFLATE_TYPE));

		GameSession.Run("key DownArrow 1.5");
		WaitFor(() => MenuManager.saveScreen == MenuManager.Screens.CRATES_SCREEN, 30);
		Assert.Equal(1, PlayerPrefs.GetInt(Definitions.COLLECTED_CRATES_KEY));
		Assert.Equal(MenuManager.Screens.CRATES_SCREEN, MenuManager.saveScreen);
		CrateSelector.numberOfCrates++; // a second crate waits behind this one
		GameSession.Run("wait 1", "tap CrateTap", "tap CrateTap", "tap CrateTap", "wait 1.5");
		Assert.Equal(1, CurrentPlayer.GetAmountOfBoost(Boost.POWER_TYPE.INFLATE_TYPE));
		Assert.Contains("CrateText: You got an Inflate boost!", PlayerCommands.Look());

		OnlyPrize(MultiplierManager.Singleton.RegularGameMultipliers[0]);
		GameSession.Run("wait 2.5", "tap CrateTap", "tap CrateTap", "tap CrateTap", "wait 1.5");
		Assert.Equal(2, CurrentPlayer.PlayerGame.CurrentMultiplier);
		Assert.Equal(1, CurrentPlayer.GetTotalAmountOfBoost());
		Assert.Equal(1, RegularGameplayManager.Singleton.NumberOfBoostCollected);
	}

	[Fact]
	public void ExpectedCratesChooseTheCrateRoundsEachShownOnce()
	{
		GameSession.Start();
		PlayerPrefs.SetInt(Definitions.CRATES_PER_ROUND_SAVE_KEY, 3);
		var game = new Player().PlayerGame;
		game.CreateAllRounds();
		int crateRounds = 0;
		for (int round = 0; round < 10; round++)
		{
			game.CurrentRound = round;
			crateRounds += game.IsRoundWithBoost() ? 1 : 0;
			Assert.False(game.IsRoundWithBoost());
		}
		Assert.Equal(3, crateRounds);
	}

	[Fact]
	public void ChosenBoostFiresInTheRollIsUsedUpAndItsPinsGiveTheBonus()
	{
		StartGame();
		CurrentPlayer.AddBoost(Boost.POWER_TYPE.SNOW_BALL_THROW_TYPE);
		GameObject.Find("pb_hud_regular(Clone)").GetComponent<HudControlRegularScreen>().SearchPlayerPowerUps();
		EngineHost.LogLines.Clear();
		GameSession.Run("tap chooseBoostButton", "wait 1");
		Assert.Equal(MenuManager.Screens.BOOST_SELECT, MenuManager.saveScreen);
		Assert.Contains("BoostAmount_SNOW_BALL_THROW_TYPE: x1", PlayerCommands.Look());
		GameSession.Run("tap BoostButton_JET_PACK_TYPE", "wait 0.5");
		Assert.Equal(MenuManager.Screens.BOOST_SELECT, MenuManager.saveScreen); // not held: stays
		GameSession.Run("tap BoostButton_SNOW_BALL_THROW_TYPE", "wait 1");
		Assert.Equal(MenuManager.Screens.INGAME_REGULAR, MenuManager.saveScreen);
		Assert.Equal(Boost.POWER_TYPE.SNOW_BALL_THROW_TYPE, BoostManager.Singleton.SelectedBoost.boostID);

		GameSession.Run("drag Player 0 -150");
		WaitFor(() => MenuManager.saveScreen != MenuManager.Screens.INGAME_REGULAR, 30);
		Assert.False(CurrentPlayer.HasBoost(Boost.POWER_TYPE.SNOW_BALL_THROW_TYPE));
		Assert.Equal(1, RegularGameplayManager.Singleton.NumberOfBoostUsed);
		Assert.True(CurrentPlayer.PlayerGame.GetTotalPolarScore()["boostBonus"] > 0);
		Assert.DoesNotContain(EngineHost.LogLines, line => line.Contains("Exception"));
	}

	// A boost chosen again after the jet pack shows its own bear.
	[Fact]
	public void EachChosenBoostShowsItsBear()
	{
		StartGame();
		CurrentPlayer.AddBoost(Boost.POWER_TYPE.INFLATE_TYPE);
		CurrentPlayer.AddBoost(Boost.POWER_TYPE.JET_PACK_TYPE);
		GameObject.Find("pb_hud_regular(Clone)").GetComponent<HudControlRegularScreen>().SearchPlayerPowerUps();
		BearTube bear = GameObject.FindGameObjectWithTag(Definitions.PLAYER_TAG).GetComponent<Character>().GetBear();
		foreach (string boost in new[] { "INFLATE_TYPE", "JET_PACK_TYPE", "INFLATE_TYPE" })
		{
			GameSession.Run("tap chooseBoostButton", "wait 1", "tap BoostButton_" + boost, "wait 1");
			Assert.Equal(MenuManager.Screens.INGAME_REGULAR, MenuManager.saveScreen);
		}
		Assert.True(bear.inflateBearRenderer.enabled);
	}

	[Fact]
	public void PauseResumesOpensOptionsAndQuitsHomeOnlyAfterConfirmation()
	{
		StartGame();
		GameSession.Run("tap pauseButton", "wait 1");
		Assert.Equal(MenuManager.Screens.PAUSE, MenuManager.saveScreen);
		Assert.Equal(0f, Time.timeScale);
		GameSession.Run("tap resumeButton", "wait 1");
		Assert.Equal(MenuManager.Screens.INGAME_REGULAR, MenuManager.saveScreen);
		Assert.Equal(1f, Time.timeScale);

		GameSession.Run("key Escape", "wait 1");
		Assert.Equal(MenuManager.Screens.PAUSE, MenuManager.saveScreen);
		GameSession.Run("tap optionsButton", "wait 1");
		Assert.Equal(MenuManager.Screens.OPTIONS_INGAME, MenuManager.saveScreen);
		GameSession.Run("tap backButton", "wait 1");
		Assert.Equal(MenuManager.Screens.PAUSE, MenuManager.saveScreen);

		GameSession.Run("tap quitButton", "wait 1");
		Assert.Equal(MenuManager.Screens.CONFIRMATION_DIALOG_INGAME, MenuManager.saveScreen);
		GameSession.Run("tap noButton", "wait 1");
		Assert.Equal(MenuManager.Screens.PAUSE, MenuManager.saveScreen);

		// Coming back to the app while the bear rolls pauses the game.
		GameSession.Run("tap resumeButton", "wait 1", "key DownArrow 1.5", "wait 1");
		EngineHost.SetApplicationPaused(true);
		EngineHost.SetApplicationPaused(false);
		GameSession.Run("wait 1");
		Assert.Equal(MenuManager.Screens.PAUSE, MenuManager.saveScreen);
		GameSession.Run("tap quitButton", "wait 1", "tap yesButton", "wait 2");
		Assert.Equal(MenuManager.Screens.MAIN_MENU, MenuManager.saveScreen);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(RegularGameplayManager.Singleton.IsGameStarted);
	}
}
