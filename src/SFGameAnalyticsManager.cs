/*
 * Sends gameplay, monetization, tutorial and session telemetry to GameAnalytics as design and
 * business events. A lazily created singleton owns one nested event tracker, and each tracker
 * method gathers values from game singletons (save game, run statistics, scene, GUI) and hands
 * them to the singleton's TrackDesignEvent. TrackDesignEvent joins the event name and its
 * subcategories with colons and forwards the result to GameAnalytics, with or without a numeric
 * value. GenerateCorrectEventName caps a name at five colon-separated parts, so subcategories past
 * that limit are dropped without notice. The tracker keeps a little state between calls: flags
 * that callers set before mystery box and mission events, and tutorial timestamps that
 * TrackStartTutorial must set before the gesture and end calls can measure durations.
 */
using System;
using System.Linq;
using UnityEngine;
using GameAnalyticsSDK;

/// <summary>
/// Holds the store key constants, the event text shared by the nested tracker, and the singleton
/// that turns an event name plus subcategories into GameAnalytics calls.
/// </summary>
public class SFGameAnalyticsManager
{
    //Developers (One for each store)
    public const string TEST_GAME_KEY = "YOUR_TEST_GAME_KEY";
    public const string TEST_SECRET_KEY = "YOUR_TEST_SECRET_KEY";

    public const string IOS_GAME_KEY = "YOUR_IOS_GAME_KEY";
    public const string IOS_SECRET_KEY = "YOUR_IOS_SECRET_KEY";

    public const string ANDROID_GAME_KEY = "YOUR_ANDROID_GAME_KEY";
    public const string ANDROID_SECRET_KEY = "YOUR_ANDROID_SECRET_KEY";

    public const string ABTEST_GAME_KEY = "YOUR_ABTEST_GAME_KEY";
    public const string ABTEST_SECRET_KEY = "YOUR_ABTEST_SECRET_KEY";

	//Event names
	protected const string EVENT_INSTALLATIONS = "installations";
	/// <summary>
	/// Each event name constant becomes the first colon-separated part of a design event name; the
	/// nested tracker reads these protected members directly, since a nested type can see its
	/// enclosing type's members.
	/// </summary>
	protected const string EVENT_STARTAPP = "start_app";
	protected const string EVENT_STARTGAME = "start_game";
	protected const string EVENT_ENDGAME = "end_game";

	protected const string EVENT_CONSUMABLE = "consumable";
	protected const string EVENT_PAUSEENTER = "pause_enter";
	protected const string EVENT_PAUSEEXIT = "pause_exit";
	protected const string EVENT_CHARACTERSELECTED = "character_selected";
	protected const string EVENT_STARTTUTORIAL = "tutorial_start";
	protected const string EVENT_STARTTUTORIALGESTURE = "start_tutorial_gesture";
	protected const string EVENT_ENDTUTORIALGESTURE = "end_tutorial_gesture";
	protected const string EVENT_ENDTUTORIAL = "tutorial_end";
	protected const string EVENT_CRASH_GAME = "crash_game";
	protected const string EVENT_OPTIONS = "options";
	protected const string EVENT_GOBACKGROUND = "go_background";
	protected const string EVENT_EXITGAME = "exit_game";
	protected const string EVENT_MONETIZATION = "monetization";
	protected const string EVENT_MYSTERYBOX = "mystery_box";
	protected const string EVENT_CONTINUE = "continue";
	protected const string EVENT_MISSION = "mission";
	protected const string EVENT_ACHIEVEMENT = "achievement";
	protected const string EVENT_DAILYCHALLENGE = "daily_challenge";
	protected const string EVENT_POWERUP = "powerup";
	protected const string EVENT_INAPP = "IAP";
    protected const string EVENT_ZONESELECTED = "zone_selected";
    protected const string EVENT_INCREASEMULTIPLIER = "increase_multiplier";
    protected const string EVENT_NAVIGATION = "navigation";
    protected const string EVENT_MODULESTART = "module_start";
    protected const string EVENT_MODULECRASH = "module_crash";
    protected const string EVENT_MODULEEND = "module_end";
    protected const string EVENT_HELMETSELECTED = "helmet_selected";

    //Event params
    protected const string EVENT_PARAM_MULTIPLIER = "multiplier";
    /// <summary>
    /// Parameter constants are not sent as key/value pairs; they go in as plain subcategory text,
    /// usually followed by the value as another part, e.g. "multiplier" then "3".
    /// </summary>
    protected const string EVENT_PARAM_MODULE = "module";
    protected const string EVENT_PARAM_MODULES = "modules";
    protected const string EVENT_PARAM_OBJECT = "object";
    protected const string EVENT_PARAM_POSITION = "position";
    protected const string EVENT_PARAM_POINTS = "points";
    protected const string EVENT_PARAM_METERS = "meters";
    protected const string EVENT_PARAM_COUNT = "count";

