/*
 * Maps each GameCenterWrapper call onto Unity's Social API for the local user. Sign-in,
 * achievement progress and the achievements UI go straight to Social. Score reports only log a
 * warning when they fail, and the achievement reset reports failure without contacting the
 * service.
 */
using System;
using UnityEngine;

/// <summary>
/// Game Center through Unity's Social API: the local user signs in, scores and achievement
/// progress are reported online.
/// </summary>
public class IOSGameCenterWrapper : GameCenterWrapper
{
	public string GetPlayerAlias()
	{
		// Null stands for the alias until sign-in has succeeded.
		return Social.localUser.authenticated ? Social.localUser.userName : null;
	}

	public void AuthenticatePlayer(Action<bool> callback)
	{
		Social.localUser.Authenticate(callback);
	}

	public void ShowAchievementsUI()
	{
		Social.ShowAchievementsUI();
	}

	public bool IsPlayerAuthenticated()
	{
		return Social.localUser.authenticated;
	}

	public bool IsInternetConnectionRequired()
	{
		return true;
	}

	public void RegisterAchievementProgressToServer(string achievementID, int progress, Action<bool> callback)
	{
		Social.ReportProgress(achievementID, progress, callback);
	}

	public void ReportLeaderboardScore(string leaderboardId, long score)
	{
		Social.ReportScore(score, leaderboardId, delegate(bool success)
		{
			if (!success)
			{
				Debug.LogWarning("Couldn't report score " + score + " to leaderboard " + leaderboardId);
			}
		});
	}

	public void ResetOnlineAchievements(Action<bool> callback)
	{
		Debug.Log("Game Center achievements can't be reset through Social");
		// The callback runs at once with false, so callers learn of the failure before this method
		// returns.
		callback(false);
	}
}
