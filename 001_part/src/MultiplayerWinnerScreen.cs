/*
 * Shows the winning player's regular, bonus and total score after a two-player match, and offers a
 * restart or a return to the main menu. Start wires both buttons, picks the winner, and starts the
 * three score scrollers with a looping count-up sound, then swaps from the in-game camera to the
 * score camera. FixedUpdate polls the total scroller and stops the sound when it ends, and either
 * button also stops the sound.
 */
using UnityEngine;
using ValdeFen.Analytics;

public class MultiplayerWinnerScreen : PolarBowlerMenuScreen {
	#region PUBLIC VARIABLES
	public FPLUIAnimatedButton restartRegularButton;
	public FPLUIAnimatedButton homeRegularButton;
	
	public BELVONIAText playerName;
	
	public BELVONIAText regularScoreFrame;
	public BELVONIAText bonusScoreFrame;
	public BELVONIAText totalPolarScoreFrame;
	public Camera ScoreCamera;
	/// <summary>
	/// Index into PlayerScores of the entry whose TotalScore is taken as the regular score, so at
	/// least ten entries are needed.
	/// </summary>
	private const int LAST_SCORE_INDEX = 9;
	private const string PLAYER2_TXT = "Player2Text";
	
	private BELVONIASoundChannel _countAudioChannel;
	#endregion
	#region PUBLIC METHODS
	public override void Start()
	{
		CreateButtons();
		SetScores();
		ActivateIngameCamera(false);
		ActivateCamera(true);			
	}

	
	public override void Exit () 
	{
		ActivateCamera(false);
		ActivateIngameCamera(true);
		base.Exit ();	
	}
	
	#endregion
	#region PRIVATE METHODS
	
	private void ActivateCamera (bool pActivate) 
	{
		ScoreCamera.enabled = pActivate;
		ScoreCamera.gameObject.active = pActivate;
		ScoreCamera.gameObject.SetActiveRecursively(pActivate);
	}
	
	
	private void ActivateIngameCamera (bool pActivate) 
	{
		FollowBall fb = GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA).GetComponent<FollowBall>();	
		fb.IngameCamera.enabled = pActivate;
	}
	
	/// <summary>
	/// Player 2 is shown only when its total is strictly greater, so equal totals fall to player 1.
	/// The scorecard screen only comes here when its own tie check, using the same sum, fails.
	/// Example: 150+40 against 170+10 gives 190 and 180, so player 1 is shown.
	/// </summary>
	private void SetScores()
	{
		int scoreP1 = RegularGameplayManager.Singleton.GetPlayer(0).PlayerGame.PlayerScores[LAST_SCORE_INDEX].TotalScore + RegularGameplayManager.Singleton.GetPlayer(0).PlayerGame.GetTotalPolarScoreBonus();
		int scoreP2 = RegularGameplayManager.Singleton.GetPlayer(1).PlayerGame.PlayerScores[LAST_SCORE_INDEX].TotalScore + RegularGameplayManager.Singleton.GetPlayer(1).PlayerGame.GetTotalPolarScoreBonus();
		// The loop starts before the scrollers, so it covers the whole count-up.
		playCountUpSFX();
		if(scoreP2 > scoreP1)
		{
			// Player 2 is named through a localized caption, while player 1 gets the trimmed
			// alias.
			playerName.Text = BELVONIALocalizer.LocalizeText(PLAYER2_TXT);	
			
			regularScoreFrame.GetComponent<TextScroller>().AddValue(RegularGameplayManager.Singleton.GetPlayer(1).PlayerGame.PlayerScores[LAST_SCORE_INDEX].TotalScore);
			bonusScoreFrame.GetComponent<TextScroller>().AddValue(RegularGameplayManager.Singleton.GetPlayer(1).PlayerGame.GetTotalPolarScoreBonus());
			totalPolarScoreFrame.GetComponent<TextScroller>().AddValue(scoreP2, true);
		}
		else
		{
			if((playerName) != null)
			{
				playerName.Text = PlayerAliasHelper.GetTrimmedPlayerAlias();
			}
			
			regularScoreFrame.GetComponent<TextScroller>().AddValue(RegularGameplayManager.Singleton.GetPlayer(0).PlayerGame.PlayerScores[LAST_SCORE_INDEX].TotalScore);
			bonusScoreFrame.GetComponent<TextScroller>().AddValue(RegularGameplayManager.Singleton.GetPlayer(0).PlayerGame.GetTotalPolarScoreBonus());
			totalPolarScoreFrame.GetComponent<TextScroller>().AddValue(scoreP1, true);
		}
	}
	
	private void playCountUpSFX()
	{
        _countAudioChannel = BELVONIASoundManager.Instance.PlaySFX(Definitions.COUNT_UP, BELVONIASoundChannel.Priorities.Normal);
        _countAudioChannel.Channel.loop = true;
	}
	
	/// <summary>
	/// Only polls the total scroller. All scrollers were already fed in Start.
	/// </summary>
	public virtual void FixedUpdate()
	{
		checkForAnimationEnded();
	}
	
	private void checkForAnimationEnded()
	{
		// The flag is cleared on read so the stop runs once per end signal.
		if(totalPolarScoreFrame.GetComponent<TextScroller>().AnimationEnded)
		{
			totalPolarScoreFrame.GetComponent<TextScroller>().AnimationEnded = false;

			if(_countAudioChannel != null)
			{
				stopSFXs();
			}
		}	
	}
	
	private void stopSFXs()
	{
		if(_countAudioChannel != null)
		{
			_countAudioChannel.Channel.loop = false;
			_countAudioChannel.Stop();
			Debug.Log("stop sound");
		}
	}
	
	private void CreateButtons ()
	{
		
		restartRegularButton.OnClick		   	+= RestartRegularButton;
		homeRegularButton.OnClick		   		+= HomeRegularButton;
	}
	
	/// <summary>
	/// Returns to the main menu and runs the full reset sequence: camera back onto its main path,
	/// scoreboard at frame 0 and hidden, game marked not started, then the sound stopped.
	/// </summary>
	private void HomeRegularButton (FPLUIAnimatedButton sender) 
    {
		BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);	
		_menuController.Goto(MenuManager.Screens.MAIN_MENU);
		ResetGame();
		GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA).GetComponent<FollowBall>().StopFollow();
		GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA).GetComponent<SinglePath>().AddNewPoint();
		GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA).GetComponent<SinglePath>().ReturnToMainPath();
		ScoreboardManager.Singleton.GetComponent<ScrollManager>().MoveToCurrentFrame(0);
		ScoreboardManager.Singleton.DisableScoreBoard();
		ScoreboardManager.Singleton.DisablePlayerName();
		RegularGameplayManager.Singleton.IsGameStarted = false;
		
		stopSFXs();
    }
	
	/// <summary>
	/// Goes straight back into regular play with the game reset and the scoreboard scrolled to
	/// frame 0. Unlike home, it leaves the scoreboard and camera path as they are.
	/// </summary>
	private void RestartRegularButton (FPLUIAnimatedButton sender) 
    {
		BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);	
		_menuController.Goto(MenuManager.Screens.INGAME_REGULAR);
		ResetGame();
		ScoreboardManager.Singleton.GetComponent<ScrollManager>().MoveToCurrentFrame(0);
		
		stopSFXs();
    }
	#endregion
}
