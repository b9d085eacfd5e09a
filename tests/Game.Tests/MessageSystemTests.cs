// Job 9 (server messages): the game's MessageListener fetches from the message-server stand-in
// (stubs/MessageServer, a copy of its shipped example messages), stores, schedules, applies and shows them;
// a later start with the server unreachable reloads the stored ones and their cached images; expired ones are deleted.
using UnityEngine;

namespace Game.Tests;

public class MessageSystemTests : IDisposable
{
	readonly string _root = Directory.CreateTempSubdirectory("messages-test").FullName;
	readonly string _messages, _resources, _data;
	readonly MessageServerHost _server;

	public MessageSystemTests()
	{
		_messages = Path.Combine(_root, "messages");
		Copy(Path.Combine(AppContext.BaseDirectory, "messages"), _messages);
		_server = MessageServerHost.Start(_messages);
		// The build configuration names the server (port 8765); this run's copy names the free port.
		_resources = Path.Combine(_root, "Resources");
		Copy(Path.Combine(AppContext.BaseDirectory, "Resources"), _resources);
		string config = Path.Combine(_resources, "Xmls", "Build_configuration.xml");
		File.WriteAllText(config, File.ReadAllText(config).Replace("http://127.0.0.1:8765/", _server.BaseUrl));
		_data = Path.Combine(_root, "data");
		Directory.CreateDirectory(_data);
		NotificationJava.Register();
		Launch();
	}

	static void Copy(string from, string to)
	{
		foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(to, Path.GetRelativePath(from, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
	}

	// A start of the game on this data folder: a fresh engine and game statics (build configuration, server
	// address, image cache, listener queue...), the host's prefabs, the scene's camera and tagged listener.
	void Launch()
	{
		EngineHost.Reset(_data, _resources);
		EngineHost.SetScreen(960, 640);
		GameSession.RestoreStatics();
		Scenes.Register();
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		GameObject listenerObject = new GameObject("MessageListener");
		listenerObject.tag = Definitions.MESSAGE_LISTENER_TAG;
		listenerObject.AddComponent<MessageListener>();
	}

	// LoadAllMessages as the main menu calls it, run until the listener reports ready.
	static MessageListener LoadAll()
	{
		MessageListener loaded = null;
		MessageListener.LoadAllMessages(listener => loaded = listener);
		for (int i = 0; i < 20 && loaded == null; i++)
		{
			EngineHost.WaitForRequests(5000);
			EngineHost.Frame();
		}
		Assert.NotNull(loaded);
		Assert.True(loaded.Initialized);
		return loaded;
	}

	static void ClickPromoClose()
	{
		// The close area: top right of the 480x320 image, shown at 960x640.
		EngineHost.SetMousePosition(new Vector3(900, 600, 0));
		EngineHost.SetMouseButton(0, true);
		EngineHost.Frame();
		EngineHost.SetMouseButton(0, false);
		EngineHost.Frame();
	}

	public void Dispose()
	{
		_server.Dispose();
		GameSession.RestoreStatics();
		Directory.Delete(_root, true);
	}

	[Fact]
	public void MessagesAreFetchedStoredAndApplied()
	{
		MessageListener loaded = LoadAll();
		Assert.Equal("Success", loaded.RequestStatus);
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

		MessageListener.FireEvent(PBMessage.PBMessageEvent.APP_START);
		EngineHost.Frame();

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
		LoadAll();
		Assert.True(File.Exists(Path.Combine(_data, "promo2.png")));

		_server.Dispose();
		Launch();
		LoadAll();

		// The stored notifications message is parsed again: its alarm is cancelled and set up anew.
		Assert.Single(NotificationJava.Cancelled);
		Assert.Single(NotificationJava.Scheduled);
		MessageListener.FireEvent(PBMessage.PBMessageEvent.APP_START);
		EngineHost.Frame();
		Assert.NotNull(GameObject.Find("message_ app-version"));
		// With no server, the promo images can only come from the cache; the second shows when the first closes.
		Assert.NotNull(GameObject.Find("promo_sprite"));
		ClickPromoClose();
		EngineHost.Frame();
		Assert.NotNull(GameObject.Find("promo_sprite"));
		Assert.True(MessageListener.DisplayingMessage);
	}

	[Fact]
	public void ExpiredMessageIsDeleted()
	{
		// Expired a minute ago (the envelope's expiry is in Unix seconds, UTC), seen from a zone behind UTC.
		File.Delete(Path.Combine(_messages, "promo.json"));
		string version = Path.Combine(_messages, "app-version.json");
		File.WriteAllText(version, File.ReadAllText(version).Replace("\"signature\"", "\"expiration\":" + (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60) + ",\"signature\""));
		LoadAll();
		Assert.True(File.Exists(Path.Combine(_data, "app-version.mdt")));
		Assert.Contains("app-version", PlayerPrefs.GetString(MessageStorage.STORED_MESSAGES_DIRECTORY));

		Environment.SetEnvironmentVariable("TZ", "America/New_York");
		TimeZoneInfo.ClearCachedData();
		try
		{
			MessageListener.FireEvent(PBMessage.PBMessageEvent.APP_START);
			EngineHost.Frame();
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
