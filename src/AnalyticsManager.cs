/*
 * Keeps analytics state for the current run in one shared object and turns that state into string
 * dictionaries that are attached to named events. GetInstance creates the object on first use. Its
 * fields hold per-run counters, the scenery ids, the start time, and the last road and collision
 * objects with their cached names and positions; its properties read everything else from game
 * managers and PlayerPrefs at the moment they are asked. Event methods such as StartRun and
 * TrackEventInAppPurchase pass an event name and a dictionary to TrackEvent; the dictionaries come
 * from the nested AnalyticsParamsFactory, which usually appends a Fingerprint joining the event
 * name with the other values in the fixed order of its PARAMS array. Reset clears the per-run
 * values, and StartRun must run before any builder that measures time from GameStartTime.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Obtained only through GetInstance, because the constructor is private. Callers that mix a held
/// reference with GetInstance() still reach the same object.
/// </summary>
public class AnalyticsManager
{
    #region Constants
    #region Flurry_API_KEY
        private const string FLURRY_IOS_API_KEY_TEST = "YOUR_FLURRY_IOS_API_KEY_TEST";
        private const string FLURRY_ANDROID_API_KEY_TEST = "YOUR_FLURRY_ANDROID_API_KEY_TEST";
        private const string FLURRY_AMAZON_API_KEY_TEST = "YOUR_FLURRY_ANDROID_API_KEY_TEST";


        private const string FLURRY_IOS_API_KEY = "YOUR_FLURRY_IOS_API_KEY";
        private const string FLURRY_ANDROID_API_KEY = "YOUR_FLURRY_ANDROID_API_KEY";
        private const string FLURRY_AMAZON_API_KEY = "YOUR_FLURRY_AMAZON_API_KEY";

        private const string FLURRY_IOS_ALT_API_KEY = "YOUR_FLURRY_IOS_ALT_API_KEY";
        private const string FLURRY_ANDROID_ALT_API_KEY = "YOUR_FLURRY_ANDROID_ALT_API_KEY";
        private const string FLURRY_AMAZON_ALT_API_KEY = "YOUR_FLURRY_AMAZON_ALT_API_KEY";
    #endregion
    #region Flurry_Events
        /// <summary>
        /// Event names passed to TrackEvent. The factory builders also pass them to
        /// CreateFingerprint, so each one becomes the first element of its event's fingerprint.
        /// </summary>
        public const string EVENT_ACHIEVEMENT = "fb_mobile_achievement_unlocked";
        public const string EVENT_BUY = "Buy";
        public const string EVENT_DAILYCHALLENGE = "DailyChallenge";
        public const string EVENT_DAILYREWARD = "DailyReward";
        public const string EVENT_EXITGUI = "ExitGui";
        public const string EVENT_PAUSEGUI = "PauseGui";
        public const string EVENT_FBCHALLENGEFINISH = "FbChallengeFinish";
        public const string EVENT_FBCHALLENGESTART = "FbChallengeStart";
        public const string EVENT_FBCONNECT = "FbConnect";
        public const string EVENT_FBINVITE = "FbInvite";
        public const string EVENT_GAMECONTINUE = "ModuleContinue";
        public const string EVENT_GAMECONTINUE_VIDEO = "ModuleContinue_video";
        public const string EVENT_GAMEDURATION = "GameDuration";
        public const string EVENT_GAMERUN = "GameRun";
        public const string EVENT_GAMERUN_IMPROVEMENT = "GameRunImprovement";
        public const string EVENT_GUIBUTTON = "GuiButton";
        public const string EVENT_HELMET = "Helmet";
        public const string EVENT_MODULELOOSE = "ModuleLoose";
        public const string EVENT_MYSTERYBOX = "MysteryBox";
        public const string EVENT_POWERUP = "PowerUp";
        public const string EVENT_REWARD = "Reward";
        public const string EVENT_TUTORIALCOMPLETED = "TutorialCompleted";
        public const string EVENT_ZONE = "Zone";
        public const string EVENT_ACHIEVED_LEVEL = "fb_mobile_level_achieved";
        public const string EVENT_ACTIVATED_APP = "fb_mobile_activate_app";
        public const string EVENT_INITIATED_CHECKOUT = "fb_mobile_initiated_checkout";
        public const string EVENT_PURCHASED = "fb_mobile_purchase";
        public const string EVENT_SPEND_CREDITS = "fb_mobile_spent_credits";
        public const string EVENT_VIEWED_CONTENT = "fb_mobile_content_view";

        /// <summary>
        /// Event names containing spaces. In this class only EVENT_M_PURCHASEINAPP is sent
        /// directly, by TrackEventInAppPurchase with the PurchaseInApp parameters built with the
        /// name flag set.
        /// </summary>
        public const string EVENT_M_CONTINUEGAME = "Continue Game";
        public const string EVENT_M_DAILYCHALLENGE = "Daily Challenge";
        public const string EVENT_M_PURCHASEINAPP = "Purchase In App";
        public const string EVENT_M_PURCHASEPOWERUP = "Purchase Power Up";
        public const string EVENT_M_IMPROVEPOWERUP = "Improve Power Up";
        public const string EVENT_M_PURCHASEHELMETMODEL = "Purchase Helmet Model";
        public const string EVENT_M_PURCHASECHARACTER = "Purchase Character";

        public const string EVENT_M_PURCHASEHELMET = "Purchase Helmet";
        public const string EVENT_M_PURCHASEPLUS4 = "Purchase +4";
        public const string EVENT_M_PURCHASECANON = "Purchase Canon";

        public const string EVENT_M_LEVELCOMPLETED = "Level Completed";
        public const string EVENT_M_MISSIONCOMPLETED = "Mission Completed";   
        public const string EVENT_M_MISSIONSKIPPED = "Mission Skipped"; 

        public const string EVENT_PLAYGAMES_LOGIN = "Google Play Games Login"; 
        public const string EVENT_PLAYGAMES_LOGOUT = "Google Play Games Logout"; 
    #endregion
        // Map
        // PEDESTALS
        public const string EVENT_MAP_PEDESTALUNLOCKED = "MAP_Pedestal_Unlocked"; 

        public const string EVENT_MAP_PEDESTALSTART = "MAP_Pedestal_Start"; 

        public const string EVENT_MAP_PEDESTALEND = "MAP_Pedestal_End";

        public const string EVENT_MAP_PEDESTALSKIP = "MAP_Skip_Pedestal";
        /// <summary>
        /// Event name whose parameters come from the factory's GameType builder, which reports map
        /// mode rather than the GameType enum.
        /// </summary>
        public const string EVENT_GAME_TYPE = "Game Type";

        // Nuevos nombres para las acciones en los pedestales y en las misiones
        public const string NAME_MISSION = "mission"; 
        public const string NAME_CONTINUE = "continue"; 
        public const string NAME_SKIPLEVEL = "skip level";
    #region Adjust
        public const string ADJUST_PURCHASE_INAPP = "ADJUST_TOKEN_PURCHASE_INAPP";
        public const string ADJUST_PURCHASE_ASSORTMENTOFCHOCOLATES = "ADJUST_TOKEN_PURCHASE_ASSORTMENTOFCHOCOLATES";
        public const string ADJUST_PURCHASE_BAGOFCOINS = "ADJUST_TOKEN_PURCHASE_BAGOFCOINS";
        public const string ADJUST_PURCHASE_BOXOFCHOCOLATES = "ADJUST_TOKEN_PURCHASE_BOXOFCHOCOLATES";
        public const string ADJUST_PURCHASE_BUBBACAP = "ADJUST_TOKEN_PURCHASE_BUBBACAP";
        public const string ADJUST_PURCHASE_CHESTOFCOINS = "ADJUST_TOKEN_PURCHASE_CHESTOFCOINS";
        public const string ADJUST_PURCHASE_CRATEOFCHOCOLATES = "ADJUST_TOKEN_PURCHASE_CRATEOFCHOCOLATES";
        public const string ADJUST_PURCHASE_HANDFULOFCHOCOLATES = "ADJUST_TOKEN_PURCHASE_HANDFULOFCHOCOLATES";
        public const string ADJUST_PURCHASE_PAIROFSHOES = "ADJUST_TOKEN_PURCHASE_PAIROFSHOES";
        public const string ADJUST_PURCHASE_STACKOFCOINS = "ADJUST_TOKEN_PURCHASE_STACKOFCOINS";
        public const string ADJUST_SESSION_LENGTH= "ADJUST_TOKEN_SESSION_LENGTH";
        public const string ADJUST_START_GAME = "ADJUST_TOKEN_START_GAME";
        public const string ADJUST_FIRST_INTERSITIAL = "ADJUST_TOKEN_FIRST_INTERSITIAL";
    #endregion
    #endregion
    #region Declarations
        /// <summary>
        /// The one shared object. It is null until the first GetInstance call, and is then reused
        /// for every later call.
        /// </summary>
        private static AnalyticsManager Instance = null;
        /// <summary>
        /// Created lazily by the ParamsFactory property and kept, so every builder reads this same
        /// manager through its back-reference.
        /// </summary>
        private AnalyticsParamsFactory paramsFactory = null;

        /// <summary>
        /// Cleared by the constructor and otherwise changed only through the public IsInitialized
        /// setter; nothing in this class sets it to true.
        /// </summary>
        private bool initialized = false;
        
        private string flurryApiKey;
        /// <summary>
        /// Per-run counters that callers set through the matching properties; Reset sets them all
        /// back to zero. The builders read Helmets, Continues, Powerups and Speed when they report
        /// runs, challenges, helmets and power-ups.
        /// </summary>
        private int helmets;
        private int continues;
        private int powerups;
        private float speed;
        private int modulesFinished;
        private float runDuration;
        
        // Path/File using this module.
        private string moduleName = "Unknown";
        
        // Ultimos trizos de codigo que han colisado
        private bool lastRoadTouchedHasChanged = false; // Me aseguro de que no actualizo muchas veces el lastRoadTouchedGameObject
        /// <summary>
        /// Paired with lastRoadTouchedHasChanged: the LastRoadTouchedGameObject setter raises the
        /// flag only when a different object arrives, so GetModuleName looks the module up again
        /// only after a change.
        /// </summary>
        private GameObject lastRoadTouchedGameObject  = null;
        
        /// <summary>
        /// The object hit in a collision, possibly replaced by its enclosing ForrestSetFilter
        /// object. Its name (without "(Clone)") and local position are cached when it changes, and
        /// the builders read those cached copies.
        /// </summary>
        private GameObject collisionSet = null;
        private string collisionSetName;
        private Vector3 collisionSetLocalPosition = Vector3.zero;

        /// <summary>
        /// Set only through the CollisionSetParentFilter property, whose setter caches the name and
        /// local position that GameRunImprovement and EndPedestal report.
        /// </summary>
        private GameObject collisionSetParentFilter = null;
        private string collisionSetParentFilterName;
        private Vector3 collisionSetParentFilterLocalPosition = Vector3.zero;
    
        /// <summary>
        /// Scenery ids that ConvertSceneryToString turns into names. StartRun sets both to the same
        /// value; after that only callers change Scenery, so GameRunImprovement can report the
        /// start and the loss scenery separately.
        /// </summary>
        private int sceneryStart;
        private int scenery;
        
        /// <summary>
        /// Set to DateTime.Now by StartRun and to DateTime.MinValue by Reset. GameContinue,
        /// GameDuration and ContinueGame subtract it from the current time, so they expect StartRun
        /// to have run first.
        /// </summary>
        private DateTime gameStartTime;
        private GameType gameType;
        /// <summary>
        /// Flags reported by the MysteryBox builder; callers set them during a run, and Reset
        /// clears them.
        /// </summary>
        private bool opened = false;
        private bool purchased = false;
    #endregion

    /// <summary>
    /// Private, so GetInstance is the only way to get an instance.
    /// </summary>
    private AnalyticsManager()
    {
        initialized = false;
    }

    /// <summary>
    /// Lazy creation: the first call builds the object, and every later call returns that same
    /// object.
    /// </summary>
    public static AnalyticsManager GetInstance()
    {
        if(Instance == null)
        {
            Instance = new AnalyticsManager();
        }
        
        return Instance;
    }

    #region Init
        public void Init() {
        }

        private string GetProductionFlurryKey()
        {
            return string.Empty;
        }

        public void SetFlurryApiKey()
        {
        }
    #endregion
    
    #region Control session
    public void StartSession()
    {
    }
        
    public void StartSession(string _apiKey)
    {
    }
        
    public void PauseSession(bool paused)
    {
    }
    
    public void EndSession()
    {
    }
    #endregion

    #region Log events
        public void TrackEvent(string _eventName)
        {
        }
        
        public void TrackEvent(string _eventName, Dictionary<string,string> _params, bool isTimed)
        {
        }

        public void TrackEventEnd(string _eventName, Dictionary<string,string> _params, bool isTimedNoFacebook, bool ended)
        {
        }
      

        /// <summary>
        /// Copies every string value into a dictionary typed string-to-object. The source keys are
        /// already unique, so Add cannot hit a duplicate. An empty input gives an empty result, and
        /// a null input fails at paramsString.Keys.
        /// </summary>
        public Dictionary<string, object> ConvertParamsToStringObjectDictionary(Dictionary<string, string> paramsString)
        {
            Dictionary<string, object> paramsObject = new Dictionary<string, object>();
            
            Dictionary<string, string>.KeyCollection keys = paramsString.Keys;
            // Reads each value by key inside the loop. Only lookups happen, so the source
            // dictionary is not modified while its key collection is being enumerated.
            foreach(string key in keys) {
                paramsObject.Add(key, paramsString[key]);
            }

            return paramsObject;
        }
        #endregion

        /// <summary>
        /// Marks the start of a run: it records the scenery, sets the start time and opens three
        /// timed events with no parameters.
        /// </summary>
        public void StartRun()
        {
            // Scenery is seeded from SceneryStart, so both hold the same id until callers move
            // Scenery during the run.
            GetInstance().SceneryStart = ForrestSceneryManager.GetInstance().GetActualScenery(false);
            GetInstance().Scenery = GetInstance().SceneryStart;

            // Must be set before the timed events below, because the duration builders measure
            // from GameStartTime.
            GetInstance().GameStartTime = DateTime.Now;

            // The isTimed flag of true opens each event as a timed one; their parameters are
            // passed as null here.
            GetInstance().TrackEvent(EVENT_GAMEDURATION, null, true);
            GetInstance().TrackEvent(EVENT_GAMERUN, null, true);
            GetInstance().TrackEvent(EVENT_GAMERUN_IMPROVEMENT, null, true);
        }

        public void TrackEventApplicationActivated()
        {
        }

        public void TrackEventInitiatedCheckout(IPurchasableSimple purchasable)
        {
        }
        
        public void TrackEventPurchased(IPurchasableSimple purchasable, bool allOK)
        {
        }

        /// <summary>
        /// Sends two events for one in-app purchase. The first uses the general purchase name and
        /// includes the store id as a name parameter. The second is named by the store id itself
        /// and carries a per-product purchase count.
        /// </summary>
        public void TrackEventInAppPurchase(IPurchasableSimple purchasable) {

            string tag = GlobalPurchaseManager.Instance.GetIDExternalStore(purchasable);
            float actualTime = Time.time;
            
            // The stored time defaults to -1, so the first purchase ever gets Time.time + 1 as its
            // duration. Time.time counts seconds from the current launch, while the PlayerPrefs
            // value persists across launches.
            float lastTime = PlayerPrefs.GetFloat("last_inapp_purchase_time_pref", -1);
            float duration = actualTime - lastTime;
            // The gap is reduced to one significant digit before it is reported; for example, 347
            // seconds becomes 300 through TruncateToInterval.
            duration = TruncateToInterval(duration);

            // The current time is stored before the events are sent, so the next purchase measures
            // its gap from this one.
            PlayerPrefs.SetFloat("last_inapp_purchase_time_pref", actualTime);

            // With the name flag true, PurchaseInApp adds the store id as "name" and does not
            // touch the per-product counter.
            TrackEvent(EVENT_M_PURCHASEINAPP, ParamsFactory.PurchaseInApp(purchasable, true, duration), false);
            
            // With the name flag false, PurchaseInApp increments and saves the PlayerPrefs counter
            // keyed by the store id. Calling it once per purchase keeps that count exact.
            TrackEvent(tag, ParamsFactory.PurchaseInApp(purchasable, false, duration), false);
        }
        
        public void TrackEventBuyPurchasable(IPurchasable purchasableItem)
        {
        }

        public void TrackEventSpendCredits(IPurchasable purchasable)
        {
        }

        public void TrackEventSpendCredits(Vector3 coinsSpend, string trackingEvent)
        {
        }

        public void TrackEventViewedContent()
        {        
        }

        public void TrackEventOguryResquest()
        {
            // The request event has no parameters.
            TrackEvent("OguryRequest", null, false);
        }

        public void TrackEventOguryResponse(bool adFound)
        {
            // bool.ToString() produces "True" or "False" for the ad_found value.
            TrackEvent("OguryResponse", new Dictionary<string, string> { { "ad_found", adFound.ToString() } }, false);
        }
        
    #region Properties
        // Devuelve el nombre del modulo en el que estamos
        public string GetModuleName()
        {
            // The lookup runs only after LastRoadTouchedGameObject has changed. Otherwise the
            // cached moduleName is returned, which is "Unknown" after Reset until a lookup
            // succeeds.
            if(lastRoadTouchedHasChanged)
            {
                if(lastRoadTouchedGameObject != null)
                {
                    ForrestSetFilter setFilter = lastRoadTouchedGameObject.GetComponent<ForrestSetFilter>();
                
                    if(setFilter != null)
                    {
                        if(setFilter.forrestSetFilterParent != null)
                        {
                            // Starts the search at the filter's parent and moves up the hierarchy
                            // to find the generated module. If any step finds nothing, moduleName
                            // keeps its previous value.
                            ForrestGeneratedModule module = NGUITools.FindInParents<ForrestGeneratedModule>(setFilter.forrestSetFilterParent.transform);
                            
                            if(module != null)
                            {
                                // Devuelvo el nombre del modulo en el que estamos
                                moduleName = module.name.Replace("(Clone)", string.Empty);
                            }
                        }
                        // Si no, usamos el del anterior
                    }
                }
                
                // The flag is cleared even when the lookup failed, so the same object is not
                // searched again on later calls.
                lastRoadTouchedHasChanged =  false;
            }
            
            return moduleName;
        }

        /// <summary>
        /// Clears the per-run state for a new run. It also empties actualModule on the level
        /// manager, but only when SceneAssembler returns one.
        /// </summary>
        public void Reset()
        {
            helmets = 0;
            continues = 0;
            powerups = 0;
            speed = 0;
            modulesFinished = 0;
            runDuration = 0;
            
            // The level manager may be null, which is why the assignment below is guarded.
            LevelManager levelManager = SceneAssembler.GetInstance().GetLevelManagerScript();
            
            if(levelManager != null)
                levelManager.actualModule = string.Empty;
            
            // DateTime.MinValue marks that no run has started. StartRun replaces it before the
            // duration builders are meant to run.
            gameStartTime = DateTime.MinValue;
            
            moduleName = "Unknown";
            lastRoadTouchedHasChanged = false;
            lastRoadTouchedGameObject = null;
        
            // Only the cached names and positions are cleared here; the collisionSet and
            // collisionSetParentFilter references keep their objects.
            collisionSetName = string.Empty;     
            collisionSetLocalPosition = Vector3.zero;
        
            collisionSetParentFilterName = string.Empty;        
            collisionSetParentFilterLocalPosition = Vector3.zero;
            
            scenery = 0;
            sceneryStart = 0;
            
            gameType = GameType.GAMETYPE_DEFAULT;
            opened = false;
            purchased = false;
        }

        /// <summary>
        /// Plain flag exposed with a public setter; nothing in this class sets it to true.
        /// </summary>
        public bool IsInitialized 
        { 
            get { return initialized; }            
            set { initialized = value; }
        }
            
        /// <summary>
        /// Read at the moment each builder is called, so every parameter reports the value of
        /// GetMultiplierValue(true) at that time.
        /// </summary>
        public int UserLevel 
        { 
            get { return SceneAssembler.GetInstance().GetMultiplierValue(true); }
        }
        
        /// <summary>
        /// Score, Coins and Bonbons come from the current run's score script. TotalCoins and
        /// TotalBonbons come from the saved game.
        /// </summary>
        public int Score 
        {
            get { return SceneAssembler.GetInstance().GetScoreScript().ScoreValue;}
        }
                      
        public bool IsLoggedOnFB 
        {
            get { return FacebookIntegrationManager.Instance.IsLogged(); }
        }
        
        public int Coins 
        { 
            get { return SceneAssembler.GetInstance().GetScoreScript().Coins; }
        }
        
        // Total money
        public int TotalCoins 
        { 
            // The saved coins vector keeps coins in x and bonbons in y; both are cast to int,
            // which drops any fraction.
            get { return (int)(PlayerSaveGame.GetInstance().GetCoins().x); } 
        }

        public int Bonbons
        {
            get { return SceneAssembler.GetInstance().GetScoreScript().Bonbons; }
        }
        
        public int TotalBonbons 
        { 
            get { return (int)(PlayerSaveGame.GetInstance().GetCoins().y); } 
        }


        /// <summary>
        /// Persisted in PlayerPrefs under "number_of_inapps" with a default of 0.
        /// AddInappsPurchasedTimesParameter reports this value, so it outlives the run and the
        /// launch.
        /// </summary>
        public int NumberOfInapps
        {
            get{return PlayerPrefs.GetInt("number_of_inapps", 0);}
            set{PlayerPrefs.SetInt("number_of_inapps", value);}
        }
        
        /// <summary>
        /// Plain per-run values; Reset zeroes them, and callers set them during the run.
        /// </summary>
        public int Helmets 
        { 
            get { return helmets; }
            set { helmets = value;}
        }
        
        public int Continues 
        { 
            get { return continues; }
            set { continues = value;}
        }
        
        public int Powerups 
        {
            get { return powerups; }
            set { powerups = value; }
        }
        
        public float Speed 
        { 
            get { return speed; }
            set { speed = value; }
        }
        
        public int ModulesFinished 
        { 
            get { return modulesFinished; }
            set { modulesFinished = value; }
        }
        
        public float RunDuration 
        { 
            get { return runDuration; }
            set { runDuration = value; }
        }


        /// <summary>
        /// Setting this property also caches the object's name without "(Clone)" and its local
        /// position. The getter returns the object, and the cached copies have their own accessors.
        /// </summary>
        public GameObject CollisionSetParentFilter
        {
            get
            {
                return collisionSetParentFilter;
            }
            set
            {
                collisionSetParentFilter = value;
                // The value must be non-null, because its name and transform are read right away.
                // Unity appends "(Clone)" to instantiated objects, so stripping it makes clones
                // and their prefab report the same name.
                collisionSetParentFilterName = collisionSetParentFilter.name.Replace("(Clone)", string.Empty);
                collisionSetParentFilterLocalPosition = collisionSetParentFilter.transform.localPosition;
            }
        }
        
        public string GetCollisionSetParentFilterName()
        {
            return collisionSetParentFilterName;
        }   

        public Vector3 GetCollisionSetParentFilterLocalPosition()
        {
            return collisionSetParentFilterLocalPosition;
        }  

        /// <summary>
        /// Accepts the object hit in a collision. When it differs from the stored one, the setter
        /// climbs to the enclosing ForrestSetFilter if there is one, stores that object instead,
        /// and refreshes the parent filter and the cached name and position. The value must be
        /// non-null, because its transform or instance id is read in either branch.
        /// </summary>
        public GameObject CollisionSet
        {
            get
            {
                return collisionSet;
            }
            set
            {
                bool selectionIsDifferent = false;
                
                // The first assignment always counts as a change.
                if(collisionSet == null)
                {
                    collisionSet = (GameObject)value;
                    selectionIsDifferent = true;
                }
                else
                {
                    // Identity is compared by instance id. The stored object may have been
                    // replaced by its set filter, so assigning the same child again can still
                    // compare as different and repeat the lookup below, with the same result.
                    if(value.GetInstanceID() != collisionSet.GetInstanceID())
                    {
                        collisionSet = value;
                        selectionIsDifferent = true;
                    }
                }
                
                // Si cambia el game object recojo los valores guay y lo que es igual no lo machaco
                if(selectionIsDifferent)
                {
                    // Si algo machaca el padre me interesa saber
                    ForrestSetFilter setFilter = NGUITools.FindInParents<ForrestSetFilter>(collisionSet.transform);
        
                    // When no ForrestSetFilter is found, the hit object itself is kept and the
                    // parent filter is left unchanged.
                    if(setFilter != null)
                    {
                        // The filter's object replaces the hit object, so the reported name and
                        // position are those of the filter object, not the exact child that was
                        // hit.
                        collisionSet = setFilter.gameObject;
                        
                        if(setFilter.forrestSetFilterParent != null)
                        {
                            // Goes through the property setter so that the parent filter's name
                            // and position are cached as well.
                            CollisionSetParentFilter = setFilter.forrestSetFilterParent.gameObject;
                        }
                    }
                    
                    // Set
                    collisionSetName = collisionSet.name.Replace("(Clone)", string.Empty);
                
                    collisionSetLocalPosition = collisionSet.transform.localPosition;
                }
            }
        }
        
        public string GetCollisionSetName()
        {
            return collisionSetName;
        }

        public Vector3 GetCollisionSetLocalPosition()
        {
            return collisionSetLocalPosition;
        }

        /// <summary>
        /// Setting this to a different object raises the flag that makes GetModuleName look the
        /// module up again; setting the same object does nothing. The value must be non-null once
        /// an object is stored, because its instance id is read.
        /// </summary>
        public GameObject LastRoadTouchedGameObject
        {
            get
            {
                return lastRoadTouchedGameObject;
            }
            
            set
            {
                // The first assignment always counts as a change.
                if(lastRoadTouchedGameObject == null)
                {
                    lastRoadTouchedGameObject = (GameObject)value;
                    lastRoadTouchedHasChanged = true;
                }
                else
                {
                    // Compared by instance id, so a different object carrying the same name still
                    // counts as a change.
                    if(value.GetInstanceID() != lastRoadTouchedGameObject.GetInstanceID())
                    {
                        lastRoadTouchedGameObject = value;
                        lastRoadTouchedHasChanged = true;
                    }
                }
            }
        }
        
        public int SceneryStart 
        { 
            get { return sceneryStart; }
            set { sceneryStart = value; }
        }

        public int Scenery 
        { 
            get { return scenery; }
            set { scenery = value; }
        }

        /// <summary>
        /// Public setter; StartRun normally sets it. The builders subtract it from DateTime.Now to
        /// get the elapsed time.
        /// </summary>
        public DateTime GameStartTime
        {
            get{return gameStartTime;}
            set{gameStartTime = value;}
        }

        /// <summary>
        /// Its ToString() gives the enum member name, for example "GAMETYPE_DEFAULT", which
        /// GameRun, Helmet and Powerup report as game_type.
        /// </summary>
        public GameType CurrentGameType
        { 
            get 
            {
                return gameType;
            }

            set
            { 
                gameType = value;
            }
        }

        public bool IsTutorialCompleted
        {
            get {
                return PlayerSaveGame.GetInstance().IsTutorialComplete();
            }
        }

        public bool Opened
        {
            get{return opened;}
            set{opened = value;}
        }

        public bool Purchased
        {
            get{return purchased;}
            set{purchased = value;}
        }

        /// <summary>
        /// The factory is built on first access with a reference back to this manager and then
        /// reused.
        /// </summary>
        public AnalyticsParamsFactory ParamsFactory 
        {
            get
            {
                if(paramsFactory == null)
                {
                    paramsFactory = new AnalyticsParamsFactory(this);
                }
                return paramsFactory;
            }
        }
        
        /// <summary>
        /// Read live from SceneAssembler at each call.
        /// </summary>
        public string CharacterInUse
        {
            get { return SceneAssembler.GetInstance().GetActualCharacter(); }
        }
        #endregion

        #region Factory
        /// <summary>
        /// Builds a string dictionary of parameters for each kind of event. Each builder reads the
        /// manager's properties at call time, and most finish by adding a Fingerprint from
        /// CreateFingerprint. Some builders also read or write PlayerPrefs, so calling them has
        /// side effects.
        /// </summary>
        public class AnalyticsParamsFactory
        {
            /// <summary>
            /// The order of this array sets the order of values in every fingerprint. Keys that are
            /// not listed here, such as Fingerprint, ID_FK, the collision keys, Mission, Pedestal
            /// and Result, never appear in a fingerprint.
            /// </summary>
            public string[] PARAMS = { "name", "text", "module", "time", "user_level", "speed", "score", "coins", "bonbons", "continues", "powerups_used", "helmets", "opened", "ingame", "price", "prize", "purchased", "challenge_won", "fb", "scenery", "start_scenery", "loose_scenery", "start_module", "loose_module", "game_type", "tutorial_completed", "user_actual_money", "external_store_id", "gui_name", "item_level", "Hour Day", "Level", "Scenery started", "Scenery continued", "Character", "Duration", "Day", "Screen", "Power Up", "Helmet", "Times", "InApps Purchased Times", "PedestalID", "Facebook", "Stars", "Money", "Times_Played", "Recommended", "M_Die", "M_Die_Distance", "Stars_Actual", "EarnedCoins" };
            
            public const string PARAM_CHALLENGE_WON = "challenge_won";
            public const string PARAM_COINS = "coins";
            public const string PARAM_BONBONS = "bonbons";
            public const string PARAM_CONTINUES = "continues";
            public const string PARAM_FB = "fb";
            /// <summary>
            /// Not listed in PARAMS, so one fingerprint never contains another. Each builder adds
            /// it last or near the end, after the values it summarises.
            /// </summary>
            public const string PARAM_FINGERPRINT = "Fingerprint";
            public const string PARAM_GAME_TYPE = "game_type";
            public const string PARAM_HELMETS = "helmets";
            public const string PARAM_INGAME = "ingame";
            public const string PARAM_LEVEL = "user_level";
            public const string PARAM_MODULE = "module";
            public const string PARAM_MODULE_LOOSE = "loose_module";
            public const string PARAM_MODULE_START = "start_module";
            public const string PARAM_NAME = "name";
            public const string PARAM_OPENED = "opened";
            public const string PARAM_POWERUPS_USED = "powerups_used";
            public const string PARAM_PRICE = "price";
            public const string PARAM_PRIZE = "prize";
            public const string PARAM_PURCHASED = "purchased";
            public const string PARAM_SCENERY = "scenery";
            public const string PARAM_SCENERY_START = "start_scenery";
            public const string PARAM_SCENERY_LOOSE = "loose_scenery";
            public const string PARAM_SCORE = "score";
            public const string PARAM_SPEED = "speed";
            public const string PARAM_TEXT = "text";
            public const string PARAM_TIME = "time";
            public const string PARAM_TUTORIAL_COMPLETED = "tutorial_completed";
            public const string PARAM_USER_ACTUAL_MONEY = "user_actual_money";
            public const string PARAM_EXTERNAL_STORE = "external_store_id";
            public const string PARAM_GUI_NAME = "gui_name";
            public const string PARAM_ITEM_LEVEL = "item_level";
            /// <summary>
            /// These keys and the collision keys below are not listed in PARAMS, so their values
            /// are reported but left out of fingerprints.
            /// </summary>
            public const string PARAM_FK = "Purchasable FK";
            public const string PARAM_ID_FK = "ID_FK";
            public const string PARAM_COLLISION_SET = "Collision set";
            public const string PARAM_COLLISION_SET_POSITION = "Collision set position";
            public const string PARAM_COLLISION_FILTER = "Collision filter";
            public const string PARAM_COLLISION_FILTER_POSITION = "Collision filter position";
            public const string PARAM_HOUR_DAY = "Hour Day";

            public const string PARAM_M_LEVEL = "Level";
            public const string PARAM_M_SCENERY_STARTED = "Scenery started";
            public const string PARAM_M_SCENERY_CONTINUED = "Scenery continued";
            public const string PARAM_M_CHARACTER = "Character";
            public const string PARAM_M_DURATION = "Duration";
            public const string PARAM_M_DAY = "Day";
            public const string PARAM_M_SCREEN = "Screen";
            public const string PARAM_M_POWERUP = "Power Up";
            public const string PARAM_M_HELMET = "Helmet";
            public const string PARAM_M_TIMES = "Times";
            public const string PARAM_M_INAPPSPURCHASEDTIMES = "InApps Purchased Times";
            public const string PARAM_M_MISSION = "Mission";
            public const string PARAM_M_PEDESTAL = "Pedestal";
            public const string PARAM_M_RESULT = "Result";



            public const string PARAM_MAP_PEDESTALID = "PedestalID";
            public const string PARAM_MAP_FACEBOOK = "Facebook";
            public const string PARAM_MAP_STARS = "Stars";
            public const string PARAM_MAP_MONEY = "Money";
            public const string PARAM_MAP_TIMESPLAYED = "Times_Played";
            public const string PARAM_MAP_RECOMMENDED = "Recommended";
            public const string PARAM_MAP_DIE = "M_Die";
            public const string PARAM_MAP_DIEDISTANCE = "M_Die_Distance";
            public const string PARAM_MAP_STARSACTUAL = "Stars_Actual";
            public const string PARAM_MAP_EARNEDCOINS = "EarnedCoins";

            public const string PARAM_MAP_MODEMAP = "ModeMap";
            /// <summary>
            /// Used only by the GameType builder, which adds it outside map mode.
            /// </summary>
            public const string PARAM_MAP_MODEINFINITEPEDESTAL = "ModeInfinitePedestal";

            /// <summary>
            /// Back-reference set once by the constructor; every builder reads live values through
            /// it.
            /// </summary>
            private AnalyticsManager manager;

            public AnalyticsParamsFactory(AnalyticsManager manager)
            {
                this.manager = manager;
            }

            /// <summary>
            /// Example: with name "x", level 5 and no login, the keys name, user_level and fb
            /// follow PARAMS order, so the fingerprint is
            /// "fb_mobile_achievement_unlocked,x,5,False".
            /// </summary>
            public Dictionary<string, string> Achievement(string name)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(PARAM_NAME, name);
                param.Add(PARAM_LEVEL, manager.UserLevel.ToString());
                param.Add(PARAM_FB, manager.IsLoggedOnFB.ToString());
                param.Add(PARAM_FINGERPRINT, CreateFingerprint(AnalyticsManager.EVENT_ACHIEVEMENT, param));

                return param;
            }

            /// <summary>
            /// The fingerprint follows PARAMS order, not insertion order: name, user_level, price,
            /// fb, then Screen. Price is the Vector3's own string form, which is parenthesised.
            /// </summary>
            public Dictionary<string, string> Buy(string name, Vector3 price)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(PARAM_NAME, name);
                param.Add(PARAM_PRICE, price.ToString());
                param.Add(PARAM_LEVEL, manager.UserLevel.ToString());
                param.Add(PARAM_FB, manager.IsLoggedOnFB.ToString());
                // The Screen value repeats the purchasable name next to the current menu, and it
                // is included in the fingerprint.
                param.Add(PARAM_M_SCREEN, "Screen: " + GUIManager.GetInstance().GetActualMenuName() + "  Purchasable name:" + name);
                param.Add(PARAM_FINGERPRINT, CreateFingerprint(AnalyticsManager.EVENT_BUY, param));

                return param;
            }

            public Dictionary<string, string> DailyChallenge(string challengeText)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(PARAM_TEXT, challengeText);
                param.Add(PARAM_LEVEL, manager.UserLevel.ToString());
                param.Add(PARAM_FB, manager.IsLoggedOnFB.ToString());
                param.Add(PARAM_FINGERPRINT, CreateFingerprint(AnalyticsManager.EVENT_DAILYCHALLENGE, param));

                return param;
            }

            public Dictionary<string, string> DailyReward(string name)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(PARAM_NAME, name);
                param.Add(PARAM_LEVEL, manager.UserLevel.ToString());
                param.Add(PARAM_FB, manager.IsLoggedOnFB.ToString());
                DateTime UTCDateTime = DateTime.UtcNow;
                DateTime localDateTime = DateTime.Now;
                // The UTC time minus the local time, in whole hours. For a device at UTC+2 this
                // gives -2. Both times are read one after the other, so rounding hides the small
                // gap between the two reads.
                int diference = (int)Math.Round((UTCDateTime - localDateTime).TotalHours);
                // The "HH:mm" format is 24-hour, so 9:05 pm becomes "21:05". The same string goes
                // into both the time text and Hour Day, and both appear in the fingerprint.
                string localHour = localDateTime.ToString("HH:mm");
                param.Add(PARAM_TIME, "UTC Diference " + diference + " Local Hour: " + localHour);
                param.Add(PARAM_HOUR_DAY, localHour);
                param.Add(PARAM_FINGERPRINT, CreateFingerprint(AnalyticsManager.EVENT_DAILYREWARD, param));

                return param;
            }

            /// <summary>
            /// The caller picks the event name used as the fingerprint prefix, so one builder can
            /// serve several GUI events. The String.Format call produces the same text as ToString.
            /// </summary>
            public Dictionary<string, string> WhichGui(string guiPrefabName, string eventFingerPrint)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(PARAM_NAME, guiPrefabName);
                param.Add(PARAM_LEVEL, String.Format("{0}", manager.UserLevel));
                param.Add(PARAM_FINGERPRINT, CreateFingerprint(eventFingerPrint, param));

                return param;
            }


            /// <summary>
            /// Reports a coarsened score. Scores of 1000 or more are cut to whole thousands, and
            /// lower scores to whole hundreds.
            /// </summary>
            public Dictionary<string, string> FbChallengeFinish(bool challengeWon)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                int score;
                // Example: 12345 becomes 12000 and 987 becomes 900. The same rule is repeated in
                // FbChallengeStart, GameContinue and GameRun.
                if (manager.Score >= 1000) {
                    score = Convert.ToInt32(Math.Truncate(manager.Score / 1000f) * 1000);
                } else {
                    score = Convert.ToInt32(Math.Truncate(manager.Score / 100f) * 100);
                }

                param.Add(PARAM_LEVEL, manager.UserLevel.ToString());
                param.Add(PARAM_SCORE, score.ToString());
                param.Add(PARAM_POWERUPS_USED, manager.Powerups.ToString());
                param.Add(PARAM_HELMETS, manager.Helmets.ToString());
                param.Add(PARAM_CONTINUES, manager.Continues.ToString());
                param.Add(PARAM_CHALLENGE_WON, challengeWon.ToString());
                param.Add(PARAM_FINGERPRINT, CreateFingerprint(AnalyticsManager.EVENT_FBCHALLENGEFINISH, param));

                return param;
            }

            /// <summary>
            /// Same fields as FbChallengeFinish except challenge_won, under the start event's
            /// fingerprint prefix.
            /// </summary>
            public Dictionary<string, string> FbChallengeStart()
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                int score;
                if (manager.Score >= 1000) {
                    score = Convert.ToInt32(Math.Truncate(manager.Score / 1000f) * 1000);
                } else {
                    score = Convert.ToInt32(Math.Truncate(manager.Score / 100f) * 100);
                }

                param.Add(PARAM_LEVEL, manager.UserLevel.ToString());
                param.Add(PARAM_SCORE, score.ToString());
                param.Add(PARAM_POWERUPS_USED, manager.Powerups.ToString());
                param.Add(PARAM_HELMETS, manager.Helmets.ToString());
                param.Add(PARAM_CONTINUES, manager.Continues.ToString());
                param.Add(PARAM_FINGERPRINT, CreateFingerprint(AnalyticsManager.EVENT_FBCHALLENGESTART, param));

                return param;
            }

            public Dictionary<string, string> FbConnect()
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // Run coins are cut to whole hundreds: 256 becomes 200 and 99 becomes 0.
                int coins = Convert.ToInt32(Math.Truncate(manager.Coins / 100f) * 100);

                param.Add(PARAM_LEVEL, manager.UserLevel.ToString());
                param.Add(PARAM_COINS, coins.ToString());
                param.Add(PARAM_FINGERPRINT, CreateFingerprint(AnalyticsManager.EVENT_FBCONNECT, param));
                return param;
            }

            public Dictionary<string, string> FbInvite()
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add(PARAM_LEVEL, manager.UserLevel.ToString());
                param.Add(PARAM_FINGERPRINT, CreateFingerprint(AnalyticsManager.EVENT_FBINVITE, param));
                return param;
            }

            /// <summary>
            /// Reports where and when the player continued. Unlike GameDuration, the time here is
            /// whole seconds since GameStartTime, not rounded to tens.
            /// </summary>
            public Dictionary<string, string> GameContinue()
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                int score;
                if (manager.Score >= 1000) {
                    score = Convert.ToInt32(Math.Truncate(manager.Score / 1000f) * 1000);
                } else {
                    score = Convert.ToInt32(Math.Truncate(manager.Score / 100f) * 100);
                }

                param.Add(PARAM_MODULE, manager.GetModuleName());
                param.Add(PARAM_SPEED, manager.Speed.ToString());
                // ConvertSceneryToString returns null for unknown ids. A null value is allowed in
                // the dictionary and adds nothing to the fingerprint text.
                param.Add(PARAM_SCENERY, ConvertSceneryToString(manager.Scenery));
                param.Add(PARAM_LEVEL, manager.UserLevel.ToString());
                param.Add(PARAM_CONTINUES, manager.Continues.ToString());
                param.Add(PARAM_SCORE, score.ToString());
                // Floors the elapsed seconds, so 59.9 seconds reports 59.
                int duration = Mathf.FloorToInt((float)(DateTime.Now - manager.GameStartTime).TotalSeconds);
                param.Add(PARAM_TIME, duration.ToString());
                param.Add(PARAM_FINGERPRINT, CreateFingerprint(AnalyticsManager.EVENT_GAMECONTINUE, param));

                return param;
            }

            public Dictionary<string, string> GameDuration()
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                int duration = Mathf.FloorToInt((float)(DateTime.Now - manager.GameStartTime).TotalSeconds);

                // Integer division rounds the time down to tens: 37 becomes 30 and 9 becomes 0.
                duration = (duration / 10) * 10;

                param.Add(PARAM_TIME, duration.ToString());
                param.Add(PARAM_LEVEL, manager.UserLevel.ToString());
                param.Add(PARAM_FINGERPRINT, CreateFingerprint(AnalyticsManager.EVENT_GAMEDURATION, param));

                return param;
            }

            /// <summary>
            /// End-of-run summary with the score cut to hundreds or thousands and coins cut to
            /// hundreds. game_type reports the enum name from CurrentGameType.
            /// </summary>
            public Dictionary<string, string> GameRun()
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                int score;
                if (manager.Score >= 1000) {
                    score = Convert.ToInt32(Math.Truncate(manager.Score / 1000f) * 1000);
                } else {
                    score = Convert.ToInt32(Math.Truncate(manager.Score / 100f) * 100);
                }

                int coins = Convert.ToInt32(Math.Truncate(manager.Coins / 100f) * 100);

                param.Add(PARAM_GAME_TYPE, manager.CurrentGameType.ToString());
                param.Add(PARAM_SPEED, manager.Speed.ToString());
                param.Add(PARAM_SCORE, score.ToString());                
                param.Add(PARAM_COINS, coins.ToString());
                param.Add(PARAM_POWERUPS_USED, manager.Powerups.ToString());                
                param.Add(PARAM_HELMETS, manager.Helmets.ToString());                
                param.Add(PARAM_CONTINUES, manager.Continues.ToString());
                param.Add(PARAM_LEVEL, manager.UserLevel.ToString());                
                param.Add(PARAM_FB, manager.IsLoggedOnFB.ToString());
                param.Add(PARAM_FINGERPRINT, CreateFingerprint(AnalyticsManager.EVENT_GAMERUN, param));

                return param;
            }

            /// <summary>
            /// Describes where the run was lost: the start and loss sceneries, the module from
            /// GetModuleName and, when stored, the collision objects. Only the first five keys are
            /// listed in PARAMS, so the fingerprint holds the event name, level, speed, start
            /// scenery, loss scenery and loss module.
            /// </summary>
            public Dictionary<string, string> GameRunImprovement()
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(PARAM_SCENERY_START, ConvertSceneryToString(manager.SceneryStart));
                param.Add(PARAM_SCENERY_LOOSE, ConvertSceneryToString(manager.Scenery));
                param.Add(PARAM_SPEED, manager.Speed.ToString());
                param.Add(PARAM_LEVEL, manager.UserLevel.ToString());
                param.Add(PARAM_MODULE_LOOSE, manager.GetModuleName());

                // Montones de datos de colisiones
                if(manager.CollisionSetParentFilter != null)
                {
                    // Each position string chains the module name, the object name and its cached
                    // local position for the report.
                    param.Add(AnalyticsParamsFactory.PARAM_COLLISION_FILTER, manager.GetCollisionSetParentFilterName());
                    param.Add(AnalyticsParamsFactory.PARAM_COLLISION_FILTER_POSITION, manager.GetModuleName() + " -filter-> " + manager.GetCollisionSetParentFilterName() + " --> " + manager.GetCollisionSetParentFilterLocalPosition());
                }
                if(manager.CollisionSet != null)
                {
                    param.Add(AnalyticsParamsFactory.PARAM_COLLISION_SET, manager.GetCollisionSetName());
                    param.Add(AnalyticsParamsFactory.PARAM_COLLISION_SET_POSITION, manager.GetModuleName() + " -set-> " + manager.GetCollisionSetName() + " --> " + manager.GetCollisionSetLocalPosition());
                }

                param.Add(PARAM_FINGERPRINT, CreateFingerprint(AnalyticsManager.EVENT_GAMERUN_IMPROVEMENT, param));

                return param;
            }

            /// <summary>
            /// Reported names take the form "root.button", with the root's "(Clone)" removed so
            /// that instantiated GUI prefabs report one stable name.
            /// </summary>
            public Dictionary<string, string> GuiButton(string buttonRoot, string buttonName)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                // The buttons belonging gui prefabs cloned in runtime. We need to delete the "(Clone)" to distinguish
                buttonRoot = buttonRoot.Replace("(Clone)", string.Empty);

                param.Add(PARAM_NAME, buttonRoot + "." + buttonName);
                param.Add(PARAM_LEVEL, manager.UserLevel.ToString());
                param.Add(PARAM_FB, manager.IsLoggedOnFB.ToString());
                param.Add(PARAM_FINGERPRINT, CreateFingerprint(AnalyticsManager.EVENT_GUIBUTTON, param));

                return param;
            }

            public Dictionary<string, string> Helmet(string name)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(PARAM_NAME, name);
                param.Add(PARAM_GAME_TYPE, manager.CurrentGameType.ToString());
                param.Add(PARAM_SPEED, manager.Speed.ToString());
                param.Add(PARAM_MODULE, manager.GetModuleName());
                param.Add(PARAM_SCENERY, ConvertSceneryToString(manager.Scenery));
                param.Add(PARAM_LEVEL, manager.UserLevel.ToString());
                param.Add(PARAM_FB, manager.IsLoggedOnFB.ToString());
                param.Add(PARAM_FINGERPRINT, CreateFingerprint(AnalyticsManager.EVENT_HELMET, param));

                return param;
            }
            
            
            /// <summary>
            /// Describes an item at checkout. Unlike most builders, its fingerprint is built by
            /// hand from the name and allOK, not by CreateFingerprint.
            /// </summary>
            public Dictionary<string, string> InitiatedCheckout(IPurchasableSimple purchasable, bool isAttempt, bool allOK)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                
                string id_fk = purchasable.GetID() + "__" + purchasable.GetFK();
                param.Add(PARAM_ID_FK, id_fk);
                
                string purchasableName = purchasable.GetName();
                param.Add(PARAM_NAME, purchasableName);
                
                Vector3 purchasablePrice = purchasable.GetPrice(); 
                // The three price components are joined with commas, for example "100, 0, 0",
                // instead of using the Vector3's parenthesised string.
                string purchasablePriceString = purchasablePrice[0] + ", " + purchasablePrice[1] + ", " + purchasablePrice[2];
                param.Add(PARAM_PRICE, purchasablePriceString);
                
                param.Add(PARAM_LEVEL, manager.UserLevel.ToString());
                
                param.Add(PARAM_EXTERNAL_STORE, GlobalPurchaseManager.Instance.GetIDExternalStore(purchasable));
                param.Add(PARAM_GUI_NAME, GUIManager.GetInstance().GetActualMenuName());
                param.Add(PARAM_USER_ACTUAL_MONEY, PlayerSaveGame.GetInstance().GetCoins().ToString());
                param.Add(PARAM_FB, manager.IsLoggedOnFB.ToString());
                param.Add(PARAM_FINGERPRINT, "name " + purchasableName + " allOK " + allOK);
                return param;
            }
            
            /// <summary>
            /// Reports an upgradable item, including its FK, a combined id and its level. The price
            /// comes from GlobalPurchaseManager.GetPrice, not from the item.
            /// </summary>
            public Dictionary<string, string> PurchasableUpgradable(IPurchasableUpgradable purchasable)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                
                param.Add(PARAM_FK, purchasable.GetFK().ToString());
                string id_fk = purchasable.GetID() + "__" + purchasable.GetFK();
                param.Add(PARAM_ID_FK, id_fk);
                
                param.Add(PARAM_NAME, purchasable.GetName());
                
                
                Vector3 purchasablePrice = GlobalPurchaseManager.Instance.GetPrice(purchasable);
                string purchasablePriceString = purchasablePrice[0] + ", " + purchasablePrice[1] + ", " + purchasablePrice[2];
                param.Add(PARAM_PRICE, purchasablePriceString);
                
                param.Add(PARAM_LEVEL, manager.UserLevel.ToString());
                
                param.Add(PARAM_GUI_NAME, GUIManager.GetInstance().GetActualMenuName());

                param.Add(PARAM_USER_ACTUAL_MONEY, PlayerSaveGame.GetInstance().GetCoins().ToString());

                string itemLevel = purchasable.GetLevel().ToString();
                param.Add(PARAM_ITEM_LEVEL, itemLevel); 
                
                param.Add(PARAM_FB, manager.IsLoggedOnFB.ToString());

                // Hand-built fingerprint. For id 3, FK 7 and level 2 it reads
                // "id_3__7_fk__level_item_2".
                param.Add(PARAM_FINGERPRINT, "id_" + id_fk + "_fk__level_item_" + itemLevel);
                
                return param;
            }

            /// <summary>
            /// The tracking label goes in as name and the spent amounts as the Vector3's string.
            /// </summary>
            public Dictionary<string, string> SpendMoney(Vector3 coinsSpend, string trackingEvent) { 
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(PARAM_NAME, trackingEvent);
                param.Add(PARAM_PRICE, coinsSpend.ToString());
                param.Add(PARAM_FINGERPRINT, CreateFingerprint(AnalyticsManager.EVENT_SPEND_CREDITS, param));

                return param;
            }

            /// <summary>
            /// MysteryBox combines the manager's Opened and Purchased flags with run coins cut to
            /// hundreds.
            /// </summary>
            public Dictionary<string, string> MysteryBox(string prize)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                int coins = Convert.ToInt32(Math.Truncate(manager.Coins / 100f) * 100);

                param.Add(PARAM_PRIZE, prize);
                param.Add(PARAM_PURCHASED, manager.Purchased.ToString());
                param.Add(PARAM_OPENED, manager.Opened.ToString());
                param.Add(PARAM_LEVEL, manager.UserLevel.ToString());
                param.Add(PARAM_COINS, coins.ToString());
                param.Add(PARAM_FB, manager.IsLoggedOnFB.ToString());
                param.Add(PARAM_FINGERPRINT, CreateFingerprint(AnalyticsManager.EVENT_MYSTERYBOX, param));

                return param;
            }

            public Dictionary<string, string> Powerup(string name)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(PARAM_NAME, name);
                param.Add(PARAM_GAME_TYPE, manager.CurrentGameType.ToString());
                param.Add(PARAM_MODULE, manager.GetModuleName());
                param.Add(PARAM_SPEED, manager.Speed.ToString());
                param.Add(PARAM_SCENERY, ConvertSceneryToString(manager.Scenery));
                param.Add(PARAM_LEVEL, manager.UserLevel.ToString());
                param.Add(PARAM_FB, manager.IsLoggedOnFB.ToString());
                param.Add(PARAM_FINGERPRINT, CreateFingerprint(AnalyticsManager.EVENT_POWERUP, param));

                return param;
            }

            public Dictionary<string, string> Reward(string name)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(PARAM_NAME, name);
                param.Add(PARAM_LEVEL, manager.UserLevel.ToString());
                param.Add(PARAM_FB, manager.IsLoggedOnFB.ToString());
                param.Add(PARAM_FINGERPRINT, CreateFingerprint(AnalyticsManager.EVENT_REWARD, param));

                return param;
            }

            /// <summary>
            /// Only the tutorial flag is added, with no fingerprint.
            /// </summary>
            public Dictionary<string, string> ApplicationActivated()
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(PARAM_TUTORIAL_COMPLETED, manager.IsTutorialCompleted.ToString());

                return param;
            }
            
            public Dictionary<string, string> TutorialCompleted()
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(PARAM_TUTORIAL_COMPLETED, manager.IsTutorialCompleted.ToString());
                param.Add(PARAM_LEVEL, manager.UserLevel.ToString());
                param.Add(PARAM_FB, manager.IsLoggedOnFB.ToString());
                param.Add(PARAM_FINGERPRINT, CreateFingerprint(AnalyticsManager.EVENT_TUTORIALCOMPLETED, param));

                return param;
            }

            /// <summary>
            /// The fingerprint is built before the coins summary is added, so that summary is
            /// reported but not part of the fingerprint.
            /// </summary>
            public Dictionary<string, string> UpdateActualMissionLevel() {
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(PARAM_LEVEL, manager.UserLevel.ToString());

                param.Add(PARAM_FB, manager.IsLoggedOnFB.ToString());
                param.Add(PARAM_FINGERPRINT, CreateFingerprint(AnalyticsManager.EVENT_ACHIEVED_LEVEL, param));

                // Saved totals pass through TruncateToInterval, so 1234 coins appear as 1000.
                string coins = "Level: " + manager.UserLevel.ToString() + ". Coins: " + manager.TruncateToInterval(manager.TotalCoins) + ". Bonbons: " + manager.TruncateToInterval(manager.TotalBonbons);

                param.Add(PARAM_COINS, coins);
                
                return param;
            }
            
            public Dictionary<string, string> Zone(string name)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(PARAM_NAME, name);
                param.Add(PARAM_LEVEL, manager.UserLevel.ToString());
                param.Add(PARAM_FB, manager.IsLoggedOnFB.ToString());
                param.Add(PARAM_FINGERPRINT, CreateFingerprint(AnalyticsManager.EVENT_ZONE, param));

                return param;
            }

            /// <summary>
            /// Describes a paid or video continue. Score and saved totals are cut to one
            /// significant digit, and duration to whole tens of seconds since GameStartTime.
            /// </summary>
            public Dictionary<string, string> ContinueGame(Vector3 price)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                int score = manager.TruncateToInterval(manager.Score);
                int coins = manager.TruncateToInterval(manager.TotalCoins);
                int bonbons = manager.TruncateToInterval(manager.TotalBonbons);
                int duration = Mathf.FloorToInt((float)(DateTime.Now - manager.GameStartTime).TotalSeconds);
                duration = (duration / 10) * 10;


                param.Add(PARAM_M_LEVEL, manager.UserLevel.ToString());
                // The pedestal and race result are added only in map mode, and they read the
                // current pedestal from MapLevelManager.
                if(MapLevelManager.Instance.modeMap){
                    param.Add(PARAM_M_PEDESTAL, MapLevelManager.Instance.pedestal.pedestalId.ToString());
                    param.Add(PARAM_M_RESULT, "Pedestal: " + MapLevelManager.Instance.pedestal.pedestalId + "  Resultado de la carrera: " + MapLevelManager.Instance.pedestal.GetFeathersByScore(MapLevelManager.Instance.targetCounter));
                }
                param.Add(PARAM_M_CHARACTER, manager.CharacterInUse);
                param.Add(PARAM_COINS, coins.ToString());
                param.Add(PARAM_BONBONS, bonbons.ToString());
                // A zero price is reported as "Video".
                if (price.Equals(Vector3.zero)) {
                    param.Add(PARAM_PRICE, "Video");
                } else {
                    // Coins take precedence over bonbons. A price with only z set adds no price
                    // key. Example: (0, 50, 0) gives "50 bonbons".
                    if (price.x != 0) {
                        param.Add(PARAM_PRICE, ((int) price.x).ToString() + " coins");
                    } else if (price.y != 0) {
                        param.Add(PARAM_PRICE, ((int) price.y).ToString() + " bonbons");
                    }
                }

                param.Add(PARAM_M_DURATION, duration.ToString());
                param.Add(PARAM_SCORE, score.ToString());
                AddInappsPurchasedTimesParameter(param);

                return param;
            }

            public Dictionary<string, string> DailyChallengeDay(int day)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(PARAM_M_DAY, day.ToString());
                AddInappsPurchasedTimesParameter(param);

                return param;
            }

            /// <summary>
            /// Parameters for an in-app purchase. The name flag chooses between the general
            /// variant, which adds the store id as name, and the per-product variant, which counts
            /// purchases of that product.
            /// </summary>
            public Dictionary<string, string> PurchaseInApp(IPurchasableSimple purchasable, bool name, float duration)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                int coins = manager.TruncateToInterval(manager.TotalCoins);
                int bonbons = manager.TruncateToInterval(manager.TotalBonbons);

                param.Add(PARAM_M_LEVEL, manager.UserLevel.ToString());
                if(MapLevelManager.Instance.modeMap){
                    param.Add(PARAM_M_PEDESTAL, MapLevelManager.Instance.pedestal.pedestalId.ToString());
                }
                if(name){
                    param.Add(PARAM_NAME, GlobalPurchaseManager.Instance.GetIDExternalStore(purchasable));
                }
                param.Add(PARAM_M_SCREEN, GUIManager.GetInstance().GetActualMenuName());
                // The duration is truncated to whole seconds and suffixed " seg.".
                param.Add(PARAM_M_DURATION, ((int)duration).ToString() + " seg.");
                param.Add(PARAM_COINS, coins.ToString());
                param.Add(PARAM_BONBONS, bonbons.ToString());
                if(name){
                    AddInappsPurchasedTimesParameter(param);
                }
                else{
                    // Reads the per-product count keyed by the store id (default 0), adds one and
                    // saves it. A product bought twice before reports Times = 3 and stores 3.
                    int times = PlayerPrefs.GetInt(GlobalPurchaseManager.Instance.GetIDExternalStore(purchasable), 0) + 1;
                    param.Add(PARAM_M_TIMES, times.ToString());
                    PlayerPrefs.SetInt(GlobalPurchaseManager.Instance.GetIDExternalStore(purchasable), times);
                    AddInappsPurchasedTimesParameter(param);
                }
                return param;
            }

            public Dictionary<string, string> PurchasePowerUp(IPurchasable purchasable)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(PARAM_M_POWERUP, purchasable.GetName());
                param.Add(PARAM_M_LEVEL, manager.UserLevel.ToString());
                AddInappsPurchasedTimesParameter(param);

                return param;
            }

            /// <summary>
            /// Price is taken from the first non-zero component: x as coins, y as bonbons, z as
            /// real money. An all-zero price adds no price key.
            /// </summary>
            public Dictionary<string, string> ImprovePowerUp(IPurchasableUpgradable purchasable)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                int coins = manager.TruncateToInterval(manager.TotalCoins);
                int bonbons = manager.TruncateToInterval(manager.TotalBonbons);
                Vector3 itemPrice = GlobalPurchaseManager.Instance.GetPrice(purchasable);

                param.Add(PARAM_M_LEVEL, manager.UserLevel.ToString());
                param.Add(PARAM_M_POWERUP, purchasable.GetName());
                param.Add(PARAM_M_SCREEN, GUIManager.GetInstance().GetActualMenuName());

                if (itemPrice.x != 0) {
                    param.Add(PARAM_PRICE, ((int)itemPrice.x).ToString() + " coins");
                } else if (itemPrice.y != 0) {
                    param.Add(PARAM_PRICE, ((int) itemPrice.y).ToString() + " bonbons");
                } else if (itemPrice.z != 0) {
                    param.Add(PARAM_PRICE, ((int) itemPrice.z).ToString() + " €/$");
                }

                param.Add(PARAM_COINS, coins.ToString());
                param.Add(PARAM_BONBONS, bonbons.ToString());
                AddInappsPurchasedTimesParameter(param);

                return param;

            }

            public Dictionary<string, string> PurchaseHelmetModel(IPurchasable purchasable)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                int coins = manager.TruncateToInterval(manager.TotalCoins);
                int bonbons = manager.TruncateToInterval(manager.TotalBonbons);

                param.Add(PARAM_M_LEVEL, manager.UserLevel.ToString());
                param.Add(PARAM_M_HELMET, purchasable.GetName());
                param.Add(PARAM_COINS, coins.ToString());
                param.Add(PARAM_BONBONS, bonbons.ToString());
                AddInappsPurchasedTimesParameter(param);

                return param;
            }

            public Dictionary<string, string> PurchaseCharacter(IPurchasable purchasable)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                int coins = manager.TruncateToInterval(manager.TotalCoins);
                int bonbons = manager.TruncateToInterval(manager.TotalBonbons);

                param.Add(PARAM_M_LEVEL, manager.UserLevel.ToString());
                param.Add(PARAM_M_CHARACTER, purchasable.GetName());
                param.Add(PARAM_COINS, coins.ToString());
                param.Add(PARAM_BONBONS, bonbons.ToString());
                AddInappsPurchasedTimesParameter(param);

                return param;
            }     

            public Dictionary<string, string> LevelCompleted()
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(PARAM_M_LEVEL, manager.UserLevel.ToString());
                AddInappsPurchasedTimesParameter(param);

                return param;
            }       

            /// <summary>
            /// Mission text combines the level, the description key and the target quantity, for
            /// example "4. key, 10".
            /// </summary>
            public Dictionary<string, string> MissionCompleted(int level, BravoMission mission)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(PARAM_M_MISSION, level.ToString() + ". " + mission.descriptionKey + ", " + mission.GetTargetQuantity());
                AddInappsPurchasedTimesParameter(param);

                return param;
            }

            /// <summary>
            /// Same mission text as MissionCompleted, plus the skip cost as price.
            /// </summary>
            public Dictionary<string, string> MissionSkipped(int level, BravoMission mission)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(PARAM_M_MISSION, level.ToString() + ". " + mission.descriptionKey + ", " + mission.GetTargetQuantity());
                param.Add(PARAM_PRICE, mission.GetSkipCost().ToString());
                AddInappsPurchasedTimesParameter(param);

                return param;
            }

            /// <summary>
            /// Adds the persistent in-app purchase count. A dictionary that already holds this key
            /// would throw, so each builder calls this method once.
            /// </summary>
            public void AddInappsPurchasedTimesParameter(Dictionary<string, string> param){
                param.Add(PARAM_M_INAPPSPURCHASEDTIMES, manager.NumberOfInapps.ToString());
            }

            public Dictionary<string, string> LoginPlayGames()
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(PARAM_M_LEVEL, manager.UserLevel.ToString());
                param.Add(PARAM_M_SCREEN, GUIManager.GetInstance().GetActualMenuName());
                AddInappsPurchasedTimesParameter(param);

                return param;
            }

            public Dictionary<string, string> LogoutPlayGames()
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(PARAM_M_LEVEL, manager.UserLevel.ToString());
                AddInappsPurchasedTimesParameter(param);

                return param;
            }

            // Map
            // PEDESTALS
            
            public Dictionary<string, string> UnlockedPedestal(PedestalDAO pedestal)
            {
                // Combines a pedestal's id, the login state, the stars collected in its zone and
                // the saved coins vector.
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(PARAM_MAP_PEDESTALID, pedestal.pedestalId.ToString());
                param.Add(PARAM_MAP_FACEBOOK, "Pedestal: " + pedestal.pedestalId.ToString() + "  Facebook: " + manager.IsLoggedOnFB.ToString());
                param.Add(PARAM_MAP_STARS, "Zone: " + pedestal.zoneId + "  Pedestal: " + pedestal.pedestalId.ToString() + "  Stars: " + PlayerSaveGame.GetInstance().TotalFeathersCollectedByZoneId(pedestal.zoneId));
                param.Add(PARAM_MAP_MONEY, PlayerSaveGame.GetInstance().GetCoins().ToString());
                AddInappsPurchasedTimesParameter(param);
                return param;
            }

            /// <summary>
            /// timesPurchased is reported only when a recommended purchasable is given.
            /// </summary>
            public Dictionary<string, string> StartPedestal(PedestalBridge pedestal, IPurchasable purchasable, int timesPurchased)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(PARAM_MAP_PEDESTALID, pedestal.pedestalId.ToString());
                param.Add(PARAM_MAP_FACEBOOK, "Pedestal: " + pedestal.pedestalId.ToString() + "  Facebook: " + manager.IsLoggedOnFB.ToString());

                // Reads the play count stored under "pedestal" plus the id; GetInt returns 0 when
                // nothing is stored yet.
                param.Add(PARAM_MAP_TIMESPLAYED, "Pedestal " + pedestal.pedestalId + " : " + PlayerPrefs.GetInt("pedestal" + pedestal.pedestalId.ToString()).ToString());

                if (purchasable != null)
                {
                    param.Add(PARAM_MAP_RECOMMENDED, "Pedestal: " + pedestal.pedestalId + "  Recommended: [" + purchasable.GetFK() + "," + purchasable.GetID() + "]  Times purchased: " + timesPurchased);
                }

                param.Add(PARAM_MAP_MONEY, PlayerSaveGame.GetInstance().GetCoins().ToString());
                AddInappsPurchasedTimesParameter(param);
                return param;
            }


            /// <summary>
            /// End-of-pedestal report. The die-distance text grows depending on which collision
            /// objects are stored: the filter adds its local position, and the set adds its name.
            /// </summary>
            public Dictionary<string, string> EndPedestal(PedestalBridge pedestal)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(PARAM_MAP_PEDESTALID, pedestal.pedestalId.ToString());
                param.Add(PARAM_MAP_FACEBOOK, "Pedestal: " + pedestal.pedestalId.ToString() + "  Facebook: " + manager.IsLoggedOnFB.ToString());

                param.Add(PARAM_MAP_TIMESPLAYED, "Pedestal " + pedestal.pedestalId + " : " + PlayerPrefs.GetInt("pedestal" + pedestal.pedestalId.ToString()).ToString());
                param.Add(PARAM_MAP_STARS, "Zone: " + pedestal.zoneId + "  Pedestal: " + pedestal.pedestalId + "  Stars: " + pedestal.GetMaxFeathersCollected() + "  Times played: " + PlayerPrefs.GetInt("pedestal" + pedestal.pedestalId.ToString()));
                param.Add(PARAM_CONTINUES, "Pedestal: " + pedestal.pedestalId + "  Continues: " + manager.Continues);
                param.Add(PARAM_MAP_DIE, manager.GetModuleName());
                // Starts with the module name and gains "Distance" and "Object" parts only for
                // collision objects that are present.
                string DIEDISTANCE = "M_Die: " + manager.GetModuleName();

                // Montones de datos de colisiones
                if(manager.CollisionSetParentFilter != null)
                {
                    DIEDISTANCE += "  Distance: " + manager.GetCollisionSetParentFilterLocalPosition();
                }
                if(manager.CollisionSet != null)
                {
                    DIEDISTANCE += "  Object: " + manager.GetCollisionSetName();
                }
                param.Add(PARAM_MAP_DIEDISTANCE, DIEDISTANCE);

                param.Add(PARAM_MAP_STARSACTUAL, "Pedestal: " + pedestal.pedestalId.ToString() + "  Actual Stars: " + PlayerSaveGame.GetInstance().TotalFeathersCollectedByZoneId(pedestal.zoneId) + "  MaxPedestal: " + PlayerSaveGame.GetInstance().GetMaxPedestalUnlocked().pedestalId);

                // Run coins are cut to whole hundreds, as the label says: 256 becomes 200.
                int coins = Convert.ToInt32(Math.Truncate(manager.Coins / 100f) * 100);
                param.Add(PARAM_MAP_EARNEDCOINS, "P: " + pedestal.pedestalId.ToString() + " Coins in pedestal truncated by 100: " + coins);
                AddInappsPurchasedTimesParameter(param);
                return param;
            }

            /// <summary>
            /// Only the pedestal id and login state are reported, with no fingerprint.
            /// </summary>
            public Dictionary<string, string> SkipPedestal(PedestalBridge pedestal)
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(PARAM_MAP_PEDESTALID, pedestal.pedestalId.ToString());
                param.Add(PARAM_MAP_FACEBOOK, "Pedestal: " + pedestal.pedestalId.ToString() + "  Facebook: " + manager.IsLoggedOnFB.ToString());
                

                return param;
            }


            /// <summary>
            /// game_type is the map-mode flag as "True" or "False", not the enum name that other
            /// builders report.
            /// </summary>
            public Dictionary<string, string> GameType()
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add(PARAM_GAME_TYPE, MapLevelManager.Instance.modeMap.ToString());
                if (!MapLevelManager.Instance.modeMap) {
                    PedestalDAO maxPedestal = PlayerSaveGame.GetInstance().GetMaxPedestalUnlocked();

                    // When no pedestal is unlocked, 0 is reported.
                    int maxPedestalId = maxPedestal != null ? maxPedestal.pedestalId : 0;
                    param.Add(PARAM_MAP_MODEINFINITEPEDESTAL, "Max pedestal: " + maxPedestalId);
                }
                return param;
            }

            /// <summary>
            /// Positive and negative ids give the same name, so 2 and -2 both become "alabama".
            /// </summary>
            private string ConvertSceneryToString(int sceneryId) {

                string result;

                switch(sceneryId) {
                    case -2:
                    case 2: {
                        result = "alabama"; break;
                    }

                    case -1:
                    case 1: {
                        result = "texas"; break;
                    }

                    case -3:
                    case 3: {
                        result = "football"; break;
                    }

                    case -4:
                    case 4: {
                        result = "vietnam"; break;
                    }

                    // Any other id, including 0, gives null.
                    default: {
                        result = null; break;
                    }
                }

                return result;
            }

            /// <summary>
            /// Starts with the event name, then appends every value whose key appears in PARAMS, in
            /// PARAMS order, each after a comma. With no matching keys, only the event name is
            /// returned.
            /// </summary>
            private string CreateFingerprint(string eventName, Dictionary<string, string> eventParams) {

                string fingerprint = eventName;
                string SEPARATOR = ",";

                // The walk follows PARAMS rather than the dictionary, so the output does not
                // depend on insertion order.
                for(int i = 0, len = PARAMS.Length; i < len; i++) {
                    if(eventParams.ContainsKey(PARAMS[i])) {
                        fingerprint += SEPARATOR + eventParams[PARAMS[i]];
                    }
                }
                
                return fingerprint;
            }
        }
        #endregion

        #region Others

        /// <summary>
        /// Per-run game type that CurrentGameType stores; Reset sets it back to GAMETYPE_DEFAULT.
        /// </summary>
        public enum GameType
        {
            GAMETYPE_DEFAULT,
            GAMETYPE_FBCHALLENGESTART,
            GAMETYPE_FBCHALLENGEFINISH
        }

        /// <summary>
        /// Reduces a number to one significant digit in its order of magnitude. For 1234: divide by
        /// 10 to get 123.4, then loop to 12.34 (interval 100) and 1.234 (interval 1000), and round
        /// to 1, giving 1000. For 57: 5.7 rounds to 6, giving 60.
        /// </summary>
        public int TruncateToInterval(float quantity){
            float interval = 10;
            quantity = quantity / 10;
            // The loop stops at 10 or below. 100 becomes 10 after the first division and skips the
            // loop, giving 100. Zero and negative input skip the loop too: -50 gives -50.
            while(quantity > 10){
                quantity = quantity / 10;
                interval = interval * 10;
            }
            // Math.Round uses banker's rounding, so 25 becomes 2.5, rounds to 2 and returns 20,
            // while 35 returns 40.
            return Convert.ToInt32(Math.Round(quantity)*interval);
        }

        #endregion
}
