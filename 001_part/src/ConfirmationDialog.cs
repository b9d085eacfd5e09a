/*
 * Quit confirmation shown over a paused game; Start sets timeScale to 0. No returns to the pause
 * screen, hides the scoreboard and player name, and marks the game as started again. Yes finishes
 * the tutorial if it is still running, goes to the main menu, resets the game, and sends the
 * camera back to its main path. It then clears the scoreboard, reports end-game events, applies
 * any pending bumper change, and sets timeScale back to 1.
 */
using UnityEngine;

public class ConfirmationDialog : PolarBowlerMenuScreen {

	public FPLUIButton yesButton;
	public FPLUIButton noButton;
    public BumperManager bumperController;
	// Use this for initialization
	public override void Start () {
        // Game time stays frozen while the dialog is open; the Yes path sets it back to 1.
        Time.timeScale = 0;
	    
        if(yesButton != null)
        {
            // Plain assignment replaces any earlier delegates on the button.
            yesButton.OnClick = OnYesbuttonClick;
        }
        else
        {
            Debug.LogError("yes button is null");
        }
        if(noButton !=null)
        {
            noButton.OnClick = OnNobuttonClick;
        }
        else
        {
            Debug.LogError("no button is null");
        }
	}
	
	void OnNobuttonClick(FPLUIButton sender)
	{
		Debug.Log("NO");
	    BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);
		_menuController.Goto(MenuManager.Screens.PAUSE);
        ScoreboardManager.Singleton.DisableScoreBoard();
        ScoreboardManager.Singleton.DisablePlayerName();
        RegularGameplayManager.Singleton.IsGameStarted = true;
	}
	
	void OnYesbuttonClick(FPLUIButton sender)
	{
	    Debug.Log("YES");
	    BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);
	    if (TutorialManager.Singleton.CurrentPhase != TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP)
	    {
	        // Saved to PlayerPrefs as well as set in memory, so the finished tutorial state is
	        // kept after a restart.
	        PlayerPrefs.SetInt(Definitions.TUTORIAL_STATE, (int)TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP);
	        TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
	        TutorialManager.Singleton.StopGestureAnimation();
	    }
		_menuController.Goto(MenuManager.Screens.MAIN_MENU);
		ResetGame();
		GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA).GetComponent<FollowBall>().StopFollow();
		GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA).GetComponent<SinglePath>().AddNewPoint();
		GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA).GetComponent<SinglePath>().ReturnToMainPath();
		// Scores are filled once more from the current player and then reset.
		ScoreboardManager.Singleton.FillAllScores(RegularGameplayManager.Singleton.CurrentPlayer.PlayerGame.PlayerScores, 0);
		ScoreboardManager.Singleton.ResetScoreboard();
		RegularGameplayManager.Singleton.DisableScoreboard();
        ScoreboardManager.Singleton.DisablePlayerName();
		RegularGameplayManager.Singleton.IsGameStarted = false;
		RegularGameplayManager.Singleton.ReportEndGameEvents();
	    _menuController.GamePaused = false;
        // Applies a bumper change chosen on the check boxes but not yet carried out;
        // bumperController must be assigned.
        if (bumperController.NeedActivateBumpers)
        {
            bumperController.UpdateBumperState();
        }
		// Time resumes only after all the reset steps above have run.
		Time.timeScale = 1;
	}
}