    protected const string EVENT_PARAM_CONTINUETYPE = "continue_type";
    protected const string EVENT_PARAM_ADD = "add";
    protected const string EVENT_PARAM_USE = "use";
    protected const string EVENT_PARAM_EXPIRE = "expire";
    protected const string EVENT_PARAM_COINS = "coins";
    protected const string EVENT_PARAM_BONBONS = "bonbons";
    protected const string EVENT_PARAM_TIME = "time";
    protected const string EVENT_PARAM_HELMETS = "helmets";
    protected const string EVENT_PARAM_SPEED = "speed";
    protected const string EVENT_PARAM_NAME = "name";
    protected const string EVENT_PARAM_GESTURE = "gesture";

	/// <summary>
	/// Stays null until Instance is first read; after that the same object, and so the same tracker
	/// and its state, is returned for the rest of the process.
	/// </summary>
	private static SFGameAnalyticsManager _instance = null;
	/// <summary>
	/// The private constructor means Instance is the only way to get a manager, and it creates the
	/// tracker up front so ForrestEventTracker is set as soon as the singleton exists.
	/// </summary>
	private SFGameAnalyticsManager()
	{
		ForrestEventTracker = new ForrestGameAnalyticsEventTracker();
	}
	public static SFGameAnalyticsManager Instance
	{
		get
		{
			// Created on the first access only; every later read returns this stored object.
			if (_instance == null)
			{
				_instance = new SFGameAnalyticsManager();
			}
			return _instance;
		}
	}
	/// <summary>
	/// Public field that callers reach through Instance.ForrestEventTracker; the tracker's flags
	/// and timers live on this one object, so it should not be replaced mid-run.
	/// </summary>
	public ForrestGameAnalyticsEventTracker ForrestEventTracker;

    public void Init()
    {
    }

    /// <summary>
    /// Passing null selects the float? overload, so the event is sent without a value.
    /// </summary>
    public void TrackDesignEvent(string eventName)
    {
		TrackDesignEvent(eventName,null);
    }
    /// <summary>
    /// The null here fills the params array parameter, so the next overload receives a null array
    /// and keeps the bare event name.
    /// </summary>
    public void TrackDesignEvent(string eventName, float? eventValue)
    {
		TrackDesignEvent(eventName, eventValue, null);
    }
    /// <summary>
    /// Every design event in this file ends here; a null eventName sends nothing, a non-null value
    /// selects the valued GameAnalytics call, and a null value selects the unvalued one.
    /// </summary>
    public void TrackDesignEvent(string eventName, float? eventValue, params string[] eventSubCategories)
    {
        if (eventName != null)
        {
			string realEventName = eventName;
            // Without subcategories the name is sent as given, e.g. "installations".
            if (eventSubCategories != null && eventSubCategories.Length > 0) //Is using subcategories
            {
				realEventName = GenerateCorrectEventName (eventName, eventSubCategories);
            }

			// An int or float passed by callers arrives as a non-null float?, and only null skips
			// the value.
			if (eventValue != null)
			{
                GameAnalytics.NewDesignEvent(realEventName, (float)eventValue);
			}
			else
			{
                GameAnalytics.NewDesignEvent(realEventName);
			}
        }
    }

    /// <summary>
    /// Sends the purchase as a business event with eventName as both item type and item id and an
    /// empty cart type; it is skipped when the name or currency is null, and the amount is passed
    /// through unchecked.
    /// </summary>
    public void TrackBusinessEvent(string eventName, string currency, int amount)
    {
		if(eventName != null && currency != null)
		{
            GameAnalytics.NewBusinessEvent(currency, amount, eventName, eventName, string.Empty);
        }
    }

    /// <summary>
    /// Appends subcategories to eventName with ":" until the name has at most five parts. For
    /// "end_game" (one part) and subcategories {multiplier, 3, continue, 0, module, M1}, only the
    /// first four are added: "end_game:multiplier:3:continue:0".
    /// </summary>
    protected string GenerateCorrectEventName(string eventName, string[] eventSubCategories)
    {
		string realEventName = eventName;
        if (eventSubCategories != null && eventSubCategories.Length > 0) //Is using subcategories
        {
			// Counts the parts already present: "end_game" gives 1, "a:b" gives 2.
			int numCategoryUsed = eventName.Split(':').Length;
            // Room left is 5 minus the parts used; if eventName already has five or more parts,
            // the result is zero or negative and the loop does not run.
            int numRealSubCategories = Mathf.Min(5 - numCategoryUsed, eventSubCategories.Length);
	        for(int i = 0; i < numRealSubCategories;++i)
	        {
				// A null entry is skipped but still uses one of the allowed slots, so it is not
				// replaced by a later entry.
				if(eventSubCategories[i] != null)
					realEventName = realEventName + ":" + eventSubCategories[i];
	        }
        }
		return realEventName;
    }
	
