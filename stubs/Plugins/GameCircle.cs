// Stand-in for the Amazon GameCircle plug-in (AGSAchievementsClient, AGSLeaderboardsClient) and the
// sign-in service behind it, shared with Unity's Social API: SignInService.Default is an
// ILocalUser a host may set as EngineHost.LocalUser. It is signed out until the host sets SignedIn
// (and UserName); Authenticate answers with that state.
// While signed in it keeps every submitted score and the latest progress of each achievement;
// signed out, submissions and overlays are refused and logged.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SignInService : ILocalUser, ISocialPlatform
{
	public static readonly SignInService Default = new SignInService();

	public bool SignedIn;
	public string UserName = string.Empty;

	private readonly List<KeyValuePair<string, long>> _scores = new List<KeyValuePair<string, long>>();
	private readonly Dictionary<string, float> _achievements = new Dictionary<string, float>();

	public bool authenticated
	{
		get { return SignedIn; }
	}

	public string userName
	{
		get { return SignedIn ? UserName : string.Empty; }
	}

	// Signing in succeeds only when the host has set the user signed in.
	public void Authenticate(Action<bool> callback)
	{
		if (callback != null) callback(SignedIn);
	}

	public IReadOnlyList<KeyValuePair<string, long>> SubmittedScores
	{
		get { return _scores; }
	}

	public IReadOnlyDictionary<string, float> AchievementProgress
	{
		get { return _achievements; }
	}

	public int OverlaysShown { get; private set; }

	public bool SubmitScore(string leaderboardId, long score)
	{
		if (!SignedIn)
		{
			Debug.Log("SignInService: not signed in, score for " + leaderboardId + " refused");
			return false;
		}
		_scores.Add(new KeyValuePair<string, long>(leaderboardId, score));
		return true;
	}

	public bool UpdateAchievement(string achievementId, float progress)
	{
		if (!SignedIn)
		{
			Debug.Log("SignInService: not signed in, progress for " + achievementId + " refused");
			return false;
		}
		_achievements[achievementId] = progress;
		return true;
	}

	public bool ShowOverlay(string name)
	{
		if (!SignedIn)
		{
			Debug.Log("SignInService: not signed in, " + name + " overlay not shown");
			return false;
		}
		OverlaysShown++;
		return true;
	}

	public void ReportScore(long score, string board, Action<bool> callback)
	{
		bool ok = SubmitScore(board, score);
		if (callback != null) callback(ok);
	}

	public void ReportProgress(string achievementID, double progress, Action<bool> callback)
	{
		bool ok = UpdateAchievement(achievementID, (float)progress);
		if (callback != null) callback(ok);
	}

	public void ShowAchievementsUI()
	{
		ShowOverlay("achievements");
	}

	public void Clear()
	{
		SignedIn = false;
		UserName = string.Empty;
		_scores.Clear();
		_achievements.Clear();
		OverlaysShown = 0;
	}
}

public class AGSAchievementsClient
{
	public static void UpdateAchievementProgress(string achievementId, float progress)
	{
		SignInService.Default.UpdateAchievement(achievementId, progress);
	}

	public static void ShowAchievementsOverlay()
	{
		SignInService.Default.ShowOverlay("achievements");
	}
}

public class AGSLeaderboardsClient
{
	public static void SubmitScore(string leaderboardId, long score)
	{
		SignInService.Default.SubmitScore(leaderboardId, score);
	}

	public static void ShowLeaderboardsOverlay()
	{
		SignInService.Default.ShowOverlay("leaderboards");
	}
}
