/*
 * Implements GameCenterWrapper over the AGS achievements and leaderboards clients, treating the
 * player as always authenticated and needing no internet connection. Each callback is invoked with
 * true right after the client call returns, without waiting for any result. The achievements UI is
 * the game's own screen: the wrapper finds the object tagged as menu controller and asks its
 * MenuManager to go to the game center screen.
 */
using System;
using UnityEngine;

public class AmazonGameCenterWrapper : GameCenterWrapper {
	public string GetPlayerAlias() {
		return null;
	}

	public void AuthenticatePlayer(Action<bool> callback) {
		callback(true);
	}

	public void ShowAchievementsUI() {
		GameObject menuManager =  GameObject.FindGameObjectWithTag(Definitions.MENU_CONTROLLER_TAG);
		if (menuManager) {
			MenuManager menuMan = menuManager.GetComponent<MenuManager>();
			if (menuMan) {
				menuMan.Goto(MenuManager.Screens.GAME_CENTER_SCREEN);
			} else {
				Debug.LogError("MenuManager game object didn't have menu manager script");
			}
		} else {
			Debug.LogError("Couldn't find menu manager object with tag: " + Definitions.MENU_CONTROLLER_TAG);
		}
	}

	public bool IsPlayerAuthenticated() {
		return true;
	}

	public bool IsInternetConnectionRequired() {
		return false;
	}

	public void RegisterAchievementProgressToServer(string achievementID, int progress, Action<bool> callback) {
		AGSAchievementsClient.UpdateAchievementProgress(achievementID, progress);
		callback(true);
	}

	/// <summary>
	/// Passes a null callback, which the three-argument overload skips.
	/// </summary>
	public void ReportLeaderboardScore(string leaderboardId, long score) {
		ReportLeaderboardScore(leaderboardId, score, null);
	}

	public void ReportLeaderboardScore(string leaderboardId, long score, Action<bool> callback) {
		AGSLeaderboardsClient.SubmitScore(leaderboardId, score);
		if (callback != null) {
			callback(true);
		}
	}

	public void ResetOnlineAchievements(Action<bool> callback) {
		Debug.Log("Device does not support online achievements");
		callback(true);
	}
}
