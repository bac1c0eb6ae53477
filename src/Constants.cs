/**
 * This class contains all constants used for the project.
 * Do not use hard code values.
 */
using UnityEngine;

/// <summary>
/// Holds project-wide fixed values: platform codes, debug switches, resource paths, tags, layer
/// names, Animator parameter and state values, a color palette with its index constants, and
/// achievement and leaderboard ids. Most are const and are baked into callers at build time; the
/// static arrays and a few static fields are read at run time. Groups that share a numeric range,
/// such as the animation states, are separate scales, so a value only has meaning alongside the
/// group it came from.
/// </summary>
public class Constants {
	
	/** To get the platform. */
	public const int ANDROID = 0;
	/// <summary>
	/// Android is 0 and iOS is 1, so platform checks compare against these rather than against
	/// literal numbers.
	/// </summary>
	public const int IOS = 1;
	
	/** Enable debug for components.*/
	public const bool HUD_DEBUG_INFO_ENABLED = false;
	/// <summary>
	/// Because these switches are const, any check on them is fixed at compile time; flipping one
	/// needs a rebuild rather than a runtime change.
	/// </summary>
	public const bool GAMECENTER_DEBUG_ENABLED = false;
	public const bool GPG_DEBUG_ENABLED = true;
	public const bool CONFIG_MANAGER_DEBUG_ENABLED = false;
	public const bool FYBER_DEBUG_ENABLED = false;
	public const bool FYBER_API_DEBUG_ENABLED = false;
	public const bool FB_INTEGRATION_DEBUG_ENABLED = false;
	public const bool PROMOCODES_MANAGER_DEBUG_ENABLED = false;
	public const bool GAMEANALYTICS_DEBUG_ENABLED = false;
	
	/** Number of available maps in the Level Editor.*/
	public const int MAP_ZONES = 4;
	
	/** Enable Analytics Debug (GA + FLURRY + PARSE)*/
	public const bool ANALYTICS_TEST = true;

	/** Enable generation of amazon build */
	public const bool AMAZON_BUILD = false;

	/// <summary>
	/// Paired by index with FAKE_PLAYERS_SCORES, so the name at i goes with the score at i. Both
	/// arrays hold nine entries, and a name added here needs a score at the same position. "School
	/// Boy" appears three times, so names cannot serve as unique keys.
	/// </summary>
	public static string[] FAKE_PLAYERS = {"Bubba","Carnival Forrest","Football Forrest","Runner Forrest","Soldier Forrest","Jenny","School Boy","School Boy","School Boy"}; 
	/// <summary>
	/// Scores run in descending order, from 1,000,000 at index 0 down to 5,000 at index 8.
	/// </summary>
	public static int[] FAKE_PLAYERS_SCORES = {1000000,800000,500000,300000,150000,70000,30000,15000,5000};
	
	public const int BONBON_MAX_FREE_AMOUNT = 150;
	/// <summary>
	/// 8 * 3600 = 28,800 seconds.
	/// </summary>
	public const int TIME_BETWEEN_FREE_BONBON = 8*3600;  //seconds in 8 hours
	/// <summary>
	/// 24 * 3600 = 86,400 seconds, the same value as DateUtils.SECONDS_IN_A_DAY.
	/// </summary>
	public const int TIME_BETWEEN_SHOWAD_REWARD = 24*3600; //seconds in 24 hours
	
	/// <summary>
	/// Paths ending in "/" are folder prefixes that need an asset name appended. The ones without
	/// it name a single asset or a folder by itself.
	/// </summary>
	public const string PATH_GAME_ITEMS = "GameResources/Items/";
	public const string PATH_GAME_MAP_CAMERA = "GameResources/Map/Camera/MapCamera";
	public const string PATH_GAME_AUDIO_SOURCE = "GameResources/SFAudioSource";
	
	public const string PATH_UI_MAP = "GameResources/Map/UI/";
	public const string PATH_UI_MAP_ALABAMA = "GameResources/Map/UI/Alabama";
	public const string PATH_UI_MAP_R66 = "GameResources/Map/UI/R66";
	public const string PATH_UI_MAP_FOOTBALL = "GameResources/Map/UI/Football";
	public const string PATH_UI_MAP_VIETNAM = "GameResources/Map/UI/Vietnam";
	public const string PATH_UI_MAP_PARTICLES = "GameResources/Map/UI/UnlockParticle";

