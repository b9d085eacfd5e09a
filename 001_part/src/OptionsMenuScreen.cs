/*
 * The options screens (MenuManager.Screens OPTIONS, OPTIONS_INGAME and their gamepad layouts
 * OPTIONS_GAMEPAD_MENU, OPTIONS_GAMEPAD_INGAME_MENU; see OptionsMenuScreenFactory). The sliders set
 * the music and effects volumes through BELVONIASoundManager, which keeps them in PlayerPrefs; the
 * tap/slide choice is the ControlsManager on the same prefab. Info opens the info screen, the
 * Amazon controls button (Amazon builds only) the Amazon controls screen, and back (also the
 * gamepad's B and Escape) returns to the pause screen during a game, else to the main menu.
 */
using UnityEngine;

public class OptionsMenuScreen : PolarBowlerMenuScreen
{
	public FPLUIButton backButton;
	public FPLUIButton infoButton;
	public FPLUIButton amazonControlsButton;

	public FPLUISlider musicSlider;
	public FPLUISlider effectsSlider;

	private bool _startFinished = false;

	public override void Start()
	{
		base.Start();

		backButton.OnClick += OnBackButtonClick;
		infoButton.OnClick += OnInfoButtonClick;

		if (amazonControlsButton != null)
		{
			if (BuildDefinitions.IsAnyAmazonBuild())
			{
				amazonControlsButton.OnClick += OnAmazonControlsButtonClick;
			}
			else
			{
				amazonControlsButton.gameObject.SetActiveRecursively(false);
			}
		}

		// The sliders start at the current volumes before listening, so only player changes are stored.
		musicSlider.ScrollPercentage = BELVONIASoundManager.Instance.MusicVolume;
		musicSlider.OnSliderScroll += OnMusicSliderScroll;
		effectsSlider.ScrollPercentage = BELVONIASoundManager.Instance.GeneralVolume;
		effectsSlider.OnSliderScroll += OnEffectsSliderScroll;

		GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_B, ControllerBackPressed);
		_startFinished = true;
	}

	public override void Update()
	{
		if (_startFinished && Input.GetKeyUp(KeyCode.Escape)
			&& backButton.gameObject.active && backButton.enabled && !backButton.IsDisable)
		{
			OnBackButtonClick(backButton);
		}

		MenuManager.ToggleFullScreen();
	}

	private void OnDestroy()
	{
		GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_B, ControllerBackPressed);
	}

	private void OnMusicSliderScroll(FPLUISlider pSender)
	{
		BELVONIASoundManager.Instance.MusicVolume = pSender.ScrollPercentage;
	}

	private void OnEffectsSliderScroll(FPLUISlider pSender)
	{
		BELVONIASoundManager.Instance.GeneralVolume = pSender.ScrollPercentage;
	}

	private void ControllerBackPressed(JoystickButtons pButton)
	{
		OnBackButtonClick(null);
	}

	private void OnBackButtonClick(FPLUIButton pSender)
	{
		BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);
		_menuController.Goto(_menuController.GamePaused ? MenuManager.Screens.PAUSE : MenuManager.Screens.MAIN_MENU);
	}

	private void OnInfoButtonClick(FPLUIButton pSender)
	{
		BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);
		_menuController.Goto(_menuController.GamePaused ? MenuManager.Screens.INFO_INGAME_SCREEN : MenuManager.Screens.INFO_SCREEN);
	}

	private void OnAmazonControlsButtonClick(FPLUIButton pSender)
	{
		BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);
		_menuController.Goto(MenuManager.Screens.AMAZON_CONTROLS_SCREEN);
	}
}
