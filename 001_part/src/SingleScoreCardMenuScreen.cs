/*
 * Shows the end-of-game score card for player 0. Start swaps from the in-game camera to
 * ScoreCamera, wires the restart and home buttons, marks the tutorial finished, and reads the
 * bowling total plus seven bonus values into a sorted list. getBestScoresDescription labels the
 * three largest values, and the five smallest are summed into one line. FixedUpdate then waits for
 * the screen's intro label, fills the texts and starts the score counters once, starts the total
 * counter when animatedData reaches its last frame, and stops the looping count-up sound when that
 * counter ends. The button handlers reset the game, stop the sound and switch screens.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SingleScoreCardMenuScreen : PolarBowlerMenuScreen {

	#region constants
	/// <summary>
	/// Keys into the dictionary returned by GetTotalPolarScore; a missing key makes the indexer in
	/// getScoresInfo throw.
	/// </summary>
	private const string MULTIPLIER = "multiplier";
	private const string BOOST_BONUS = "boostBonus";
	private const string PIN_HIT_BONUS = "pinHitBonus";
	private const string STRIKE_BONUS = "strikeBonus";
	private const string SPARE_BONUS = "spareBonus";
	private const string TIP_IT_BONUS = "tipItBonus";
	private const string VELOCITY_MULTIPLIER = "velocityMultiplier";

	/// <summary>
	/// Localization keys; the three chosen by getBestScoresDescription, plus OTHER_B_TXT, are
	/// passed to BELVONIALocalizer.
	/// </summary>
	private const string MULTIPLIER_B_TXT = "MultiplierBonusText";
	private const string BOOST_B_TXT = "BoostBonusText";
	private const string PIN_HIT_B_TXT = "PinHitBonusText";
	private const string STRIKE_B_TXT = "StrikeBonusText";
	private const string SPARE_B_TXT = "SpareBonusText";
	private const string TIP_IT_B_TXT = "TipItBonusText";
	private const string VELOCITY_B_TXT = "VelocityBonusText";
	private const string BOWLING_B_TXT = "BowlingBonusText";
	private const string OTHER_B_TXT = "OtherBonusesText";

	/// <summary>
	/// Label the screen's AnimatedSprite reaches when its intro ends; until then showAnimatedScores
	/// fills nothing.
	/// </summary>
	private const string _introSceneEndedLabel = "intro_ended";
	private const string _itemAnimEndedLabel = "close";
	/// <summary>
	/// Index into PlayerScores whose TotalScore is used as the game's bowling total.
	/// </summary>
	private const int LAST_SCORE_INDEX = 9;
	#endregion

	#region private properties
	/// <summary>
	/// One-shot flags that stop FixedUpdate from restarting the sound, the text fill and the total
	/// counter on every step.
	/// </summary>
	private bool _canPlayCountUp = true;
	private bool _playingScoreComponent = false;
	private bool _scoresPlayed = false;
	private BELVONIAText _totalScoreLabel = null;
	/// <summary>
	/// Eight values sorted ascending: the seven bonuses and the bowling total.
	/// </summary>
	private List<float> _itemsScore = null;
	private float _totalScore = 0;
	private bool _needStopAnimation = false;
	private float _minorScores;
	private bool _totalScorePlayed = false;
	private List<String> _scoreItemsNames = null;
	/// <summary>
	/// Localization keys for the first, second and third largest values in _itemsScore.
	/// </summary>
	private string _bestScore;
	private string _secondScore;
	private string _thirdScore;
	/// <summary>
	/// Bonus values by key, kept so getBestScoresDescription can match them against the sorted
	/// list.
	/// </summary>
	private Dictionary<string, int> dictionary;

	/// <summary>
	/// Channel of the looping count-up sound; null until the sound starts.
	/// </summary>
	private BELVONIASoundChannel _countAudioChannel;

	private ScoreboardManager _scoreManager;

	#endregion


	#region public properties
	public FPLUIAnimatedButton restartRegularButton;
	public FPLUIAnimatedButton homeRegularButton;
	public BELVONIAText score;
	public BELVONIAText polarScore;
	public BELVONIAText totalPolarScore;
	public BELVONIAAnimatedSprite animatedData;
	public BELVONIAAnimatedSprite animatedScoresData;

	public BELVONIAText animatedDataText1;
	public BELVONIAText animatedDataText2;
	public BELVONIAText animatedDataText3;
	public BELVONIAText animatedDataText4;
	public BELVONIAText animatedScoreDataText1;
	public BELVONIAText animatedScoreDataText2;
	public BELVONIAText animatedScoreDataText3;
	public BELVONIAText animatedScoreDataText4;

	public Camera ScoreCamera;
	#endregion
	
	
	/// <summary>
	/// getScoresInfo must run here, before FixedUpdate, which reads _itemsScore and
	/// _totalScoreLabel on every step.
	/// </summary>
	public override void Start(){
		RegularGameplayManager.Singleton.DisableScoreboard();

		_totalScorePlayed = false;
		polarScore.Text = "0";
		score.Text = "0";
		totalPolarScore.Text = "0";
		CreateButtons();
		getScoresInfo();

		// The in-game camera is turned off before ScoreCamera is turned on; Exit reverses both.
		ActivateIngameCamera(false);
		ActivateCamera(true);

		ForceEndTutorial();
	}


	/// <summary>
	/// Also stores the finished step in PlayerPrefs, so the tutorial state stays finished beyond
	/// this screen.
	/// </summary>
	private void ForceEndTutorial() {
		TutorialManager.Singleton.StopGestureAnimation();
		TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
		PlayerPrefs.SetInt(Definitions.TUTORIAL_STATE, (int)TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP);
	}

	public override void Exit() {
		ActivateCamera(false);
		ActivateIngameCamera(true);
		base.Exit();
	}

	/// <summary>
	/// Sets the camera component, its GameObject and all its children to the same state.
	/// </summary>
	private void ActivateCamera(bool pActivate) {
		ScoreCamera.enabled = pActivate;
		ScoreCamera.gameObject.active = pActivate;
		ScoreCamera.gameObject.SetActiveRecursively(pActivate);
	}

	private void ActivateIngameCamera(bool pActivate) {
		// Looks the camera up by tag on every call; if no object has the tag or it lacks
		// FollowBall, this throws.
		FollowBall followBall = GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA).GetComponent<FollowBall>();
		followBall.IngameCamera.enabled = pActivate;
	}

	private void getScoresInfo() {
		dictionary = RegularGameplayManager.Singleton.GetPlayer(0).PlayerGame.GetTotalPolarScore();
		
		_itemsScore = new List<float>();
		_itemsScore.Add((float)dictionary[MULTIPLIER]);
		_itemsScore.Add((float)dictionary[BOOST_BONUS]);
		_itemsScore.Add((float)dictionary[PIN_HIT_BONUS]);
		_itemsScore.Add((float)dictionary[STRIKE_BONUS]);
		_itemsScore.Add((float)dictionary[SPARE_BONUS]);
		_itemsScore.Add((float)dictionary[TIP_IT_BONUS]);
		_itemsScore.Add((float)dictionary[VELOCITY_MULTIPLIER]);
		// Bowling total from the score entry at LAST_SCORE_INDEX, giving the list exactly eight
		// entries.
		_itemsScore.Add((float)RegularGameplayManager.Singleton.GetPlayer(0).PlayerGame.PlayerScores[LAST_SCORE_INDEX].TotalScore);


		int score = RegularGameplayManager.Singleton.GetPlayer(0).PlayerGame.PlayerScores[LAST_SCORE_INDEX].TotalScore;

		// Registers progress 100 on one achievement when the total equals 123, and on another for
		// totals from 290 to 299.
		if (score == 123) {
		    AchievementManager.Instance.RegisterAchievementProgress("Easy_As", 100);
		}

		if (score >= 290 && score < 300) {
		    AchievementManager.Instance.RegisterAchievementProgress("Miss_300", 100);
		}

		// Sorting ascending puts the three largest values at the end, where showAnimatedScores and
		// getBestScoresDescription read them.
		_itemsScore.Sort();

		// Indices Count-4 down to Count-8 are 4 through 0, the five smallest of the eight values;
		// sorted 0, 1, 2, 3, 5, 8, 40, 120 gives 0+1+2+3+5 = 11, shown beside the top three 120,
		// 40 and 8.
		_minorScores = _itemsScore[_itemsScore.Count - 4] 
		+ _itemsScore[_itemsScore.Count - 5] 
		+ _itemsScore[_itemsScore.Count - 6] 
		+ _itemsScore[_itemsScore.Count - 7] 
		+ _itemsScore[_itemsScore.Count - 8];

		// The total counter and checkForAnimationEnded both work through this label's
		// TextScroller.
		_totalScoreLabel = totalPolarScore;

		// Game total plus the summed bonus; the polar score counter later shows the difference,
		// which is the bonus alone.
		_totalScore = RegularGameplayManager.Singleton.GetPlayer(0).PlayerGame.PlayerScores[LAST_SCORE_INDEX].TotalScore + RegularGameplayManager.Singleton.GetPlayer(0).PlayerGame.GetTotalPolarScoreBonus();

		// Must follow the sort, because it matches against the last three entries.
		getBestScoresDescription();
	}


	/// <summary>
	/// Called on every FixedUpdate; each block is guarded by a flag so it runs at most once.
	/// </summary>
	private void showAnimatedScores() {
		if (AnimatedSprite.GetCurrentLabel() == _introSceneEndedLabel) {
			if(_canPlayCountUp) {
				_canPlayCountUp = false;
				playCountUpSFX();
				Debug.Log("play sound");				
			}
			
			if (!_playingScoreComponent) {
				_playingScoreComponent = true;
				animatedDataText1.Text = BELVONIALocalizer.LocalizeText(_bestScore);
				animatedDataText2.Text = BELVONIALocalizer.LocalizeText(_secondScore);
				animatedDataText3.Text = BELVONIALocalizer.LocalizeText(_thirdScore);
				animatedDataText4.Text = BELVONIALocalizer.LocalizeText(OTHER_B_TXT);
				// Largest first: Count-1 holds the top value, matching _bestScore.
				animatedScoreDataText1.Text = _itemsScore[_itemsScore.Count - 1].ToString();
				animatedScoreDataText2.Text = _itemsScore[_itemsScore.Count - 2].ToString();
				animatedScoreDataText3.Text = _itemsScore[_itemsScore.Count - 3].ToString();
				animatedScoreDataText4.Text = _minorScores.ToString();
				// Bowling score and bonus count up now; the grand total starts only after
				// animatedData finishes.
				score.GetComponent<TextScroller>().AddValue(RegularGameplayManager.Singleton.GetPlayer(0).PlayerGame.PlayerScores[LAST_SCORE_INDEX].TotalScore, false);
				polarScore.GetComponent<TextScroller>().AddValue(_totalScore - RegularGameplayManager.Singleton.GetPlayer(0).PlayerGame.PlayerScores[LAST_SCORE_INDEX].TotalScore, false);
				animatedData.GotoAndPlay("init");
				animatedScoresData.GotoAndPlay("init");
			}
		}
		
		// Checked on every step regardless of the intro label; starts the total counter once
		// animatedData is on its last frame.
		if (animatedData.CurrentFrame == animatedData.TotalFrames && !_totalScorePlayed) {
			_totalScorePlayed = true;
			_totalScoreLabel.GetComponent<TextScroller>().AddValue(_totalScore, true);
		}
	}

	private void playCountUpSFX() {
		// Loop is set so the sound keeps playing until stopSFXs ends it.
		_countAudioChannel = BELVONIASoundManager.Instance.PlaySFX(Definitions.COUNT_UP, BELVONIASoundChannel.Priorities.Normal);
		_countAudioChannel.Channel.loop = true;
	}
	
	public virtual void FixedUpdate(){
		showAnimatedScores();
		checkForAnimationEnded();
	}

	private void checkForAnimationEnded() {
		if (_totalScoreLabel.GetComponent<TextScroller>().AnimationEnded == true) {
			// Resetting the flag makes the stop run once for each time the counter ends.
			_totalScoreLabel.GetComponent<TextScroller>().AnimationEnded = false;
			stopSFXs();
		}
	}

	private void stopSFXs() {
		// Does nothing if the count-up sound never started; loop is cleared before Stop.
		if(_countAudioChannel != null) {
			_countAudioChannel.Channel.loop = false;
			_countAudioChannel.Stop();
			Debug.Log("stop sound");
		}
	}
		
	public override void Initialize(){}

	
	/// <summary>
	/// Only the animated restart and home buttons are wired here; both handlers stop the count-up
	/// sound.
	/// </summary>
	protected virtual void CreateButtons(){
		restartRegularButton.OnClick += RestartRegularGame;
		homeRegularButton.OnClick += HomeRegularButton;
	}

	/// <summary>
	/// Returns to the main menu, resets the game, stops the camera following the ball and sends the
	/// main camera back to its main path.
	/// </summary>
	protected virtual void HomeButton(FPLUIButton sender){
		BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);
		_menuController.Goto(MenuManager.Screens.MAIN_MENU);
		ResetGame();
		GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA).GetComponent<FollowBall>().StopFollow();
		GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA).GetComponent<SinglePath>().AddNewPoint();
		GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA).GetComponent<SinglePath>().ReturnToMainPath();
		RegularGameplayManager.Singleton.DisableScoreboard();
		stopSFXs();

	}

	/// <summary>
	/// Same steps as RestartRegularGame, but for a plain FPLUIButton sender.
	/// </summary>
	protected virtual void RestartGame(FPLUIButton sender){
		BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);
		ResetGame();
		_menuController.Goto(MenuManager.Screens.INGAME_REGULAR);
		ScoreboardManager.Singleton.GetComponent<ScrollManager>().MoveToCurrentFrame(0);
		stopSFXs();
	}

	/// <summary>
	/// Resets the game before switching to the in-game screen, then scrolls the scoreboard back to
	/// frame 0.
	/// </summary>
	protected virtual void RestartRegularGame(FPLUIAnimatedButton sender){
		BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);
		ResetGame();
		_menuController.Goto(MenuManager.Screens.INGAME_REGULAR);
		ScoreboardManager.Singleton.GetComponent<ScrollManager>().MoveToCurrentFrame(0);
		stopSFXs();
	}

	/// <summary>
	/// Beyond HomeButton's steps, also scrolls the scoreboard to frame 0, hides the player name and
	/// clears IsGameStarted.
	/// </summary>
	protected virtual void HomeRegularButton(FPLUIAnimatedButton sender){
		BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);
		_menuController.Goto(MenuManager.Screens.MAIN_MENU);
		ResetGame();
		GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA).GetComponent<FollowBall>().StopFollow();
		GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA).GetComponent<SinglePath>().AddNewPoint();
		GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA).GetComponent<SinglePath>().ReturnToMainPath();
		ScoreboardManager.Singleton.GetComponent<ScrollManager>().MoveToCurrentFrame(0);
		RegularGameplayManager.Singleton.DisableScoreboard();
		ScoreboardManager.Singleton.DisablePlayerName();
		RegularGameplayManager.Singleton.IsGameStarted = false;
		stopSFXs();
	}

	/// <summary>
	/// For each of the three largest values, from largest down, labels the first category in fixed
	/// order (multiplier, boost, pin hit, strike, spare, tip-it, velocity, bowling) whose value
	/// equals it. The found flags stop one category taking two places, so when two categories tie,
	/// the earlier one takes the higher place and the other the next.
	/// </summary>
	private void getBestScoresDescription() {
		bool multiplierFound = false;
		bool boostFound = false;
		bool pinHitFound = false;
		bool strikeFound = false;
		bool spareFound = false;
		bool tipItFound = false;
		bool velocityFound = false;
		bool bowlingFound = false;
		for(int i = 1; i <= 3; i++){
			// Dictionary ints are compared with the float list entries they were cast into, so
			// equal values match.
			if(dictionary[MULTIPLIER] == _itemsScore[_itemsScore.Count - i] && !multiplierFound) {
				multiplierFound = true;
				switch(i){
				case 1:
					_bestScore = MULTIPLIER_B_TXT;
					break;
				case 2:
					_secondScore = MULTIPLIER_B_TXT;
					break;
				case 3:
					_thirdScore = MULTIPLIER_B_TXT;
					break;
				}
			}else if(dictionary[BOOST_BONUS] == _itemsScore[_itemsScore.Count - i] && !boostFound) {
				boostFound = true;
				switch(i){
				case 1:
					_bestScore = BOOST_B_TXT;
					break;
				case 2:
					_secondScore = BOOST_B_TXT;
					break;
				case 3:
					_thirdScore = BOOST_B_TXT;
					break;
				}
			}else if(dictionary[PIN_HIT_BONUS] == _itemsScore[_itemsScore.Count - i] && !pinHitFound) {
				pinHitFound = true;
				switch(i){
				case 1:
					_bestScore = PIN_HIT_B_TXT;
					break;
				case 2:
					_secondScore = PIN_HIT_B_TXT;
					break;
				case 3:
					_thirdScore = PIN_HIT_B_TXT;
					break;
				}
			}else if(dictionary[STRIKE_BONUS] == _itemsScore[_itemsScore.Count - i] && !strikeFound) {
				strikeFound = true;
				switch(i){
				case 1:
					_bestScore = STRIKE_B_TXT;
					break;
				case 2:
					_secondScore = STRIKE_B_TXT;
					break;
				case 3:
					_thirdScore = STRIKE_B_TXT;
					break;
				}
			}else if(dictionary[SPARE_BONUS] == _itemsScore[_itemsScore.Count - i] && !spareFound){
				spareFound = true;
				switch(i){
				case 1:
					_bestScore = SPARE_B_TXT;
					break;
				case 2:
					_secondScore = SPARE_B_TXT;
					break;
				case 3:
					_thirdScore = SPARE_B_TXT;
					break;
				}
			}else if(dictionary[TIP_IT_BONUS] == _itemsScore[_itemsScore.Count - i] && !tipItFound){
				tipItFound = true;
				switch(i){
				case 1:
					_bestScore = TIP_IT_B_TXT;
					break;
				case 2:
					_secondScore = TIP_IT_B_TXT;
					break;
				case 3:
					_thirdScore = TIP_IT_B_TXT;
					break;
				}
			}else if(dictionary[VELOCITY_MULTIPLIER] == _itemsScore[_itemsScore.Count - i] && !velocityFound){
				velocityFound = true;
				switch(i){
				case 1:
					_bestScore = VELOCITY_B_TXT;
					break;
				case 2:
					_secondScore = VELOCITY_B_TXT;
					break;
				case 3:
					_thirdScore = VELOCITY_B_TXT;
					break;
				}
			}else if(RegularGameplayManager.Singleton.GetPlayer(0).PlayerGame.PlayerScores[LAST_SCORE_INDEX].TotalScore == _itemsScore[_itemsScore.Count - i] && !bowlingFound){
				bowlingFound = true;
				switch(i){
				case 1:
					_bestScore = BOWLING_B_TXT;
					break;
				case 2:
					_secondScore = BOWLING_B_TXT;
					break;
				case 3:
					_thirdScore = BOWLING_B_TXT;
					break;
				}
			}
		}
	}
	
}
