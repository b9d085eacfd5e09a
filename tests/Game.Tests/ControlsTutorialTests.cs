// Jobs 4, 12 and 13 (control schemes, tutorial, gamepads and TV remotes), played through the host:
// the scheme chosen on the controls screen steers the rolling bear, a pad moves the menu focus and
// presses the focused button, and a first game walks the tutorial to its saved finish.
using UnityEngine;

namespace Game.Tests;

public class ControlsTutorialTests
{
	public ControlsTutorialTests()
	{
		// The game warns every frame about art the stand-in scenes lack; keep it in LogLines only.
		EngineHost.EchoLog = false;
	}

	static Character Bear => GameObject.FindGameObjectWithTag(Definitions.PLAYER_TAG).GetComponent<Character>();

	// Presses at a point, moves dx pixels, holds for some seconds and lets go (a finger on the slide control).
	static void Hold(Vector3 at, float dx, float seconds)
	{
		EngineHost.SetMousePosition(at);
		EngineHost.SetMouseButton(0, true);
		EngineHost.Frame();
		EngineHost.SetMousePosition(at + new Vector3(dx, 0, 0));
		EngineHost.RunSeconds(seconds);
		EngineHost.SetMouseButton(0, false);
		EngineHost.Frame();
	}

	static void Steer(HudControlsScreen.ControlsScheme scheme, int direction, float seconds)
	{
		switch (scheme)
		{
		case HudControlsScreen.ControlsScheme.TAP:
			GameSession.Run(FormattableString.Invariant($"key {(direction < 0 ? "LeftArrow" : "RightArrow")} {seconds}"));
			break;
		case HudControlsScreen.ControlsScheme.TILT:
			GameSession.Run(FormattableString.Invariant($"tilt {0.6f * direction}"), FormattableString.Invariant($"wait {seconds}"), "tilt 0");
			break;
		default:
			Hold(PlayerCommands.At("_sliderControl"), 150 * direction, seconds);
			break;
		}
	}

	[Theory]
	[InlineData("tapButton", HudControlsScreen.ControlsScheme.TAP)]
	[InlineData("tiltButton", HudControlsScreen.ControlsScheme.TILT)]
	[InlineData("slideButton", HudControlsScreen.ControlsScheme.SLIDE)]
	public void SchemeChosenOnTheControlsScreenSteersTheBearLeftAndRight(string checkBox, HudControlsScreen.ControlsScheme scheme)
	{
		string data = PlayTheTutorialToItsBoostScreen();
		GameSession.Run("tap controlsButton", "wait 1", "tap " + checkBox, "tap backButton", "wait 3");
		Assert.Equal(MenuManager.Screens.MAIN_MENU, MenuManager.saveScreen);
		Assert.Equal((int)scheme, PlayerPrefs.GetInt(PlayerPrefsKeys.SELECTED_CONTROL_KEY));

		// The next start steers by the saved scheme.
		GameSession.Start(null, null, data);
		GameSession.Run("tap playButton", "wait 3", "drag Player 0 -150", "wait 1");
		Assert.Equal(0f, Bear.transform.forward.x, 2);
		Steer(scheme, -1, 0.6f);
		Assert.True(Bear.transform.forward.x < -0.05f, "steered left: " + Bear.transform.forward);
		Steer(scheme, 1, 1.5f);
		Assert.True(Bear.transform.forward.x > 0.05f, "steered right: " + Bear.transform.forward);

		// The options' slide box, from any scheme, is saved too.
		GameSession.Run("tap pauseButton", "wait 1", "tap optionsButton", "wait 1", "tap sliderButton");
		Assert.Equal((int)HudControlsScreen.ControlsScheme.SLIDE, PlayerPrefs.GetInt(PlayerPrefsKeys.SELECTED_CONTROL_KEY));
	}

	// Runs frames until the condition holds (at most the given game seconds).
	static void WaitUntil(Func<bool> condition, float seconds)
	{
		for (float t = 0; !condition() && t < seconds; t += EngineHost.FrameTime)
		{
			EngineHost.Frame();
		}
		Assert.True(condition(), "still waiting after " + seconds + " s on " + MenuManager.saveScreen + ", bear at " + Bear.transform.position);
	}

	// Throws the bear and waits until the HUD is back with the bear at the start for the next throw.
	static void Roll()
	{
		GameSession.Run("drag Player 0 -150", "wait 3");
		WaitUntil(() => MenuManager.saveScreen == MenuManager.Screens.INGAME_REGULAR && Bear.transform.position.z == 0, 40);
	}