	/// <summary>
	/// Builds each game event from the current player and run state and sends it through the
	/// singleton; most events carry the current multiplier from the save game as
	/// "multiplier:&lt;n&gt;".
	/// </summary>
	public class ForrestGameAnalyticsEventTracker
	{
		protected const string EVENT_PEDESTAL = "Pedestal{0,4:D4}";
		protected const string EVENT_CATEGORY_PEDESTAL_UNLOCKED = "Pedestal Unlocked";
		protected const string EVENT_PARAM_PEDESTAL_UNLOCKED_COUNT = "Pedestal Unlocked";
		protected const string EVENT_CATEGORY_PEDESTAL_START = "Pedestal Start";
		protected const string EVENT_PARAM_PEDESTAL_START_COUNT = "Pedestal Start";
		protected const string EVENT_CATEGORY_PEDESTAL_END = "Pedestal End";
		protected const string EVENT_PARAM_PEDESTAL_END_COUNT = "Pedestal End";
		protected const string EVENT_CATEGORY_PEDESTAL_SKIP = "Pedestal Skip";
		protected const string EVENT_SHOWOFFER = "Show Offer";
		protected const string EVENT_PARAM_SHOWOFFER_COUNT = "Show Offer";

		protected const string EVENT_SOCIAL = "Social";
		protected const string EVENT_CATEGORY_SOCIAL_FACEBOOK = "Facebook";
		protected const string EVENT_CATEGORY_SOCIAL_GOOGLEGAMES = "Google Games";
		protected const string UNKNOWN_CATEGORY = "Unknown Category";

		protected const string EVENT_PARAM_BONBONS_SUM = "Bonbons Score";
		protected const string EVENT_PARAM_BUY = "Buy";
		protected const string EVENT_PARAM_COINS_SUM = "Coins Score";
		protected const string EVENT_PARAM_CONTINUES = "Continues";
		protected const string EVENT_PARAM_EQUIP = "Equip";
		protected const string EVENT_PARAM_SIGN_IN = "Sign In";
		protected const string EVENT_PARAM_SIGN_OUT = "Sign Out";
		protected const string EVENT_PARAM_MAXPEDESTAL = "Max Pedestal";
		protected const string EVENT_PARAM_PLAYED_TIMES = "Played Times";
		protected const string EVENT_PARAM_RECOMMENDED = "Recommended";
		protected const string EVENT_PARAM_STARS = "Stars";
		protected const string EVENT_PARAM_STARS_SUM = "Stars Score";

		/// <summary>
		/// These flags are set by callers before TrackGetAMisteryBox or TrackMissionCompleted and
		/// choose the label those methods send.
		/// </summary>
		public bool superMisteryBox = false;
		public bool misteryBoxByVideo = false;
		public bool superMisteryBoxBuyed = false;
		public bool missionSkipped = false;
        /// <summary>
        /// Set by TrackContinue to "bonbon" or "video" for the latest continue.
        /// </summary>
        private string lastContinueType;

        /// <summary>
        /// A value of -1 means "not started"; the end methods check for a positive value before
        /// measuring elapsed unscaled time, which keeps counting while Time.timeScale is zero.
        /// </summary>
        private float tutorialStartedTime = -1.0f;
        private float lastGestureTime = -1.0f;
        private float gestureStartedTime = -1.0f;

		#region Installations & Timing & Rating
		public void TrackNewInstallation()
		{
			// Track New Installation
			SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_INSTALLATIONS);
		}

		/// <summary>
		/// The launch count goes out as the event value, e.g. 4 gives "start_app" with value 4.
		/// </summary>
		public void TrackStartApp(int timesEntered)
		{
            string realEventName = EVENT_STARTAPP;

			SFGameAnalyticsManager.Instance.TrackDesignEvent(realEventName, (float)timesEntered);
		}

        /// <summary>
        /// Sends "character_selected:&lt;name&gt;:multiplier:&lt;n&gt;" with no value, using the
        /// current character's description name.
        /// </summary>
        public void TrackCharacterSelected()
        {
            //Event catehgory message formatted as 'eventName:eventSubCategory1:eventSubCategory2

            string realEventName = EVENT_CHARACTERSELECTED;

            int multiplier = PlayerSaveGame.GetInstance().GetMultiplier();
			// The cast throws if the saved or default data does not implement IDataDescription.
			IDataDescription characterDescription = (IDataDescription)GlobalItemManager.Instance.GetSavedOrDefaultData(PlayerSaveGame.GetInstance().GetActualCharacterID());
            // Strips the "character_title_" prefix so only the rest of the name becomes the
            // subcategory.
            string characterName = characterDescription.GetName().Replace("character_title_", string.Empty);

            SFGameAnalyticsManager.Instance.TrackDesignEvent(realEventName, null, new string[] { characterName, EVENT_PARAM_MULTIPLIER, multiplier.ToString() });
        }

