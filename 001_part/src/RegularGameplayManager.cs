/*
 * Runs the turn cycle of a bowling game and holds the per-game counters that ReportEndGameEvents
 * sends to analytics. PlayerTurnDidEnd arms a timer, and once it expires Update goes to the spare
 * or strike screen or straight into SpareStrikeSceneEnded. That method leads either to the crates
 * screen or to StartCutSceneScreen. BearReturnSceneEnded either finishes the game through
 * ShowScoreCard or opens an in-game screen and starts the next turn with PlayerTurnWillStart,
 * which advances CurrentPlayerIndex when the scoreboard reports the round finished. Players live
 * in a lazily created list rebuilt by CreatePlayer, and other classes reach the instance through
 * Singleton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RegularGameplayManager : MonoBehaviour
{
    /// <summary>
    /// Shared instance returned by Singleton, filled on first access.
    /// </summary>
    private static RegularGameplayManager _singleton;

    private ScoreboardManager _scoreboard;
    private List<Player> _listOfPlayers;
    private Player _currentPlayer;
    private int _currentPlayerIndex;
    /// <summary>
    /// Update compares this against the spare and strike result constants to choose the next
    /// screen.
    /// </summary>
    private string _currentPlayerLastShotResult;
    private bool _isGameStarted;
    private int _numberOfBoostUsed;
    private int _crateDropped;
    private int _cratePickedUp;
    private int _numberOfBoostCollected;
    private string _gameType;
    private string _endGameType;
    /// <summary>
    /// These are floats although they hold counts, and they are passed unchanged to the analytics
    /// calls in ReportEndGameEvents.
    /// </summary>
    private float _numberOfGutters;
    private float _framesWithBumperOn;
    private float _framesWithAltControl;
    private bool _isAltControlActive;
    private bool _isBumperActive;
    private bool _isSinglePlayer = true;
    private bool _isGameFirstTime = true;
    /// <summary>
    /// Game time (Time.time) after which Update runs the queued post-shot step; PlayerTurnDidEnd
    /// sets it.
    /// </summary>
    private float _currentTime;
    /// <summary>
    /// PlayerTurnDidEnd sets this and Update clears it, so the post-shot step runs once per ended
    /// turn.
    /// </summary>
    private bool _loadNextAnimation;
    private bool _bearShot;
    protected bool _showCraterScene;
    /// <summary>
    /// Delay in seconds between a turn ending and the post-shot screens.
    /// </summary>
    private float _timeForContinue = 1.5f;
    protected MenuManager _menuController;
	protected  PinManager _pinManager;
	
	public bool BearShot
	{
		get { return _bearShot; }
		set { _bearShot = value; }
	}
	
	public float FramesWithBumperOn
	{
		get { return _framesWithBumperOn; }
		set { _framesWithBumperOn = value; }
	}
	
	public float FramesWithAltControl
	{
		get { return _framesWithAltControl; }
		set { _framesWithAltControl = value; }
	}
	
	public bool IsAltControlActive
	{
		get { return _isAltControlActive; }
		set { _isAltControlActive = value; }
	}
	
	public bool IsBumperActive
	{
		get { return _isBumperActive; }
		set { _isBumperActive = value; }
	}
	
	public float NumberOfGutters
	{
		get { return _numberOfGutters; }
		set { _numberOfGutters = value; }
	}
	
	public string EndGameType
	{
		get { return _endGameType; }
		set { _endGameType = value; }
	}
	
	public string GameType
	{
		get { return _gameType; }
		set { _gameType = value; }
	}
	
	public int NumberOfBoostCollected
	{
		get { return _numberOfBoostCollected; }
		set { _numberOfBoostCollected = value; }
	}
	
	public int CrateDropped
	{
		get { return _crateDropped; }
		set { _crateDropped = value; }
	}
	
	public int CratePickedUp
	{
		get { return _cratePickedUp; }
		set { _cratePickedUp = value; }
	}
	
	public int NumberOfBoostUsed
	{
		get { return _numberOfBoostUsed; }
		set { _numberOfBoostUsed = value; }
	}
	
	public bool IsGameFirstTime
	{
		get { return _isGameFirstTime; }
		set { _isGameFirstTime = value; }
	}
	
    public bool IsSinglePlayer
    {
        get { return _isSinglePlayer; }
        set { _isSinglePlayer = value; }
    }

    public bool IsGameStarted
    {
        get { return _isGameStarted; }
        set { _isGameStarted = value; }
    }

	public MenuManager MenuController
	{
		get
		{
			if(_menuController == null)
			{
				// The menu manager is looked up once by scene object name and then cached.
				_menuController =  GameObject.Find("pb_menu_manager_pf").GetComponent<MenuManager>();	
			}
			
			return _menuController;
		}
	}

	private ScoreboardManager Scoreboard
	{
		get
		{
			if(_scoreboard == null)
			{
				_scoreboard = ScoreboardManager.Singleton;
			}
			
			return _scoreboard;
		}
	}

	private List<Player> ListOfPlayers
	{
		get
		{
			if(_listOfPlayers == null)
			{
				// The list is created on first access so callers never see null; CreatePlayer
				// fills it.
				_listOfPlayers = new List<Player>();
			}
			
			return _listOfPlayers;
		}
	}

	public static RegularGameplayManager Singleton
	{
		get
		{
			if(_singleton == null)
			{
				// The manager is looked up by tag first. Only when nothing is tagged is a new
				// GameObject with the component created, with a warning logged in debug builds.
				var singletonObject = GameObject.FindGameObjectWithTag(Definitions.REGULAR_GAMEPLAY_MANAGER_TAG);

				if(singletonObject == null)
				{
					singletonObject = new GameObject("RegularGameplayManager");
					_singleton = singletonObject.AddComponent<RegularGameplayManager>();
				
					if(Debug.isDebugBuild)
						Debug.LogWarning("Created RegularGameplayManager object because it wasn't found on the scene");
				}
				else
				{
					_singleton = GameObject.FindGameObjectWithTag(Definitions.REGULAR_GAMEPLAY_MANAGER_TAG).GetComponent<RegularGameplayManager>();
				}
			}

			return _singleton;
		}
	}

	public Player CurrentPlayer
	{
		get
		{
			return _currentPlayer;
		}
	}
	
	public bool ShowCraterScene
	{
		get 
		{ 
			return _showCraterScene; 	
		}
		set 
		{ 
			_showCraterScene = value;	
		}
	}

	public int CurrentPlayerIndex
	{
		get
		{
			return _currentPlayerIndex;
		}
		set 
		{ 
			_currentPlayerIndex = value;
			
			// Setting the index also refreshes CurrentPlayer from the list, which is why every
			// turn change goes through this setter rather than the field.
			if(_currentPlayerIndex >= GetAmountOfPlayers())
				Debug.LogError("Invalid index assigned to CurrentPlayerIndex! Current amount of players: " + 
					GetAmountOfPlayers() + " Index received: " + _currentPlayerIndex);

			_currentPlayer = ListOfPlayers[_currentPlayerIndex]; 
		}
	}

	public PinManager MyPinManager
	{
		get
	    {	
			if(_pinManager == null)
			{
				_pinManager = GameObject.FindGameObjectWithTag(Definitions.PIN_MANAGER_TAG).GetComponent<PinManager>();
			}
			
			return _pinManager;
		}
		
		set
		{
			_pinManager = value;
		}
	}
	
	public string CurrentPlayerLastShotResult
	{
		get
		{
			return _currentPlayerLastShotResult;
		}
		
		set
		{
			_currentPlayerLastShotResult = value;
		}
	}

	public void PlayerTurnWillStart(Character pSender)
	{
	    ScoreboardManager.Singleton.EnableScoreBoard();
	    if (!IsSinglePlayer)
	    {
            ScoreboardManager.Singleton.EnablePlayerName();
	    }
	    SetUpShotForPlayer();

	}
	
	private void SetUpShotForPlayer()
	{
		// A finished round moves the turn to the next player before scores are filled. The flag is
		// then cleared so the same round end does not advance the turn twice.
		if(ScoreboardManager.Singleton.IsRoundFinished)
		{
			GiveTurnToNextPlayer();
			ScoreboardManager.Singleton.IsRoundFinished = false;
		}

        // The scores shown belong to CurrentPlayer, so this must follow the possible turn change
        // above.
        ScoreboardManager.Singleton.FillAllScores(CurrentPlayer.PlayerGame.PlayerScores,
            CurrentPlayer.PlayerGame.CurrentRound);

		// With no tagged player object in the scene, the scoreboard is still updated and the
		// character step is skipped.
		GameObject pGameObject = GameObject.FindGameObjectWithTag(Definitions.PLAYER_TAG);
		if(pGameObject)
		{
		    RegularCharacter pPlayer = pGameObject.GetComponent<RegularCharacter>();
		    pPlayer.ChangePlayer();
		}
   	}

	public void PlayerTurnDidEnd(bool pDidCollectCrater, Character pSender)
	{
        // Forces a garbage collection and unloads unreferenced assets between turns, while the
        // post-shot delay runs.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();

		ShowCraterScene = pDidCollectCrater;
		_loadNextAnimation = true;
		// Example: a turn ending at Time.time 10.0 sets 11.5, and Update acts on the first frame
		// after that.
		_currentTime = Time.time + _timeForContinue;
	}
	
	public void StartBearReturnScene()
	{
		GameObject pGameObject = GameObject.FindGameObjectWithTag(Definitions.PLAYER_TAG);
		RegularCharacter pPlayer = null;
		
		if(pGameObject)
		{
		    pPlayer = pGameObject.GetComponent<RegularCharacter>();
		    pPlayer.StartReturnBearProcess();
		}
		
		

		// While the tutorial is not finished, skip the bear return scene
		if(TutorialManager.Singleton.CurrentPhase != TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP)
		{
			if(pPlayer)
			{
				pPlayer.bearReturn.Reset();
				pPlayer.Restore();
			}
			
			// The last shot result is forced to the regular value, and the turn flow then
			// continues as if the return scene had ended.
			RegularGameplayManager.Singleton.CurrentPlayerLastShotResult = Definitions.REGULAR_SHOT_RESULT;
			
			RegularGameplayManager.Singleton.BearReturnSceneEnded();
		}
		
		// Otherwise warp directly to the return screen
		else
		{
			MenuController.Goto(MenuManager.Screens.RETURN_SCREEN);
		}
	}

	private void StartCutSceneScreen()
	{
		MyPinManager.RestartCurrentPins();
		
		GameObject pGameObject = GameObject.FindGameObjectWithTag(Definitions.PLAYER_TAG);
		
		if(pGameObject)
		{	
			var pPlayer = pGameObject.GetComponent<RegularCharacter>();
            pPlayer.TakeCameraToReturnCave();
            pPlayer.GetBear().HideCurrentBear();

			// Events are cleared first, so the only event carried into the cut scene from this
			// shot is the split event, when present.
			pPlayer.ClearEvents();
			if(MyPinManager.IsSplit7_10())
			{
				pPlayer.AddEvent(Character.GameEvent.SPLIT_7_10);
				Debug.Log("split 7 10");
			}
		}	

       MenuController.Goto(MenuManager.Screens.CUT_SCENE_SCREEN);
	}
	
	public void SpareStrikeSceneEnded(bool pWasSpareOrStrike)
	{	
		// Pins are rebuilt only when the flag is set. Update passes the scoreboard's
		// round-finished flag here, so every completed round rebuilds the full set of pins.
		if(pWasSpareOrStrike)
		{
			MyPinManager.DestroyAllPins();
			MyPinManager.RestartAllPins();
		}

		// ShowCraterScene comes from PlayerTurnDidEnd. The crates path hides the scoreboard and
		// the name label, and CrateSceneEnded later joins the cut scene path.
		if(ShowCraterScene)
		{
			MenuController.Goto(MenuManager.Screens.CRATES_SCREEN);
			ScoreboardManager.Singleton.DisableScoreBoard();
            ScoreboardManager.Singleton.DisablePlayerName();
		}
		else
		{
			StartCutSceneScreen();
		}
	}
	
	public void CrateSceneEnded()
	{
        StartCutSceneScreen();
	}
	
	public void BearReturnSceneEnded()
	{
		if(IsGameFinished())
		{
			ShowScoreCard();
			// ReportEndGameEvents sends this value with its end-game event, so it must be set
			// before that call.
			EndGameType = "fin";

			ReportEndGameEvents();
			
			// Keep track of the number of games completed by the player
			int gamesCompleted = 0;
			
			// Check the PlayerPrefs to see if there have been any games finished by the player
			if(PlayerPrefs.HasKey("CompletedGames"))
			{
				gamesCompleted = PlayerPrefs.GetInt("CompletedGames");
			}
			
			// Increment the number of games completed
			++gamesCompleted;
			
			// Example: with no saved key the count starts at 0 and 1 is stored; a stored 4 becomes
			// 5.
			PolarBowlerUtils.PrintMessage("Completed games: " + gamesCompleted);
			
			// Save the trackable value to PlayerPrefs
			PlayerPrefs.SetInt("CompletedGames", gamesCompleted);	
			// Cleared so that the next SetUpShotForPlayer call does not move the turn to another
			// player.
			ScoreboardManager.Singleton.IsRoundFinished = false;
			return;
		}
		
		else if(TutorialManager.Singleton.CurrentPhase == TutorialManager.TUTORIAL_STEPS.BOOST_STEP)
		// Add the tutorial boost screen that requires the player to select a boost		
		{			
			MenuController.Goto(MenuManager.Screens.BOOST_SELECT);
		}
		// Else we show the ingame screen used for all regular shots
		else
		{
       		MenuController.Goto(MenuManager.Screens.INGAME_REGULAR);
		}
		
		// Reached on both branches that do not finish the game. A null sender is passed because
		// PlayerTurnWillStart does not use it.
		PlayerTurnWillStart(null);
	}
	
	public void ResetGameState()
	{
        HudControlsScreen.pinCount = 0.0f;
		MyPinManager.DestroyAllPins();
		MyPinManager.RestartAllPins();
		ScoreboardManager.Singleton.RestartCurrentPins();
		ResetPlayers();
		CurrentPlayerIndex = 0;
		ShowCraterScene = false;
        BrandBoostManager.Singleton.StopDrag = false;
        AddSystemManager.Singleton.StopDrag = false;
	}

	public void ResetPlayers ()
	{
		// Resets each player's own state without recreating the list. CurrentPlayer is then
		// pointed at the first player if any players exist.
		for(int playerNumber = 0; playerNumber != GetAmountOfPlayers(); ++playerNumber)
		{
			ListOfPlayers[playerNumber].ResetPlayer();
		}

		if(GetAmountOfPlayers() > 0)
		{
			CurrentPlayerIndex = 0;
		}
	}

	public void CreatePlayer(int pNumberOfPlayers)
	{
		// The list is cleared first, so calling this again replaces the players instead of
		// appending. Each new player gets all of its rounds created up front.
		ListOfPlayers.Clear();
		
		if(pNumberOfPlayers <= 0)
		{
			Debug.LogError("Number of players must be a positive number!");
		}

		for(int i = 0; i < pNumberOfPlayers; ++i)
		{
			Player newPlayer = new Player();
			newPlayer.PlayerGame.CreateAllRounds();
			ListOfPlayers.Add(newPlayer);
		}		

		CurrentPlayerIndex = 0;
	}

	public void GiveTurnToNextPlayer()
	{
		// Wraps around: with 3 players, index 2 goes back to 0.
		CurrentPlayerIndex = ((CurrentPlayerIndex + 1) % GetAmountOfPlayers());
	}

	public virtual void EnableScoreboard()
	{
		ScoreboardManager scoreboard = ScoreboardManager.Singleton;
		scoreboard.EnableScoreBoard();
		
		ScrollManager scoreboardScrollManager = scoreboard.gameObject.GetComponent<ScrollManager>();
			
		// The score grid is built lazily on the first call. It is then handed to the ScrollManager
		// on the same object and enabled again after creation.
		if(!scoreboard.IsScoreboardCreated)
		{
			scoreboard.CreateScore();
			scoreboardScrollManager.SetItemsScroll(scoreboard.ScoreManager);	
			scoreboard.EnableScoreBoard();
		}
	}
	
	public virtual void DisableScoreboard()
	{
		ScoreboardManager.Singleton.DisableScoreBoard();
	}

	public Player GetPlayer(int pPlayerNumber)
	{
		if(pPlayerNumber >= GetAmountOfPlayers())
		{
			Debug.LogError("Invalid player number received at GetPlayer in RegularGamePlayManager. Current ammount of players: " +
			               GetAmountOfPlayers() + " Player number received: " + pPlayerNumber);
		}

		return ListOfPlayers[pPlayerNumber];
	}

	public int GetAmountOfPlayers()
	{
		return ListOfPlayers.Count;
	}
	
	public bool IsGameFinished()
	{
		bool result = false;
		
		if(GetAmountOfPlayers() > 0)
		{
			// Only the last player in the list is checked. Turns move through the list in order,
			// so the game ends once the final player has completed theirs. With no players the
			// result stays false.
			result = ListOfPlayers[GetAmountOfPlayers() - 1].IsPlayerGameFinished;
		}

		return result;
	}
	
	public void ShowScoreCard()
	{
        GameObject playerNameLabelGameObject = GameObject.FindGameObjectWithTag(Definitions.PLAYER_NAME_LABEL);
        if (playerNameLabelGameObject)
        {
            playerNameLabelGameObject.gameObject.SetActiveRecursively(false);
        }

		ScoreboardManager.Singleton.DisableScoreBoard();

        // Scores come from player 0 alone. Example: a polar bonus of 1200 plus entry 9's total
        // score of 150 gives 1350.
        long sessionPolarScore = Singleton.GetPlayer(0).PlayerGame.GetTotalPolarScoreBonus();
        long sessionPinScore = Singleton.GetPlayer(0).PlayerGame.PlayerScores[9].TotalScore;
        long totalScore = sessionPolarScore + sessionPinScore;

        GameCenterWrapper gameCenterWrapper = GameCenterWrapperFactory.GetInstanceForCurrentDevice();

        // iOS builds and any build accepted by IsAnyAmazonBuild report the combined total to a
        // single leaderboard. All other builds report the polar score and the pin score to two
        // separate boards.
        if (BuildDefinitions.CurrentTargetPlatform == BuildDefinitions.TargetPlatform.iOS)
        {
            gameCenterWrapper.ReportLeaderboardScore(Definitions.IPHONE_LEADER_BOARD_ID, totalScore);
        }
        else if (BuildDefinitions.IsAnyAmazonBuild())
        {
            gameCenterWrapper.ReportLeaderboardScore(Definitions.ANDROID_LEADERBOARD_ID, totalScore);
        }
        else // Should be Android
        {
            gameCenterWrapper.ReportLeaderboardScore(Definitions.ANDROID_POLAR_SCORE_LEADERBOARD_ID, sessionPolarScore);
            gameCenterWrapper.ReportLeaderboardScore(Definitions.ANDROID_BOWLING_SCORE_LEADERBOARD_ID, sessionPinScore);
        }

		// A single player gets the single scorecard, and any other count gets the multiplayer one.
		if(GetAmountOfPlayers() == 1)
		{
           _menuController.Goto(MenuManager.Screens.SINGLE_SCORECARD);
		}
		else
		{
            _menuController.Goto(MenuManager.Screens.MULTIPLAYER_SCORECARD);
		}
	}
	
	public void ReportEndGameEvents()
	{
		// Sends the counters gathered during the game; _endGameType must already be set, as
		// BearReturnSceneEnded does.
		AnalyticsTracking.Singleton.EndGameEvent(_endGameType, _gameType);
		AnalyticsTracking.Singleton.GameStatsEvent(_gameType, CurrentPlayer.PlayerGame.CurrentRound,
		                                           CurrentPlayer.PlayerGame.GetTotalPolarScoreBonus(), _numberOfGutters);
		AnalyticsTracking.Singleton.GameSettingsStats(_gameType, _framesWithBumperOn, _framesWithAltControl);
		AnalyticsTracking.Singleton.ItemStatsEvent(_gameType, _numberOfBoostUsed);
		AnalyticsTracking.Singleton.ItemDropEvent(_gameType, _crateDropped);
		AnalyticsTracking.Singleton.ItemPickupEvent(_gameType, _cratePickedUp);
		AnalyticsTracking.Singleton.ItemCollectedEvent(_gameType, _numberOfBoostCollected);	
		AnalyticsTracking.Singleton.ItemUsedEvent(_gameType, _numberOfBoostUsed);
	}

	private void Update()
	{  
		// Runs once per ended turn. After the delay the current pins are hidden, and the last shot
		// result picks the spare screen, the strike screen, or SpareStrikeSceneEnded directly.
		if(  Time.time > _currentTime && _loadNextAnimation )
		{
	        _loadNextAnimation = false;
	        MyPinManager.HideCurrentPins();

			if(CurrentPlayerLastShotResult == Definitions.SPARE_SHOT_RESULT)
			{
	 	  		MenuController.Goto(MenuManager.Screens.SPARE_SCREEN);	
			}
			else if(CurrentPlayerLastShotResult == Definitions.STRIKE_SHOT_RESULT)
			{
	 	  		MenuController.Goto(MenuManager.Screens.STRIKE_SCREEN);	
			}
			else
			{	
	            SpareStrikeSceneEnded(Scoreboard.IsRoundFinished);
			}
			// Reset after each queued post-shot step.
			Scoreboard.ScoreValidated = false;
		}
	}
}
