// Job 9 (server messages): from a start, the main menu's fetch (MessageListener) asks the message-server stand-in
// (stubs/MessageServer, a copy of its shipped example messages), stores, schedules, applies and shows them;
// a later start with the server unreachable reloads the stored ones and their cached images; expired ones are deleted.
using UnityEngine;

namespace Game.Tests;

public class MessageSystemTests : IDisposable
{
	readonly string _root = Directory.CreateTempSubdirectory("messages-test").FullName;
	readonly string _messages, _resources;
	readonly MessageServerHost _server;
	string _data;

	public MessageSystemTests()
	{
		_messages = Directory.CreateDirectory(Path.Combine(_root, "messages")).FullName;
		foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "messages")))
			File.Copy(file, Path.Combine(_messages, Path.GetFileName(file)));
		_server = MessageServerHost.Start(_messages);
		// The build configuration names the server (port 8765); this run's copy names the free port.
		_resources = GameSession.Resources(_server.BaseUrl);
	}

	// A start of the game on this test's data folder (the first one on a fresh install): the main menu fetches
	// the messages, its UI waiting meanwhile, then fires the app-start event.
	void Launch()
	{
		_data = GameSession.Start(null, _resources, _data);
		for (int i = 0; i < 10; i++)
		{
			EngineHost.WaitForRequests(5000);
			EngineHost.Frame();
		}
		GameSession.Run("wait 2");
	}

	static void ClickPromoClose()
	{
		// The close area: top right of the 480x320 image, fit to the 1280x720 screen's height.
		PlayerCommands.Tap(new Vector3(1120, 680, 0));
	}

	public void Dispose()
	{
		_server.Dispose();
		Directory.Delete(_root, true);
		Directory.Delete(_resources, true);
	}

	[Fact]
	public void MessagesAreFetchedStoredAndApplied()
	{
		Launch();
		// Server messages are kept as .mdt files (game modifiers are not); the promo image is cached.
		foreach (string name in new[] { "app-version", "promo", "notifications" })
			Assert.True(File.Exists(Path.Combine(_data, name + ".mdt")), name);
		Assert.False(File.Exists(Path.Combine(_data, "ad-config.mdt")));
		Assert.True(File.Exists(Path.Combine(_data, "promo.png")));
		// Game modifiers: one-based frames saved zero-based, expected crates saved.
		Assert.Equal("3,7", PlayerPrefs.GetString(Definitions.SHOW_ADS_BEFORE_FRAMES_SAVE_KEY));
		Assert.Equal(3, PlayerPrefs.GetInt(Definitions.CRATES_PER_ROUND_SAVE_KEY));
		// The weekly local notification is scheduled through the Java notification class.
		NotificationJava.Notification reminder = Assert.Single(NotificationJava.Scheduled);
		Assert.Equal("Time for a game of bowling!", reminder.message);
		Assert.Equal(7 * 24 * 3600, reminder.repeatWait);
		Assert.InRange(reminder.firstWait, 0, 7 * 24 * 3600);

		// Once loaded, the app-start event applies and shows them.
		Assert.Equal(new HashSet<int> { 3, 7 }, AddSystemManager.Singleton.FramesForAds);
		// Update prompt (server 1.1.0 is newer than the build): its button opens the update address.
		FPLUIButton update = GameObject.Find("message_ app-version").GetComponentInChildren<FPLUIButton>();
		update.OnClick(update);
		Assert.Contains("https://example.com/update", EngineHost.OpenedUrls);
		// The promo image is shown; its close area closes it.
		GameObject promo = GameObject.Find("promo_sprite");
		Assert.True(promo.activeSelf);
		Assert.True(MessageListener.DisplayingMessage);
		ClickPromoClose();
		Assert.False(promo.activeSelf);
		Assert.False(MessageListener.DisplayingMessage);

		// The main menu's 24 h rule: a fetch stamps the time; the server is asked again only a day later.
		Assert.False(MessageListener.TimeIntervalForCheckingServerForMessagesExpired());
		PlayerPrefs.SetString("LastTimeMessagesWereRetrievedFromServer", DateTime.Now.AddHours(-23).ToString());
		Assert.False(MessageListener.TimeIntervalForCheckingServerForMessagesExpired());
		PlayerPrefs.SetString("LastTimeMessagesWereRetrievedFromServer", DateTime.Now.AddHours(-25).ToString());
		Assert.True(MessageListener.TimeIntervalForCheckingServerForMessagesExpired());
	}

	[Fact]
	public void OfflineStartReloadsStoredMessagesAndCachedImages()
	{
		// A second promo: two images cached, then loaded back from disk together.
		File.WriteAllText(Path.Combine(_messages, "promo2.json"), File.ReadAllText(Path.Combine(_messages, "promo.json")).Replace("\"promo\"", "\"promo2\""));
		Launch();
		Assert.True(File.Exists(Path.Combine(_data, "promo2.png")));

		// A day later (promos show daily), with the server unreachable.
		PlayerPrefs.SetString("LastSimpleMessageDate", DateTime.Now.AddDays(-1).Ticks.ToString());
		PlayerPrefs.Save();
		_server.Dispose();
		Launch();

		// The stored notifications message is parsed again: its alarm is cancelled and set up anew.
		Assert.Single(NotificationJava.Cancelled);
		Assert.Single(NotificationJava.Scheduled);
		Assert.NotNull(GameObject.Find("message_ app-version"));
		// With no server, the promo images can only come from the cache; the second shows when the first closes.
		Assert.NotNull(GameObject.Find("promo_sprite"));
		ClickPromoClose();
		EngineHost.Frame();
		Assert.NotNull(GameObject.Find("promo_sprite"));
		Assert.True(MessageListener.DisplayingMessage);
	}

	[Fact]
	public void OddMessagesLeaveTheOthersWorking()
	{
		// A message whose envelope has none of its fields, an update prompt with no version, and a monthly
		// reminder whose day of the month is today, due ten minutes from now.
		File.WriteAllText(Path.Combine(_messages, "broken.json"), "{\"name\":\"broken\",\"envelope\":{},\"payload\":\"{}\"}");
		string version = Path.Combine(_messages, "app-version.json"), reminder = Path.Combine(_messages, "notifications.json");
		File.WriteAllText(version, File.ReadAllText(version).Replace("\\\"latest_version\\\":\\\"1.1.0\\\",", ""));
		string due = DateTime.Now.AddMinutes(10).AddYears(-1).ToString("ddd, dd MMM yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
		File.WriteAllText(reminder, File.ReadAllText(reminder).Replace("Sat, 04 Jan 2025 18:00:00", due).Replace("weekly", "monthly"));
		Launch();

		Assert.True(File.Exists(Path.Combine(_data, "notifications.mdt")));
		Assert.InRange(Assert.Single(NotificationJava.Scheduled).firstWait, 0, 3600);
		Assert.Null(GameObject.Find("message_ app-version"));
		Assert.True(GameObject.Find("promo_sprite").activeSelf);
	}

	[Fact]
	public void ExpiredMessageIsDeleted()
	{
		// Expired a minute ago (the envelope's expiry is in Unix seconds, UTC), seen from a zone behind UTC.
		File.Delete(Path.Combine(_messages, "promo.json"));
		string version = Path.Combine(_messages, "app-version.json");
		File.WriteAllText(version, File.ReadAllText(version).Replace("\"signature\"", "\"expiration\":" + (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60) + ",\"signature\""));
		Environment.SetEnvironmentVariable("TZ", "America/New_York");
		TimeZoneInfo.ClearCachedData();
		try
		{
			Launch();
		}
		finally
		{
			Environment.SetEnvironmentVariable("TZ", null);
			TimeZoneInfo.ClearCachedData();
		}

		Assert.Null(GameObject.Find("message_ app-version"));
		Assert.False(File.Exists(Path.Combine(_data, "app-version.mdt")));
		Assert.DoesNotContain("app-version", PlayerPrefs.GetString(MessageStorage.STORED_MESSAGES_DIRECTORY));
		Assert.True(File.Exists(Path.Combine(_data, "notifications.mdt")));
	}
}
