// Jobs 15, 16, 18 and 19: sound (music, effects, volumes, mute), localization by system language,
// the seasonal skin by date, and the debug panels' tuning values and cheat.
using System.Reflection;
using UnityEngine;

namespace Game.Tests;

public class LocalizationSoundSeasonDebugTests
{
	[Fact]
	public void TextsFollowTheSystemLanguageElseEnglish()
	{
		System.Globalization.CultureInfo system = System.Globalization.CultureInfo.CurrentUICulture;
		foreach (var (culture, close, loading) in new[] { ("fr-FR", "Fermer", "Chargement..."), ("ja-JP", "Close", "Loading...") })
		{
			// The host takes the game's language from the machine's UI language at boot.
			System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo(culture);
			try
			{
				GameSession.Start();
				Assert.Equal(close, BELVONIALocalizer.LocalizeText("CloseButtonText"));
				Assert.Equal("NoSuchKey", BELVONIALocalizer.LocalizeText("NoSuchKey"));
				Assert.Equal("sounds/sfx/x", BELVONIALocalizer.LocalizeSound("sounds/sfx/x"));
				// A label whose text is a key shows its translation once it wakes.
				GameObject label = new GameObject("label");
				label.SetActive(false);
				label.AddComponent<BELVONIAText>().Text = "LoadingText";
				label.SetActive(true);
				Assert.Equal(loading, label.GetComponent<BELVONIAText>().Text);
			}
			finally
			{
				System.Globalization.CultureInfo.CurrentUICulture = system;
			}
		}
	}

	[Fact]
	public void MusicAndEffectsPlayAtTheSavedVolumesAndMute()
	{
		string data = GameSession.Start();
		BELVONIASoundManager sound = BELVONIASoundManager.Instance;
		AudioSource music = GameObject.Find(BELVONIASoundManager.BACKGROUND_MUSIC_AUDIO_SOURCE_NAME).GetComponent<AudioSource>();
		Assert.Equal("menuMusic", music.clip.name);
		Assert.True(music.isPlaying);
		Assert.Equal(0.5f, music.volume);

		GameSession.Run("tap optionsButton", "wait 0.1");
		BELVONIASoundGroup sfx = sound.GetSoundGroupByName(BELVONIASoundManager.SFX_SOUND_GROUP_NAME);
		BELVONIASoundChannel click = sfx.Channels.Find(c => c.IsPlaying && c.Channel.clip.name == "sound_UI_button_click");
		Assert.NotNull(click);
		Assert.Equal(0.5f, click.Channel.volume);

		// The options sliders set the volumes; they are kept and read again on the next start.
		GameSession.Run("drag effectsSlider -40 0", "drag musicSlider 60 0");
		float effects = sound.GeneralVolume, musicVolume = sound.MusicVolume;
		Assert.InRange(effects, 0.01f, 0.49f);
		Assert.InRange(musicVolume, 0.51f, 0.99f);
		Assert.Equal(effects, click.Channel.volume);
		Assert.Equal(musicVolume, music.volume);

		// Muted while an ad shows, for new sounds too, and back after.
		sound.IsMuted = true;
		sound.IsMusicMuted = true;
		BELVONIASoundChannel next = sound.PlaySFX(Definitions.COUNT_UP);
		Assert.True(music.mute && click.Channel.mute && next.Channel.mute);
		sound.IsMuted = false;
		sound.IsMusicMuted = false;
		Assert.False(music.mute || click.Channel.mute);

		GameSession.Run("wait 1.5");
		Assert.False(click.IsPlaying);
		Assert.True(music.isPlaying);
		// A sound that cannot be loaded still ends, and says so.
		bool ended = false;
		sound.PlaySFX("sounds/sfx/no_such_sound", BELVONIASoundChannel.Priorities.Normal, c => ended = true);
		GameSession.Run("wait 0.1");
		Assert.True(ended);

		// Stopped while muted: muted again on the next start, until unmuted.
		sound.IsMuted = true;
		sound.IsMusicMuted = true;
		GameSession.Start(null, null, data);
		sound = BELVONIASoundManager.Instance;
		music = GameObject.Find(BELVONIASoundManager.BACKGROUND_MUSIC_AUDIO_SOURCE_NAME).GetComponent<AudioSource>();
		Assert.Equal(effects, sound.GeneralVolume);
		Assert.Equal(musicVolume, music.volume);
		Assert.True(music.mute && sound.IsMuted && sound.IsMusicMuted);
		sound.IsMuted = false;
		sound.IsMusicMuted = false;
		Assert.False(music.mute || sound.IsMuted || sound.IsMusicMuted);
	}