	// A first game's tutorial up to its boost step: the boost screen, whose controls button leads to the controls screen.
	internal static string PlayTheTutorialToItsBoostScreen()
	{
		string data = GameSession.Start();
		GameSession.Run("wait 3", "tap playButton", "wait 3");
		TutorialManager tutorial = TutorialManager.Singleton;
		Assert.Equal(TutorialManager.TUTORIAL_STEPS.PULL_BACK_STEP, tutorial.CurrentPhase);
		Assert.Equal("gesture_PULL_BACK_STEP(Clone)", tutorial.CurrentAnimation.name);
		Roll();
		Assert.Equal(TutorialManager.TUTORIAL_STEPS.LEFT_RIGHT_STEP_01, tutorial.CurrentPhase);
		Roll();
		Assert.Equal(TutorialManager.TUTORIAL_STEPS.STEER_STEP, tutorial.CurrentPhase);
		// The third roll stops far down the lane with the steer gesture until the player steers.
		GameSession.Run("drag Player 0 -150");
		WaitUntil(() => Time.timeScale == 0, 15);
		Assert.Equal("gesture_STEER_STEP(Clone)", tutorial.CurrentAnimation.name);
		GameSession.Run("key LeftArrow 0.2");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(TutorialManager.TUTORIAL_STEPS.CRATE_STEP, tutorial.CurrentPhase);
		WaitUntil(() => MenuManager.saveScreen == MenuManager.Screens.INGAME_REGULAR && Bear.transform.position.z == 0, 40);
		// The fourth roll collects the tutorial crate; its prize is the balloon pop the boost step asks for.
		GameSession.Run("drag Player 0 -150");
		WaitUntil(() => MenuManager.saveScreen == MenuManager.Screens.CRATES_SCREEN, 20);
		GameSession.Run("wait 1", "tap CrateTap", "wait 0.5", "tap CrateTap", "wait 0.5", "tap CrateTap", "wait 3", "tap PlayButton");
		Assert.Equal(TutorialManager.TUTORIAL_STEPS.BOOST_STEP, tutorial.CurrentPhase);
		WaitUntil(() => MenuManager.saveScreen == MenuManager.Screens.BOOST_SELECT, 20);
		GameSession.Run("wait 1");
		return data;
	}

	[Fact]
	public void FirstGameWalksTheTutorialToItsSavedFinish()
	{
		PlayTheTutorialToItsBoostScreen();
		TutorialManager tutorial = TutorialManager.Singleton;
		GameSession.Run("tap BoostButton_BALLON_POP_TYPE", "wait 2");
		Assert.Equal(MenuManager.Screens.INGAME_REGULAR, MenuManager.saveScreen);
		Roll();
		Assert.Equal(TutorialManager.TUTORIAL_STEPS.BUY_CRATE_STEP, tutorial.CurrentPhase);
		Assert.Equal(0, PlayerPrefs.GetInt(Definitions.TUTORIAL_STATE));
		Roll();
		Assert.Equal(TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP, tutorial.CurrentPhase);
		Assert.Equal((int)TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP, PlayerPrefs.GetInt(Definitions.TUTORIAL_STATE));
	}

	[Fact]
	public void GenericGamepadMovesTheFocusAndPressesTheFocusedButton()
	{
		GameSession.Start();
		// The pad controller looks for pads every five seconds.
		GameSession.Run("pad Controller (XBOX 360 For Windows)", "wait 5");
		// The stick finds a focus (play) and moves it right (options); A presses it, B goes back.
		GameSession.Run("axis LeftHorizontal 1", "axis LeftHorizontal 0", "button XinputButtonA", "wait 1");
		Assert.Equal(MenuManager.Screens.OPTIONS_GAMEPAD_MENU, MenuManager.saveScreen);
		GameSession.Run("button XinputButtonB", "wait 1");
		Assert.Equal(MenuManager.Screens.MAIN_MENU, MenuManager.saveScreen);
		// The main menu focuses play again; the d-pad's right and down reach the achievements button.
		GameSession.Run("button XinputButtonRight", "button XinputButtonRight", "button XinputButtonRight", "button XinputButtonA", "wait 1");
		Assert.Equal(MenuManager.Screens.GAME_CENTER_SCREEN, MenuManager.saveScreen);
	}

	[Fact]
	public void ButtonsTheFocusLeavesGetBackTheirSizeAndTheirStateColours()
	{
		GameSession.Start();
		GameSession.Run("pad Controller (XBOX 360 For Windows)", "wait 5");
		// A button drawn below full size grows while focused and shrinks back when the focus moves on.
		Transform options = GameObject.Find("optionsButton").transform;
		options.localScale = new Vector3(0.8f, 0.8f, 1);
		GameSession.Run("button XinputButtonRight", "button XinputButtonLeft", "button XinputButtonRight");
		Assert.Equal(0.88f, options.localScale.x, 3);
		GameSession.Run("button XinputButtonLeft");
		Assert.Equal(0.8f, options.localScale.x, 3);
		// On the options the focus goes up to info and on to back; info pressed by the mouse then shows its pressed colour.
		GameSession.Run("button XinputButtonRight", "button XinputButtonA", "wait 1", "button XinputButtonUp", "button XinputButtonLeft");
		FPLUIButton info = GameObject.Find("infoButton").GetComponent<FPLUIButton>();
		EngineHost.SetMousePosition(PlayerCommands.At("infoButton"));
		EngineHost.SetMouseButton(0, true);
		EngineHost.Frame();
		EngineHost.Frame();
		Assert.Equal(info.pressedColor, info.Sprite.Color);
		EngineHost.SetMouseButton(0, false);
		EngineHost.Frame();
	}

