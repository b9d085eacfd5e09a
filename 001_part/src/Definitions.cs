/*
 * Holds the game's shared constants so scripts use names instead of literals: timeouts and
 * intervals, storage keys, status words, Unity tags, state names, analytics and message parameter
 * names, object names, sound paths, layout fractions, leaderboard identifiers, scene names and
 * save keys. The class has no instance members and no logic. Callers read the fields directly; for
 * example, FollowBall looks objects up with PIN_MANAGER_TAG and PLAYER_TAG, and OpaqueScript uses
 * END_LANE_REFERENCES. Some entries are const and the rest are public static fields, which differ
 * in whether they can change at runtime.
 */
using UnityEngine;

public class Definitions {

    /// <summary>
    /// Both timeouts hold the same value, 60. Being const, they are fixed at compile time and can
    /// appear wherever C# requires a constant expression.
    /// </summary>
    public const float GAME_CENTER_AUTHENTICATION_TIMEOUT = 60f;
    public const float MESSAGE_SYSTEM_TIMEOUT = 60f;

    /// <summary>
    /// If these names serve as keys for stored values, renaming a string leaves anything saved
    /// under the old text unreachable through the new one.
    /// </summary>
    public const string LAST_TIME_MESSAGES_WERE_RETRIEVED_FROM_SERVER = "LastTimeMessagesWereRetrievedFromServer";
    public const string LAST_SIMPLE_MESSAGE_DATE = "LastSimpleMessageDate";
    public const string LAST_RATE_MESSAGE_DATE = "LastRateMessageShownDate";

    /// <summary>
    /// The four status words are distinct const strings, so a status can be compared with plain
    /// string equality or used directly as a switch case label.
    /// </summary>
    public const string MESSAGE_SYSTEM_STATUS_SUCCESS = "Success";
    public const string MESSAGE_SYSTEM_STATUS_FAIL = "Fail";
    public const string MESSAGE_SYSTEM_STATUS_IDLE = "Idle";
    public const string MESSAGE_SYSTEM_STATUS_IN_PROGRESS = "InProgress";

    //one day
    public const float TIME_INTERVAL_FOR_CHECKING_MESSAGES = 24 * 60 * 60; 

    #region GAME STORAGE
    /// <summary>
    /// Only the string values matter for stored data, not the field names. The text of each key
    /// must stay unchanged for values saved earlier to be found again.
    /// </summary>
    public const string NEWEST_CREATED_DATE = "NewestCreatedDate";
    public const string COMPLETED_GAMES_KEY = "CompletedGames";
    public const string COLLECTED_CRATES_KEY = "CollectedCrates";
    public const string POPPED_BALLOONS_KEY = "PoppedBalloons";
    public const string HAS_FALLEN_IN_GUTTER_KEY = "FellInGutter";
    public const string FIRST_APPLICATION_LAUNCH = "FirstAppLaunch";
    public const string APPLICATION_ON_HOLD_TIME = "ApplicationOnHoldTime";
    public const string APPLICATION_RATED = "AppRated";

    #endregion

    /// <summary>
    /// From here on every field is public static rather than const. Any script may reassign one at
    /// runtime and all later reads see the new value. These fields also cannot serve as switch case
    /// labels or attribute arguments.
    /// </summary>
    public static string GAME_VERSION = "1.3.0";