        /// <summary>
        /// Records the start time for both the whole tutorial and the first gesture, and sends
        /// "tutorial_start:gesture".
        /// </summary>
        public void TrackStartTutorial()
        {
            tutorialStartedTime = Time.unscaledTime;
            lastGestureTime = Time.unscaledTime;
            SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_STARTTUTORIAL, null, new string[] { EVENT_PARAM_GESTURE });
        }

        public void TrackStartTutorialGesture(FingerManager.Gesture gesture)
        {
            // Marks the gesture start; TrackEndTutorialGesture measures from here while this stays
            // positive.
            gestureStartedTime = Time.unscaledTime;
            // Sent under the tutorial start name, giving "tutorial_start:gesture:<gesture>".
            SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_STARTTUTORIAL, null, new string[] { EVENT_PARAM_GESTURE, gesture.ToString() });
        }

        public void TrackEndTutorialGesture(FingerManager.Gesture gesture)
        {
            // Uses time since the gesture start if one was recorded, otherwise time since the last
            // gesture end or tutorial start. E.g. tutorial at 10s, gesture start at 12s, end at
            // 15s gives 3; a second end at 20s with no start gives 20 - 15 = 5.
            float gestureTime = gestureStartedTime > 0 ? Time.unscaledTime - gestureStartedTime : Time.unscaledTime - lastGestureTime;
            // Clears the gesture start and moves lastGestureTime forward so the next unmarked
            // gesture is timed from this end.
            gestureStartedTime = -1.0f;
            lastGestureTime = Time.unscaledTime;
            SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_ENDTUTORIAL, gestureTime, new string[] { EVENT_PARAM_GESTURE, gesture.ToString() });
        }

		public void TrackEndTutorial()
		{
            // Total tutorial time in seconds, or -1 when TrackStartTutorial was never called.
            float tutorialTime = tutorialStartedTime > 0 ? Time.unscaledTime - tutorialStartedTime : -1;
            // All three timers are reset so a later tutorial run starts from a clean state.
            tutorialStartedTime = -1.0f;
            lastGestureTime = -1.0f;
            gestureStartedTime = -1.0f;
			SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_ENDTUTORIAL, tutorialTime);
		}


		#endregion
		#region Monetize
		/// <summary>
		/// Logs a store purchase attempt; currency defaults to "USD" and amount to 0 when callers
		/// leave them out.
		/// </summary>
		public void TrackRealMoneyPurchases(string purchasable, bool allOk, string currency = "USD", int amount = 0)
		{
            // Removes Unity's "(Clone)" suffix from the open menu's name so it matches the prefab
            // name.
            string menuName = GUIManager.GetInstance().GetActualMenuName().Replace("(Clone)", string.Empty);
            string okResult = allOk ? "ok" : "canceled";
            int multiplier = PlayerSaveGame.GetInstance().GetMultiplier();

            // Every attempt sends "IAP:<item>:<menu>:ok" or "IAP:<item>:<menu>:canceled", valued
            // with the number of games played.
            SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_INAPP, PlayerSaveGame.GetInstance().GetNumberOfGames(), purchasable, menuName, okResult);
            // Only a completed purchase adds a second design event, valued with the in-app count,
            // and a business event carrying the currency and amount.
            if (allOk)
            {
                SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_INAPP, AnalyticsManager.GetInstance().NumberOfInapps, purchasable, EVENT_PARAM_MULTIPLIER, multiplier.ToString());
                SFGameAnalyticsManager.Instance.TrackBusinessEvent(purchasable, currency, amount);
            }
		}


		#endregion	

		#region Options
		public void TrackChangeSettings(string setting)
		{
			SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_OPTIONS, null, new string[] { setting });
		}
		#endregion

		#region Gameplay
		/// <summary>
		/// Sends "start_game:multiplier:&lt;n&gt;:character_selected:&lt;name&gt;", exactly four
		/// subcategories so none are cut.
		/// </summary>
		public void TrackStartGame()
		{
            //Event catehgory message formatted as 'eventName:eventSubCategory1:eventSubCategory2

            string realEventName = EVENT_STARTGAME;

            int multiplier = PlayerSaveGame.GetInstance().GetMultiplier();
			IDataDescription characterDescription = (IDataDescription)GlobalItemManager.Instance.GetSavedOrDefaultData(PlayerSaveGame.GetInstance().GetActualCharacterID());
            string characterName = characterDescription.GetName().Replace("character_title_", string.Empty);


            SFGameAnalyticsManager.Instance.TrackDesignEvent(realEventName, null, new string[] { EVENT_PARAM_MULTIPLIER, multiplier.ToString(), EVENT_CHARACTERSELECTED, characterName });
		}

		public void TrackGetAPowerUp(bool hasBeenPicked, string powerup)
		{
            // Cleans the object name, e.g. "PowerUp_Magnet(Clone)" becomes "Magnet".
            string displayPowerup = powerup.Replace("(Clone)", string.Empty).Replace("PowerUp_", string.Empty);
            if (hasBeenPicked)
            {
                // Picked and missed power-ups differ only in the "get" or "pass" part:
                // "powerup:get:<name>:module:<module>".
                SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_POWERUP, null, "get", displayPowerup, EVENT_PARAM_MODULE, AnalyticsManager.GetInstance().GetModuleName());
            }
            else
            {
                SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_POWERUP, null, "pass", displayPowerup, EVENT_PARAM_MODULE, AnalyticsManager.GetInstance().GetModuleName());
            }
		}

		/// <summary>
		/// Sends "daily_challenge:&lt;day&gt;:multiplier:&lt;n&gt;" valued with the number of games
		/// played.
		/// </summary>
		public void TrackDailyChallengeCompleted(int day)
		{
            int multiplier = PlayerSaveGame.GetInstance().GetMultiplier();

            SFGameAnalyticsManager.Instance.TrackDesignEvent("daily_challenge", PlayerSaveGame.GetInstance().GetNumberOfGames(), day.ToString(), EVENT_PARAM_MULTIPLIER, multiplier.ToString());
		}

		public void TrackAchievementCompleted(string achievementName)
		{
			int multiplier = PlayerSaveGame.GetInstance().GetMultiplier();

            SFGameAnalyticsManager.Instance.TrackDesignEvent("achievement", PlayerSaveGame.GetInstance().GetNumberOfGames(), achievementName, EVENT_PARAM_MULTIPLIER, multiplier.ToString());
		}

		/// <summary>
		/// Label is "skipped" if a caller set missionSkipped before this call, else "completed".
		/// </summary>
		public void TrackMissionCompleted(string missionName)
		{
            SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_MISSION, PlayerSaveGame.GetInstance().GetNumberOfGames(), missionName, missionSkipped ? "skipped" : "completed");
			// The flag applies to one mission only and is cleared after sending.
			missionSkipped = false;
		}

		/// <summary>
		/// Sends one valued "end_game" event per run statistic, each named
		/// "end_game:multiplier:&lt;n&gt;:continue&lt;k&gt;:&lt;stat&gt;", followed by one unvalued
		/// event describing where the run ended.
		/// </summary>
		public void TrackEndGame()
		{
			int continues = AnalyticsManager.GetInstance().Continues;
			int multiplier = PlayerSaveGame.GetInstance().GetMultiplier();
			int points = AnalyticsManager.GetInstance().Score;
			int coins = AnalyticsManager.GetInstance().Coins;
			int bonbons = AnalyticsManager.GetInstance().Bonbons;
            Vector3 positionPlayer = SceneAssembler.GetInstance().GetForrestTransform().position;
            Vector3 positionObject = Vector3.zero;

            string moduleName = AnalyticsManager.GetInstance().GetModuleName();
            // Without a collision set, an error is logged and "road_side" is used as the object
            // name.
            string collisionSetName = "null";
            if (AnalyticsManager.GetInstance().CollisionSet != null)
            {
                collisionSetName = AnalyticsManager.GetInstance().GetCollisionSetName();
            }
            else
            {
                Debug.LogError("GAME_AMALYTICS_MANAGER: collision set not found!");
                collisionSetName = "road_side";
            }

            // Without a parent filter, the player's world position stands in for the object
            // position.
            if (AnalyticsManager.GetInstance().CollisionSetParentFilter != null)
            {
                positionObject = AnalyticsManager.GetInstance().GetCollisionSetParentFilterLocalPosition();
            }
            else
            {
                Debug.LogError("GAME_AMALYTICS_MANAGER: collision filter not found!");
                positionObject = positionPlayer;
            }

            // The continue count is joined into one part, e.g. "continue2", which keeps each
            // metric's name within five parts.
            SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_ENDGAME, points, EVENT_PARAM_MULTIPLIER, multiplier.ToString(), "continue" + continues.ToString(), EVENT_PARAM_POINTS);
            // Distance is the player's z position, e.g. z = 420.5 gives value 420.5 under
            // "meters".
            SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_ENDGAME, (float)positionPlayer.z, EVENT_PARAM_MULTIPLIER, multiplier.ToString(), "continue" + continues.ToString(), EVENT_PARAM_METERS);
            SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_ENDGAME, (float)coins, EVENT_PARAM_MULTIPLIER, multiplier.ToString(), "continue" + continues.ToString(), EVENT_PARAM_COINS);
            SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_ENDGAME, (float)bonbons, EVENT_PARAM_MULTIPLIER, multiplier.ToString(), "continue" + continues.ToString(), EVENT_PARAM_BONBONS);
            SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_ENDGAME, AnalyticsManager.GetInstance().RunDuration, EVENT_PARAM_MULTIPLIER, multiplier.ToString(), "continue" + continues.ToString(), EVENT_PARAM_TIME);
            SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_ENDGAME, (float)AnalyticsManager.GetInstance().Helmets, EVENT_PARAM_MULTIPLIER, multiplier.ToString(), "continue" + continues.ToString(), EVENT_PARAM_HELMETS);
            SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_ENDGAME, (float)AnalyticsManager.GetInstance().ModulesFinished, EVENT_PARAM_MULTIPLIER, multiplier.ToString(), "continue" + continues.ToString(), EVENT_PARAM_MODULES);
			SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_ENDGAME, AnalyticsManager.GetInstance().Speed, EVENT_PARAM_MULTIPLIER, multiplier.ToString(), "continue" + continues.ToString(), EVENT_PARAM_SPEED);
            // Here "continue" and the count are separate parts, so the five-part limit ends the
            // name at "end_game:multiplier:<n>:continue:<k>" and the module, object and position
            // parts are not included.
            SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_ENDGAME, null, EVENT_PARAM_MULTIPLIER, multiplier.ToString(), "continue", continues.ToString(), EVENT_PARAM_MODULE, moduleName, EVENT_PARAM_OBJECT, collisionSetName, EVENT_PARAM_POSITION, positionObject.ToString());
		}

		/// <summary>
		/// Records the continue type and also logs a crash with reason "continue", so one continue
		/// produces two design events.
		/// </summary>
		public void TrackContinue(bool continueByVideo)
		{
			int multiplier = PlayerSaveGame.GetInstance().GetMultiplier();

			if (!continueByVideo)
				lastContinueType = "bonbon";
			else
				lastContinueType = "video";

            SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_CONTINUE, null, lastContinueType, EVENT_PARAM_MULTIPLIER, multiplier.ToString());
			
			// Runs after the continue event, using the collision data still held for the current
			// run.
			TrackCrash(EVENT_CONTINUE);
		}

		/// <summary>
		/// Sends "crash_game:&lt;reason&gt;" plus multiplier, module, object and position parts;
		/// with the five-part limit, the name ends at
		/// "crash_game:&lt;reason&gt;:multiplier:&lt;n&gt;:module".
		/// </summary>
		public void TrackCrash(string reason)
		{
            Vector3 positionPlayer = SceneAssembler.GetInstance().GetForrestTransform().position;
            int multiplier = PlayerSaveGame.GetInstance().GetMultiplier();
            Vector3 positionObject = Vector3.zero;

            string moduleName = AnalyticsManager.GetInstance().GetModuleName();
            string collisionSetName = "null";
            if (AnalyticsManager.GetInstance().CollisionSet != null)
            {
                collisionSetName = AnalyticsManager.GetInstance().GetCollisionSetName();
            }
            else
            {
                Debug.LogError("GAME_AMALYTICS_MANAGER: collision set not found!");
                collisionSetName = "road_side";
            }

            if(AnalyticsManager.GetInstance().CollisionSetParentFilter != null)
            {
                positionObject = AnalyticsManager.GetInstance().GetCollisionSetParentFilterLocalPosition();
            }
            else
            {
                Debug.LogError("GAME_AMALYTICS_MANAGER: collision filter not found!");
                positionObject = positionPlayer;
            }

            // Object name and position use the same fallbacks as TrackEndGame when collision data
            // is missing.
            SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_CRASH_GAME, null, reason, EVENT_PARAM_MULTIPLIER, multiplier.ToString(), EVENT_PARAM_MODULE, moduleName, EVENT_PARAM_OBJECT, collisionSetName, EVENT_PARAM_POSITION, positionObject.ToString());
		}
		#endregion

		#region Currency & consumables & Items
		public void TrackConsumableUse(string itemName)
		{
			// The local is the player's multiplier, sent as the value after "multiplier".
			int consumableScore = PlayerSaveGame.GetInstance().GetMultiplier();

            // Gives "consumable:use:<item>:multiplier:<n>", exactly at the five-part limit.
            SFGameAnalyticsManager.Instance.TrackDesignEvent("consumable", null, EVENT_PARAM_USE, itemName, EVENT_PARAM_MULTIPLIER, consumableScore.ToString());
		}

		public void TrackConsumableExpire(string itemName)
		{
			int expireScore = PlayerSaveGame.GetInstance().GetMultiplier();

            SFGameAnalyticsManager.Instance.TrackDesignEvent("consumable", null, EVENT_PARAM_EXPIRE, itemName, EVENT_PARAM_MULTIPLIER, expireScore.ToString());
		}

		public void TrackConsumableAdd(string consumibleObject, string adquisitionWay)
		{
            // Gives "consumable:add:<object>:<way>" with no multiplier.
            SFGameAnalyticsManager.Instance.TrackDesignEvent("consumable", null, EVENT_PARAM_ADD, consumibleObject, adquisitionWay);
		}

		/// <summary>
		/// Labels a mystery box reward by source, with rewardValue as the event value: bought super
		/// box, daily challenge super box, video, or in-game.
		/// </summary>
		public void TrackGetAMisteryBox(string reward, float rewardValue)
		{
			if(superMisteryBox)
			{
				if(superMisteryBoxBuyed)
				{
                    SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_MYSTERYBOX, rewardValue, EVENT_PARAM_ADD, "comprada", reward);
					superMisteryBox = false;
				}
				else
				{
                    SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_MYSTERYBOX, rewardValue, EVENT_PARAM_ADD, EVENT_DAILYCHALLENGE, reward);

				}
				// The super box flag is cleared after either super branch, so the next box falls
				// back to the video or in-game check.
				superMisteryBox = false;
			}
			else
			{
				if(misteryBoxByVideo)
				{
                    SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_MYSTERYBOX, rewardValue, EVENT_PARAM_ADD, "watchvideo", reward);
					// The video flag is cleared only after a video-sourced box.
					misteryBoxByVideo = false;
				}
				else
				{
                    SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_MYSTERYBOX, rewardValue, EVENT_PARAM_ADD, "ingame", reward);
				}
			}
		}

		/// <summary>
		/// moneyVector holds coins in x and bonbons in y; the spend amount goes out as the event
		/// value.
		/// </summary>
		public void TrackLoseCoins(SFGameAnalyticsManager.CoinTransaction transactionType, string productName, Vector3 moneyVector)
		{
			int multiplier = PlayerSaveGame.GetInstance().GetMultiplier();

            // Coins win whenever x is non-zero; otherwise bonbons are reported even if y is zero
            // too. E.g. (0, 5, 0) gives "bonbons" with value 5.
            string currencyName = moneyVector.x != 0 ? EVENT_PARAM_COINS : EVENT_PARAM_BONBONS;
            float currencyAmount = moneyVector.x != 0 ? moneyVector.x : moneyVector.y;
			
            // Six subcategories are passed, so the name stops at
            // "monetization:multiplier:<n>:spend:<currency>" and the transaction type and product
            // are not included.
            SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_MONETIZATION, currencyAmount, EVENT_PARAM_MULTIPLIER, multiplier.ToString(), "spend", currencyName, transactionType.ToString(), productName);
		}

		/// <summary>
		/// Reports income in coins if x is non-zero, else in bonbons if y is non-zero; a vector
		/// with both zero sends nothing.
		/// </summary>
		public void TrackGetCoins(SFGameAnalyticsManager.CoinTransaction transactionType, string productName, Vector3 moneyVector)
		{
			int multiplier = PlayerSaveGame.GetInstance().GetMultiplier();
			
			if (moneyVector.x != 0)
				SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_MONETIZATION, moneyVector.x, EVENT_PARAM_MULTIPLIER, multiplier.ToString(), "entry", EVENT_PARAM_COINS, transactionType.ToString(), productName);
            else if(moneyVector.y != 0)
				SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_MONETIZATION, moneyVector.y, EVENT_PARAM_MULTIPLIER, multiplier.ToString(), "entry", EVENT_PARAM_BONBONS, transactionType.ToString(), productName);
		}

		#endregion

		public void TrackPauseEnter()
		{
			SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_PAUSEENTER);
		}

		public void TrackPauseExit()
		{
			SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_PAUSEEXIT);
		}

		public void TrackToBackground(string situation)
		{
			SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_GOBACKGROUND, null, situation);
		}

		/// <summary>
		/// inBackground true is labeled "app_killed", false "manual_quit".
		/// </summary>
		public void TrackExitGame(bool inBackground)
		{
			if(inBackground)
			{
				SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_EXITGAME, null, "app_killed");
			}
			else
			{
				SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_EXITGAME, null, "manual_quit");
			}
		}

		public void TrackZoneSelected(string zoneName)
		{
			int multiplier = PlayerSaveGame.GetInstance().GetMultiplier();

            SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_ZONESELECTED, null, zoneName, EVENT_PARAM_MULTIPLIER, multiplier.ToString());

		}

		/// <summary>
		/// Valued with the number of games played; the only subcategory is the current multiplier
		/// itself, e.g. "increase_multiplier:4".
		/// </summary>
		public void TrackIncreaseMultiplier()
		{
			int multiplier = PlayerSaveGame.GetInstance().GetMultiplier();

            SFGameAnalyticsManager.Instance.TrackDesignEvent("increase_multiplier", PlayerSaveGame.GetInstance().GetNumberOfGames(), multiplier.ToString());
		}

		public void TrackNavigation(string newMenu)
		{
			int multiplier = PlayerSaveGame.GetInstance().GetMultiplier();

            SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_NAVIGATION, null, newMenu, EVENT_PARAM_MULTIPLIER, multiplier.ToString());
		}

        /// <summary>
        /// Entering "M_Tutorial_01" also starts the tutorial timers before the module event is
        /// sent.
        /// </summary>
        public void TrackStartModule(string moduleName)
        {
            if(moduleName == "M_Tutorial_01")
            {
                TrackStartTutorial();
            }

            int multiplier = PlayerSaveGame.GetInstance().GetMultiplier();

            // The value is a 1-based index of 180-unit segments along z: z = 0 gives
            // floor(180/180) = 1, z = 359 gives floor(539/180) = 2, z = 360 gives 3.
            SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_MODULESTART, Mathf.Floor((SceneAssembler.GetInstance().GetForrestTransform().position.z + 180.0f) / 180.0f), EVENT_PARAM_MULTIPLIER, multiplier.ToString(), EVENT_PARAM_MODULE, moduleName);
        }

        /// <summary>
        /// Like TrackCrash, but under "module_crash" and valued with the segment index of the
        /// player's z position.
        /// </summary>
        public void TrackCrashModule()
        {
            Vector3 positionPlayer = SceneAssembler.GetInstance().GetForrestTransform().position;
            int multiplier = PlayerSaveGame.GetInstance().GetMultiplier();
            Vector3 positionObject = Vector3.zero;

            string moduleName = AnalyticsManager.GetInstance().GetModuleName();
            string collisionSetName = "null";
            if (AnalyticsManager.GetInstance().CollisionSet != null)
            {
                collisionSetName = AnalyticsManager.GetInstance().GetCollisionSetName();
            }
            else
            {
                Debug.LogError("GAME_AMALYTICS_MANAGER: collision set not found!");
                collisionSetName = "road_side";
            }

            if (AnalyticsManager.GetInstance().CollisionSetParentFilter != null)
            {
                positionObject = AnalyticsManager.GetInstance().GetCollisionSetParentFilterLocalPosition();
            }
            else
            {
                Debug.LogError("GAME_AMALYTICS_MANAGER: collision filter not found!");
                positionObject = positionPlayer;
            }

            // The name ends at "module_crash:multiplier:<n>:module:<module>"; object and position
            // fall past the five-part limit.
            SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_MODULECRASH, Mathf.Floor((positionPlayer.z + 180.0f) / 180.0f), EVENT_PARAM_MULTIPLIER, multiplier.ToString(), EVENT_PARAM_MODULE, moduleName, EVENT_PARAM_OBJECT, collisionSetName, EVENT_PARAM_POSITION, positionObject.ToString());
        }

        /// <summary>
        /// Two events: speed-valued "module_end:multiplier:&lt;n&gt;:&lt;module&gt;:powerup" (the
        /// power-up count is past the limit) and helmet-count-valued
        /// "module_end:multiplier:&lt;n&gt;:&lt;module&gt;:helmets".
        /// </summary>
        public void TrackEndModule(string moduleName, int powerupsUsed, int helmetsUsed)
        {
            int multiplier = PlayerSaveGame.GetInstance().GetMultiplier();

            SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_MODULEEND, AnalyticsManager.GetInstance().Speed, EVENT_PARAM_MULTIPLIER, multiplier.ToString(), moduleName, EVENT_POWERUP, powerupsUsed.ToString());
            SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_MODULEEND, (float)helmetsUsed, EVENT_PARAM_MULTIPLIER, multiplier.ToString(), moduleName, EVENT_PARAM_HELMETS);
        }

        public void TrackHelmetSelected(string helmetName)
        {
            int multiplier = PlayerSaveGame.GetInstance().GetMultiplier();

            SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_HELMETSELECTED, null, helmetName, EVENT_PARAM_MULTIPLIER, multiplier.ToString());
        }

        #region Facebook
        /// <summary>
        /// Social events have no value and follow "Social:&lt;service&gt;:&lt;action&gt;", e.g.
        /// "Social:Google Games:Sign In".
        /// </summary>
        public void TrackGoogleGamesSignIn()
        {
			SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_SOCIAL, null, EVENT_CATEGORY_SOCIAL_GOOGLEGAMES, EVENT_PARAM_SIGN_IN);
        }

        public void TrackGoogleGamesSignOut()
        {
			SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_SOCIAL, null, EVENT_CATEGORY_SOCIAL_GOOGLEGAMES, EVENT_PARAM_SIGN_OUT);
        }

        public void TrackFacebookSignIn()
        {
			SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_SOCIAL, null, EVENT_CATEGORY_SOCIAL_FACEBOOK, EVENT_PARAM_SIGN_IN);
        }

        public void TrackFacebookSignOut()
        {
			SFGameAnalyticsManager.Instance.TrackDesignEvent(EVENT_SOCIAL, null, EVENT_CATEGORY_SOCIAL_FACEBOOK, EVENT_PARAM_SIGN_OUT);
        }
        #endregion

		#region Pedestal
		public void TrackPedestalUnlocked(PedestalBridge pedestal)
		{
		}
		
		public void TrackPedestalStart(PedestalBridge pedestal, IPurchasable recommendedPurchasable, int timesPurchased)
		{
		}
		
		public void TrackPedestaEnd(PedestalBridge pedestal)
		{
        }

        public void TrackPedestalSkip(PedestalBridge pedestal)
        {
		}
		#endregion
		#region Show Offer
		
		public void TrackShowOfferBuy(IPurchasable purchasable, string guiName, PedestalBridge pedestal, bool bought)
		{
			TrackShowOffer (purchasable, guiName, pedestal, true, bought, false);
		}
		
		public void TrackShowOfferEquip(IPurchasable purchasable, string guiName, PedestalBridge pedestal, bool equipped)
		{
			TrackShowOffer (purchasable, guiName, pedestal, false, false, equipped);
		}
		
		public void TrackShowOffer(IPurchasable purchasable, string guiName, PedestalBridge pedestal, bool isBuy, bool bought, bool equipped)
		{
		}
		
		private string GetPedestalName(PedestalBridge pedestal)
		{
			string pedestalName = "Unknown Pedestal";
			
			if (pedestal != null) 
			{
				pedestalName = string.Format (EVENT_PEDESTAL, pedestal.pedestalId);
			}
			
			return pedestalName;
		}

		private string GetWhatNameCategory (CoinTransaction transactionType, string whatName)
		{
			string whatNameCategory = "" + transactionType;
			
			if (whatName != null) 
			{
				whatNameCategory += " " + whatName;
			}
			
			return whatNameCategory;
		}

		public static bool CanBeEquipped(IPurchasable purchasable)
		{
			bool canEquip = false;
			if (purchasable != null)
			{
			}
			return canEquip;
		}
		
		#endregion
	
	}

	/// <summary>
	/// Source or reason of a currency change; its member name, via ToString, is passed as a
	/// subcategory in monetization events.
	/// </summary>
	public enum CoinTransaction
	{
		Character,
		Upgrade,
		Consumable,
		Helmet,
		Continue,
		Skip,
		Achievement,
		DailyReward,
		FacebookLogin,
		GoogleGamesLogin,
		InGame,
		FacebookChallenge,
		DailyChallenge,
		MysteryBox,
		Reward,
		InApp
	}
}
