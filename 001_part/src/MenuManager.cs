using UnityEngine;

public class MenuManager : MonoBehaviour {
	
	public PolarBowlerMenuScreen[] screens;
	
	public static Screens saveScreen;
	
	public static GameObject selectedLevelPrefab;
	
	public static GameObject selectedLevelInstance;
	
	public enum Screens {
		TITLE, 
		ENV_SELECT, 
		LEVEL_SELECT, 
		BOOST_SELECT, 
		INGAME,
		PAUSE,
		SCORE,
		CONTROL_SELECTION,
		INGAME_REGULAR,
		SINGLE_SCORECARD,
		MAIN_MENU,
		POLAR_CAVE,
		EPISODES,
		OPTIONS,
		ACHIEVEMENTS,
		MULTIPLAYER_SCORECARD,
		CRATES_SCREEN,
		RETURN_SCREEN,
		LEVEL_EDITOR_SCREEN,
		INGAME_EDITOR_SCREEN,
		EDITOR_PAUSE_SCREEN,
		STRIKE_SCREEN,
		SPARE_SCREEN,
		ARCADE_SCORECARD_SCREEN,
		CUT_SCENE_SCREEN,
		MULTIPLAYEER_WINNER_SCREEN,
		OPTIONS_INGAME,
		INFO_SCREEN,
		BONUS_CRATE_SCREEN,
		INFO_INGAME_SCREEN,
		GAME_CENTER_SCREEN,
		PURCHASE_CRATES_SCREEN,
		PC_CONTROLS_SCREEN,
		OPTIONS_GAMEPAD_MENU,
		OPTIONS_GAMEPAD_INGAME_MENU,
		CONFIRMATION_DIALOG_INGAME,
		ANDROID_LEADERBOARDS_ACHIEVEMENTS_SCREEN,
		AMAZON_CONTROLS_SCREEN,
		AMAZON_TV_MAIN_MENU_SCREEN}
	
	public enum Ingames {
		REGULAR, ARCADE
	}
	
	public static Ingames currentIngame = Ingames.REGULAR;
	
	private const string MAIN_MENU_SCREEN = "pb_main_menu_animation";
	private const string MAIN_MENU_SCREEN_AMAZON_TV = "pb_main_menu_amazon_animation";
	private const string PAUSE_SCREEN = "pb_menu_pausemenu_animation";
	
	private Screens GetMainMenuScreenId() {
#if !UNITY_PS3	
		if (BuildDefinitions.CurrentTargetPlatform != BuildDefinitions.TargetPlatform.AmazonTV)
			return Screens.MAIN_MENU;
		
#endif
		return Screens.AMAZON_TV_MAIN_MENU_SCREEN;
	}
	
	private string GetMainMenuScreenName() {
#if !UNITY_PS3
		
		if (BuildDefinitions.CurrentTargetPlatform != BuildDefinitions.TargetPlatform.AmazonTV)
			return MAIN_MENU_SCREEN;
		
#endif
		return MAIN_MENU_SCREEN_AMAZON_TV;
	}
	
	
	private bool _gamePaused = false;
	public bool GamePaused {
		get { return _gamePaused; }
		set { _gamePaused = value; }
	}
	
	void Awake() {
		saveScreen = GetMainMenuScreenId();
		_currentScreenId=GetMainMenuScreenId();
	}
	
	// Use this for initialization
	void Start () {
		currentIngame = Ingames.REGULAR;

		DontDestroyOnLoad(this.gameObject);
		
		LoadPrefs();
	}

	
	void LoadPrefs () {
		if ( PlayerPrefs.HasKey(PlayerPrefsKeys.SLIDE_STEER_POWER_KEY) ) {
			Slider.SLIDE_STEER_POWER = PlayerPrefs.GetFloat(PlayerPrefsKeys.SLIDE_STEER_POWER_KEY);
		}
		
		if ( PlayerPrefs.HasKey(PlayerPrefsKeys.TAP_STEER_POWER_KEY) ) {
			TapControl.TAP_STEER_POWER = PlayerPrefs.GetFloat(PlayerPrefsKeys.TAP_STEER_POWER_KEY);
		}

		if ( PlayerPrefs.HasKey(PlayerPrefsKeys.TILT_STEER_POWER_KEY) ) {
			TiltControl.TILT_STEER_POWER = PlayerPrefs.GetFloat(PlayerPrefsKeys.TILT_STEER_POWER_KEY);
		}

		if ( PlayerPrefs.HasKey(PlayerPrefsKeys.SELECTED_CONTROL_KEY) ) {
			HudControlsScreen.selectedControl = (HudControlsScreen.ControlsScheme) PlayerPrefs.GetInt(PlayerPrefsKeys.SELECTED_CONTROL_KEY);
		}
	}
	
	private static bool _waitingForOutroSceneToFinish = false;
	private static bool _waitingForIntroSceneToFinish = false;
	private static Screens _sceneIdWaitingForOutroSceneToFinish;
	
	/// The current screen id.
	private Screens _currentScreenId;
	
