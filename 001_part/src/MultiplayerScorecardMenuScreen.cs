/*
 * Shows the end-of-game scorecard for a two-player match and animates each player's score
 * breakdown in step with the screen's intro animation. Start gathers both players' category values
 * and final totals, ranks them, and picks labels for the three largest values of each player. It
 * then zeroes the frames and switches to the score camera. FixedUpdate polls on each physics step:
 * once the intro reaches its end label, each panel is filled once, and when a panel's sprite
 * reaches its last frame that player's total is counted up. A looping count-up sound plays until
 * both total scrollers report they have ended, or until skip is pressed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ValdeFen.Analytics;

public class MultiplayerScorecardMenuScreen : PolarBowlerMenuScreen
{
	#region PUBLIC VARIABLES
	public FPLUIAnimatedButton restartRegularButton;
	public FPLUIAnimatedButton homeRegularButton;

	public FPLUIButton restartButton;
	public FPLUIButton homeButton;
	
	public FPLUIAnimatedButton skipButton;
	
	
	public GameObject playerWin;
	
	public BELVONIAText regularScoreFrame1;
	public BELVONIAText regularScoreFrame2;
	
	public BELVONIAText bonusScoreframe1;
	public BELVONIAText bonusScoreframe2;
	
	public BELVONIAText totalPolarScoreFrame1;
	public BELVONIAText totalPolarScoreFrame2;
	
	public BELVONIAText tieLabel;
	
	public BELVONIAAnimatedSprite animatedPlayer1Data;
	public BELVONIAAnimatedSprite animatedPlayer2Data;
	
	public BELVONIAAnimatedSprite animatedScorePlayer1Data;
	public BELVONIAAnimatedSprite animatedScorePlayer2Data;
	
	public BELVONIAText animatedDataPlayer1Text1;
	public BELVONIAText animatedDataPlayer1Text2;
	public BELVONIAText animatedDataPlayer1Text3;
	public BELVONIAText animatedDataPlayer1Text4;
	
	public BELVONIAText animatedDataPlayer2Text1;
	public BELVONIAText animatedDataPlayer2Text2;
	public BELVONIAText animatedDataPlayer2Text3;
	public BELVONIAText animatedDataPlayer2Text4;
	
	public BELVONIAText animatedScoreDataPlayer1Text1;
	public BELVONIAText animatedScoreDataPlayer1Text2;
	public BELVONIAText animatedScoreDataPlayer1Text3;
	public BELVONIAText animatedScoreDataPlayer1Text4;
	
	public BELVONIAText animatedScoreDataPlayer2Text1;
	public BELVONIAText animatedScoreDataPlayer2Text2;
	public BELVONIAText animatedScoreDataPlayer2Text3;
	public BELVONIAText animatedScoreDataPlayer2Text4;
	
	public BELVONIAText player1Name;
	public BELVONIAText player2Name;
	
	public Camera ScoreCamera;
	#endregion
	#region PRIVATE VARIABLES
	private bool _scoresPlayed = false;
	
	/// <summary>
	/// Index into PlayerScores of the entry whose TotalScore is used as the player's regular
	/// bowling score, so PlayerScores needs at least ten entries for any read here to succeed.
	/// </summary>
	private const int LAST_SCORE_INDEX = 9;
	
	private const string SCOREBOARD = "player_scoreboard";
	/// <summary>
	/// Label of the screen's own AnimatedSprite that showAnimatedScores waits for before filling
	/// either panel and starting the sound.
	/// </summary>
	private const string INTRO_SCENE_ENDED_LABEL = "intro_ended";
	private const string ITEM_ANIM_ENDED_LABEL = "close";
	
	/// <summary>
	/// Keys read from each player's GetTotalPolarScore dictionary. Every key must be present,
	/// because the Dictionary indexer throws KeyNotFoundException for a missing key.
	/// </summary>
	private const string MULTIPLIER = "multiplier";
	private const string BOOST_BONUS = "boostBonus";
	private const string PIN_HIT_BONUS = "pinHitBonus";
	private const string STRIKE_BONUS = "strikeBonus";
	private const string SPARE_BONUS = "spareBonus";
	private const string TIP_IT_BONUS = "tipItBonus";
	private const string VELOCITY_MULTIPLIER = "velocityMultiplier";
	
	/// <summary>
	/// Localization keys for the category captions. GetBestScoresDescription stores one of these
	/// per rank, and showAnimatedScores passes it to the localizer.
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
	private const string TIE_TXT = "TieText";
	
	/// <summary>
	/// Holds eight values: the seven category values plus the final frame's TotalScore.
	/// getScoresInfo sorts them ascending, so the three largest sit at the end.
	/// </summary>
	private List<float> _itemsScoreP1;
	/// <summary>
	/// The final frame's TotalScore plus GetTotalPolarScoreBonus. The same sum decides the tie in
	/// SetScores.
	/// </summary>
	private float _totalScoreP1 = 0;
	/// <summary>
	/// One-shot guard, so the player 1 panel is filled and its scrollers are fed only once, even
	/// though the intro label is checked on every FixedUpdate.
	/// </summary>
	private bool _playingScoreComponentP1 = false;	
	
	private List<float> _itemsScoreP2;
	private float _totalScoreP2 = 0;
	private bool _playingScoreComponentP2 = false;
	
	/// <summary>
	/// Set by SetScores. It decides whether skip leads to the main menu (tie) or to the winner
	/// screen.
	/// </summary>
	private bool _isTie = false;
	
	private bool _needStopAnimation = false;
	
	/// <summary>
	/// Ensures the looping count-up sound starts only once, on the first FixedUpdate after the
	/// intro label is reached.
	/// </summary>
	private bool _canPlayCountUp = true;
	
	/// <summary>
	/// Set when a player's total starts counting. Both flags must be set before the tie caption is
	/// shown, and both are cleared afterwards so it is written only once.
	/// </summary>
	private bool _isBonus1Finished = false;
	private bool _isBonus2Finished = false;
	
	
	/// <summary>
	/// Sum of the five smallest of the eight sorted values, shown in the fourth row under the
	/// "other bonuses" caption.
	/// </summary>
	private float _minorScoresP1 = 0;
	private float _minorScoresP2 = 0;
	
	/// <summary>
	/// Guards the total scroller so AddValue is called on it only once, even though the last-frame
	/// check repeats on each step.
	/// </summary>
	private bool _totalScorePlayedP1 = false;
	private bool _totalScorePlayedP2 = false;
	
	/// <summary>
	/// Localization keys chosen for ranks one to three. They stay empty until
	/// GetBestScoresDescription runs.
	/// </summary>
	private string _bestScoreP1 = string.Empty;
	private string _secondScoreP1 = string.Empty;
	private string _thirdScoreP1 = string.Empty;
	
	private string _bestScoreP2 = string.Empty;
	private string _secondScoreP2 = string.Empty;
	private string _thirdScoreP2 = string.Empty;
	
	/// <summary>
	/// Kept after getScoresInfo so that GetBestScoresDescription can match each ranked value back
	/// to the category it came from.
	/// </summary>
	private Dictionary<string, int> dictionaryP1;
	private Dictionary<string, int> dictionaryP2;
	
	/// <summary>
	/// Channel returned by PlaySFX for the looping count-up sound. It stays null until the intro
	/// label is reached, which the stop paths check for.
	/// </summary>
	private BELVONIASoundChannel _countAudioChannel;
	
	
	/// <summary>
	/// Latches the end of each total scroller, because checkForAnimationEnded clears the scroller's
	/// AnimationEnded flag as soon as it reads it.
	/// </summary>
	private bool _animationEndedP1 = false;
	private bool _animationEndedP2 = false;
	
	/// <summary>
	/// Keeps checkForAnimationEnded from stopping the sound more than once.
	/// </summary>
	private bool _countAudioStopped = false;
	#endregion
	#region PUBLIC METHODS
	/// <summary>
	/// Order matters here: getScoresInfo must fill the lists and captions before FixedUpdate reads
	/// them, and the in-game camera is turned off before the score camera is turned on.
	/// </summary>
	public override void Start()
	{
		RegularGameplayManager.Singleton.DisableScoreboard();
		CreateButtons();
		getScoresInfo();
		SetScores();	
		ActivateIngameCamera(false);
		ActivateCamera(true);			
		// GameObject.Find only returns active objects and gives null otherwise, so this object
		// must be active when the screen starts.
		GameObject.Find (Definitions.PLAYER_NAME_TEXT_OBJECT_NAME).SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Undoes Start's camera swap in reverse order before the base class exits the screen.
	/// </summary>
	public override void Exit () 
	{
		ActivateCamera(false);
		ActivateIngameCamera(true);
		base.Exit ();	
	}

	#endregion
	#region PRIVATE METHODS
	
	/// <summary>
	/// Sets the camera component and its whole object hierarchy to the same state, so the score
	/// camera's children show or hide with it.
	/// </summary>
	private void ActivateCamera (bool pActivate) 
	{
		ScoreCamera.enabled = pActivate;
		ScoreCamera.gameObject.active = pActivate;
		ScoreCamera.gameObject.SetActiveRecursively(pActivate);
	}
	
	
	private void ActivateIngameCamera (bool pActivate) 
	{
		// The in-game camera is reached through the FollowBall component on the object tagged as
		// the main camera.
		FollowBall fb = GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA).GetComponent<FollowBall>();	
		fb.IngameCamera.enabled = pActivate;
	}
	
	public override void Initialize()
	{
	}

	/// <summary>
	/// Puts every regular, bonus and total frame at "0" before showAnimatedScores feeds values to
	/// their scrollers, then records whether the two totals are exactly equal.
	/// </summary>
	private void SetScores()
	{
		_isTie = false;
		int scoreP1 = RegularGameplayManager.Singleton.GetPlayer(0).PlayerGame.PlayerScores[LAST_SCORE_INDEX].TotalScore + RegularGameplayManager.Singleton.GetPlayer(0).PlayerGame.GetTotalPolarScoreBonus();
		int scoreP2 = RegularGameplayManager.Singleton.GetPlayer(1).PlayerGame.PlayerScores[LAST_SCORE_INDEX].TotalScore + RegularGameplayManager.Singleton.GetPlayer(1).PlayerGame.GetTotalPolarScoreBonus();
		if (scoreP2 > scoreP1)
		{
			regularScoreFrame1.Text = "0";
			bonusScoreframe1.Text = "0";
			totalPolarScoreFrame1.Text = "0";
			
			regularScoreFrame2.Text = "0";
			bonusScoreframe2.Text = "0";
			totalPolarScoreFrame2.Text = "0";
		}
		else
		{
			regularScoreFrame1.Text = "0";
			bonusScoreframe1.Text = "0";
			totalPolarScoreFrame1.Text = "0";
			
			regularScoreFrame2.Text = "0";
			bonusScoreframe2.Text = "0";
			totalPolarScoreFrame2.Text = "0";
		}
		
		if (scoreP1 == scoreP2)
		{
			_isTie = true;
		}
		
		// Only player 1's frame gets the trimmed alias here.
		if((player1Name) != null)
		{
			player1Name.Text = PlayerAliasHelper.GetTrimmedPlayerAlias();
		}
	}
	
	private void CreateButtons ()
	{
		// The skip button is the only button this screen wires up.
		skipButton.OnClick		   	+= SkipRegularButton;
	}
	
	/// <summary>
	/// Ends the scorecard: a tie returns to the main menu with the game reset, otherwise the winner
	/// screen is shown. In both cases the count-up sound is stopped afterwards.
	/// </summary>
	private void SkipRegularButton (FPLUIAnimatedButton sender) 
    {
		BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);	
		
		if(_isTie)
		{
			// This tie path runs the same reset sequence as the winner screen's home button:
			// camera back onto its main path, scoreboard scrolled to frame 0 and hidden, and the
			// game marked as not started.
			_menuController.Goto(MenuManager.Screens.MAIN_MENU);
			ResetGame();
			GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA).GetComponent<FollowBall>().StopFollow();
			GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA).GetComponent<SinglePath>().AddNewPoint();
			GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA).GetComponent<SinglePath>().ReturnToMainPath();
			ScoreboardManager.Singleton.GetComponent<ScrollManager>().MoveToCurrentFrame(0);
			ScoreboardManager.Singleton.DisableScoreBoard();
			ScoreboardManager.Singleton.DisablePlayerName();
			RegularGameplayManager.Singleton.IsGameStarted = false;
		}
		else
		{
			_menuController.Goto(MenuManager.Screens.MULTIPLAYEER_WINNER_SCREEN);
		}
		
		// Stopping here covers a skip pressed before both totals finished counting, which would
		// otherwise leave the loop playing.
		stopSFXs();
	}
	
	/// <summary>
	/// Builds each player's sorted value list, the sum of the minor values and the total. It then
	/// ranks the categories, so it must run before showAnimatedScores.
	/// </summary>
	private void getScoresInfo()
	{		
		dictionaryP1 = RegularGameplayManager.Singleton.GetPlayer(0).PlayerGame.GetTotalPolarScore();
		_itemsScoreP1 = new List<float>();		
		_itemsScoreP1.Add((float)dictionaryP1[MULTIPLIER]);
		_itemsScoreP1.Add((float)dictionaryP1[BOOST_BONUS]);
		_itemsScoreP1.Add((float)dictionaryP1[PIN_HIT_BONUS]);
		_itemsScoreP1.Add((float)dictionaryP1[STRIKE_BONUS]);
		_itemsScoreP1.Add((float)dictionaryP1[SPARE_BONUS]);
		_itemsScoreP1.Add((float)dictionaryP1[TIP_IT_BONUS]);
		_itemsScoreP1.Add((float)dictionaryP1[VELOCITY_MULTIPLIER]);
		_itemsScoreP1.Add((float)RegularGameplayManager.Singleton.GetPlayer(0).PlayerGame.PlayerScores[LAST_SCORE_INDEX].TotalScore);	
		_itemsScoreP1.Sort();
		// With eight sorted values, Count-4 through Count-8 are indices 4 down to 0, the five
		// smallest. For example, [0,5,10,20,30,40,50,100] gives 30+20+10+5+0 = 65, while 100, 50
		// and 40 fill the top three rows.
		_minorScoresP1 = _itemsScoreP1[_itemsScoreP1.Count-4] +
						 _itemsScoreP1[_itemsScoreP1.Count-5] +
						 _itemsScoreP1[_itemsScoreP1.Count-6] +
						 _itemsScoreP1[_itemsScoreP1.Count-7] +
						 _itemsScoreP1[_itemsScoreP1.Count-8];
		_totalScoreP1 = RegularGameplayManager.Singleton.GetPlayer(0).PlayerGame.PlayerScores[LAST_SCORE_INDEX].TotalScore + RegularGameplayManager.Singleton.GetPlayer(0).PlayerGame.GetTotalPolarScoreBonus();		
		
		dictionaryP2 = RegularGameplayManager.Singleton.GetPlayer(1).PlayerGame.GetTotalPolarScore();
		_itemsScoreP2 = new List<float>();
		_itemsScoreP2.Add((float)dictionaryP2[MULTIPLIER]);
		_itemsScoreP2.Add((float)dictionaryP2[BOOST_BONUS]);
		_itemsScoreP2.Add((float)dictionaryP2[PIN_HIT_BONUS]);
		_itemsScoreP2.Add((float)dictionaryP2[STRIKE_BONUS]);
		_itemsScoreP2.Add((float)dictionaryP2[SPARE_BONUS]);
		_itemsScoreP2.Add((float)dictionaryP2[TIP_IT_BONUS]);
		_itemsScoreP2.Add((float)dictionaryP2[VELOCITY_MULTIPLIER]);
		_itemsScoreP2.Add((float)RegularGameplayManager.Singleton.GetPlayer(1).PlayerGame.PlayerScores[LAST_SCORE_INDEX].TotalScore);	
		_itemsScoreP2.Sort();
		_minorScoresP2 = _itemsScoreP2[_itemsScoreP2.Count-4] +
						 _itemsScoreP2[_itemsScoreP2.Count-5] +
						 _itemsScoreP2[_itemsScoreP2.Count-6] +
						 _itemsScoreP2[_itemsScoreP2.Count-7] +
						 _itemsScoreP2[_itemsScoreP2.Count-8];
		_totalScoreP2 = RegularGameplayManager.Singleton.GetPlayer(1).PlayerGame.PlayerScores[LAST_SCORE_INDEX].TotalScore + RegularGameplayManager.Singleton.GetPlayer(1).PlayerGame.GetTotalPolarScoreBonus();
		
		// Runs only after both players' dictionaries and lists exist, because it walks both.
		GetBestScoresDescription();
	}
	
	private void showAnimatedScores()
	{
		// Checked on every FixedUpdate. Nothing in either panel starts until the screen's intro
		// animation reaches its end label.
		if(AnimatedSprite.GetCurrentLabel() == INTRO_SCENE_ENDED_LABEL)
		{
			if(_canPlayCountUp)
			{
				_canPlayCountUp = false;
				playCountUpSFX();
				Debug.Log("play sound");
			}
			if(!_playingScoreComponentP1)
			{
				_playingScoreComponentP1 = true;
			
				animatedDataPlayer1Text1.Text = BELVONIALocalizer.LocalizeText(_bestScoreP1);
				animatedDataPlayer1Text2.Text = BELVONIALocalizer.LocalizeText(_secondScoreP1);
				animatedDataPlayer1Text3.Text = BELVONIALocalizer.LocalizeText(_thirdScoreP1);
				animatedDataPlayer1Text4.Text = BELVONIALocalizer.LocalizeText(OTHER_B_TXT);
				
				// The last three entries of the ascending list, shown largest first, match the
				// captions ranked by GetBestScoresDescription.
				animatedScoreDataPlayer1Text1.Text = _itemsScoreP1[_itemsScoreP1.Count-1].ToString();
				animatedScoreDataPlayer1Text2.Text = _itemsScoreP1[_itemsScoreP1.Count-2].ToString();
				animatedScoreDataPlayer1Text3.Text = _itemsScoreP1[_itemsScoreP1.Count-3].ToString();
				animatedScoreDataPlayer1Text4.Text = _minorScoresP1.ToString();
				regularScoreFrame1.GetComponent<TextScroller>().AddValue(RegularGameplayManager.Singleton.GetPlayer(0).PlayerGame.PlayerScores[LAST_SCORE_INDEX].TotalScore);
				// Total minus the final frame's TotalScore is the GetTotalPolarScoreBonus part, so
				// the regular and bonus frames together add up to the total.
				bonusScoreframe1.GetComponent<TextScroller>().AddValue((_totalScoreP1 - RegularGameplayManager.Singleton.GetPlayer(0).PlayerGame.PlayerScores[LAST_SCORE_INDEX].TotalScore));
				animatedPlayer1Data.GotoAndPlay("init");
				animatedScorePlayer1Data.GotoAndPlay("init");
			}
		}
		// The total only starts counting once this player's data sprite reaches its last frame.
		if(animatedPlayer1Data.CurrentFrame == animatedPlayer1Data.TotalFrames)
		{
			if(!_totalScorePlayedP1)
			{
				_totalScorePlayedP1 = true;
				// Only the total frames' scrollers are watched by checkForAnimationEnded to stop
				// the sound.
				totalPolarScoreFrame1.GetComponent<TextScroller>().AddValue(_totalScoreP1, true);
				_isBonus1Finished = true;
			}
		}
		
		if(AnimatedSprite.GetCurrentLabel() == INTRO_SCENE_ENDED_LABEL)
		{
			if(!_playingScoreComponentP2)
			{
				_playingScoreComponentP2 = true;
				
				animatedDataPlayer2Text1.Text = BELVONIALocalizer.LocalizeText(_bestScoreP2);
				animatedDataPlayer2Text2.Text = BELVONIALocalizer.LocalizeText(_secondScoreP2);
				animatedDataPlayer2Text3.Text = BELVONIALocalizer.LocalizeText(_thirdScoreP2);
				animatedDataPlayer2Text4.Text = BELVONIALocalizer.LocalizeText(OTHER_B_TXT);
				
				animatedScoreDataPlayer2Text1.Text = _itemsScoreP2[_itemsScoreP2.Count-1].ToString();
				animatedScoreDataPlayer2Text2.Text = _itemsScoreP2[_itemsScoreP2.Count-2].ToString();
				animatedScoreDataPlayer2Text3.Text = _itemsScoreP2[_itemsScoreP2.Count-3].ToString();
				animatedScoreDataPlayer2Text4.Text = _minorScoresP2.ToString();
				regularScoreFrame2.GetComponent<TextScroller>().AddValue(RegularGameplayManager.Singleton.GetPlayer(1).PlayerGame.PlayerScores[LAST_SCORE_INDEX].TotalScore);
				bonusScoreframe2.GetComponent<TextScroller>().AddValue((_totalScoreP2 - RegularGameplayManager.Singleton.GetPlayer(1).PlayerGame.PlayerScores[LAST_SCORE_INDEX].TotalScore));
				animatedPlayer2Data.GotoAndPlay("init");
				animatedScorePlayer2Data.GotoAndPlay("init");
			}
		}
		if(animatedPlayer2Data.CurrentFrame == animatedPlayer2Data.TotalFrames)
		{
			if(!_totalScorePlayedP2)
			{
				_totalScorePlayedP2 = true;
				totalPolarScoreFrame2.GetComponent<TextScroller>().AddValue(_totalScoreP2, true);
				_isBonus2Finished = true;
			}
		}
		
		// Both totals must have started counting before the tie caption appears. Clearing the
		// flags keeps it from being written again on later steps.
		if(_isBonus1Finished && _isBonus2Finished && (_totalScoreP1 == _totalScoreP2))
		{
			_isBonus1Finished = false;
			_isBonus2Finished = false;
			tieLabel.Text = BELVONIALocalizer.LocalizeText(TIE_TXT);
		}

	}

	/// <summary>
	/// Drives the whole animation by polling, so every step inside its callees is guarded to run
	/// once.
	/// </summary>
	public virtual void FixedUpdate()
	{
		showAnimatedScores();
		checkForAnimationEnded();
	}
	
	/// <summary>
	/// Loops the count-up sound. It plays until stopSFXs runs, after both total scrollers end or on
	/// skip.
	/// </summary>
	private void playCountUpSFX()
	{
		_countAudioChannel = BELVONIASoundManager.Instance.PlaySFX(Definitions.COUNT_UP, BELVONIASoundChannel.Priorities.Normal);
		_countAudioChannel.Channel.loop = true;
	}

	/// <summary>
	/// Reads and resets each total scroller's AnimationEnded flag, latching the result per player.
	/// The sound stops once, when both players have latched.
	/// </summary>
	private void checkForAnimationEnded()
	{
		if(totalPolarScoreFrame1.GetComponent<TextScroller>().AnimationEnded)
		{
			totalPolarScoreFrame1.GetComponent<TextScroller>().AnimationEnded = false;
			_animationEndedP1 = true;
		}

		if(totalPolarScoreFrame2.GetComponent<TextScroller>().AnimationEnded)
		{
			totalPolarScoreFrame2.GetComponent<TextScroller>().AnimationEnded = false;
			_animationEndedP2 = true;
		}

		if(_countAudioChannel != null && _animationEndedP1 && _animationEndedP2 && !_countAudioStopped)
		{
			_countAudioStopped = true;
			stopSFXs();
		}
	}
	
	/// <summary>
	/// Turns off looping before Stop on the channel. It does nothing if the sound was never
	/// started.
	/// </summary>
	private void stopSFXs()
	{
		if(_countAudioChannel != null)
		{
			_countAudioChannel.Channel.loop = false;
			_countAudioChannel.Stop();
			Debug.Log("stop sound");
		}
	}
	
	/// <summary>
	/// For each player, it labels the 1st, 2nd and 3rd largest values with the first category, in a
	/// fixed order, whose value equals that rank and is not yet used. For example, if multiplier
	/// and boost are both 50 and are the two largest, rank 1 gets Multiplier, and rank 2 skips the
	/// used multiplier and gets Boost.
	/// </summary>
	private void GetBestScoresDescription()
	{
		Dictionary<string, int> dictionary;
		List<float> itemsScore = new List<float>();
		string strBest = string.Empty;
		string strSecond = string.Empty;
		string strThird = string.Empty;
		
		bool addedMult = false;
		bool addedBoost = false;
		bool addedPinHit = false;
		bool addedStrike = false;
		bool addedSpare = false;
		bool addedTipIt = false;
		bool addedVelMult = false;
		bool addedBowlingPoint = false;
		
		
		for(int i = 1; i <= 2; i++)
		{
			if(i == 1)
			{				
				dictionary = dictionaryP1;
				itemsScore = _itemsScoreP1;
			}
			else
			{
				dictionary = dictionaryP2;
				itemsScore = _itemsScoreP2;
			}
			for(int j = 1; j <= 3; j++)
			{				
				// The else-if chain gives priority among equal values: multiplier, boost, pin hit,
				// strike, spare, tip-it, velocity, then the final frame score.
				if(dictionary[MULTIPLIER] == itemsScore[itemsScore.Count-j] && !addedMult)
				{
					addedMult = true;	
					switch (j) 
					{
						case 1:
							strBest = MULTIPLIER_B_TXT;
						break;
						case 2:
							strSecond = MULTIPLIER_B_TXT;
						break;
						case 3:
							strThird = MULTIPLIER_B_TXT;
						break;
					}
				}				
				else if(dictionary[BOOST_BONUS] == itemsScore[itemsScore.Count-j] && !addedBoost)
				{
					addedBoost = true;					
					switch (j) 
					{
						case 1:
							strBest = BOOST_B_TXT;
						break;
						case 2:
							strSecond = BOOST_B_TXT;
						break;
						case 3:
							strThird = BOOST_B_TXT;
						break;
					}
				}
				else if(dictionary[PIN_HIT_BONUS] == itemsScore[itemsScore.Count-j] && !addedPinHit)
				{
					addedPinHit = true;					
					switch (j) 
					{
						case 1:
							strBest = PIN_HIT_B_TXT;
						break;
						case 2:
							strSecond = PIN_HIT_B_TXT;
						break;
						case 3:
							strThird = PIN_HIT_B_TXT;
						break;
					}
				}
				else if(dictionary[STRIKE_BONUS] == itemsScore[itemsScore.Count-j] && !addedStrike)
				{
					addedStrike = true;				
					switch (j) 
					{
						case 1:
							strBest = STRIKE_B_TXT;
						break;
						case 2:
							strSecond = STRIKE_B_TXT;
						break;
						case 3:
							strThird = STRIKE_B_TXT;
						break;
					}
				}
				else if(dictionary[SPARE_BONUS] == itemsScore[itemsScore.Count-j] && !addedSpare)
				{
					addedSpare = true;					
					switch (j) 
					{
						case 1:
							strBest = SPARE_B_TXT;
						break;
						case 2:
							strSecond = SPARE_B_TXT;
						break;
						case 3:
							strThird = SPARE_B_TXT;
						break;
					}
				}
				else if(dictionary[TIP_IT_BONUS] == itemsScore[itemsScore.Count-j] && !addedTipIt)
				{
					addedTipIt = true;					
					switch (j) 
					{
						case 1:
							strBest = TIP_IT_B_TXT;
						break;
						case 2:
							strSecond = TIP_IT_B_TXT;
						break;
						case 3:
							strThird = TIP_IT_B_TXT;
						break;
					}
				}
				else if(dictionary[VELOCITY_MULTIPLIER] == itemsScore[itemsScore.Count-j] && !addedVelMult)
				{
					addedVelMult = true;					
					switch (j) 
					{
						case 1:
							strBest = VELOCITY_B_TXT;
						break;
						case 2:
							strSecond = VELOCITY_B_TXT;
						break;
						case 3:
							strThird = VELOCITY_B_TXT;
						break;
					}
				}
				else if(RegularGameplayManager.Singleton.GetPlayer(i - 1).PlayerGame.PlayerScores[LAST_SCORE_INDEX].TotalScore == itemsScore[itemsScore.Count-j] && !addedBowlingPoint)
				{
					addedBowlingPoint = true;						
					switch (j) 
					{
						case 1:
							strBest = BOWLING_B_TXT;
						break;
						case 2:
							strSecond = BOWLING_B_TXT;
						break;
						case 3:
							strThird = BOWLING_B_TXT;
						break;
					}
				}
			}
			
			// Used-category flags are per player, so they are reset before the second player's
			// ranks are matched.
			addedMult = false;
			addedBoost = false;
			addedPinHit = false;
			addedStrike = false;
			addedSpare = false;
			addedTipIt = false;
			addedVelMult = false;
			addedBowlingPoint = false;
			
			if(i == 1)
			{
				_bestScoreP1 = strBest;
				_secondScoreP1 = strSecond;
				_thirdScoreP1 = strThird;
			}
			else
			{
				_bestScoreP2 = strBest;
				_secondScoreP2 = strSecond;
				_thirdScoreP2 = strThird;
			}
		}
	}	
	#endregion
}