    #region TAGS
    /// <summary>
    /// Each tag string must exactly match, case included, a tag defined in the project.
    /// GameObject.FindGameObjectWithTag throws for an undefined tag instead of returning null,
    /// which happens before the null checks in FollowBall.Initialize or OpaqueScript.Start can run.
    /// </summary>
    public static string LIMIT_COLLIDERS_TAG = "LimitCollider";
    public static string EDITOR_CAMERA_PATH_TAG = "EditorCameraPath";
    public static string ICE_BLOCK_TAG = "IceBlock";
    public static string MAIN_CAMERA = "Main Camera";
    public static string PLAYER_TAG = "Player";
    public static string PIN_TAG = "Pin";
    public static string BORDER_TAG = "Border";
    public static string GOLD_PIN_TAG = "GoldPin";
    public static string END_LANE_TAG = "EndLane";
    public static string WALL_TAG = "Wall";
    public static string CRATER_TAG = "Crater";
    public static string BOOST_TAG = "Boost";
    public static string SCORE_BOARD_MANAGER_TAG = "ScoreboardManager";
    public static string SNOW_BALL_TAG = "SnowBall";
    public static string INFLATE_TAG = "Inflate";
    public static string BOOST_MANAGER_TAG = "BoostManager";
    public static string MULTIPLIER_MANAGER_TAG = "MultiplierManager";
    public static string REGULAR_GAMEPLAY_MANAGER_TAG = "RegularGameplayManager";
    public static string MENU_CONTROLLER_TAG = "MenuController";
    public static string HUD_EDITOR_ARCADE_TAG = "HudControlsEditorArcade";
    public static string PIN_MANAGER_TAG = "PinManager";
    public static string BUMPERS_COLLIDER_TAG = "Bumper";
    public static string BUMPERS_ANIMATION_TAG = "BumperAnimation";
    public static string GUTTERS_TAG = "Gutters";
	public static string TUTORIAL_MANAGER_TAG = "TutorialManager";
	public static string PIN_CHECK_COLLIDER_TAG = "PinCheckCollider";
	public static string PIN_COUNT_COLLIDER_TAG = "PinCountCollider";
    public static string ANALYTICS_TRACKING_TAG = "AnalyticsManager";
    public static string MESSAGE_LISTENER_TAG = "MessageListener";
    public static string PENGUIN_TAG = "PenguinTag";
    public static string START_OPAQUE_TAG = "StartOpaque";
    public static string END_LANE_REFERENCES = "EndLaneReferences";
    public static string SOUND_MANAGER_TAG = "SoundManager";
    public static string BRAND_BOOST_MANAGER = "BrandBoostManager";
    public static string AD_SYSTEM_MANAGER = "AdSystemManager";
    public static string INAPP_PURCHASES_MANAGER = "InAppPurchasesManager";
    public static string CRATE_CONTROLLER_TAG = "CrateController";
    public static string SEASON_MANAGER_TAG = "SeasonManager";
    #endregion

    // STATES
    public static string MAIN_MENU = "MAIN_MENU";
    public static string OPTIONS = "OPTIONS";
    public static string INGAME_REGULAR = "INGAME_REGULAR";

    public static string REMOVE_ADS = "RemoveAds";

    public static string DRAG_LAYER = "DragLayer";
    public static string ACTIVATE_DRAG_LAYER = "ActivateDragArea";

    public static string CHARACTER_RAMPS_COLLIDER = "ChacterRampCollider";

	public static string STRIKE_SHOT_RESULT = "StrikeShotResult";
	public static string SPARE_SHOT_RESULT = "SpareShotResult";
	public static string REGULAR_SHOT_RESULT = "RegularShotResult";

	public static string TUTORIAL_STATE = "tutorialState";

    #region ANALYTICS_ACTIONS
    /// <summary>
    /// Several action words here are generic (Start, End, Enable, Disable). BOOST holds the same
    /// text as BOOST_TAG, so the two fields are told apart only by name, not by value.
    /// </summary>
    public static string APPLICATION = "Application";
    public static string GAME_SESSION = "GameSession";

    public static string ITEM_DROP = "ItemDrop";

    public static string FIRST_LAUNCH = "FirstLaunch";
    public static string END = "End";
    public static string START = "Start";

    public static string GAME_STATS = "GameStats";
    public static string SETTING_STATS = "SettingStats";
    public static string ITEM_STATS = "ItemStats";