	/// The current screen object.
	private PolarBowlerMenuScreen _currentScreen;
	
	// Update is called once per frame
	void Update () {
		if (!Application.isLoadingLevel) {
			if (_currentScreenId != saveScreen) {
				Goto (saveScreen);
			}
			else {
				if (_currentScreen != null) {
					if (_waitingForOutroSceneToFinish && _currentScreen.OutroSceneEnded()) {
						_waitingForOutroSceneToFinish = false;
						_currentScreen.Exit();
						EnterScene(_sceneIdWaitingForOutroSceneToFinish);
					}
					else if (_waitingForIntroSceneToFinish && _currentScreen.IntroSceneEnded()) {
						_waitingForIntroSceneToFinish = false;
						_currentScreen.EnterIdleMode();
					}
				}
				else {
					Goto (saveScreen);
				}
			}
		}
	}
	
	private void EnterScene(Screens screenId) {
		
		_currentScreen = (PolarBowlerMenuScreen) Instantiate(screens[(int) screenId]);		
		_currentScreen.MenuController = this;
		_currentScreen.Enter();
		
		_waitingForIntroSceneToFinish = true;
	
		if(screenId.ToString() == Definitions.OPTIONS)
		{
			BELVONIASoundManager.Instance.PlaySFX(Definitions.OPTION_IN);
		}
		else if (screenId.ToString() == Definitions.INGAME_REGULAR)
		{
			BELVONIASoundManager.Instance.BackgroundMusicAudioClip = _ingameMusic;
		}
	}
	
	public void Goto(Screens pGotoScreen) {
		
		if (pGotoScreen == Screens.MAIN_MENU)
			pGotoScreen = GetMainMenuScreenId();
		
		saveScreen=pGotoScreen;
		_currentScreenId=saveScreen;
	
		switch(pGotoScreen) { 
		case Screens.TITLE:
		case Screens.ENV_SELECT:
		case Screens.LEVEL_SELECT:
		case Screens.BOOST_SELECT:
		case Screens.INGAME:
		case Screens.PAUSE:
		case Screens.SCORE:
		case Screens.CONTROL_SELECTION:
		case Screens.INGAME_REGULAR:
		case Screens.SINGLE_SCORECARD:
		case Screens.MAIN_MENU:
		case Screens.POLAR_CAVE:
		case Screens.EPISODES:
		case Screens.OPTIONS:	
		case Screens.ACHIEVEMENTS:
		case Screens.MULTIPLAYER_SCORECARD:
		case Screens.CRATES_SCREEN:
		case Screens.RETURN_SCREEN:
		case Screens.LEVEL_EDITOR_SCREEN:
		case Screens.INGAME_EDITOR_SCREEN:
		case Screens.EDITOR_PAUSE_SCREEN:
		case Screens.STRIKE_SCREEN:
		case Screens.SPARE_SCREEN:
		case Screens.ARCADE_SCORECARD_SCREEN:
		case Screens.CUT_SCENE_SCREEN:
		case Screens.MULTIPLAYEER_WINNER_SCREEN:
		case Screens.OPTIONS_INGAME:
		case Screens.INFO_SCREEN:
		case Screens.BONUS_CRATE_SCREEN:
		case Screens.INFO_INGAME_SCREEN:
		case Screens.GAME_CENTER_SCREEN:
		case Screens.PURCHASE_CRATES_SCREEN:
		case Screens.PC_CONTROLS_SCREEN:
		case Screens.OPTIONS_GAMEPAD_MENU:
		case Screens.OPTIONS_GAMEPAD_INGAME_MENU:
		case Screens.CONFIRMATION_DIALOG_INGAME:
		case Screens.ANDROID_LEADERBOARDS_ACHIEVEMENTS_SCREEN:
		case Screens.AMAZON_CONTROLS_SCREEN:
		case Screens.AMAZON_TV_MAIN_MENU_SCREEN:
			if (_currentScreen != null) {
				
				if(!_currentScreen.name.Equals(GetMainMenuScreenName()) ||
				  (_currentScreen.name.Equals(GetMainMenuScreenName()) && pGotoScreen != Screens.INGAME_REGULAR) ||
				   (_currentScreen.name.Equals(PAUSE_SCREEN) && pGotoScreen != Screens.OPTIONS))
				{
					_currentScreen.PlayOutroScene();
				}
				
				if (_currentScreen.OutroSceneEnded())
				{
					_currentScreen.Exit();
					EnterScene(pGotoScreen);
				}
				else 
				{		
					_waitingForOutroSceneToFinish = true;
					_sceneIdWaitingForOutroSceneToFinish = pGotoScreen;
				}
			} else {
				EnterScene(pGotoScreen);
			}
			break;
		}
	}
		
	public static void SetVisible(GameObject pObject, bool pVisible) {
		
		if (pObject) {
			
			Renderer[] cs = pObject.GetComponentsInChildren<Renderer>();
			
			foreach (Renderer c in cs) {
				c.enabled = pVisible;
			}
		}
	}
	
	public static void ToggleFullScreen() {
	}
	
	public AudioClip _ingameMusic;
}
