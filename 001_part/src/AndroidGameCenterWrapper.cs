/*
 * Answers every GameCenterWrapper call without any network. Authentication, achievement progress
 * and reset invoke their callbacks with true synchronously, and the player checks return fixed
 * values. Only two calls do work: ReportLeaderboardScore routes a score by id to one of two
 * LocalLeaderBoardManager instances, and ShowAchievementsUI opens the game center screen through
 * the tagged MenuManager.
 */
using System;
using UnityEngine;

/// <summary>
/// Device-only service: the player is a local one, always signed in; scores go to the two local
/// top-score leaderboards; the game center screen shows them (LeaderboardTabScreen) with the
/// achievements list (their progress is already saved on the device by AchievementManager).
/// </summary>
public class AndroidGameCenterWrapper : GameCenterWrapper
{
	/// <summary>
	/// Root and per-score node names passed to both leaderboard managers alike.
	/// </summary>
	private const string LEADERBOARD_ROOT_NODE = "LeaderboardData";
	private const string LEADERBOARD_SCORES_NODE = "Score";

	private LocalLeaderBoardManager _bowlingScoreLeaderBoardManager =
		new LocalLeaderBoardManager(Definitions.ANDROID_BOWLING_SCORE_LEADERBOARD_ID, LEADERBOARD_ROOT_NODE, LEADERBOARD_SCORES_NODE);
	private LocalLeaderBoardManager _polarScoreLeaderBoardManager =
		new LocalLeaderBoardManager(Definitions.ANDROID_POLAR_SCORE_LEADERBOARD_ID, LEADERBOARD_ROOT_NODE, LEADERBOARD_SCORES_NODE);

	public LocalLeaderBoardManager BowlingScoreLeaderBoardManager
	{
		get { return _bowlingScoreLeaderBoardManager; }
	}

	public LocalLeaderBoardManager PolarScoreLeaderBoardManager
	{
		get { return _polarScoreLeaderBoardManager; }
	}

	public string GetPlayerAlias()
	{
		// A local player has no alias, so callers receive null.
		return null;
	}

	public void AuthenticatePlayer(Action<bool> callback)
	{
		// The callback runs before this method returns, so code after the caller's call sees it
		// already done.
		callback(true);
	}

	public void ShowAchievementsUI()
	{
		GameObject menuManager = GameObject.FindGameObjectWithTag(Definitions.MENU_CONTROLLER_TAG);
		// The menu manager is looked up by tag on each call; without it only an error is logged.
		if (menuManager)
		{
			menuManager.GetComponent<MenuManager>().Goto(MenuManager.Screens.GAME_CENTER_SCREEN);
		}
		else
		{
			Debug.LogError("Couldn't find menu manager object with tag: " + Definitions.MENU_CONTROLLER_TAG);
		}
	}

	public bool IsPlayerAuthenticated()
	{
		return true;
	}

	public bool IsInternetConnectionRequired()
	{
		return false;
	}

	public void RegisterAchievementProgressToServer(string achievementID, int progress, Action<bool> callback)
	{
		callback(true);
	}

	public void ReportLeaderboardScore(string leaderboardId, long score)
	{
		// Ids must match one of the two Definitions ids exactly; any other id is logged and the
		// score dropped.
		if (leaderboardId == Definitions.ANDROID_BOWLING_SCORE_LEADERBOARD_ID)
		{
			// The long score is narrowed to int for SaveScore; values outside the int range wrap
			// in the default unchecked context.
			_bowlingScoreLeaderBoardManager.SaveScore((int)score);
		}
		else if (leaderboardId == Definitions.ANDROID_POLAR_SCORE_LEADERBOARD_ID)
		{
			_polarScoreLeaderBoardManager.SaveScore((int)score);
		}
		else
		{
			Debug.LogWarning("Unknown local leaderboard: " + leaderboardId);
		}
	}

	public void ResetOnlineAchievements(Action<bool> callback)
	{
		// There is nothing stored online to reset, so success is reported at once.
		callback(true);
	}
}
