/*
 * The pause screen (MenuManager.Screens.PAUSE), entered from the in-game HUD and from the quit
 * confirmation's "no". Game time stands still while it is up. Resume (also the gamepad's B and
 * Escape) brings the scoreboard back and returns to the game, options opens the in-game options,
 * and quit asks for confirmation (ConfirmationDialog).
 */
using UnityEngine;

public class PauseMenuScreen : PolarBowlerMenuScreen
{
	public FPLUIButton resumeButton;
	public FPLUIButton optionsButton;
	public FPLUIButton quitButton;

	private bool _startFinished = false;

	public override void Start()
	{
		base.Start();

		Time.timeScale = 0;
		_menuController.GamePaused = true;

		resumeButton.OnClick += OnResumeButtonClick;
		optionsButton.OnClick += OnOptionsButtonClick;
		quitButton.OnClick += OnQuitButtonClick;

		GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_B, ControllerResumePressed);
		_startFinished = true;
	}

	public override void Update()
	{
		if (_startFinished && Input.GetKeyUp(KeyCode.Escape)
			&& resumeButton.gameObject.active && resumeButton.enabled && !resumeButton.IsDisable)
		{
			OnResumeButtonClick(resumeButton);
		}

		MenuManager.ToggleFullScreen();
	}

	private void OnDestroy()
	{
		GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_B, ControllerResumePressed);
	}

	private void ControllerResumePressed(JoystickButtons pButton)
	{
		OnResumeButtonClick(null);
	}

	private void OnResumeButtonClick(FPLUIButton pSender)
	{
		BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);

		Time.timeScale = 1;
		_menuController.GamePaused = false;

		RegularGameplayManager.Singleton.EnableScoreboard();
		if (!RegularGameplayManager.Singleton.IsSinglePlayer)
		{
			ScoreboardManager.Singleton.EnablePlayerName();
		}

		_menuController.Goto(MenuManager.currentIngame == MenuManager.Ingames.ARCADE ? MenuManager.Screens.INGAME : MenuManager.Screens.INGAME_REGULAR);
	}

	private void OnOptionsButtonClick(FPLUIButton pSender)
	{
		BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);
		_menuController.Goto(OptionsMenuScreenFactory.OptionsIngameScreenForCurrentPlatform());
	}

	private void OnQuitButtonClick(FPLUIButton pSender)
	{
		BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);
		_menuController.Goto(MenuManager.Screens.CONFIRMATION_DIALOG_INGAME);
	}
}
