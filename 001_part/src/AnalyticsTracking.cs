/*
 * Turns each game event into one tracker request sent in the background. Every public method
 * builds a map of text dimensions and a map of number measures and passes them to TrackEvent. On
 * the first event, TrackEvent runs Initialize. If the feature is off it returns; otherwise it
 * builds the tracker with visitor and event values and starts a coroutine that downloads the
 * tracking address. Initialize sets the two static flags shared by every instance, so the
 * configuration is read once per process. The coroutine runs on the component that received the
 * call, so it stops if that object is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ValdeFen.Analytics;

/// <summary>
/// The game's analytics: each game event becomes one ValdeFen event tracker (category and action
/// from the Definitions analytics names) whose tracking address is requested from the endpoint of
/// the build configuration's "Analytics" feature. Nothing is sent when that feature is not
/// active. The visitor id is kept in PlayerPrefs; the session id is new on every start.
/// </summary>
public class AnalyticsTracking : MonoBehaviour
{
	/// <summary>
	/// Section and key names looked up in the build configuration for this feature.
	/// </summary>
	private const string ANALYTICS_ID = "Analytics";
	private const string ACTIVE_KEY = "Active";
	private const string SERVER_URL_KEY = "ServerURL";
	private const string APPLICATION_NAME_KEY = "ApplicationName";
	private const string PARTNER_ID_KEY = "PartnerId";

	/// <summary>
	/// PlayerPrefs key holding the visitor id across restarts.
	/// </summary>
	private const string VISITOR_ID_SAVE_KEY = "AnalyticsVisitorId";

	/// <summary>
	/// Dimension and measure names attached to the events below.
	/// </summary>
	private const string GAME_TYPE = "gameType";
	private const string END_GAME_TYPE = "endGameType";
	private const string ROUND = "round";
	private const string POLAR_SCORE_BONUS = "polarScoreBonus";
	private const string GUTTERS = "gutters";
	private const string AMOUNT = "amount";
	private const string ACHIEVEMENT_ID = "achievementId";
	private const string STEP = "step";

	private static AnalyticsTracking _singleton;

	/// <summary>
	/// The tracker library keeps its setup for the whole process, so it is read and set once.
	/// </summary>
	private static bool _didInitialize = false;
	/// <summary>
	/// Meaningful only once _didInitialize is true; TrackEvent makes sure Initialize has run before
	/// reading it.
	/// </summary>
	private static bool _active;

	public static AnalyticsTracking Singleton
	{
		get
		{
			// An object carrying the analytics tag is reused, so a scene-placed manager wins over
			// a created one. If that object has no AnalyticsTracking, the result is null and the
			// lookup runs again on the next access.
			if (_singleton == null)
			{
				GameObject go = GameObject.FindGameObjectWithTag(Definitions.ANALYTICS_TRACKING_TAG);
				if (go == null)
				{
					go = new GameObject("AnalyticsManager");
					// Keeps the created manager, and any coroutine running on it, alive across
					// scene loads.
					DontDestroyOnLoad(go);
					_singleton = go.AddComponent<AnalyticsTracking>();
				}
				else
				{
					_singleton = go.GetComponent<AnalyticsTracking>();
				}
			}
			return _singleton;
		}
	}

	public void StartNewGameEvent(string pGameType)
	{
		TrackEvent(Definitions.GAME_SESSION, Definitions.START,
		           new Dictionary<string, string> { { GAME_TYPE, pGameType } },
		           new Dictionary<string, float>());
	}

	public void EndGameEvent(string pEndGameType, string pGameType)
	{
		// Sends both dimensions; an empty end game type is dropped in TrackEvent.
		TrackEvent(Definitions.GAME_SESSION, Definitions.END,
		           new Dictionary<string, string> { { GAME_TYPE, pGameType }, { END_GAME_TYPE, pEndGameType } },
		           new Dictionary<string, float>());
	}

	public void GameStatsEvent(string pGameType, int pCurrentRound, int pPolarScoreBonus, float pNumberOfGutters)
	{
		// The integer values widen to float measures: round 3, bonus 150 and 2 gutters are sent as
		// 3, 150 and 2.
		TrackEvent(Definitions.GAME_SESSION, Definitions.GAME_STATS,
		           new Dictionary<string, string> { { GAME_TYPE, pGameType } },
		           new Dictionary<string, float> { { ROUND, pCurrentRound }, { POLAR_SCORE_BONUS, pPolarScoreBonus }, { GUTTERS, pNumberOfGutters } });
	}

	public void GameSettingsStats(string pGameType, float pFramesWithBumperOn, float pFramesWithAltControl)
	{
		// Frame counts are sent under the Definitions names rather than this class's own
		// constants.
		TrackEvent(Definitions.GAME_SESSION, Definitions.SETTING_STATS,
		           new Dictionary<string, string> { { GAME_TYPE, pGameType } },
		           new Dictionary<string, float> { { Definitions.BUMPERS, pFramesWithBumperOn }, { Definitions.ALT_CONTROLS, pFramesWithAltControl } });
	}

	public void ItemStatsEvent(string pGameType, int pNumberOfBoostUsed)
	{
		// Boosts used go out as the amount measure, under the same category as the other session
		// events.
		TrackItemEvent(Definitions.GAME_SESSION, Definitions.ITEM_STATS, pGameType, pNumberOfBoostUsed);
	}

	public void ItemDropEvent(string pGameType, int pCrateDropped)
	{
		// Drop, pickup, collect and use share TrackItemEvent; the category changes, and crate or
		// boost is the action.
		TrackItemEvent(Definitions.ITEM_DROP, Definitions.CRATE, pGameType, pCrateDropped);
	}

	public void ItemPickupEvent(string pGameType, int pCratePickedUp)
	{
		TrackItemEvent(Definitions.ITEM_PICKUP, Definitions.CRATE, pGameType, pCratePickedUp);
	}

	public void ItemCollectedEvent(string pGameType, int pNumberOfBoostCollected)
	{
		TrackItemEvent(Definitions.ITEM_COLLECTED, Definitions.BOOST, pGameType, pNumberOfBoostCollected);
	}

	public void ItemUsedEvent(string pGameType, int pNumberOfBoostUsed)
	{
		TrackItemEvent(Definitions.ITEM_USED, Definitions.BOOST, pGameType, pNumberOfBoostUsed);
	}

	public void AchievementsEvent(string pAchievementId)
	{
		// Application events carry no game type dimension.
		TrackEvent(Definitions.APPLICATION, Definitions.ACHIEVEMENTS,
		           new Dictionary<string, string> { { ACHIEVEMENT_ID, pAchievementId } },
		           new Dictionary<string, float>());
	}

	public void TutorialStepEvent(string pStep)
	{
		TrackEvent(Definitions.APPLICATION, Definitions.TUTORIAL,
		           new Dictionary<string, string> { { STEP, pStep } },
		           new Dictionary<string, float>());
	}

	private void TrackItemEvent(string pCategory, string pAction, string pGameType, int pAmount)
	{
		TrackEvent(pCategory, pAction,
		           new Dictionary<string, string> { { GAME_TYPE, pGameType } },
		           new Dictionary<string, float> { { AMOUNT, pAmount } });
	}

	/// <summary>
	/// Dimensions without a value (an end game type is only set when a game finishes) are left out.
	/// </summary>
	private void TrackEvent(string pCategory, string pAction, Dictionary<string, string> pDimensions, Dictionary<string, float> pMeasures)
	{
		// Because the flags are static, Initialize runs once even when several components exist.
		if (!_didInitialize)
		{
			Initialize();
		}
		if (!_active)
		{
			return;
		}

		// Operating system, device model and distribution platform are added as visitor values on
		// every event.
		Tracker tracker = Tracker.CreateEventTracker(pCategory, pAction);
		tracker.AddVisitorDimension(Definitions.OPERATING_SYSTEM, SystemInfo.operatingSystem);
		tracker.AddVisitorDimension(Definitions.DEVICE_MODEL, SystemInfo.deviceModel);
		tracker.AddVisitorDimension(Definitions.ANALYTICS_DISTRIBUTOR, BuildDefinitions.IdForCurrentTargetPlatform);
		foreach (KeyValuePair<string, string> dimension in pDimensions)
		{
			if (!string.IsNullOrEmpty(dimension.Value))
			{
				tracker.AddDimension(dimension.Key, dimension.Value);
			}
		}
		// Measures have no empty check, so a zero count is still sent as 0.
		foreach (KeyValuePair<string, float> measure in pMeasures)
		{
			tracker.AddMeasure(measure.Key, measure.Value);
		}
		// Sending as a coroutine lets TrackEvent return at once. A failed delivery is only logged
		// and the event is not retried.
		StartCoroutine(SendTrackingUrl(tracker.GetTrackingUrl()));
	}

	private static void Initialize()
	{
		// Active is read first, so the server, application and partner keys are only read when it
		// is on.
		_active = BuildConfigurationReader.Instance.ReadBoolConfiguration(ANALYTICS_ID, ACTIVE_KEY);
		if (_active)
		{
			// The "N" format gives 32 hex digits without hyphens. The id is only made again if the
			// key disappears from PlayerPrefs.
			if (!PlayerPrefs.HasKey(VISITOR_ID_SAVE_KEY))
			{
				PlayerPrefs.SetString(VISITOR_ID_SAVE_KEY, Guid.NewGuid().ToString("N"));
				// Saved at once so the id persists even if the app quits before PlayerPrefs are
				// otherwise written.
				PlayerPrefs.Save();
			}
			Tracker.Initialize(BuildConfigurationReader.Instance.ReadStringConfiguration(ANALYTICS_ID, SERVER_URL_KEY),
			                   BuildConfigurationReader.Instance.ReadStringConfiguration(ANALYTICS_ID, APPLICATION_NAME_KEY),
			                   BuildConfigurationReader.Instance.ReadStringConfiguration(ANALYTICS_ID, PARTNER_ID_KEY),
			                   PlayerPrefs.GetString(VISITOR_ID_SAVE_KEY),
			                   Guid.NewGuid().ToString(),
			                   BuildDefinitions.AppVersion);
		}
		// Set even when the feature is off, so a disabled build does not read the configuration
		// again on each event.
		_didInitialize = true;
	}

	private IEnumerator SendTrackingUrl(string pUrl)
	{
		// The WWW request starts on construction; isDone is polled once per frame.
		WWW request = new WWW(pUrl);
		while (!request.isDone)
		{
			yield return null;
		}
		if (!string.IsNullOrEmpty(request.error))
		{
			Debug.LogWarning("Analytics event not delivered: " + request.error);
		}
		// Dispose runs on both success and failure, releasing the request.
		request.Dispose();
	}
}
