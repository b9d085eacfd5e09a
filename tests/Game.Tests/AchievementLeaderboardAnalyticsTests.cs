// Jobs 10, 11 and 17 (achievements, leaderboards and sign-in, analytics). Games are played by throwing
// the bear, whose turn scores the pins and runs its AchievementChecker; screens are reached by tapping.
using System.Text.Json;
using System.Web;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Game.Tests;

public class AchievementLeaderboardAnalyticsTests
{
	const string Perfect = "XXXXXXXXXXXX";

	// Plays the bear's turns to the score card, each scored by the checker the bear runs: 'X' a strike (the
	// HUD's cheat button downs the pins, then the bear is thrown), 'L' a ball steered hard left (3 pins of a
	// full rack, none of what the first ball of the frame left).
	static void Roll(string balls)
	{
		foreach (char ball in balls)
		{
			GamePlayTests.WaitForTheThrow();
			GameSession.Run(ball == 'X' ? "tap cheatButton" : "wait 0", "drag Player 0 -150", ball == 'X' ? "wait 0.5" : "key LeftArrow 4");
		}
		GamePlayTests.WaitForTheThrow();
		Assert.Equal(MenuManager.Screens.SINGLE_SCORECARD, MenuManager.saveScreen);
	}

	// From the score card to the main menu, which asks the message server again (its UI waits meanwhile).
	static void Home()
	{
		GameSession.Run("tap homeRegularButton", "wait 1");
		EngineHost.WaitForRequests(5000);
		GameSession.Run("wait 2");
		Assert.Equal(MenuManager.Screens.MAIN_MENU, MenuManager.saveScreen);
	}

	static void ClosePopup()
	{
		GameSession.Run("tap pb_popup_close_button", "wait 1");
		Assert.Null(GameObject.Find("pb_popup"));
	}

	static string Text(string name) => GameObject.Find(name).GetComponent<BELVONIAText>().Text;

	[Fact]
	public void PerfectGameUnlocksItsAchievementsWhichAreReportedAndSaved()
	{
		string data = GameSession.StartPastTheTutorial();
		GameSession.Run("tap playButton");
		Roll(Perfect);
		AchievementManager achievements = AchievementManager.Instance;
		foreach (string id in new[] { "Strike_One", "Turkey", "Perfect_Game" })
		{
			Assert.Equal(100, achievements.GetAchievementProgress(id));
			Assert.True(achievements.PlayerAchievements[id].Reported);
		}
		Assert.Equal(0, achievements.GetAchievementProgress("Lesson_Time"));
		Assert.Equal(0, achievements.GetAchievementProgress("Strong_Finish"));
		// One banner at a time (three seconds each), each unlock's in turn.
		GameSession.Run("wait 9");
		Assert.Equal(3, EngineHost.LogLines.Count(l => l == "Finished showing!"));

		// Saved on the device: a fresh read of the data folder's preferences has them.
		EngineHost.Reset(data, Path.Combine(AppContext.BaseDirectory, "Resources"));
		achievements.LoadPlayerData();
		Assert.Equal(100, achievements.GetAchievementProgress("Perfect_Game"));
		Assert.Equal(0, achievements.GetAchievementProgress("Crazy_Driver"));
	}

	[Fact]
	public void FinishedGamesEnterTheLocalTopThreeInOrderShownOnTheLeaderboardTab()
	{
		GameSession.StartPastTheTutorial();
		GameSession.Run("tap playButton");
		// 57 with three strikes in the tenth, 40, 30, then 300.
		string low = string.Concat(Enumerable.Repeat("LL", 9));
		foreach (string game in new[] { low + "XXX", "X" + low, low + "LL", Perfect })
		{
			Roll(game);
			if (game != Perfect)
				GameSession.Run("tap restartRegularButton");
		}
		Home();
		Assert.Equal(100, AchievementManager.Instance.GetAchievementProgress("Strong_Finish"));
		Assert.Equal(100, AchievementManager.Instance.GetAchievementProgress("Lesson_Time"));
		Assert.Equal(4, PlayerPrefs.GetInt("CompletedGames"));
		AndroidGameCenterWrapper local = (AndroidGameCenterWrapper)GameCenterWrapperFactory.GetInstanceForCurrentDevice();
		Assert.Equal(new[] { 300, 57, 40 }, local.BowlingScoreLeaderBoardManager.TopScores.Select(s => s.First));

		// The achievements button opens the game center screen: the list, then the leaderboards tab.
		GameSession.Run("tap achievementButton", "wait 1");
		Assert.Equal(MenuManager.Screens.GAME_CENTER_SCREEN, MenuManager.saveScreen);
		SingleAchievement[] listed = GameObject.Find("pb_game_center(Clone)").GetComponentsInChildren<SingleAchievement>(true);
		Assert.Equal("100%", listed.Single(a => a.TitleText == "Strong Finish").ProgressText);
		Assert.Equal("0%", listed.Single(a => a.TitleText == "Crazy Driver").ProgressText);
		GameSession.Run("tap leaderboardsTab", "wait 1");
		// Each tab answers a tap once, however many frames the screen has been up.
		Assert.Single(GameObject.Find("leaderboardsTab").GetComponent<FPLUITap>().OnTap.GetInvocationList());
		Assert.Equal(new[] { "300", "57", "40" }, Enumerable.Range(1, 3).Select(i => Text("bowling_score_leaderboard/leaderboard_cell_" + i + "/scoreText")));
	}

