// Jobs 1-3 (gameplay): from the main menu a player drags the bear back and lets go, steers it down the
// lane into the pins (physics stand-in), PinManager counts them, the score card scores the frames; a
// single game ends on its score card, a two-player game on the winner (or tie) screen.
using UnityEngine;

namespace Game.Tests;

public class GamePlayTests
{
	static RegularCharacter Bear => GameObject.FindGameObjectWithTag(Definitions.PLAYER_TAG).GetComponent<RegularCharacter>();

	static List<Pin> StandingPins() =>
		GameObject.FindGameObjectsWithTag(Definitions.PIN_TAG).Select(p => p.GetComponent<Pin>()).Where(p => !p.IsDown).ToList();

	static bool GameOver => MenuManager.saveScreen is MenuManager.Screens.SINGLE_SCORECARD or MenuManager.Screens.MULTIPLAYER_SCORECARD
		or MenuManager.Screens.MULTIPLAYEER_WINNER_SCREEN;

	// Until the bear waits on the lane for a throw: skips the scenes between throws and opens crates, as a player would.
	internal static void WaitForTheThrow()
	{
		for (int i = 0; i < 600 && !GameOver; i++)
		{
			switch (MenuManager.saveScreen)
			{
			case MenuManager.Screens.INGAME_REGULAR when !Bear.IsShooting():
				GameSession.Run("wait 0.5");
				return;
			case MenuManager.Screens.CUT_SCENE_SCREEN or MenuManager.Screens.RETURN_SCREEN:
				GameSession.Run("key Space");
				break;
			case MenuManager.Screens.CRATES_SCREEN:
				GameSession.Run(GameObject.Find("PlayButton") != null ? "tap PlayButton" : "tap CrateTap", "wait 1");
				break;
			default:
				GameSession.Run("wait 0.1");
				break;
			}
		}
	}

	// One throw: pulled straight back from the bear and let go, dx pixels to the side (about 40 px a unit of lane).
	// Returns the pins it knocked down, as the player sees them lie when the bear stops.
	static int Throw(int dx)
	{
		int before = StandingPins().Count;
		GameSession.Run($"drag Player {dx} -150", "wait 0.1");
		Assert.True(Bear.IsShooting());
		while (Bear.IsShooting() && !Bear.levelDone)
		{
			GameSession.Run("wait 0.1");
		}
		GameSession.Run("wait 2.5");
		return before - StandingPins().Count;
	}

	// Aims at the standing pin with most standing pins beside it.
	static int Aim() => (int)(StandingPins().OrderByDescending(p => StandingPins().Count(o => Mathf.Abs(o.transform.position.x - p.transform.position.x) < 2.5f))
		.ThenBy(p => Mathf.Abs(p.transform.position.x)).First().transform.position.x * 40);

	// Plays until the game is over, each frame's first throw from `firstThrows`, the others aimed; returns each player's knocked pins by throw.
	static List<int>[] PlayToTheEnd(int players, params int[] firstThrows)
	{
		List<int>[] knocked = Enumerable.Range(0, players).Select(_ => new List<int>()).ToArray();
		for (int throws = 0; ; throws++)
		{
			WaitForTheThrow();
			if (GameOver)
			{
				return knocked;
			}
			var game = RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame;
			int player = RegularGameplayManager.Singleton.CurrentPlayerIndex;
			bool freshRack = StandingPins().Count == 10;
			knocked[player].Add(Throw(freshRack ? firstThrows[game.CurrentRound % firstThrows.Length] : Aim()));
			Assert.True(throws < 21 * players, "the game never ended");
		}
	}

	// Ten-pin scoring from the pins of each throw.
	static int BowlingScore(List<int> rolls)
	{
		int score = 0, i = 0;
		for (int frame = 0; frame < 10; frame++)
		{
			if (rolls[i] == 10)
			{
				score += 10 + rolls[i + 1] + rolls[i + 2];
				i++;
			}
			else if (rolls[i] + rolls[i + 1] == 10)
			{
				score += 10 + rolls[i + 2];
				i += 2;
			}
			else
			{
				score += rolls[i] + rolls[i + 1];
				i += 2;
			}
		}
		return score;
	}

	[Fact]
	public void AThrowRollsTheSteeredBearIntoThePinsWhichAreCountedThenTheBearIsBack()
	{
		GameSession.StartPastTheTutorial();
		GameSession.Run("tap playButton");
		WaitForTheThrow();
		Vector3 start = Bear.transform.position;

		GameSession.Run("drag Player 0 -150", "wait 0.5");
		Assert.True(Bear.IsShooting());
		Assert.True(Bear.transform.position.z > start.z);
		GameSession.Run("key LeftArrow 1");
		Assert.True(Bear.transform.position.x < start.x - 0.5f);
		while (!Bear.levelDone)
		{
			GameSession.Run("wait 0.1");
		}
		int down = 10 - StandingPins().Count;
		Assert.InRange(down, 1, 10);
		GameSession.Run("wait 3");
		Assert.Equal(down, RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.PlayerScores[0].GetShotScore(0));

		WaitForTheThrow();
		Assert.Equal(MenuManager.Screens.INGAME_REGULAR, MenuManager.saveScreen);
		Assert.False(Bear.IsShooting());
		Assert.Equal(start, Bear.transform.position);
		Assert.Equal(10 - down, StandingPins().Count);
	}

