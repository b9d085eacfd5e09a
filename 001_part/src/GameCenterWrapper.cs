using System;

/// <summary>
/// Platform leaderboards and achievements service (Game Center on iOS, GameCircle on Amazon, local
/// leaderboards elsewhere). GameCenterWrapperFactory hands out the one for the current target.
/// </summary>
public interface GameCenterWrapper
{
	string GetPlayerAlias();
	void AuthenticatePlayer(Action<bool> callback);
	void ShowAchievementsUI();
	bool IsPlayerAuthenticated();
	bool IsInternetConnectionRequired();
	void RegisterAchievementProgressToServer(string achievementID, int progress, Action<bool> callback);
	void ReportLeaderboardScore(string leaderboardId, long score);
	void ResetOnlineAchievements(Action<bool> callback);
}