	public const string LOAD_MAP_MODULES_PATHS = "GameResources/Map/Modules";
	
	/// <summary>
	/// readonly fixes only the array reference; its elements can still be reassigned at run time.
	/// </summary>
	public readonly static string[] TUTORIAL_MODULES_PATH = new []{"GameResources/TutorialModules/M_Tutorial_01"};
	
	/// <summary>
	/// Values start at 1, so SCENE_GAME_PLAY is 2. LastCutscene casts it to int and passes it to
	/// Application.LoadLevel as a build index, so the scene order in the build settings must match.
	/// </summary>
	public enum Scenes {SCENE_SPLASH = 1, SCENE_GAME_PLAY}
	
	public const string LOAD_CARNIVAL_PREFABS = "GameResources/PrefabsSets/Carnival/";
	public const string LOAD_INDEPENDENCE_PREFABS = "GameResources/PrefabsSets/Independence/";
	
	public const string DEFAULT_MISSION_1_ID = "Mission_Immortal";
	public const string DEFAULT_MISSION_2_ID = "Mission_GetXScoreInAGame";
	public const string DEFAULT_MISSION_3_ID = "Mission_GetXCoins3";

	public const int CARNIVAL_HAT_DB_ID = 122;
	public const int CARNIVAL_FORREST_DB_ID = 123;

	public const int ID_SET_POWER_UP_MISTERY_BOX = 184;
	public const string TIME_SET_POWER_UP_MISTERY_BOX = "MysteryBoxSetTime";
	
	// Each item will have an Items Id and each Items Id will be
	// related on its a Scorable Info. And the Scorable Info can
	//be used to mesaure several scorable items.
	public enum ScorableType {
		allScorableItems=0,   //This type will refer to all kind of scorable items
		/// <summary>
		/// Values are set explicitly, so reordering members does not change the number each one
		/// maps to.
		/// </summary>
		coins=                  1,
		traveledDistance=     2,
	};


    
	/** Advices's text in the Splash Screen. */
	public static string[] KEYS_ADVICES = {"swipin_down", "jenny_helmets", "jenny_swipe_left", "jenny_swipe_down", "jenny_swipe_right", "jenny_two_fingers", "notification_text_1",
										   "notification_text_2", "notification_text_3", "notification_text_4", "notification_text_5", "notification_text_6", "notification_text_7", "notification_text_8",
										   "notification_text_9", "splash_text_1", "splash_text_2", "splash_text_3", "splash_text_4", "splash_text_5", "splash_text_6","splash_text_7", "plash_text_8",
										   "splash_text_9", "plash_text_10", "splash_text_11", "plash_text_12", "splash_text_13", "plash_text_14", "splash_text_15", "plash_text_16", "splash_text_17", "splash_text_18",
										   "plash_text_19", "splash_text_20", "splash_text_21", "splash_text_22"};
	
	public const string HAS_ENDED_TUTORIAL_PREF = "UserHasEndTutorial";
	public const int INT_TO_IDENTIFY_USER_HAS_NOT_END_TUTORIAL = 23;

	public const string NUMBER_OF_INAPPS = "number_of_inapps";
    
	/** Tags */
	public const string TAG_MAIN_CHARACTER = "Player";
	/// <summary>
	/// Tag strings must match tags defined in the project's tag list. LastCutscene finds the sound
	/// object with FindGameObjectWithTag(TAG_SOUND) by this exact string.
	/// </summary>
	public const string TAG_FACEBOOK_CHARACTER = "FacebookGuy";
    public const string TAG_SCORE = "Score";
	public const string TAG_SOUND = "Sound";
	
	
	/** Layers */
	public const int LAYER_GUI = 14;
	/// <summary>
	/// This is a layer mask, not a layer index: 1 &lt;&lt; 13 is 8192, a mask that selects only
	/// layer 13. It is static rather than const, so it can be changed at run time.
	/// </summary>
	public static int LAYER_ROAD_INT = (1 << 13);
	/// <summary>
	/// The names below are layer names; turning one into an index or mask needs
	/// LayerMask.NameToLayer or LayerMask.GetMask. Tags and layers are separate lists, so "Player"
	/// and "FacebookGuy" can appear both here and among the tags without conflict.
	/// </summary>
	public const string LAYER_ROAD_NAME = "Road";
	public const string LAYER_OBSTACLE_NAME = "Obstacles";
	public const string LAYER_PHYSICS_OBJECTS_NAME = "PhysicsObjects";
	public const string LAYER_TRIGGERS_NAME = "Triggers";
	public const string LAYER_COINS_NAME = "Coins";
	public const string LAYER_POWERUPS_NAME = "Powerups";
	public const string LAYER_PLAYER_NAME = "Player";
	public const string LAYER_COINTARGET_NAME = "CoinTarget";
	public const string LAYER_FACEBOOK_GUY_NAME = "FacebookGuy";
	public const string LAYER_DAILY_CHALLENGUE = "DailyChallenge";