	// The player who accepts the platform's sign-in dialog.
	sealed class AcceptingUser : ILocalUser
	{
		public bool authenticated => SignInService.Default.authenticated;
		public string userName => SignInService.Default.userName;
		public void Authenticate(Action<bool> callback)
		{
			SignInService.Default.SignedIn = true;
			SignInService.Default.UserName = "Polar";
			callback(true);
		}
	}

	[Fact]
	public void IOSReportsThroughTheSignInServiceOnceThePlayerSignsIn()
	{
		GameSession.StartPastTheTutorial(GameSession.Settings("iOS", "Production-Free"));
		GameSession.Run("tap playButton");
		Roll(Perfect);
		// Signed out: progress stays on the device, unreported, and the score is refused.
		Assert.False(AchievementManager.Instance.PlayerAchievements["Perfect_Game"].Reported);
		Assert.Empty(SignInService.Default.AchievementProgress);
		Assert.Empty(SignInService.Default.SubmittedScores);

		Home();
		// Two failed sign-ins from the button: try later, then log in through the platform's app.
		GameSession.Run("tap achievementButton", "wait 1");
		Assert.Equal(BELVONIALocalizer.LocalizeText("TryAgainLaterText"), Text("pb_popup_message"));
		ClosePopup();
		GameSession.Run("tap achievementButton", "wait 1");
		Assert.Equal(BELVONIALocalizer.LocalizeText("LogInGCAppText"), Text("pb_popup_message"));
		ClosePopup();

		EngineHost.LocalUser = new AcceptingUser();
		GameSession.Run("tap achievementButton", "wait 1");
		Assert.Equal(100f, SignInService.Default.AchievementProgress["Perfect_Game"]);
		Assert.True(AchievementManager.Instance.PlayerAchievements["Perfect_Game"].Reported);
		Assert.Equal(1, SignInService.Default.OverlaysShown);

		GameSession.Run("tap playButton");
		Roll(string.Concat(Enumerable.Repeat("LL", 10)));
		var score = Assert.Single(SignInService.Default.SubmittedScores);
		Assert.Equal(Definitions.IPHONE_LEADER_BOARD_ID, score.Key);
		var game = RegularGameplayManager.Singleton.GetPlayer(0).PlayerGame;
		Assert.Equal(game.PlayerScores[9].TotalScore + game.GetTotalPolarScoreBonus(), score.Value);
		Assert.Equal(100f, SignInService.Default.AchievementProgress["Lesson_Time"]);
	}

	[Fact]
	public void FinishedGameSendsItsAnalyticsEventsDecodedAtTheCollector()
	{
		using MessageServerHost server = MessageServerHost.Start(Directory.CreateTempSubdirectory("analytics-test").FullName);
		GameSession.StartPastTheTutorial(null, GameSession.Resources(server.BaseUrl));
		GameSession.Run("tap playButton");
		Roll(Perfect);
		// The end of the game sends eight events (sent at once, they may arrive in any order).
		(string, string)[] ending =
		{
			(Definitions.GAME_SESSION, Definitions.END), (Definitions.GAME_SESSION, Definitions.GAME_STATS), (Definitions.GAME_SESSION, Definitions.SETTING_STATS),
			(Definitions.GAME_SESSION, Definitions.ITEM_STATS), (Definitions.ITEM_DROP, Definitions.CRATE), (Definitions.ITEM_PICKUP, Definitions.CRATE),
			(Definitions.ITEM_COLLECTED, Definitions.BOOST), (Definitions.ITEM_USED, Definitions.BOOST),
		};
		var events = new List<(string category, string action, string text)>();
		for (int i = 0; i < 20 && !ending.All(x => events.Any(e => (e.category, e.action) == x)); i++)
		{
			EngineHost.WaitForRequests(5000);
			EngineHost.Frame();
			events = server.Collected.Select(url =>
			{
				JsonElement evt = JsonDocument.Parse(HttpUtility.ParseQueryString(new Uri(url).Query)["data"]).RootElement.GetProperty("evt");
				return (evt.GetProperty("ect").GetString(), evt.GetProperty("ac").GetString(), evt.GetRawText());
			}).ToList();
		}
		Assert.All(ending, x => Assert.Single(events, e => (e.category, e.action) == x));
		Assert.Contains(events, e => e.category == Definitions.GAME_SESSION && e.action == Definitions.START && e.text.Contains("\"sp\""));
		Assert.Contains("\"fin\"", events.Single(e => e.action == Definitions.END).text);
		Assert.Contains("\"round\",\"v\":9", events.Single(e => e.action == Definitions.GAME_STATS).text);
		Assert.Equal(new[] { "Perfect_Game", "Strike_One", "Turkey" }, events.Where(e => e.action == Definitions.ACHIEVEMENTS)
			.Select(e => JsonDocument.Parse(e.text).RootElement.GetProperty("c").GetProperty("dim").GetProperty("1").GetProperty("v").GetString()).Order());
	}
}