	[Fact]
	public void ReaderFollowsTheConnectedPadAndReadsItsNamedInputs()
	{
		GameSession.Start();
		ControllerReaderFactory factory = ControllerReaderFactory.Instance;
		Assert.Null(factory.ControllerReaderForCurrentController());
		// A pad's A button (index 1) under each reader's input name; the first matching reader wins.
		foreach (var (pad, platform, buttonA) in new[] {
			("OUYA Game Controller", RuntimePlatform.Android, "OUYA_ButtonA"),
			("Sony PLAYSTATION(R)3 Controller", RuntimePlatform.IPhonePlayer, "PS3_ButtonA"),
			("MOGA Pro", RuntimePlatform.IPhonePlayer, "MOGAiOS_ButtonA"),
			("MOGA Pro", RuntimePlatform.Android, "XinputButtonA") })
		{
			EngineHost.Platform = platform;
			EngineHost.JoystickNames = new[] { pad };
			ControllerReader reader = factory.ControllerReaderForCurrentController();
			EngineHost.SetButton(buttonA, true);
			EngineHost.SetAxis("LeftHorizontal", -0.5f);
			EngineHost.Frame();
			Assert.True(reader.GetButtonDown(1), pad + " on " + platform);
			Assert.Equal(-0.5f, reader.HorizontalAxisValue());
			EngineHost.SetButton(buttonA, false);
			EngineHost.Frame();
			Assert.True(reader.GetButtonUp(1));
		}
	}

	[Fact]
	public void AmazonTvRemoteNavigatesTheMenusAndTheControlsScreen()
	{
		GameSession.Start(GameSession.Settings("AmazonTV", "Production-Free"));
		GameSession.Run("amazon remote");
		try
		{
			Assert.Equal(MenuManager.Screens.AMAZON_TV_MAIN_MENU_SCREEN, MenuManager.saveScreen);
			// The remote's d-pad moves from play to options, its centre presses it: the pad layout of the options.
			GameSession.Run("button Amazon DpadRight", "button Amazon DpadCenter", "wait 1");
			Assert.Equal(MenuManager.Screens.OPTIONS_GAMEPAD_MENU, MenuManager.saveScreen);
			GameSession.Run("tap amazonControlsButton", "wait 1");
			Assert.Equal(MenuManager.Screens.AMAZON_CONTROLS_SCREEN, MenuManager.saveScreen);
			GameSession.Run("button Amazon Back", "wait 1");
			Assert.Equal(MenuManager.Screens.OPTIONS_GAMEPAD_MENU, MenuManager.saveScreen);
			// Remote glyphs and tutorial gestures; with the gamepad the pad's own.
			Assert.Equal(UIComponentControllerLabel.AvailableLabels.FastForward, UIComponentControllerLabelFactory.LabelForComponentWithId(UIComponentControllerLabelFactory.USE_BOOSTS_ID));
			Assert.Equal(TutorialManager.TUTORIAL_STEPS.AMAZON_LEFT_RIGHT_STEP, AmazonTutorialManagerHelper.AmazonStepForTutorialStep(TutorialManager.TUTORIAL_STEPS.STEER_STEP));
			GameSession.Run("amazon gamepad");
			Assert.Equal(UIComponentControllerLabel.AvailableLabels.X, UIComponentControllerLabelFactory.LabelForComponentWithId(UIComponentControllerLabelFactory.BUY_CRATES_ID));
			Assert.Equal(TutorialManager.TUTORIAL_STEPS.AMAZON_SLINGSHOT_GAMEPAD_STEP, AmazonTutorialManagerHelper.AmazonStepForTutorialStep(TutorialManager.TUTORIAL_STEPS.PULL_BACK_STEP));
		}
		finally
		{
			GameSession.Run("amazon off");
		}
	}

	[Fact]
	public void AmazonTabletWithInverseRotationTurnsTheScreenTheOtherWay()
	{
		EngineHost.DeviceModel = "Amazon KFTHWI";
		try
		{
			GameSession.Start(GameSession.Settings("Amazon", "Production-Free"));
			EngineHost.DeviceOrientation = DeviceOrientation.LandscapeLeft;
			EngineHost.Frame();
			Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
			EngineHost.DeviceOrientation = DeviceOrientation.LandscapeRight;
			EngineHost.Frame();
			Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
		}
		finally
		{
			EngineHost.DeviceModel = "PC";
		}
	}
}