	/** Mecanim Parameters */
	public const string MECANIM_PARAM_ANIMATION_STATE = "animationState";
	/// <summary>
	/// Animator parameter and trigger names are matched by exact, case-sensitive string, so each
	/// must equal the name in the Animator Controller character for character.
	/// </summary>
	public const string MECANIM_PARAM_JUMPING_POSITION_PERCENTAGE = "JumpingPositionPercentage";
	public const string MECANIM_PARAM_RANDOM_JUMP = "randomJump";
	public const string MECANIM_PARAM_RUNNING_STYLE = "runningStyle";
	public const string MECANIM_PARAM_RUNNING_SPEED = "runningSpeed";
	public const string MECANIM_PARAM_BENCH_FORREST = "BenchForrest";
    public const string MECANIM_PARAM_RETURNING_BY_CRASH = "ReturningByCrash";

	public const string MECANIM_PARAM_HANGGLIDER = "HangGliderControl";
	public const string MECANIM_PARAM_DROPHANGGLIDER = "DropHGlider";

	public const string MECANIM_PARAM_DROPLAWNMOWER = "DropLawnMower";
	public const string MECANIM_PARAM_LAWNMOWER = "LawmMowerControl";

	/** Mecanim Triggers */
	public const string MECANIM_TRIGGER_TAKEHANGGLIDER = "TakeHangGlider";
	public const string MECANIM_TRIGGER_CATCHBALL = "CatchBall";
	
	public const string MECANIM_TRIGGER_LAWNMOWER = "TakeLawnMower";
	
	/// <summary>
	/// Each value is the step count for the same-named achievement id below. Several members share
	/// a value (10 or 20), so casting a number back to this enum does not identify a single
	/// achievement. Read counts with an (int) cast of a member instead.
	/// </summary>
	public enum AchievementSteps {
		ACH_MY_FEET_HURT = 3,
		ACH_WELL_NOW_WE_AINT_STRANGERS_ANYMORE = 10,
		ACH_LIKE_A_MASTER = 5,
		ACH_ALLAMERICAN_RUNNING_BACK = 20,
		ACH_LIKE_A_FEATHER_IN_THE_WIND = 10,
		ACH_STUPID_IS_AS_STUPID_DOES = 10,
		ACH_YES_DRILL_SERGEANT = 10,
		ACH_RUN_FORREST_RUN = 20,
		ACH_PING_PONG_CHAMPION = 25,
		ACH_FRUIT_OF_THE_SEA = 20,
		ACH_DO_YOU_EVER_DREAM_FORREST_ABOUT_WHO_YOURE_GONNA_BE = 20
	}
	
	// Representing the possible states
	// for the main character's animator
	public const int ANIMSTATE_RUN = 1;
	/// <summary>
	/// The ANIMSTATE values run 1 to 6, the hang glider set 1 to 5, the lawn mower set 0 to 2 and
	/// the SOLRENIA set 0 to 6. Equal numbers mean different states in each set.
	/// </summary>
	public const int ANIMSTATE_JUMP = 2;
	public const int ANIMSTATE_DROP = 3;
	public const int ANIMSTATE_SLIDE_ROLL = 4;
	public const int ANIMSTATE_SLIDE_RIGHT = 5;
	public const int ANIMSTATE_SLIDE_LEFT = 6;