	[Fact]
	public void ASinglePlayerGameScoresTheFramesByTheBowlingRulesAndRestarts()
	{
		GameSession.StartPastTheTutorial();
		GameSession.Run("tap playButton");
		List<int> rolls = PlayToTheEnd(1, 0, 60, 45, 6)[0];

		Assert.Equal(MenuManager.Screens.SINGLE_SCORECARD, MenuManager.saveScreen);
		var game = RegularGameplayManager.Singleton.GetPlayer(0).PlayerGame;
		Assert.Contains(10, rolls);
		Assert.Equal(BowlingScore(rolls), game.PlayerScores[9].TotalScore);
		Assert.True(game.GetTotalPolarScoreBonus() >= 100 * rolls.Sum());
		GameSession.Run("wait 2");
		string card = PlayerCommands.Look();
		Assert.Contains("  score: " + game.PlayerScores[9].TotalScore + "\n", card);
		Assert.Contains("  polarScore: " + game.GetTotalPolarScoreBonus() + "\n", card);
		Assert.Contains("totalPolarScore: " + (game.PlayerScores[9].TotalScore + game.GetTotalPolarScoreBonus()), card);
		Assert.Equal(1, PlayerPrefs.GetInt("CompletedGames"));

		GameSession.Run("tap restartRegularButton");
		WaitForTheThrow();
		Assert.Equal(MenuManager.Screens.INGAME_REGULAR, MenuManager.saveScreen);
		Assert.All(RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.PlayerScores, frame => Assert.Equal(-1, frame.TotalScore));
		Assert.Equal(10, StandingPins().Count);
		int down = Throw(60);
		WaitForTheThrow();
		Assert.Equal(10 - down, StandingPins().Count); // the new game's first frame goes on to its second throw
	}

	// The score card as PinManager feeds it, one count per throw: strikes, spares, open frames and the tenth frame's extra throws.
	[Fact]
	public void TheScoreCardScoresStrikesSparesAndTheTenthFrame()
	{
		GameSession.StartPastTheTutorial();
		GameSession.Run("tap playButton");
		int[][] games =
		{
			Enumerable.Repeat(10, 12).ToArray(),
			Enumerable.Repeat(5, 21).ToArray(),
			Enumerable.Repeat(new[] { 9, 0 }, 10).SelectMany(f => f).ToArray(),
			new[] { 10, 9, 1, 10, 10, 0, 0, 5, 5, 10, 3, 4, 10, 10, 10, 7 },
			new[] { 0, 0, 10, 10, 2, 8, 6, 3, 10, 7, 3, 9, 0, 1, 1, 3, 7, 10 },
			new[] { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 0, 4 },
		};
		foreach (int[] rolls in games)
		{
			RegularGameplayManager.Singleton.CreatePlayer(1);
			Player player = RegularGameplayManager.Singleton.CurrentPlayer;
			foreach (int pins in rolls)
			{
				Assert.False(player.IsPlayerGameFinished);
				ScoreboardManager.Singleton.CalculateScore(pins, player);
			}
			Assert.True(player.IsPlayerGameFinished);
			Assert.Equal(BowlingScore(rolls.ToList()), player.PlayerGame.PlayerScores[9].TotalScore);
		}
	}

	[Fact]
	public void ATwoPlayerGameAlternatesTurnsAndNamesTheWinnerOrATie()
	{
		GameSession.StartPastTheTutorial();
		GameSession.Run("tap polarCaveButton");
		List<int>[] rolls = PlayToTheEnd(2, 0, 60, 45, 6);

		Assert.Equal(MenuManager.Screens.MULTIPLAYER_SCORECARD, MenuManager.saveScreen);
		Assert.Equal(1, RegularGameplayManager.Singleton.CurrentPlayerIndex); // no turn is handed on once the game is over
		int[] totals = Enumerable.Range(0, 2).Select(i => RegularGameplayManager.Singleton.GetPlayer(i).PlayerGame).Select(g => g.PlayerScores[9].TotalScore + g.GetTotalPolarScoreBonus()).ToArray();
		for (int i = 0; i < 2; i++)
		{
			Assert.Equal(BowlingScore(rolls[i]), RegularGameplayManager.Singleton.GetPlayer(i).PlayerGame.PlayerScores[9].TotalScore);
		}
		GameSession.Run("wait 2", "tap skipButton", "wait 2");
		if (totals[0] == totals[1])
		{
			Assert.Equal(MenuManager.Screens.MAIN_MENU, MenuManager.saveScreen);
			return;
		}
		Assert.Equal(MenuManager.Screens.MULTIPLAYEER_WINNER_SCREEN, MenuManager.saveScreen);
		string look = PlayerCommands.Look();
		Assert.Contains("playerName: " + (totals[1] > totals[0] ? BELVONIALocalizer.LocalizeText("Player2Text") : PlayerAliasHelper.GetTrimmedPlayerAlias()), look);
		Assert.Contains("totalPolarScoreFrame: " + totals.Max(), look);

		GameSession.Run("tap homeRegularButton", "wait 2");
		Assert.Equal(MenuManager.Screens.MAIN_MENU, MenuManager.saveScreen);
	}
}