	[Fact]
	public void TheSkinIsTheSeasonHoldingTodayElseTheDefault()
	{
		GameSession.Start();
		// The seasons' windows (month, first day, last day).
		var windows = new Dictionary<string, (int month, int first, int last)>
		{
			{ "VALENTINES", (2, 1, 15) }, { "ST_PATRICKS", (3, 4, 18) }, { "4TH_JULY", (7, 1, 5) },
			{ "HALLOWEEN", (10, 15, 31) }, { "THANKSGIVING", (11, 15, 30) }, { "CHRISTMAS", (12, 14, 26) },
		};
		DateTime today = DateTime.Now;
		string expected = "skin_default";
		foreach (var window in windows)
		{
			if (today.Month == window.Value.month && today.Day >= window.Value.first && today.Day <= window.Value.last)
			{
				expected = "skin_" + window.Key;
			}
		}
		if (today.Month == 11 && today.Day == 1)
		{
			expected = "skin_HALLOWEEN";
		}
		Assert.NotNull(GameObject.Find(expected + "(Clone)"));

		// The window holds both its ends and nothing outside them.
		DateInterval aroundToday = new DateInterval(today.AddDays(-1), today.AddDays(1));
		Assert.True(aroundToday.IsDateInInterval(today));
		Assert.True(aroundToday.IsDateInInterval(today.AddDays(-1)) && aroundToday.IsDateInInterval(today.AddDays(1)));
		Assert.False(aroundToday.IsDateInInterval(today.AddDays(1).AddTicks(1)));
		Assert.False(new DateInterval(today.AddDays(1), today.AddDays(-1)).IsDateInInterval(today));
	}

	[Fact]
	public void TuningSavedOnTheDebugPanelIsReadByTheGameAndTheCheatKnocksThePinsDown()
	{
		// The debug panel follows the controls on the controls screen, reached from the boost screen.
		string data = ControlsTutorialTests.PlayTheTutorialToItsBoostScreen();
		GameSession.Run("tap controlsButton", "wait 1", "tap nextButton", "wait 0.5");
		DebugPairParameter power = GameObject.Find(DebugPanel.PREF_KEY.SLINGSHOOT_POWER.ToString()).GetComponent<DebugPairParameter>();
		Assert.Equal("3.5", power.inputText.Text);
		// A number is saved; a value that is no number is refused.
		GameSession.Run("type SLINGSHOOT_POWER 5", "type PURE_ICE_KEY abc", "wait 0.1", "tap backButton", "wait 2");
		Assert.Equal(5f, PlayerPrefs.GetFloat(DebugPanel.PREF_KEY.SLINGSHOOT_POWER.ToString()));
		Assert.False(PlayerPrefs.HasKey(DebugPanel.PREF_KEY.PURE_ICE_KEY.ToString()));
		Assert.Equal(MenuManager.Screens.MAIN_MENU, MenuManager.saveScreen);

		// The next start's bear is thrown with the saved power.
		GameSession.Start(null, null, data);
		GameSession.Run("tap playButton", "wait 4");
		Assert.Equal(MenuManager.Screens.INGAME_REGULAR, MenuManager.saveScreen);
		Character bear = GameObject.Find(Definitions.PLAYER_TAG).GetComponent<RegularCharacter>();
		Assert.Equal(5f, (float)typeof(Character).GetField("_slingShootForceMultiplier", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bear));

		GameObject[] pins = GameObject.FindGameObjectsWithTag(Definitions.PIN_TAG);
		Assert.Equal(10, pins.Length);
		Assert.All(pins, pin => Assert.True(Vector3.Dot(Vector3.up, pin.transform.up) > 0.9f));
		GameSession.Run("tap cheatButton", "wait 0.1");
		Assert.All(pins, pin => Assert.True(Vector3.Dot(Vector3.up, pin.transform.up) < 0.9f));
	}
}