	public const int ANIM_HANGGLIDER_IDLE = 1;
	public const int ANIM_HANGGLIDER_RIGHT = 2;
	public const int ANIM_HANGGLIDER_LEFT = 3;
	public const int ANIM_HANGGLIDER_UP = 4;
	public const int ANIM_HANGGLIDER_DOWN = 5;

	public const int ANIM_LAWNMOWER_IDLE = 0;
	public const int ANIM_LAWNMOWER_RIGHT = 1;
	public const int ANIM_LAWNMOWER_LEFT = 2;

	public const int NUMBER_OF_JUMPS = 3;

	//Animations state for running Character
	public const int SOLRENIA_ANIMSTATE_RUN = 0;
	public const int SOLRENIA_ANIMSTATE_JUMP = 1;
	public const int SOLRENIA_ANIMSTATE_SLIDE = 2;
	public const int SOLRENIA_ANIMSTATE_CHANGELANE_LEFT = 3;
	public const int SOLRENIA_ANIMSTATE_CHANGELANE_RIGHT = 4;
	public const int SOLRENIA_ANIMSTATE_STOP = 5;
	public const int SOLRENIA_ANIMSTATE_LOOK_BACK = 6;
	
	/** Strings to identify the graphics. They will be used in the CounterManager's dictionary. */
	public const string KEY_STACK_COINS =  "coins_title_stack_coins";
	public const string KEY_BAG_COINS = "coins_title_bag_coins";
	public const string KEY_CHEST_COINS = "coins_title_chest_coins";
	
	public const string KEY_HANDFUL_CHOCOLATES = "coins_title_handful_of_chocolates";
	public const string KEY_ASSORTMENT_BONBONS = "coins_title_assortment_bonbons";
	public const string KEY_BOX_BONBONS = "coins_title_box_bonbons";
	public const string KEY_CRATE_BONBONS = "coins_title_crate_bonbons";
	
	public static string STATE_EQUIPED = "equiped";

	public const int INFINITE_PURCHASABLE_AMOUNT = -1;
	
	public const string SCENE_TUTORIAL_NAME = "Tutorial_Scene_1";

	public const int MIN_ENTERED_TIMES = 5;
	
	/// <summary>
	/// Indexed by the COLOR_* constants further down, so the order of entries must match them. For
	/// example, COLORS[COLOR_RED] is (204/255, 51/255, 56/255) ≈ (0.80, 0.20, 0.22) with alpha 1.
	/// Integer numerators such as 249 / 255f still divide as floats because the divisor is a float.
	/// </summary>
	public static Color[] COLORS = {new Color( 204f/255f, 51f /255f, 56f /255f), //0 COLOR_RED
									new Color( 19f / 255f, 160f / 255f, 56f / 255f),//1 COLOR_LIGHT_GREEN
									new Color( 39f /255f,80f /255f,114f / 255f),//2 COLOR_BLUE
									new Color( 50f /255f, 152f / 255f, 204f / 255f),//3 COLOR_LIGHT_BLUE
									new Color( 100f/255f, 100f / 255f, 100f / 255f),//4 COLOR_LIGHT_GRAY
									new Color( 249 / 255f, 144 / 255f, 99f / 255f),//5 COLOR_SALMON
									new Color( 231f / 255f, 101f / 255f, 8f /255f),//6 COLOR_ORANGE
									new Color( 255f / 255f, 192 / 255f, 1f /255f),//7 COLOR_YELLOW_BACKGROUND
									new Color( 202f/255f, 118f/255f, 32f / 255f),//8 COLOR_DARK_BROWN
									new Color( 223f / 255f, 152f /255f, 2f / 255f),//9 COLOR_LIGHT_BROWN
									new Color(1f,224 / 255f,0f),//10 COLOR_YELLOW_LABEL
									new Color( 240f / 255f, 240f / 255f, 240f / 255f)//11  COLOR_LIGHT_GRAY_SCOREBOARD
	};
	