    public static string ITEM_PICKUP = "ItemPickup";
    public static string ITEM_USED = "ItemUsed";

    public static string ITEM_COLLECTED = "ItemCollected";
    public static string CRATE = "Crate";
    public static string BOOST = "Boost";

    public static string BUMPERS = "Bumpers";
    public static string ENABLE = "Enable";
    public static string DISABLE = "Disable";
    
    public static string ALT_CONTROLS = "AltControls";

    public static string ACHIEVEMENTS = "Achievements";

    public static string TUTORIAL = "Tutorial";    
    #endregion

    #region ANALYTICS_PARAMETERS

    /// <summary>
    /// These analytics parameter keys are short forms (osv, model, src). They differ from the
    /// message-system keys below, which use longer spellings for similar data such as the OS
    /// version.
    /// </summary>
    public static string OPERATING_SYSTEM = "osv";
    public static string DEVICE_MODEL = "model";
    public static string ANALYTICS_DISTRIBUTOR = "src";

    #endregion

    #region MESSAGES_PARAMETERS

    /// <summary>
    /// Case is part of each key: Distributor starts with a capital while the others do not. The
    /// strings should be kept exactly as written.
    /// </summary>
    public static string MESSAGE_SYSTEM_LANGUAGE_PARAMETER = "language";
    public static string MESSAGE_SYSTEM_DISTRIBUTOR_PARAMETER = "Distributor";
    public static string MESSAGE_SYSTEM_PLATFORM_PARAMETER = "platform";
    public static string MESSAGE_SYSTEM_OS_PARAMETER = "osVersion";
    public static string MESSAGE_SYSTEM_SCREEN_HEIGHT_PARAMETER = "screenHeight";
    public static string MESSAGE_SYSTEM_SCREEN_WIDTH_PARAMETER = "screenWidth";

    #endregion

    #region OBJECT NAMES

    public static string PLAYER_NAME_TEXT_OBJECT_NAME = "player_name";
    /// <summary>
    /// If these names are used with a name lookup such as GameObject.Find, each string must equal
    /// the scene object's name character for character, spaces included.
    /// </summary>
    public static string STATIC_ENVIRONMENT_NAME = "Static Enviroment";
    public static string PLAYER_NAME_LABEL = "CurrentPlayerNameLabel";

    #endregion

    #region SOUND TAG NAMES

    /// <summary>
    /// Sound entries are relative paths with folder separators and no file extension. MUSIC_MENU
    /// and MUSIC_INGAME hold the same path, so both refer to one asset.
    /// </summary>
    public static string BUMPER_DOWN = "sounds/sfx/sound_bumper_down";
    public static string BUMPER_HIT_LEFT = "sounds/sfx/sound_bumper_hit_left";
    public static string BUMPER_HIT_RIGHT = "sounds/sfx/sound_bumper_hit_right";
    public static string BUMPER_UP = "sounds/sfx/sound_bumper_up";
    public static string SPARE_SHORTER = "sounds/sfx/sound_PB_Spare_shorter_V2";
    public static string STRIKE_SHORTER = "sounds/sfx/sound_PB_Strike_shorter_V2";
    public static string PINS_BIG_HIT = "sounds/sfx/sound_pins_big_hit";
    public static string PINS_MEDIUM_HIT = "sounds/sfx/sound_pins_medium_hit";
    public static string PINS_SINGLE_HIT = "sounds/sfx/sound_pins_single_hit_1";
    public static string POLAR_SLIDING = "sounds/sfx/sound_polar_sliding";
    public static string SLIDING_RELEASE = "sounds/sfx/sound_sling_release";
    public static string SPECIAL_BALLOON = "sounds/sfx/sound_special_balloon";
    public static string SPECIAL_HITBOX = "sounds/sfx/sound_special_hitbox";
    public static string SPECIAL_SNOWBALL = "sounds/sfx/sound_snowball_throw";
    public static string STRETCH_LOOP = "sounds/sfx/sound_stretch_loop";
    public static string BUTTON_CLICK = "sounds/sfx/sound_UI_button_click";
    public static string MENU_IN = "sounds/sfx/sound_UI_menu_in";
    public static string OPTION_IN = "sounds/sfx/sound_UI_option_Menu_in";
    public static string UNLOCK_BOX_TAP = "sounds/sfx/sound_unlock_box_tap_1";
    public static string UNLOCK_BOX_TAP_2 = "sounds/sfx/sound_unlock_box_tap_2";
    public static string SNOWBALL_HIT = "sounds/sfx/sounds_snowball_hit";
    public static string TOWEL = "sounds/sfx/sound_towel";
    public static string COUNT_UP = "sounds/sfx/sound_countup";
    public static string DRINK = "sounds/sfx/sound_sip_soda";
    public static string COIN = "sounds/sfx/sound_grab_coin";

