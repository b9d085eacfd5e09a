/*
 * Drives the main menu: on Start it sets up input, controls, audio defaults, localization and
 * buttons, then runs a start-up chain that loads server messages, checks the Game Center login and
 * finally fires the app-start event. The chain is asynchronous: LoadMessages, OnMessagesLoaded,
 * CheckGameCenterLogin and the authentication callbacks hand control to one another, and Update
 * watches the _waiting flags to time each stage out. LoadingFinished re-arms _loadIngame, and
 * Update then stops the activity indicator once a second has passed since _startTime. Static flags
 * carry first-session and first-launch state across instances, while the buttons start gameplay,
 * open options or show achievements.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer)), RequireComponent(typeof(MeshFilter))]
public class MainMenuScreen : PolarBowlerMenuScreen {

	#region Constants
	
	private const string LOADING_TXT = "LoadingText";
	
	/// <summary>
	/// Minimum seconds between _startTime and the frame on which Update stops the activity
	/// indicator and finishes loading.
	/// </summary>
	private const float MAX_INGAME_LOAD_TIME = 1;
	
	#endregion

    #region Editor fields

	public BELVONIAAnimatedSprite scene;
	public FPLUIAnimatedButton playButton;
    public FPLUIAnimatedButton optionsButton;
	public FPLUIAnimatedButton polarCaveButton;
	public FPLUIAnimatedButton achievementButton;
	public FPLUIButton closeButton;
	
	public GameObject controlsScenePrefab;
	public GameObject loadingScreen;
	
	public AudioClip menuMusic;

	public GameObject removeAdsPrefab;

    #endregion

    #region Fields

    public GameObject removeAdsButton;

    private bool _muteOldValue;
	private bool _uiEnabled;
	/// <summary>
	/// True while a login started from the achievements button is running; it stops LoadingFinished
	/// from queuing the app-start event and makes a successful login open the achievements UI.
	/// </summary>
	private bool _authenticatingFromButton = false;
	private bool _audioEnabled;
	
	/// <summary>
	/// Static, so once the first-ever launch is detected it stays set for the rest of the process;
	/// while it is set, OnMessagesLoaded skips the Game Center login.
	/// </summary>
	private static bool _firstTimeAppWasLaunched = false;
	/// <summary>
	/// Set on the first session only; it lets LoadMessages still show and then finish the loading
	/// indicator once when there is no connection.
	/// </summary>
	private static bool _gameCenterNeedsLoadingAnimation = false;
	
	private ActivityIndicatorScreenController _activityController;
	/// <summary>
	/// Counts failed button-started logins on the main menu; the second failure changes the popup
	/// and resets the count to zero.
	/// </summary>
	private int _consecutiveAuthenticationFails = 0;
	
	private float _gameCenterStartTime;
	private float _messageSystemStartTime;
	private bool _waitingForGameCenterAuthentication = false;
	private bool _waitingForMessageSystem = false;
	private int _timeoutsReceived = 0;
	/// <summary>
	/// Seconds spent paused, summed by OnApplicationPause and subtracted in CheckForTimeout, so
	/// time away from the app doesn't count toward a timeout.
	/// </summary>
	private float _outOfFocusTime = 0;
	private float _pauseStartTime;
	private float _startTime;
	private bool _shouldFireAppStartEvent = false;
	
	/// <summary>
	/// Starts true while _startTime is still zero, so the finish block in Update runs once even if
	/// no loading is ever started.
	/// </summary>
	private bool _loadIngame = true;

    /// <summary>
    /// Static, so only the first main-menu Start of the process loads achievements; later ones play
    /// the menu audio at once.
    /// </summary>
    private static bool _firstSession = true;
    /// <summary>
    /// Static; the first finished loading plays the menu audio that the first session skipped in
    /// Start.
    /// </summary>
    private static bool _firstLoadingFinished = true;
	#endregion
    #region MonoBehaviour methods

	
	public override void Start() {

        Screen.fullScreen = true;

        F2UUIUtils.ScreenInput = new BELVONIAWindowsScreenInput("Polar Bowler");

		PolarBowlerUtils.PrintMessage("The player is aunthenticated "+ Social.localUser.authenticated);

        PcControlsManager.CurrentType = PcControlsManager.CONTROLS_TYPE.DEVICE_TYPE;

		// The slide control scheme turns the alternative control on; every other scheme turns it
		// off.
		if(HudControlsScreen.selectedControl == HudControlsScreen.ControlsScheme.SLIDE) {

			RegularGameplayManager.Singleton.IsAltControlActive = true;
		}else{

			RegularGameplayManager.Singleton.IsAltControlActive = false;
		}

		_activityController = new ActivityIndicatorScreenController(this.gameObject);
		
		bool checkMessages = MessageListener.TimeIntervalForCheckingServerForMessagesExpired();
		
		// Captured before _firstSession is cleared below, so the first session still loads
		// messages later in Start.
		bool shouldLoadMessages = _firstSession || checkMessages;
		
		if(_firstSession)
		{
			
			AchievementManager.Instance.LoadAllAchievements();
			
			AchievementManager.Instance.LoadPlayerData();
			AchievementManager.Instance.SynchronizePlayerData();
			
			PolarBowlerUtils.PrintMessage("This is the first session");
			_firstSession = false;
			_gameCenterNeedsLoadingAnimation = true;
		}
		else
		{
            PlayMainMenuAudio();
        }
		
		if(checkMessages)
		{
			if(PolarBowlerUtils.InternetConnectionAvailable())
			{
				// Old messages are only deleted when the check interval has expired and a
				// connection is available.
				MessageListener.DeleteAllMessages();
			}
		}
		
		// Load audio settings
		if(!PlayerPrefs.HasKey("MusicVolume"))
		{
			
			// A default of 0.5 is applied and saved only when no value is stored yet; the global
			// volume below follows the same rule.
			BELVONIASoundManager.Instance.MusicVolume = 0.5f;
			PlayerPrefs.SetFloat("MusicVolume", 0.5f);
		}
		
		if(!PlayerPrefs.HasKey("GlobalVolume"))
		{
			
			BELVONIASoundManager.Instance.GeneralVolume = 0.5f;
			PlayerPrefs.SetFloat("GlobalVolume", 0.5f);
		}
		
		base.Start();
		
		// Check for language
		DetectLanguage();
		
        _uiEnabled = true;
		
		CreateButtons();

        // Without a menu controller the screen enters itself.
        if(this._menuController == null)
        {
			Enter();
		}

		//Determine if It is first time the player open the app
		if(!PlayerPrefs.HasKey("FirstAppLaunch"))
		{		
			
			// A missing key marks the very first launch: messages are always loaded, and the
			// static flag makes the login check be skipped. Later launches load messages only on
			// the first session or when the check interval has expired, and otherwise fire the
			// app-start event at once.
			PlayerPrefs.SetString("FirstAppLaunch", "true");

			CrateInventoryManager.Instance.AppWasLaunchedForTheFirstTime();

			PolarBowlerUtils.PrintMessage("First application launch");
			_firstTimeAppWasLaunched = true;

			LoadMessages();
		}else{
			
			PlayerPrefs.SetString("FirstAppLaunch", "false");

			if (shouldLoadMessages) {
				
				LoadMessages();
				shouldLoadMessages = false;
			} else {
				
				MessageListener.FireEvent(PBMessage.PBMessageEvent.APP_START);
			}
		}

		if(!PaidVersionManager.IsPaidVersion) {

            // The remove-ads button is only created on iPhone and Android builds that aren't the
            // paid version; each navigation handler destroys it again.
            if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {

                this.removeAdsButton = (GameObject) Instantiate(this.removeAdsPrefab);
            }
		}

		// Hides the close button in every case.
		ManageCloseBtn();
	}

    public override void Update () {

		// Runs once each time it is armed: _loadIngame starts true and is set again by
		// LoadingFinished or a login timeout. Example: with _startTime 5 the block waits until
		// Time.time passes 6; arming it again at 9 runs it on the next frame.
		if(_loadIngame && _startTime + MAX_INGAME_LOAD_TIME < Time.time)
		{
			_loadIngame = false;
			
			_activityController.StopActivityIndicator(true);
			
			if(_shouldFireAppStartEvent)
			{
				
				MessageListener.FireEvent(PBMessage.PBMessageEvent.APP_START);
				_shouldFireAppStartEvent = false;
			}
			
			if(_firstLoadingFinished)
			{

                PlayMainMenuAudio();

				_firstLoadingFinished = false;
			}

			if(GamepadController.Instance.AreControllersConnected())
			{
				SelectableComponentNavigatorManager.Instance.SetFocus(playButton);
			}
		}
		
		// Only one stage is timed per frame, and the login wait takes precedence over the message
		// wait.
		if(_waitingForGameCenterAuthentication)
		{
			
			if(CheckForTimeout(Definitions.GAME_CENTER_AUTHENTICATION_TIMEOUT, _gameCenterStartTime))
			{
				_waitingForGameCenterAuthentication = false;
				_authenticatingFromButton = false;
				_timeoutsReceived++;
				
				// A login timeout re-arms the finish block so the indicator stops, but it doesn't
				// queue the app-start event.
				_loadIngame = true;
				
				PolarBowlerUtils.PrintWarning("Game center authentication timeout!");
				ShowConnectionErrorPopUp();
			}
		}else if(_waitingForMessageSystem) {
			
			if(CheckForTimeout(Definitions.MESSAGE_SYSTEM_TIMEOUT, _messageSystemStartTime)) {

				_waitingForMessageSystem = false;
				// A message timeout continues the chain as if messages had arrived, passing no
				// listener.
				OnMessagesLoaded(null);
				PolarBowlerUtils.PrintWarning("Message System timeout! Main Menu waited more than " + Definitions.MESSAGE_SYSTEM_TIMEOUT + " seconds!");
			}
		}

		MenuManager.ToggleFullScreen();
		base.Update();
	}
	
	bool CheckForTimeout(float pMaxTime, float pStartTime)
	{
		
		// Example: started at 10, now 40, 15 seconds paused and a limit of 20 gives 40 - 10 - 15 =
		// 15, so there is no timeout yet.
		return (Time.timeSinceLevelLoad - pStartTime - _outOfFocusTime > pMaxTime);
	}
	
	private void ShowConnectionErrorPopUp() {

        PBPopup popup = new PBPopup("ConnectionErrorText", null);
        popup.OnPopupHidden += OnPopupHidden;
        popup.Show();
	}
	
	public void OnApplicationPause(bool pause)
	{
		
		// Pausing records the moment; resuming adds the elapsed span to _outOfFocusTime.
		if(pause)
		{
			_pauseStartTime = Time.timeSinceLevelLoad;
		}else{
			_outOfFocusTime += Time.timeSinceLevelLoad - _pauseStartTime;
		}
		
		PolarBowlerUtils.PrintMessage("OnApplicationPause");
	}

	private void OnPopupHidden(PBPopup sender) {

		PolarBowlerUtils.PrintMessage("Finished hiding");
		// The popup's animation object is destroyed once the popup has hidden.
		Destroy(sender.PopupAnimation.gameObject);
	}

	#endregion

    #region Private methods

	private void LoadMessages()
	{
		
		// The message timeout clock starts even when no request is sent.
		_messageSystemStartTime = Time.timeSinceLevelLoad;
		
		_activityController.SetLoadingMessage(BELVONIALocalizer.LocalizeText(LOADING_TXT));
		
		if(PolarBowlerUtils.InternetConnectionAvailable())
		{
			
			// _startTime is reset so the indicator stays up for at least MAX_INGAME_LOAD_TIME.
			_startTime = Time.time;
			
			// Turn on activity indicator
			_activityController.StartActivityIndicator();
			
			GameObject seasonManager = GameObject.FindGameObjectWithTag(Definitions.SEASON_MANAGER_TAG);
			if(seasonManager && seasonManager.GetComponent<SeasonManager>())
			{
				seasonManager.GetComponent<SeasonManager>().UpdateSkin();
			}
			
			// Send a load all messages request
			MessageListener.LoadAllMessages(OnMessagesLoaded);
			
			// Update times this wait out and then calls OnMessagesLoaded itself.
			_waitingForMessageSystem = true;
		}else{
			// Offline, only the first session shows the indicator and moves straight on; later
			// offline calls do nothing more.
			if(_gameCenterNeedsLoadingAnimation)
			{
				_startTime = Time.time;
				// Turn on activity indicator
				_activityController.StartActivityIndicator();
				_gameCenterNeedsLoadingAnimation = false;

				OnMessagesLoaded(null);
			}
		}
	}
	
    private void PlayMainMenuAudio() {

    	BELVONIASoundManager.Instance.PlaySFX(Definitions.MENU_IN);
		BELVONIASoundManager.Instance.BackgroundMusicAudioClip = this.menuMusic;
    }
	
	private void LoadingFinished()
	{
		
		// Ends the start-up chain: it clears both waits and re-arms the finish block in Update,
		// and queues the app-start event only when the login didn't come from the achievements
		// button.
		_loadIngame = true;
		_waitingForGameCenterAuthentication = false;
		_waitingForMessageSystem = false;
		
		if(!_authenticatingFromButton)
		{
			_shouldFireAppStartEvent = true;
		}
		
	}
	
	private void OnMessagesLoaded(MessageListener listener)
	{
		
		_waitingForMessageSystem = false;
		// Cancels the pending message callback, both on a real reply and when Update's timeout
		// calls this with null.
		MessageListener.CancelCallBack();
		
		// First-ever launches skip the login check and finish right away.
		if(!_firstTimeAppWasLaunched)
		{
			CheckGameCenterLogin();
		}else{

            LoadingFinished();
		}
		
	}
	
	private void AuthenticationComplete(bool result)
	{
		if(result)
		{
			PolarBowlerUtils.PrintMessage("success");
			OnPlayerAuthenticated();
		}else{
			PolarBowlerUtils.PrintMessage("auth failed");
			PlayerAuthenticationFailed("authentication failed");
		}
	}
	
	private void CheckGameCenterLogin()
	{
		PolarBowlerUtils.PrintMessage("Trying to log to Game Center");
		GameCenterWrapper wrapper = GameCenterWrapperFactory.GetInstanceForCurrentDevice();
		// An already authenticated player finishes loading at once; otherwise the login is timed
		// from now, and AuthenticationComplete continues the chain.
		if(!wrapper.IsPlayerAuthenticated())
		{
			_waitingForGameCenterAuthentication = true;
			_gameCenterStartTime = Time.timeSinceLevelLoad;
			wrapper.AuthenticatePlayer(AuthenticationComplete);
		}else{

            LoadingFinished();
		}
	}
	
	private void DetectLanguage()
	{
		string currentSystemLanguage = Application.systemLanguage.ToString();
		
		// Falls back to English when the system language isn't supported.
		if(PolarBowlerUtils.IsLanguageSupported(currentSystemLanguage))
		{
			BELVONIALocalizer.InitializeLocalization(currentSystemLanguage);
		}else{

            BELVONIALocalizer.InitializeLocalization("English");
		}
	}
    
    private void CreateButtons() {
        
		this.playButton.OnClick += this.LoadRegularBowling;
	
		this.polarCaveButton.OnClick += this.LoadMultiplayerMode;
		
		// Opciones
		this.optionsButton.OnClick += this.LoadOptionsScreen;
		
		// Achievements
		if(this.achievementButton)
		{
			// The achievements button is optional; the other buttons are used without a check.
			this.achievementButton.OnClick += this.LoadAchievementsAndHighscoreScreen;
		}
		
		this.closeButton.OnClick += this.OnExitButton;
	}

	private void ManageCloseBtn() {

		this.closeButton.gameObject.SetActive(false);
	}
	
	private void OnExitButton(FPLUIButton sender) {

		Application.Quit();
	}

    private void LoadRegularBowling(FPLUIAnimatedButton sender) {
		_authenticatingFromButton = false;

        BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);
		BrandBoostManager.Singleton.HideBannerThisSession = false;
        BrandBoostManager.Singleton.StopDrag = false;
        AddSystemManager.Singleton.StopDrag = false;

		MessageListener.HideMessages();
		MessageListener.FireEvent(PBMessage.PBMessageEvent.GAME_START);

        if(this.removeAdsButton != null) {

            Destroy(this.removeAdsButton);
        }

        // Starts a one-player game tagged "sp"; the bear return of the player object is reset when
        // one is found.
        if ( _uiEnabled ) {
           
			RegularGameplayManager.Singleton.CreatePlayer(1);
			
			GameObject player = GameObject.FindGameObjectWithTag(Definitions.PLAYER_TAG);
			if(player){
				RegularCharacter regularCharacter = player.GetComponent<RegularCharacter>();
				regularCharacter.bearReturn.Reset();
			}
			
			RegularGameplayManager.Singleton.GameType = "sp";
			AnalyticsTracking.Singleton.StartNewGameEvent(RegularGameplayManager.Singleton.GameType);

			this.PlayOutroScene();
			RegularGameplayManager.Singleton.IsSinglePlayer = true;
            RegularGameplayManager.Singleton.EnableScoreboard();

			// On replays the scoreboard scrolls back to frame 0; the flag is cleared right after,
			// so only the very first game skips this.
			if(!RegularGameplayManager.Singleton.IsGameFirstTime)
			{
				ScoreboardManager.Singleton.GetComponent<ScrollManager>().MoveToCurrentFrame(0);
			}

			RegularGameplayManager.Singleton.IsGameFirstTime = false;

			ScoreboardManager.Singleton.DisablePlayerName();

			// When SinglePath.updatePath is set, the main camera's path shows its HUD and gets a
			// new point.
			if(SinglePath.updatePath)
			{
				GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA).GetComponent<SinglePath>().ShowHud = true;
				GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA).GetComponent<SinglePath>().AddNewPoint();
			}


        }
    }
    
    private void LoadMultiplayerMode(FPLUIAnimatedButton sender) {
		_authenticatingFromButton = false;
		
        BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);

		BrandBoostManager.Singleton.HideBannerThisSession = false;

        if(this.removeAdsButton != null) {

            Destroy(this.removeAdsButton);
        }

		MessageListener.HideMessages();
		MessageListener.FireEvent(PBMessage.PBMessageEvent.GAME_START);

        if ( _uiEnabled ) {
            
			// A missing or unfinished tutorial state is saved as finished, and the tutorial
			// manager is set to that phase and paused before a two-player game tagged "mp" starts.
			if(!PlayerPrefs.HasKey(Definitions.TUTORIAL_STATE) || PlayerPrefs.GetInt(Definitions.TUTORIAL_STATE)
				< (int)TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP){
				
				PlayerPrefs.SetInt(Definitions.TUTORIAL_STATE, (int)TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP);
				
				TutorialManager.Singleton.CurrentPhase = TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP;
				TutorialManager.Singleton.GamePaused = true;
			}

			RegularGameplayManager.Singleton.IsSinglePlayer = false;
			RegularGameplayManager.Singleton.CreatePlayer(2);

			RegularGameplayManager.Singleton.GameType = "mp";
			AnalyticsTracking.Singleton.StartNewGameEvent(RegularGameplayManager.Singleton.GameType);

			this.PlayOutroScene();
            RegularGameplayManager.Singleton.EnableScoreboard();  

			if(!RegularGameplayManager.Singleton.IsGameFirstTime)
			{
				ScoreboardManager.Singleton.GetComponent<ScrollManager>().MoveToCurrentFrame(0);
			}

			RegularGameplayManager.Singleton.IsGameFirstTime = false;

			ScoreboardManager.Singleton.EnablePlayerName();

			if(SinglePath.updatePath)
			{
				GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA).GetComponent<SinglePath>().ShowHud = true;
				GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA).GetComponent<SinglePath>().AddNewPoint();
			}

        }
    }
    
    // Generate a MenuChangeRequest for the options screen
    private void LoadOptionsScreen(FPLUIAnimatedButton sender) {

		// Check if we are in IAP build to remove remove add button
		if(this.removeAdsButton != null) {
			
			Destroy(this.removeAdsButton);
		}

        if ( _uiEnabled ) {
            BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);

            _menuController.Goto(OptionsMenuScreenFactory.OptionsScreenForCurrentPlatform());
        }
    }
    
    // Generate a MenuChangeScreen for the achievement screen
    private void LoadAchievementsAndHighscoreScreen(FPLUIAnimatedButton sender) {

		// Check if we are in IAP build to remove remove add button
		if(this.removeAdsButton != null) {
			
			Destroy(this.removeAdsButton);
		}
        
        //Load Amazon scene
        if(BuildDefinitions.IsAnyAmazonBuild())
        {
            // Amazon builds open their own leaderboard and achievements screen; other builds go
            // through Game Center.
            _menuController.Goto(MenuManager.Screens.ANDROID_LEADERBOARDS_ACHIEVEMENTS_SCREEN);
        }
		else
		{ 
        //Load GameCenter Achievements
            if (_uiEnabled) {
				BELVONIASoundManager.Instance.PlaySFX(Definitions.BUTTON_CLICK);
                GameCenterWrapper wrapper = GameCenterWrapperFactory.GetInstanceForCurrentDevice();
                // Game Center is used when online, or offline when the wrapper doesn't need a
                // connection.
                if (PolarBowlerUtils.InternetConnectionAvailable() || !wrapper.IsInternetConnectionRequired()) {
					Debug.LogWarning("authenticated?");
                    if (wrapper.IsPlayerAuthenticated()) {
						Debug.LogWarning("showing achievement ui...");
						wrapper.ShowAchievementsUI();
                    } else {
						// Show ActivityIndicator
						_startTime = Time.time;
						_activityController.StartActivityIndicator();
						_waitingForGameCenterAuthentication = true;
						_gameCenterStartTime = Time.timeSinceLevelLoad;

						//Try to authenticate
                        _authenticatingFromButton = true;
						PolarBowlerUtils.PrintMessage("Authenticating player");
                        // Because the login is marked as button-started, success opens the
                        // achievements UI and failure counts toward the popup choice.
                        wrapper.AuthenticatePlayer(AuthenticationComplete);
                    }
                } else {
					PolarBowlerUtils.PrintMessage("No Internet Connection. Cannot connect with GameCenter.");
                    //show an error that you need internet
                    PBPopup popup = new PBPopup("ConnectionErrorText", null);
                    popup.OnPopupHidden += OnNoInternetConnectionPopupHidden;
                    popup.Show();
                }
            }
		}
    }

    private void OnNoInternetConnectionPopupHidden(PBPopup sender) {
			
		PolarBowlerUtils.PrintMessage("Finished hiding no Internet connection popup");
		Destroy(sender.PopupAnimation.gameObject);
	}

    #endregion

	#region Events handling

    private void PlayerAuthenticationFailed(string error) {
		// On the main menu a failed login still ends the start-up chain.
		if(MenuManager.saveScreen == MenuManager.Screens.MAIN_MENU)
		{
			LoadingFinished();
		}
		
		PolarBowlerUtils.PrintMessage("Error with authentication (canceled?): " + error);
		PBPopup popup = null;
        if(_authenticatingFromButton)
		{

				_consecutiveAuthenticationFails++;

				if(MenuManager.saveScreen == MenuManager.Screens.MAIN_MENU)
				{

					// Example: the first failure shows the try-again text, and the second shows
					// the log-in text and sets the count back to 0, so the third shows try-again
					// again.
					if(_consecutiveAuthenticationFails >= 2)
					{

							popup = new PBPopup("AuthenticationFailedText", "LogInGCAppText");
							_consecutiveAuthenticationFails = 0;

					}else{
						popup = new PBPopup("AuthenticationFailedText", "TryAgainLaterText");
					}

                popup.OnPopupHidden += OnPopupHidden;
                
					popup.Show();
				}
	    }

	    // Both flags are cleared whatever the outcome, which also stops Update's login timeout.
	    _authenticatingFromButton = false;
	    _waitingForGameCenterAuthentication = false;
    }
	
	private void OnPlayerAuthenticated()
	{
		_consecutiveAuthenticationFails = 0;
		
		PolarBowlerUtils.PrintMessage("Player authenticated!");
		AchievementManager.Instance.SynchronizePlayerData();
		
		// Outside the main menu the start-up chain is not continued.
		if(MenuManager.saveScreen == MenuManager.Screens.MAIN_MENU)
		{
			LoadingFinished();
		}else{
			PolarBowlerUtils.PrintMessage("not continuing the normal flow");
		}
		
		// Shows the trimmed player alias when the name object exists.
		GameObject playerNameTxt = GameObject.Find(Definitions.PLAYER_NAME_TEXT_OBJECT_NAME);
		if(playerNameTxt){
			BELVONIAText playerNameLabel = playerNameTxt.GetComponent<BELVONIAText>();
			playerNameLabel.Text = PlayerAliasHelper.GetTrimmedPlayerAlias();
		}

		// A login started from the achievements button opens the achievements UI once it succeeds.
		if(_authenticatingFromButton)
		{
			_authenticatingFromButton = false;
			GameCenterWrapperFactory.GetInstanceForCurrentDevice().ShowAchievementsUI();
		}
		
		_waitingForGameCenterAuthentication = false;
	}

    #endregion
}