	/// <summary>
	/// Each constant is a position in COLORS. A new color needs its entry appended to the array and
	/// a constant equal to its index.
	/// </summary>
	public const int COLOR_RED = 0;
	public const int COLOR_LIGHT_GREEN = 1;
	public const int COLOR_BLUE =2;
	public const int COLOR_LIGHT_BLUE = 3;
	public const int COLOR_LIGHT_GRAY = 4;
	public const int COLOR_SALMON  = 5;
	public const int COLOR_ORANGE  = 6;
	public const int COLOR_YELLOW_BACKGROUND = 7;
	public const int COLOR_DARK_BROWN = 8;
	public const int COLOR_LIGHT_BROWN = 9;
	public const int COLOR_YELLOW_LABEL = 10;
	public const int COLOR_LIGHT_GRAY_SCOREBOARD = 11;
	
	
	/// <summary>
	/// Achievement id strings. Each AchievementSteps member has a same-named constant here, which
	/// pairs an id with its step count.
	/// </summary>
	public const string ACH_IT_HAPPENS = "<GPG_ACHIEVEMENT_ID_IT_HAPPENS>";
	public const string ACH_USE_PROTECTION = "<GPG_ACHIEVEMENT_ID_USE_PROTECTION>";
	public const string ACH_AND_JUST_LIKE_THAT = "<GPG_ACHIEVEMENT_ID_AND_JUST_LIKE_THAT>";
	public const string ACH_CANNONBALL = "<GPG_ACHIEVEMENT_ID_CANNONBALL>";
	public const string ACH_WINNER = "<GPG_ACHIEVEMENT_ID_WINNER>";
	public const string ACH_LIKE_A_MASTER = "<GPG_ACHIEVEMENT_ID_LIKE_A_MASTER>";
	public const string ACH_WELL_NOW_WE_AINT_STRANGERS_ANYMORE = "<GPG_ACHIEVEMENT_ID_WELL_NOW_WE_AINT_STRANGERS_ANYMORE>";
	public const string ACH_DO_YOU_EVER_DREAM_FORREST_ABOUT_WHO_YOURE_GONNA_BE = "<GPG_ACHIEVEMENT_ID_DO_YOU_EVER_DREAM_FORREST_ABOUT_WHO_YOURE_GONNA_BE>";
	public const string ACH_FRUIT_OF_THE_SEA = "<GPG_ACHIEVEMENT_ID_FRUIT_OF_THE_SEA>";
	public const string ACH_LIKE_A_BOX_OF_CHOCOLATES = "<GPG_ACHIEVEMENT_ID_LIKE_A_BOX_OF_CHOCOLATES>";
	public const string ACH_PING_PONG_CHAMPION = "<GPG_ACHIEVEMENT_ID_PING_PONG_CHAMPION>";
	public const string ACH_LIKE_A_FEATHER_IN_THE_WIND = "<GPG_ACHIEVEMENT_ID_LIKE_A_FEATHER_IN_THE_WIND>";
	public const string ACH_ALLAMERICAN_RUNNING_BACK = "<GPG_ACHIEVEMENT_ID_ALLAMERICAN_RUNNING_BACK>";
	public const string ACH_STUPID_IS_AS_STUPID_DOES = "<GPG_ACHIEVEMENT_ID_STUPID_IS_AS_STUPID_DOES>";
	public const string ACH_YES_DRILL_SERGEANT = "<GPG_ACHIEVEMENT_ID_YES_DRILL_SERGEANT>";
	public const string ACH_MY_FEET_HURT = "<GPG_ACHIEVEMENT_ID_MY_FEET_HURT>";
	public const string ACH_3_YEARS_2_MONTHS_14_DAYS = "<GPG_ACHIEVEMENT_ID_3_YEARS_2_MONTHS_14_DAYS>";
	public const string ACH_TOUCHDOWN_HERO = "<GPG_ACHIEVEMENT_ID_TOUCHDOWN_HERO>";
	public const string ACH_NO_DIFFERENT_TO_ANYONE_ELSE = "<GPG_ACHIEVEMENT_ID_NO_DIFFERENT_TO_ANYONE_ELSE>";
	public const string ACH_RUN_FORREST_RUN = "<GPG_ACHIEVEMENT_ID_RUN_FORREST_RUN>";
	public const string ACH_CAN_I_HAVE_A_RIDE = "<GPG_ACHIEVEMENT_ID_CAN_I_HAVE_A_RIDE>";
	
	/// <summary>
	/// Leaderboard id strings, one for score and one for distance.
	/// </summary>
	public const string LEAD_SCORE = "<GPG_LEADERBOARD_ID_SCORE>";
	public const string LEAD_DISTANCE =  "<GPG_LEADERBOARD_ID_DISTANCE>";
}