    //MUSIC
    public static string MUSIC_MENU = "sounds/sfx/music_PolarBowler_Menu_v2";
    public static string MUSIC_INGAME = "sounds/sfx/music_PolarBowler_Menu_v2";
    
    #endregion

    #region PARAMETERS

    /// <summary>
    /// Left plus width gives 0.186 + 0.65 = 0.836, and top plus height gives 0.09 + 0.71 = 0.80.
    /// Both stay below 1, so a rectangle built from these fractions in 0–1 coordinates stays inside
    /// that range.
    /// </summary>
    public static float CRATER_RECT_LEFT_OFFSET = 0.186f;
    public static float CRATER_RECT_WIDTH_PROPORTION = 0.65f;
    public static float CRATER_RECT_TOP_COORDINATE = 0.09f;
    public static float CRATER_RECT_HEIGHT = 0.71f;
    /// <summary>
    /// A name length limit of 10 characters, kept as a mutable static int like the other values in
    /// this region.
    /// </summary>
    public static int PLAYER_NAME_MAX_CHARS = 10;

    #endregion

    #region LEADERBOARD

    /// <summary>
    /// Platform-specific leaderboard identifiers: one for iPhone and three for Android. Each is an
    /// exact identifier string, so its text cannot be changed freely.
    /// </summary>
    public static string IPHONE_LEADER_BOARD_ID = "all_time_polar_score";
    public static string ANDROID_BOWLING_SCORE_LEADERBOARD_ID = "BowlingScoreData";
    public static string ANDROID_POLAR_SCORE_LEADERBOARD_ID = "PolarScoreData";
    public static string ANDROID_LEADERBOARD_ID = "PolarScore";

    #endregion

    #region SCENES

    public static string MAIN_MENU_SCENE_NAME = "pb_main_menu_scene";
    public static string FIRST_FRAME_SCENE = "pb_10_pin_bowling_scene";

    #endregion


    #region SCENES

    /// <summary>
    /// This field sits in a second region also titled SCENES. Region titles mean nothing to the
    /// compiler, so this entry behaves like any other static field.
    /// </summary>
    public static string INGAME_SCENE_NAME = "InGame";

    #endregion

    #region SAVES

    /// <summary>
    /// The saved key text differs from the field name. Stored data is found only through the string
    /// value, so that text must stay as is for existing saves to load.
    /// </summary>
    public static string CRATES_PER_ROUND_SAVE_KEY = "crateProbabilitySaveKey";
    public static int DEFAULT_CRATES_PER_ROUND = 5;
    public static string SHOW_ADS_BEFORE_FRAMES_SAVE_KEY = "showAdsBeforeFramesKey";
    /// <summary>
    /// -1 lies outside the zero-or-positive range, so it cannot be mistaken for an ordinary count
    /// stored under SHOW_ADS_BEFORE_FRAMES_SAVE_KEY.
    /// </summary>
    public static int NO_ADS_SHOULD_BE_SHOWN = -1;

    #endregion
}
