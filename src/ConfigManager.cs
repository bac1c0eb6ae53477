/*
 * Downloads a JSON configuration at startup, keeps a copy of it in a local cache, and exposes the
 * result as one typed object per section. Awake picks either the main URL or an alternative URL
 * saved in PlayerPrefs, based on the ABTestManager group. The chosen coroutine waits up to five
 * seconds for the download, then compares the top-level "json_version" of the remote and cached
 * copies and passes the winning dictionary to ParseObject. ParseObject takes the platform block,
 * turns each named node back into JSON text, and hands that text to the matching nested class's
 * ParseJson. CheckABTest finishes the load: it either raises configLoaded and sets
 * configLoadedFlag, or, for the alternative path with the A/B test disabled, starts again with the
 * main URL.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#pragma warning disable 108,114

/// <summary>
/// Holds one reference for each configuration section. A reference stays null until ParseObject
/// finds that section, and it becomes null again if a later parse lacks it, so callers must check
/// for null before use.
/// </summary>
public class ConfigManager : MonoBehaviour {
    #region Configurations definitions

    /// <summary>
    /// Build-version section read from the "current_build" node. MustShowUpdateDialog uses it to
    /// decide whether to prompt for an update. Fields stay at their defaults (null strings, false)
    /// when their keys are absent.
    /// </summary>
    public class CurrentBuildConfigData {
        #region Section and parameter names
        /// <summary>
        /// Public so ParseObject can look up this node by key in the platform block.
        /// </summary>
        public const string JSON_NODE_NAME = "current_build";

        /// <summary>
        /// Keys are matched case-sensitively and exactly as written here, because ContainsKey uses
        /// the dictionary's ordinal comparison.
        /// </summary>
        private const string TAG_VERSION = "version";
        private const string TAG_FORCEUPDATE = "force_update";
        private const string TAG_UPDATEMESSAGE = "update_meesage";
        private const string TAG_UPDATEDOWNLOADLINK = "update_download_link";
        #endregion

        #region Variables
        /// <summary>
        /// Stays null when the node has no "version" key, and IsLastestBuild then treats the
        /// running build as current.
        /// </summary>
        private string version;
        private bool forceUpdate;
        private string updateMessage;
        private string updateDownloadLink;
        #endregion


        #region Parse
        public CurrentBuildConfigData() {
        }

        /// <summary>
        /// Does nothing if the text does not deserialize to a JSON object. Each key is optional: a
        /// present key overwrites its field and an absent key keeps the earlier value. The JSON
        /// types must match the casts: strings for version, message and link, and a boolean for
        /// force_update. Any other type throws InvalidCastException out of this method, and fields
        /// assigned before that point keep their new values. A JSON null on a string key casts to
        /// null.
        /// </summary>
        public void ParseJson(string jsonNode) {
            Dictionary<string, object> sectionObject = Facebook.MiniJSON.Json.Deserialize(jsonNode) as Dictionary<string, object>;

            if (sectionObject != null) {
                //Current build version
                if (sectionObject.ContainsKey(TAG_VERSION)) {
                    version = (string) sectionObject[TAG_VERSION];
                }

                //Is update forced
                if (sectionObject.ContainsKey(TAG_FORCEUPDATE)) {
                    forceUpdate = (bool) sectionObject[TAG_FORCEUPDATE];
                }

                //The update message
                if (sectionObject.ContainsKey(TAG_UPDATEMESSAGE)) {
                    updateMessage = (string) sectionObject[TAG_UPDATEMESSAGE];
                }

                //The update link
                if (sectionObject.ContainsKey(TAG_UPDATEDOWNLOADLINK)) {
                    updateDownloadLink = (string) sectionObject[TAG_UPDATEDOWNLOADLINK];
                }
            }
        }

        /// <summary>
        /// Returns true when the configuration names no version or when the running build's version
        /// is at least the configured one. Example: running "1.5.2" against configured "1.5" makes
        /// CompareVersions positive, so the result is true. Against configured "1.6" it is
        /// negative, so the result is false and MustShowUpdateDialog may show the dialog.
        /// </summary>
        public bool IsLastestBuild() {
            bool latest = false;

            //Get the current versions
            TrackedBundleVersionInfo currentVersion = new TrackedBundleVersion().current;
            if (version == null || CompareVersions(currentVersion.version, version) >= 0) {
                latest = true;
            }

            return latest;
        }

        /// <summary>
        /// Compares dotted versions part by part as integers, not as text. For example, "1.10"
        /// against "1.9" compares 10 with 9 and is positive, whereas a string comparison would rank
        /// it lower. Missing parts count as 0, so "1.5" equals "1.5.0". A part that int.TryParse
        /// rejects also becomes 0, so "1.x" equals "1". The result is the sign from int.CompareTo
        /// on the first differing part, or 0 if all parts match.
        /// </summary>
        private static int CompareVersions(string a, string b) {
            string[] pa = a.Split('.'), pb = b.Split('.');
            // Runs to the length of the longer array, so trailing parts of either side are still
            // compared against an implied 0.
            for (int i = 0; i < pa.Length || i < pb.Length; i++) {
                int ia, ib;
                int.TryParse(i < pa.Length ? pa[i] : "0", out ia);
                int.TryParse(i < pb.Length ? pb[i] : "0", out ib);
                if (ia != ib) {
                    return ia.CompareTo(ib);
                }
            }
            return 0;
        }

        /// <summary>
        /// Produces a comma-joined dump in field order for log messages; null strings show as
        /// empty.
        /// </summary>
        public override string ToString() {
            return "{" + version + "," + forceUpdate + "," + updateMessage + "," + updateDownloadLink + "}";
        }
        #endregion


        #region Getters
        public string Version {
            get {
                return version;
            }
        }

        public bool ForceUpdate {
            get {
                return forceUpdate;
            }
        }

        public string UpdateMessage {
            get {
                return updateMessage;
            }
        }

        public string UpdateDownloadLink {
            get {
                return updateDownloadLink;
            }
        }
        #endregion
    }


    /// <summary>
    /// Holds an on/off flag and a start/end window from the "facebook_codes" node. Nothing in this
    /// class compares the window with the clock, so callers must check StartDate and EndDate
    /// themselves.
    /// </summary>
    public class FacebookCodesConfigData {
        #region Section and parameter names
        public const string JSON_NODE_NAME = "facebook_codes";

        private const string TAG_ACTIVATED = "activated";
        private const string TAG_STARTDATE = "start_date";
        private const string TAG_ENDDATE = "end_date";
        #endregion


        #region Variables
        private bool activated;
        private System.DateTime startDate;
        private System.DateTime endDate;
        #endregion


        #region Parse
        public FacebookCodesConfigData() {
        }

        /// <summary>
        /// Dates are read with DateTime.TryParse using the device's current culture. A string that
        /// fails to parse sets the field to DateTime.MinValue and so overwrites any earlier value;
        /// an absent key leaves the field alone. "activated" must be a JSON boolean or the cast
        /// throws.
        /// </summary>
        public void ParseJson(string jsonNode) {
            Dictionary<string, object> sectionObject = Facebook.MiniJSON.Json.Deserialize(jsonNode) as Dictionary<string, object>;

            if (sectionObject != null) {
                //Facebook codes activated
                if (sectionObject.ContainsKey(TAG_ACTIVATED)) {
                    activated = (bool) sectionObject[TAG_ACTIVATED];
                }

                //Facebook codes start date
                if (sectionObject.ContainsKey(TAG_STARTDATE)) {
                    string startDateString = (string) sectionObject[TAG_STARTDATE];
                    System.DateTime.TryParse(startDateString, out startDate);
                }

                //Facebook codes end date
                if (sectionObject.ContainsKey(TAG_ENDDATE)) {
                    string endDateString = (string) sectionObject[TAG_ENDDATE];
                    System.DateTime.TryParse(endDateString, out endDate);
                }
            }
        }

        /// <summary>
        /// ToShortDateString also follows the current culture, so this text differs between device
        /// locales.
        /// </summary>
        public override string ToString() {
            return "{" + activated + "," + startDate.ToShortDateString() + "," + endDate.ToShortDateString() + "}";
        }
        #endregion


        #region Getters
        public bool Activated {
            get {
                return activated;
            }
        }

        public System.DateTime StartDate {
            get {
                return startDate;
            }
        }

        public System.DateTime EndDate {
            get {
                return endDate;
            }
        }
        #endregion
    }


    #region Special Offer configuration
    /// <summary>
    /// Keeps one shared list of special offers. The constructor is private, so GetInstance is the
    /// only way to get the object, and every caller sees the same list.
    /// </summary>
    public class SpecialOffersConfigManager {
        #region Section and parameter names
        public const string JSON_NODE_NAME = "special_offers";
        #endregion


        #region Variables
        /// <summary>
        /// Created on the first GetInstance call and kept in a static field, so later calls return
        /// the same object and its accumulated offers.
        /// </summary>
        private static SpecialOffersConfigManager specialOffersManager;
        private List<SpecialOfferConfigData> specialOffers;
        #endregion


        private SpecialOffersConfigManager() {
            specialOffers = new List<SpecialOfferConfigData>();
        }

        #region Parse
        public static SpecialOffersConfigManager GetInstance() {
            if (specialOffersManager == null) {
                specialOffersManager = new SpecialOffersConfigManager();
            }
            return specialOffersManager;
        }

        /// <summary>
        /// Expects a JSON array and does nothing for any other input. Each element is serialized
        /// back to text and parsed by a new SpecialOfferConfigData. The list is not cleared first,
        /// so a second call appends to what the first call added. Because the lookups return the
        /// earliest match, offers added earlier take precedence over later duplicates.
        /// </summary>
        public void ParseJson(string jsonNode) {
            List<object> offersObject = Facebook.MiniJSON.Json.Deserialize(jsonNode) as List<object>;
            if (offersObject != null) {
                for (int i = 0; i < offersObject.Count; i++) {
                    SpecialOfferConfigData newOffer = new SpecialOfferConfigData();
                    newOffer.ParseJson(Facebook.MiniJSON.Json.Serialize(offersObject[i]));
                    specialOffers.Add(newOffer);
                }
            }
        }

        /// <summary>
        /// Scans the offers in insertion order and returns the first whose ItemId equals itemId by
        /// case-sensitive string.Equals. It returns null when itemId is null or when nothing
        /// matches. Offers with a null ItemId are skipped rather than compared.
        /// </summary>
        public SpecialOfferConfigData GetOfferByItemId(string itemId) {
            SpecialOfferConfigData resultOffer = null;
            if (itemId != null && specialOffers != null) {
                bool found = false;
                int i = 0;
                int offersCount = specialOffers.Count;
                // The found flag stops the loop at the first match, so any later offer with the
                // same id is never returned.
                while (i < offersCount && !found) {
                    SpecialOfferConfigData currentOffer = specialOffers[i];
                    if (currentOffer.ItemId != null && currentOffer.ItemId.Equals(itemId)) {
                        found = true;
                        resultOffer = currentOffer;
                    }
                    i++;
                }
            }
            return resultOffer;
        }

        /// <summary>
        /// Same first-match scan as GetOfferByItemId, but keyed on PurchasableId; it also returns
        /// null for a null argument or no match.
        /// </summary>
        public SpecialOfferConfigData GetOfferByPurchasableId(string purchasableId) {
            SpecialOfferConfigData resultOffer = null;
            if (purchasableId != null && specialOffers != null) {
                bool found = false;
                int i = 0;
                int offersCount = specialOffers.Count;
                while (i < offersCount && !found) {
                    SpecialOfferConfigData currentOffer = specialOffers[i];
                    if (currentOffer.PurchasableId != null && currentOffer.PurchasableId.Equals(purchasableId)) {
                        found = true;
                        resultOffer = currentOffer;
                    }
                    i++;
                }
            }
            return resultOffer;
        }
        #endregion


        #region ToString
        /// <summary>
        /// Joins each offer's ToString with a trailing comma after every entry. An empty list gives
        /// "{}".
        /// </summary>
        public override string ToString() {
            string specialOfferString = "{";
            if (specialOffers != null && specialOffers.Count > 0) {
                foreach (SpecialOfferConfigData offersData in specialOffers) {
                    specialOfferString += offersData.ToString() + ",";
                }
            }

            return specialOfferString + "}";
        }
        #endregion


        #region Getters
        /// <summary>
        /// Returns the live list, not a copy, so changes a caller makes also change what the
        /// lookups see.
        /// </summary>
        public List<SpecialOfferConfigData> SpecialOffers {
            get {
                return specialOffers;
            }
        }
        #endregion
    }

    /// <summary>
    /// One offer entry inside the "special_offers" array; it is created and filled only by
    /// SpecialOffersConfigManager.ParseJson.
    /// </summary>
    public class SpecialOfferConfigData {
        #region Section and parameter names
        private const string TAG_ITEMID = "item_id";
        private const string TAG_PURCHASABLEID = "purchasable_id";
        private const string TAG_STARTDATE = "start_date";
        private const string TAG_ENDDATE = "end_date";
        private const string TAG_MAXOFFERTIMES = "max_offer_times";
        private const string TAG_AVAILABLEONSHOP = "available_on_shop";
        private const string TAG_FIXEDPRICE = "fixed_price";
        /// <summary>
        /// This key is camelCase while the others use underscores; lookups match it exactly as
        /// written.
        /// </summary>
        private const string TAG_PERCENTAGEDEAL = "percentageDeal";
        #endregion


        #region Variables
        private string itemId;
        private string purchasableId;
        private System.DateTime startDate;
        private System.DateTime endDate;
        private int maxOfferTimes;
        private bool availableOnShop;
        private int percentageDeal;
        #endregion


        #region Parse
        public SpecialOfferConfigData() {
        }

        /// <summary>
        /// Present keys overwrite fields and absent keys leave their defaults. max_offer_times and
        /// percentageDeal must be JSON strings holding integers, such as "3". A bare JSON number
        /// does not deserialize to string, so the cast throws; a non-numeric string makes int.Parse
        /// throw FormatException. Dates follow the same TryParse rule as the other sections, with
        /// DateTime.MinValue on failure.
        /// </summary>
        public void ParseJson(string jsonNode) {
            Dictionary<string, object> sectionObject = Facebook.MiniJSON.Json.Deserialize(jsonNode) as Dictionary<string, object>;

            if (sectionObject != null) {
                //Special Offer's Item ID
                if (sectionObject.ContainsKey(TAG_ITEMID)) {
                    itemId = (string) sectionObject[TAG_ITEMID];
                }

                //Special Offer's Purchasable ID
                if (sectionObject.ContainsKey(TAG_PURCHASABLEID)) {
                    purchasableId = (string) sectionObject[TAG_PURCHASABLEID];
                }

                //Special Offer start date
                if (sectionObject.ContainsKey(TAG_STARTDATE)) {
                    string startDateString = (string) sectionObject[TAG_STARTDATE];
                    System.DateTime.TryParse(startDateString, out startDate);
                }

                //Special Offer end date
                if (sectionObject.ContainsKey(TAG_ENDDATE)) {
                    string endDateString = (string) sectionObject[TAG_ENDDATE];
                    System.DateTime.TryParse(endDateString, out endDate);
                }

                //Special Offer max offer times
                if (sectionObject.ContainsKey(TAG_MAXOFFERTIMES)) {
                    maxOfferTimes = int.Parse((string) sectionObject[TAG_MAXOFFERTIMES]);
                }

                //Special Offer available on shop
                if (sectionObject.ContainsKey(TAG_AVAILABLEONSHOP)) {
                    availableOnShop = (bool) sectionObject[TAG_AVAILABLEONSHOP];
                }

                //Special Offer percentage deal
                if (sectionObject.ContainsKey(TAG_PERCENTAGEDEAL)) {
                    percentageDeal = int.Parse((string) sectionObject[TAG_PERCENTAGEDEAL]);
                }
            }
        }

        public bool IsValid() {
            return true;
        }

        /// <summary>
        /// Field order here is ids, max times, shop flag, percentage, then the two dates, which is
        /// not the declaration order.
        /// </summary>
        public override string ToString() {
            return "{" + itemId + "," + purchasableId + "," + maxOfferTimes + "," +
            availableOnShop + "," + percentageDeal + "," +
            startDate.ToShortDateString() + "," + endDate.ToShortDateString() + "}";
        }
        #endregion


        #region Getters
        public string ItemId {
            get {
                return itemId;
            }
        }

        public string PurchasableId {
            get {
                return purchasableId;
            }
        }

        public System.DateTime StartDate {
            get {
                return startDate;
            }
        }

        public System.DateTime EndDate {
            get {
                return endDate;
            }
        }

        public int MaxOfferTimes {
            get {
                return maxOfferTimes;
            }
        }

        public bool AvailableOnShop {
            get {
                return availableOnShop;
            }
        }

        public int PercentageDeal {
            get {
                return percentageDeal;
            }
        }
        #endregion
    }
    #endregion



    /// <summary>
    /// Advertising switches and intervals from the "smart_ads" node. Every field defaults to false
    /// or 0 except minTimesEnteredToShowStartupInterstitial, which starts at 2.
    /// startupInterstitialShowed never comes from JSON; it is a runtime flag. ParseObject builds a
    /// new instance on every parse, so that flag returns to false whenever the configuration is
    /// parsed again.
    /// </summary>
    public class SmartAdsConfigData {
        #region Section and parameter names
        public const string JSON_NODE_NAME = "smart_ads";

        private const string TAG_ACTIVATED = "activated";
        private const string TAG_INTERSTITIALSENABLED = "interstitials_enabled";
        private const string TAG_TIMEBETWEENINTERSTITIALS = "time_between_interstitials";
        private const string TAG_BANNERSENABLED = "bannersEnabled";
        private const string TAG_TIMEBETWEENBANNERS = "time_between_banners";
        private const string TAG_STARTUPINTERSTITIALACTIVATED = "startup_interstitial_activated";
        private const string TAG_GAMEOVERINTERSTITIALACTIVATED = "gameover_interstitial_activated";
        private const string TAG_MAINMENUINTERSTITIALACTIVATED = "mainmenu_interstitial_activated";
        private const string TAG_MINSESSIONTIME = "min_session_time";
        private const string TAG_MINTIMESENTEREDTOSHOWSTARTUPINTERSTITIAL = "min_times_entered_to_show_startup_interstitial";
        #endregion


        #region Variables
        private bool activated;
        private bool interstitialsEnabled;
        private int timeBetweenInterstitials;
        private bool bannersEnabled;
        private int timeBetweenBanners;
        private bool startupInterstitialActivated;
        private bool gameoverInterstitialActivated;
        private bool mainMenuInterstitialActivated;
        private int minSessionTime;
        private bool startupInterstitialShowed;
        /// <summary>
        /// This default of 2 survives only when the JSON omits the matching key.
        /// </summary>
        private int minTimesEnteredToShowStartupInterstitial = 2;
        #endregion


        #region Parse
        public SmartAdsConfigData() {
        }

        /// <summary>
        /// Boolean keys must hold JSON true or false. The interval, session-time and count keys
        /// must be quoted integers such as "30", or the cast or int.Parse throws. "bannersEnabled"
        /// is camelCase and is matched exactly as written.
        /// </summary>
        public void ParseJson(string jsonNode) {
            Dictionary<string, object> sectionObject = Facebook.MiniJSON.Json.Deserialize(jsonNode) as Dictionary<string, object>;

            if (sectionObject != null) {
                //Smart Ads activated
                if (sectionObject.ContainsKey(TAG_ACTIVATED)) {
                    activated = (bool) sectionObject[TAG_ACTIVATED];
                }

                //Smart Ads interstitials enabled
                if (sectionObject.ContainsKey(TAG_INTERSTITIALSENABLED)) {
                    interstitialsEnabled = (bool) sectionObject[TAG_INTERSTITIALSENABLED];
                }

                //Smart Ads time between interstitials
                if (sectionObject.ContainsKey(TAG_TIMEBETWEENINTERSTITIALS)) {
                    timeBetweenInterstitials = int.Parse((string) sectionObject[TAG_TIMEBETWEENINTERSTITIALS]);
                }

                //Smart Ads banners enabled
                if (sectionObject.ContainsKey(TAG_BANNERSENABLED)) {
                    bannersEnabled = (bool) sectionObject[TAG_BANNERSENABLED];
                }

                //Smart Ads time between banners
                if (sectionObject.ContainsKey(TAG_TIMEBETWEENBANNERS)) {
                    timeBetweenBanners = int.Parse((string) sectionObject[TAG_TIMEBETWEENBANNERS]);
                }

                //Smart Ads start up interstitial activated
                if (sectionObject.ContainsKey(TAG_STARTUPINTERSTITIALACTIVATED)) {
                    startupInterstitialActivated = (bool) sectionObject[TAG_STARTUPINTERSTITIALACTIVATED];
                }

                //Smart Ads gameover interstitial activated
                if (sectionObject.ContainsKey(TAG_GAMEOVERINTERSTITIALACTIVATED)) {
                    gameoverInterstitialActivated = (bool) sectionObject[TAG_GAMEOVERINTERSTITIALACTIVATED];
                }

                //Smart Ads main menu interstitial activated
                if (sectionObject.ContainsKey(TAG_MAINMENUINTERSTITIALACTIVATED)) {
                    mainMenuInterstitialActivated = (bool) sectionObject[TAG_MAINMENUINTERSTITIALACTIVATED];
                }

                //Smart Ads min session time
                if (sectionObject.ContainsKey(TAG_MINSESSIONTIME)) {
                    minSessionTime = int.Parse((string) sectionObject[TAG_MINSESSIONTIME]);
                }

                //Smart Ads min times entered to show the start up interstitial
                if (sectionObject.ContainsKey(TAG_MINTIMESENTEREDTOSHOWSTARTUPINTERSTITIAL)) {
                    // Overwrites the default of 2 only when the key is present; an explicit "0"
                    // replaces it with 0.
                    minTimesEnteredToShowStartupInterstitial = int.Parse((string) sectionObject[TAG_MINTIMESENTEREDTOSHOWSTARTUPINTERSTITIAL]);
                }
            }
        }

        /// <summary>
        /// startupInterstitialShowed is left out of this dump because it is runtime state, not
        /// parsed configuration.
        /// </summary>
        public override string ToString() {
            return "{" + activated + "," + interstitialsEnabled + "," + timeBetweenInterstitials + "," +
            bannersEnabled + "," + timeBetweenBanners + "," + startupInterstitialActivated + "," +
            gameoverInterstitialActivated + "," + mainMenuInterstitialActivated + "," + minSessionTime + "," +
            minTimesEnteredToShowStartupInterstitial + "}";
        }
        #endregion


        #region Getters
        public bool Activated {
            get {
                return activated;
            }
        }

        public bool InterstitialsEnabled {
            get {
                return interstitialsEnabled;
            }
        }

        public int TimeBetweenInterstitials {
            get {
                return timeBetweenInterstitials;
            }
        }

        public bool BannersEnabled {
            get {
                return bannersEnabled;
            }
        }

        public int TimeBetweenBanners {
            get {
                return timeBetweenBanners;
            }
        }

        public bool StartupInterstitialActivated {
            get {
                return startupInterstitialActivated;
            }
        }

        public bool GameoverInterstitialActivated {
            get {
                return gameoverInterstitialActivated;
            }
        }

        public bool MainMenuInterstitialActivated {
            get {
                return mainMenuInterstitialActivated;
            }
        }

        public int MinSessionTime {
            get {
                return minSessionTime;
            }
        }

        /// <summary>
        /// Read and written by callers to record that the startup interstitial was shown. Nothing
        /// in this class sets it.
        /// </summary>
        public bool StartupInterstitialShowed {
            get {
                return startupInterstitialShowed;
            }
            set {
                startupInterstitialShowed = value;
            }
        }

        /// <summary>
        /// Lets callers override the parsed count at runtime. The next parse creates a new
        /// instance, which drops any such override.
        /// </summary>
        public int MinTimesEnteredToShowStartupInterstitial {
            get {
                return minTimesEnteredToShowStartupInterstitial;
            }
            set {
                minTimesEnteredToShowStartupInterstitial = value;
            }
        }
        #endregion
    }


    /// <summary>
    /// Free-form switches from the "third_party" node, mapping each key to a boolean. Callers query
    /// them with the public key constants, such as HASOFFER_KEY, through GetThirdParty.
    /// </summary>
    public class ThirdPartyConfigData {
        #region Section and parameter names
        public const string JSON_NODE_NAME = "third_party";
        #endregion


        #region Variables
        private Dictionary<string, bool> thirdPartyDictionary;
        #endregion


        #region Parse
        public ThirdPartyConfigData() {
        }

        /// <summary>
        /// Builds a fresh dictionary for each JSON object it receives, so keys from an earlier
        /// parse do not carry over. Every value must be a JSON boolean. A non-boolean value throws
        /// part-way through and leaves only the keys read before it. Input that is not an object
        /// keeps the previous dictionary, or null if there was none.
        /// </summary>
        public void ParseJson(string jsonNode) {
            Dictionary<string, object> sectionObject = Facebook.MiniJSON.Json.Deserialize(jsonNode) as Dictionary<string, object>;

            if (sectionObject != null) {
                thirdPartyDictionary = new Dictionary<string, bool>();

                foreach (string key in sectionObject.Keys) {
                    bool value = (bool) sectionObject[key];
                    thirdPartyDictionary.Add(key, value);
                }
            }
        }

        /// <summary>
        /// Returns false both when nothing has been parsed and when the key is absent, so a missing
        /// switch reads as off. Key matching is case-sensitive because the dictionary uses the
        /// default string comparer.
        /// </summary>
        public bool GetThirdParty(string key) {
            bool result = false;

            if (thirdPartyDictionary != null && thirdPartyDictionary.ContainsKey(key)) {
                result = thirdPartyDictionary[key];
            }
            // Dictionary does not override ToString, so this log shows the type name rather than
            // the contents, followed by whether the key was found.
            Debug.Log("ConfigManager GetThirdParty: " + thirdPartyDictionary.ToString() + " | " + thirdPartyDictionary.ContainsKey(key));

            return result;
        }

        /// <summary>
        /// Lists each pair as "[key,value]," in the dictionary's enumeration order, with a trailing
        /// comma after the last pair.
        /// </summary>
        public override string ToString() {
            string thirdPartyString = "{";
            if (thirdPartyDictionary != null && thirdPartyDictionary.Count > 0) {
                foreach (string key in thirdPartyDictionary.Keys) {
                    bool value = thirdPartyDictionary[key];
                    thirdPartyString += "[" + key + "," + value + "],";
                }
            }

            return thirdPartyString + "}";
        }
        #endregion


        #region Getters
        public Dictionary<string, bool> ThirdPartyDictionary {
            get {
                return thirdPartyDictionary;
            }
        }
        #endregion
    }


    /// <summary>
    /// Gameplay tuning values and feature switches from the "app_config" node. Integers default to
    /// 0 and booleans to false, except newVersionDialogActivated, which defaults to true so the
    /// dialog stays enabled when the key is missing.
    /// </summary>
    public class GameConfigData {
        #region Section and parameter names
        public const string JSON_NODE_NAME = "app_config";

        private const string TAG_CARNIVALACTIVATED = "carnival_activated";
        private const string TAG_MODEMAPACTIVATED = "mode_map_activated";
        private const string TAG_TUTORIALACTIVATED = "tutorial_activated";
        private const string TAG_NEWVERSIONDIALOG_ACTIVATED = "new_version_dialog_activated";
        private const string TAG_INITIALSPEED = "forrest_initial_speed";
        private const string TAG_MAXSPEED = "forrest_max_speed";
        private const string TAG_MAXACCELERATIONDISTANCE = "max_acceleration_distance";
        private const string TAG_SCENERYCHANGETIME = "scenery_change_time";
        private const string TAG_GAMEOVERPURCHASABLEFREQUENCY = "gameover_purchasable_frequency";
        private const string TAG_BONBONSPERHOURFREQUENCY = "bonbons_per_hour_frequency";
        private const string TAG_FREEBONBONSMAXAMOUNT = "free_bonbons_max_amount";
        private const string TAG_STARTINGCOINS = "starting_coins";
        private const string TAG_STARTINGBONBONS = "starting_bonbons";
        private const string TAG_RATEDIALOGMINLEVEL = "rate_dialog_min_level";
        private const string TAG_INFO_BUTTON = "info_url";
        #endregion


        #region Variables
        private bool carnivalActivated;
        private bool modeMapActivated;
        private bool tutorialActivated;
        private bool newVersionDialogActivated = true;
        private int initialSpeed;
        private int maxSpeed;
        private int maxAccelerationDistance;
        private int sceneryChangeTime;
        private int gameoverPurchasableFrequency;
        private int bonbonsPerHourFrequency;
        private int freeBonbonsMaxAmount;
        private int startingCoins;
        private int startingBonbons;
        private int rateDialogMinLevel;
        private string infoButtonUrl;       
        #endregion


        #region Parse
        public GameConfigData() {
        }

        /// <summary>
        /// Booleans must be JSON true or false, and every numeric key must be a quoted integer
        /// string. "info_url" is a plain string. Fields are assigned in the order written, so a
        /// value that fails to parse throws after the earlier fields are already set and before the
        /// later ones are read. The exception is not caught here or in ParseObject.
        /// </summary>
        public void ParseJson(string jsonNode) {
            Dictionary<string, object> sectionObject = Facebook.MiniJSON.Json.Deserialize(jsonNode) as Dictionary<string, object>;

            if (sectionObject != null) {
                //Game config carnival activated
                if (sectionObject.ContainsKey(TAG_CARNIVALACTIVATED)) {
                    carnivalActivated = (bool) sectionObject[TAG_CARNIVALACTIVATED];
                }

                //Game config map mode activated
                if (sectionObject.ContainsKey(TAG_MODEMAPACTIVATED)) {
                    modeMapActivated = (bool) sectionObject[TAG_MODEMAPACTIVATED];
                }

                //Game config tutorial activated
                if (sectionObject.ContainsKey(TAG_TUTORIALACTIVATED)) {
                    tutorialActivated = (bool) sectionObject[TAG_TUTORIALACTIVATED];
                }

                //Game config new version dialog activated
                if (sectionObject.ContainsKey(TAG_NEWVERSIONDIALOG_ACTIVATED)) {
                    newVersionDialogActivated = (bool)sectionObject[TAG_NEWVERSIONDIALOG_ACTIVATED];
                }

                //Game config initial speed
                if (sectionObject.ContainsKey(TAG_INITIALSPEED)) {
                    initialSpeed = int.Parse((string) sectionObject[TAG_INITIALSPEED]);
                }

                //Game config max speed
                if (sectionObject.ContainsKey(TAG_MAXSPEED)) {
                    maxSpeed = int.Parse((string) sectionObject[TAG_MAXSPEED]);
                }

                //Game config max acceleration distance
                if (sectionObject.ContainsKey(TAG_MAXACCELERATIONDISTANCE)) {
                    maxAccelerationDistance = int.Parse((string) sectionObject[TAG_MAXACCELERATIONDISTANCE]);
                }

                //Game config scenery change time
                if (sectionObject.ContainsKey(TAG_SCENERYCHANGETIME)) {
                    sceneryChangeTime = int.Parse((string) sectionObject[TAG_SCENERYCHANGETIME]);
                }

                //Game config gameover purchasable frequency
                if (sectionObject.ContainsKey(TAG_GAMEOVERPURCHASABLEFREQUENCY)) {
                    gameoverPurchasableFrequency = int.Parse((string) sectionObject[TAG_GAMEOVERPURCHASABLEFREQUENCY]);
                }

                //Game config bonbons per hour frequency
                if (sectionObject.ContainsKey(TAG_BONBONSPERHOURFREQUENCY)) {
                    bonbonsPerHourFrequency = int.Parse((string) sectionObject[TAG_BONBONSPERHOURFREQUENCY]);
                }

                //Game config free bonbons max amount
                if (sectionObject.ContainsKey(TAG_FREEBONBONSMAXAMOUNT)) {
                    freeBonbonsMaxAmount = int.Parse((string) sectionObject[TAG_FREEBONBONSMAXAMOUNT]);
                }

                //Game config initial coins
                if (sectionObject.ContainsKey(TAG_STARTINGCOINS)) {
                    startingCoins = int.Parse((string) sectionObject[TAG_STARTINGCOINS]);
                }

                //Game config initial bonbons
                if (sectionObject.ContainsKey(TAG_STARTINGBONBONS)) {
                    startingBonbons = int.Parse((string) sectionObject[TAG_STARTINGBONBONS]);
                }

                //Game config rate dialog min level
                if (sectionObject.ContainsKey(TAG_RATEDIALOGMINLEVEL)) {
                    rateDialogMinLevel = int.Parse((string) sectionObject[TAG_RATEDIALOGMINLEVEL]);
                }

                //Game info button url
                if (sectionObject.ContainsKey(TAG_INFO_BUTTON)) {
                    infoButtonUrl = (string) sectionObject[TAG_INFO_BUTTON];
                }
            }
        }

        /// <summary>
        /// Dumps every parsed field in declaration order for logging; infoButtonUrl prints as empty
        /// when null.
        /// </summary>
        public override string ToString() {
            return "{" + carnivalActivated + "," + modeMapActivated + "," + tutorialActivated + "," + newVersionDialogActivated + "," + 
            initialSpeed + "," + maxSpeed + "," + maxAccelerationDistance + "," + sceneryChangeTime + "," + gameoverPurchasableFrequency + "," + bonbonsPerHourFrequency + "," + freeBonbonsMaxAmount + "," + 
            startingCoins + "," + startingBonbons + "," + rateDialogMinLevel + "," + infoButtonUrl +  "}";
        }
        #endregion


        #region Getters
        public bool CarnivalActivated {
            get {
                return carnivalActivated;
            }
        }

        public bool ModeMapActivated {
            get {
                return modeMapActivated;
            }
        }

        public bool TutorialActivated {
            get {
                return tutorialActivated;
            }
        }

        public bool NewVersionDialogActivated {
            get {
                return newVersionDialogActivated;
            }
        }

        public int InitialSpeed {
            get {
                return initialSpeed;
            }
        }

        public int MaxSpeed {
            get {
                return maxSpeed;
            }
        }

        public int MaxAccelerationDistance {
            get {
                return maxAccelerationDistance;
            }
        }

        public int SceneryChangeTime {
            get {
                return sceneryChangeTime;
            }
        }

        public int GameoverPurchasableFrequency {
            get {
                return gameoverPurchasableFrequency;
            }
        }

        public int BonbonsPerHourFrequency {
            get {
                return bonbonsPerHourFrequency;
            }
        }

        public int FreeBonbonsMaxAmount {
            get {
                return freeBonbonsMaxAmount;
            }
        }

        public int StartingCoins {
            get {
                return startingCoins;
            }
        }

        public int StartingBonbons {
            get {
                return startingBonbons;
            }
        }

        public int RateDialogMinLevel {
            get {
                return rateDialogMinLevel;
            }
        }

        /// <summary>
        /// The property name differs from its field; it returns the "info_url" value, or null when
        /// that key was absent.
        /// </summary>
        public string InfoUrl {
            get {
                return infoButtonUrl;
            }
        }
        #endregion
    }


    /// <summary>
    /// Nine integer amounts from the "store_config" node, one for each store item. Each amount
    /// stays 0 when its key is absent.
    /// </summary>
    public class StoreConfigData {
        #region Section and parameter names
        public const string JSON_NODE_NAME = "store_config";

        private const string TAG_CALDERILLA = "calderilla";
        private const string TAG_MONEDAS = "monedas";
        private const string TAG_STACKOFCOINS = "stack_coins";
        private const string TAG_BAGOFCOINS = "bag_coins";
        private const string TAG_CHESTOFCOINS = "chest_coins";
        private const string TAG_HANDFULOFCHOCOLATES = "handful_of_chocolates";
        private const string TAG_ASSORTMENTOFBONBONS = "assortment_bonbons";
        private const string TAG_BOXOFBONBONS = "box_bonbons";
        private const string TAG_CRATEOFBONBONS = "crate_bonbons";
        #endregion


        #region Variables
        private int calderilla;
        private int monedas;
        private int stackOfCoins;
        private int bagOfCoins;
        private int chestOfCoins;
        private int handfulOfChocolates;
        private int assortmentOfBonbons;
        private int boxOfBonbons;
        private int crateOfBonbons;
        #endregion


        #region Parse
        public StoreConfigData() {
        }

        /// <summary>
        /// Every value must be a quoted integer string, such as "500". A bare number or a
        /// non-numeric string throws, which stops the remaining keys from being read.
        /// </summary>
        public void ParseJson(string jsonNode) {
            Dictionary<string, object> sectionObject = Facebook.MiniJSON.Json.Deserialize(jsonNode) as Dictionary<string, object>;
            if (sectionObject != null) {
                //Store config Calderilla
                if (sectionObject.ContainsKey(TAG_CALDERILLA)) {
                    calderilla = int.Parse((string) sectionObject[TAG_CALDERILLA]);
                }

                //Store config Monedas
                if (sectionObject.ContainsKey(TAG_MONEDAS)) {
                    monedas = int.Parse((string) sectionObject[TAG_MONEDAS]);
                }

                //Store config StackOfCoins
                if (sectionObject.ContainsKey(TAG_STACKOFCOINS)) {
                    stackOfCoins = int.Parse((string) sectionObject[TAG_STACKOFCOINS]);
                }

                //Store config BagOfCoins
                if (sectionObject.ContainsKey(TAG_BAGOFCOINS)) {
                    bagOfCoins = int.Parse((string) sectionObject[TAG_BAGOFCOINS]);
                }

                //Store config ChestOfCoins
                if (sectionObject.ContainsKey(TAG_CHESTOFCOINS)) {
                    chestOfCoins = int.Parse((string) sectionObject[TAG_CHESTOFCOINS]);
                }

                //Store config HandfulOfChocolates
                if (sectionObject.ContainsKey(TAG_HANDFULOFCHOCOLATES)) {
                    handfulOfChocolates = int.Parse((string) sectionObject[TAG_HANDFULOFCHOCOLATES]);
                }

                //Store config AssortmentOfBonbons
                if (sectionObject.ContainsKey(TAG_ASSORTMENTOFBONBONS)) {
                    assortmentOfBonbons = int.Parse((string) sectionObject[TAG_ASSORTMENTOFBONBONS]);
                }

                //Store config BoxOfBonbons
                if (sectionObject.ContainsKey(TAG_BOXOFBONBONS)) {
                    boxOfBonbons = int.Parse((string) sectionObject[TAG_BOXOFBONBONS]);
                }

                //Store config CrateOfBonbons
                if (sectionObject.ContainsKey(TAG_CRATEOFBONBONS)) {
                    crateOfBonbons = int.Parse((string) sectionObject[TAG_CRATEOFBONBONS]);
                }
            }
        }

        /// <summary>
        /// Dumps the nine amounts in declaration order, comma separated.
        /// </summary>
        public override string ToString() {
            return "{" + calderilla + "," + monedas + "," + stackOfCoins + "," + bagOfCoins + "," + chestOfCoins + ","
            + handfulOfChocolates + "," + assortmentOfBonbons + "," + boxOfBonbons + "," + crateOfBonbons + "}";
        }
        #endregion


        #region Getters
        public int Calderilla {
            get {
                return calderilla;
            }
        }

        public int Monedas {
            get {
                return monedas;
            }
        }

        public int StackOfCoins {
            get {
                return stackOfCoins;
            }
        }

        public int BagOfCoins {
            get {
                return bagOfCoins;
            }
        }

        public int ChestOfCoins {
            get {
                return chestOfCoins;
            }
        }

        public int HandfulOfChocolates {
            get {
                return handfulOfChocolates;
            }
        }

        public int AssortmentOfBonbons {
            get {
                return assortmentOfBonbons;
            }
        }

        public int BoxOfBonbons {
            get {
                return boxOfBonbons;
            }
        }

        public int CrateOfBonbons {
            get {
                return crateOfBonbons;
            }
        }
        #endregion
    }


    #region Promotional Codes configuration
    /// <summary>
    /// Keeps one shared, flat list of promotional entries, with one entry per item under each code.
    /// ParseObject reuses this instance, so every reference to it sees the latest parse.
    /// </summary>
    public class PromotionalCodesConfigManager {
        #region Section and parameter names
        public const string JSON_NODE_NAME = "promotional_codes";
        private const string TAG_CODE = "code";
        private const string TAG_ITEMS = "items";
        #endregion


        #region Variables
        private static PromotionalCodesConfigManager promotionalCodesManager;
        private List<PromotionalCodesConfigData> promotionalCodes;
        #endregion


        private PromotionalCodesConfigManager() {
            promotionalCodes = new List<PromotionalCodesConfigData>();
        }

        #region Parse
        public static PromotionalCodesConfigManager GetInstance() {
            if (promotionalCodesManager == null) {
                promotionalCodesManager = new PromotionalCodesConfigManager();
            }
            return promotionalCodesManager;
        }

        /// <summary>
        /// Expected shape: an array of objects, each with a "code" string and an "items" array. The
        /// list is cleared only when the input is an array, so other input keeps the old entries.
        /// Each item becomes its own entry tagged with its code; for example,
        /// [{code:"A",items:[x,y]},{code:"B",items:[z]}] yields three entries: A, A, B. An element
        /// without "code" or "items", or whose items value is not an array, adds nothing.
        /// </summary>
        public void ParseJson(string jsonNode) {
            List<object> codesObject = Facebook.MiniJSON.Json.Deserialize(jsonNode) as List<object>;
            if (codesObject != null) {
                promotionalCodes.Clear();
                for (int i = 0; i < codesObject.Count; i++) {
                    // Serializing and deserializing again turns the element into a fresh
                    // dictionary, the same way nested nodes are handled elsewhere in this file.
                    Dictionary<string, object> sectionObject = Facebook.MiniJSON.Json.Deserialize(Facebook.MiniJSON.Json.Serialize(codesObject[i])) as Dictionary<string, object>;
                    if (sectionObject.ContainsKey(TAG_CODE)) {
                        string code = (string) sectionObject[TAG_CODE];
                        if (sectionObject.ContainsKey(TAG_ITEMS)) {
                            List<object> itemsObject = Facebook.MiniJSON.Json.Deserialize(Facebook.MiniJSON.Json.Serialize(sectionObject[TAG_ITEMS])) as List<object>;
                            if (itemsObject != null) {
                                for (int j = 0; j < itemsObject.Count; j++) {
                                    PromotionalCodesConfigData newOffer = new PromotionalCodesConfigData();
                                    // The code is passed separately because it sits on the parent
                                    // object, not on the item.
                                    newOffer.ParseJson(code, Facebook.MiniJSON.Json.Serialize(itemsObject[j]));
                                    promotionalCodes.Add(newOffer);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Always returns a new list, empty for a null code or no match. An entry is included when
        /// its code equals the argument exactly and the local time lies between its start and end
        /// dates, both ends inclusive. A missing start_date leaves DateTime.MinValue, which always
        /// passes the start check. A missing or unparseable end_date also leaves MinValue, which
        /// always fails the end check, so that entry is never active.
        /// </summary>
        public List<PromotionalCodesConfigData> GetActiveItemsByCode(string code) {
            List<PromotionalCodesConfigData> resultItems = new List<PromotionalCodesConfigData>(); ;
            if (code != null && promotionalCodes != null) {
                for (int i = 0, length = promotionalCodes.Count; i < length; i++) {
                    PromotionalCodesConfigData currentOffer = promotionalCodes[i];
                    // Logs the dates of every entry scanned, including entries that do not match.
                    Debug.Log("Dates: " + currentOffer.StartDate.ToShortDateString() + " -- " + currentOffer.EndDate.ToShortDateString());
                    if (currentOffer.Code != null && currentOffer.Code == code && currentOffer.StartDate <= System.DateTime.Now && currentOffer.EndDate >= System.DateTime.Now) {
                        resultItems.Add(currentOffer);
                    }
                }
            }
            return resultItems;
        }
        #endregion


        #region ToString
        /// <summary>
        /// Joins each entry's ToString with a trailing comma after every entry; an empty list gives
        /// "{}".
        /// </summary>
        public override string ToString() {
            string promotionalCodesString = "{";
            if (promotionalCodes != null && promotionalCodes.Count > 0) {
                foreach (PromotionalCodesConfigData offersData in promotionalCodes) {
                    promotionalCodesString += offersData.ToString() + ",";
                }
            }

            return promotionalCodesString + "}";
        }
        #endregion


        #region Getters
        /// <summary>
        /// Returns the live list; ParseJson clears and refills this same object on the next array
        /// parse.
        /// </summary>
        public List<PromotionalCodesConfigData> PromotionalCodes {
            get {
                return promotionalCodes;
            }
        }
        #endregion
    }

    /// <summary>
    /// One item granted by a promotional code. Unlike SpecialOfferConfigData, its ids are parsed as
    /// integers.
    /// </summary>
    public class PromotionalCodesConfigData {
        #region Section and parameter names
        private const string TAG_ITEMID = "item_id";
        private const string TAG_PURCHASABLEID = "purchasable_id";
        private const string TAG_AMOUNTTOADD = "amount_to_add";
        private const string TAG_STARTDATE = "start_date";
        private const string TAG_ENDDATE = "end_date";
        private const string TAG_CODE = "code";
        private const string TAG_ITEMS = "items";
        #endregion


        #region Variables
        private int itemId;
        private int purchasableId;
        private int amountToAdd;
        private System.DateTime startDate;
        private System.DateTime endDate;
        private string code;
        #endregion


        #region Parse
        public PromotionalCodesConfigData() {
        }

        /// <summary>
        /// The code argument is stored only if jsonNode parses to an object. Otherwise the entry
        /// keeps a null code and GetActiveItemsByCode never returns it. item_id, purchasable_id and
        /// amount_to_add must be quoted integer strings. Dates use TryParse, which gives
        /// DateTime.MinValue on failure.
        /// </summary>
        public void ParseJson(string code, string jsonNode) {
            Dictionary<string, object> sectionObject = Facebook.MiniJSON.Json.Deserialize(jsonNode) as Dictionary<string, object>;

            if (sectionObject != null) {
                //Promotional code
                this.code = code;

                //Promotional code's Item ID
                if (sectionObject.ContainsKey(TAG_ITEMID)) {
                    itemId = int.Parse((string) sectionObject[TAG_ITEMID]);
                }

                //Promotional code's Purchasable ID
                if (sectionObject.ContainsKey(TAG_PURCHASABLEID)) {
                    purchasableId = int.Parse((string) sectionObject[TAG_PURCHASABLEID]);
                }

                //Promotional code's amount to add
                if (sectionObject.ContainsKey(TAG_AMOUNTTOADD)) {
                    amountToAdd = int.Parse((string) sectionObject[TAG_AMOUNTTOADD]);
                }

                //Promotional code start date
                if (sectionObject.ContainsKey(TAG_STARTDATE)) {
                    string startDateString = (string) sectionObject[TAG_STARTDATE];
                    System.DateTime.TryParse(startDateString, out startDate);
                }

                //Promotional code end date
                if (sectionObject.ContainsKey(TAG_ENDDATE)) {
                    string endDateString = (string) sectionObject[TAG_ENDDATE];
                    System.DateTime.TryParse(endDateString, out endDate);
                }
            }
        }

        public bool IsValid() {
            return true;
        }

        /// <summary>
        /// Dumps the fields with the code last, using culture-dependent short dates.
        /// </summary>
        public override string ToString() {
            return "{" + itemId + "," + purchasableId + "," + amountToAdd + ","
            + startDate.ToShortDateString() + "," + endDate.ToShortDateString() + "," + code + "}";
        }
        #endregion


        #region Getters
        public int ItemId {
            get {
                return itemId;
            }
        }

        public int PurchasableId {
            get {
                return purchasableId;
            }
        }

        public int AmountToAdd {
            get {
                return amountToAdd;
            }
        }

        public System.DateTime StartDate {
            get {
                return startDate;
            }
        }

        public System.DateTime EndDate {
            get {
                return endDate;
            }
        }

        public string Code {
            get {
                return code;
            }
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// An ordered list of mission-id triples from the "missions" array. It is a single shared
    /// instance, so ParseObject refills it in place instead of replacing it.
    /// </summary>
    public class MissionsConfigData {
        #region Section and parameter names
        public const string JSON_NODE_NAME = "missions";
        #endregion

        #region Variables
        private static MissionsConfigData instance;
        private List<MissionsData> missions;
        #endregion

        private MissionsConfigData() {
            missions = new List<MissionsData>();
        }

        #region Parse
        public static MissionsConfigData GetInstance() {
            if (instance == null) {
                instance = new MissionsConfigData();
            }
            return instance;
        }

        /// <summary>
        /// Does nothing unless the input is an array; otherwise it clears the list and rebuilds it
        /// in array order. Each element must be an object containing all three of "mission1",
        /// "mission2" and "mission3". A missing key throws KeyNotFoundException, and a non-string
        /// value throws on the cast. Array order matters because GetMissionsId looks missions up by
        /// position.
        /// </summary>
        public void ParseJson(string jsonNode) {
            List<object> missionsObject = Facebook.MiniJSON.Json.Deserialize(jsonNode) as List<object>;
            if (missionsObject != null) {
                missions.Clear();
                // Despite its name, this variable is only the array index.
                for (int completedMissions = 0; completedMissions < missionsObject.Count; completedMissions++) {
                    Dictionary<string, object> sectionObject = Facebook.MiniJSON.Json.Deserialize(Facebook.MiniJSON.Json.Serialize(missionsObject[completedMissions])) as Dictionary<string, object>;
                    string mission1 = (string) sectionObject["mission1"];
                    string mission2 = (string) sectionObject["mission2"];
                    string mission3 = (string) sectionObject["mission3"];

                    missions.Add(new MissionsData(mission1, mission2, mission3));
                }
            }
        }
        #endregion

        public int GetCount() {
            return missions.Count;
        }

        /// <summary>
        /// Maps multiplier 1 to 16 onto list index multiplier minus 1; for example, 3 reads index
        /// 2. The list must hold at least that many entries, or the indexer throws
        /// ArgumentOutOfRangeException. Any multiplier outside 1 to 16, including 0 and negatives,
        /// returns a new array of three fixed default ids instead.
        /// </summary>
        public string[] GetMissionsId(int multiplier) {
            if (multiplier > 0 && multiplier < 17) {
                int count = multiplier - 1;
                return new string[] { missions[count].mission1, missions[count].mission2, missions[count].mission3 };
            }
            return new string[] { "Mission_Immortal", "Mission_GetXScoreInAGame", "Mission_GetXCoins3" };
        }

        /// <summary>
        /// A plain holder for one row of three ids, visible only inside MissionsConfigData.
        /// </summary>
        private class MissionsData {
            public string mission1;
            public string mission2;
            public string mission3;

            public MissionsData(string mission1, string mission2, string mission3) {
                this.mission1 = mission1;
                this.mission2 = mission2;
                this.mission3 = mission3;
            }
        }
    }

    /// <summary>
    /// A/B test settings from the "abtest" node: an enable flag, an alternative percentage and an
    /// alternative configuration URL. CheckABTest reads Enabled to decide how the load finishes.
    /// </summary>
    public class ABTestConfigData {
        #region Section and parameter names
        public const string JSON_NODE_NAME = "abtest";
        private const string TAG_AB_TEST_ENABLED = "ab_test_enabled";
        private const string TAG_AB_TEST_ALT_CONFIG = "ab_test_alternative_config";
        private const string TAG_AB_TEST_ALT_PERCENTAGE = "ab_test_alternative_percentage";
        #endregion
		
		
        #region Variables
        private bool enabled;
        private float alternativePercentage;
        private string alternativeConfigUrl;      
        #endregion
 
 
        #region Parse
        /// <summary>
        /// Sets defaults for use before any parse; alternativePercentage relies on its implicit 0.
        /// </summary>
        public ABTestConfigData() {
            enabled = false;
            alternativeConfigUrl = string.Empty;
        }

        /// <summary>
        /// Unlike the other sections, each absent key resets its field to the default, so the
        /// object reflects only the node just parsed. The percentage must be a quoted number, and
        /// float.Parse uses the current culture, so "12.5" can fail on a device whose decimal
        /// separator is a comma. A non-boolean "ab_test_enabled" throws on the cast.
        /// </summary>
        public void ParseJson(string jsonNode) {
            Dictionary<string, object> sectionObject = Facebook.MiniJSON.Json.Deserialize(jsonNode) as Dictionary<string, object>;

            if (sectionObject != null) {
                //AB Test activated
                if (sectionObject.ContainsKey(TAG_AB_TEST_ENABLED)) {
                    enabled = (bool) sectionObject[TAG_AB_TEST_ENABLED];
                } else {
                    enabled = false;
                }

                //AB Test alternative percentage
                if (sectionObject.ContainsKey(TAG_AB_TEST_ALT_PERCENTAGE)) {
                    alternativePercentage = float.Parse((string) sectionObject[TAG_AB_TEST_ALT_PERCENTAGE]);
                } else {
                    alternativePercentage = 0f;
                }

                //AB Test alternative config url
                if (sectionObject.ContainsKey(TAG_AB_TEST_ALT_CONFIG)) {
                    alternativeConfigUrl = (string) sectionObject[TAG_AB_TEST_ALT_CONFIG];
                } else {
                    alternativeConfigUrl = string.Empty;
                }
            }
        }

        /// <summary>
        /// Prints the three values separated by ", " inside braces.
        /// </summary>
        public override string ToString() {
            string abTestString = "{";
            abTestString += enabled + ", " + alternativePercentage + ", " + alternativeConfigUrl;
            return abTestString + "}";
        }
        #endregion
		
		
        #region Getters
        public bool Enabled {
            get {
                return enabled;
            }
        }

        public float AlternativePercentage {
            get {
                return alternativePercentage;
            }
        }

        public string AlternativeConfigUrl {
            get {
                return alternativeConfigUrl;
            }
        }
        #endregion
    }

    /// <summary>
    /// A single content switch from the "new_content" node; it stays false unless the key is
    /// present and true.
    /// </summary>
    public class NewContentConfigData {
        #region Section and parameter names
        public const string JSON_NODE_NAME = "new_content";
        private const string TAG_INDEPENDENCE = "independence_day";
        #endregion
        
        #region Variables
        private bool independenceDay;
        #endregion
        #region Parse
        public NewContentConfigData() {
        }

        /// <summary>
        /// The value must be a JSON boolean, or the cast throws. An absent key leaves the earlier
        /// value.
        /// </summary>
        public void ParseJson(string jsonNode) {
            Dictionary<string, object> sectionObject = Facebook.MiniJSON.Json.Deserialize(jsonNode) as Dictionary<string, object>;

            if (sectionObject != null) {
                //Independence Day content activated
                if (sectionObject.ContainsKey(TAG_INDEPENDENCE)) {
                    independenceDay = (bool) sectionObject[TAG_INDEPENDENCE];
                }
            }
        }

        public override string ToString() {
            return "{Independence Day: " + independenceDay + "}";
        }
        #endregion
        #region Getters
        public bool IndependenceDay {
            get {
                return independenceDay;
            }
        }
        #endregion
    }

    #endregion



    #region GameObject & Singleton
    /// <summary>
    /// Points at the component instance once Awake runs; GetInstance falls back to constructing one
    /// if nothing is set.
    /// </summary>
    private static ConfigManager thisManager = null;

    public delegate void ConfigLoaded();

    /// <summary>
    /// Static, so subscribers need no instance. On every load path it is raised before
    /// configLoadedFlag is set, so a handler that checks the flag during the callback still sees
    /// false.
    /// </summary>
    public static event ConfigLoaded configLoaded;

    /// <summary>
    /// Returns the scene instance once Awake has run. Before that, it builds one with new; that
    /// object belongs to no GameObject, so Unity calls no Awake on it and it starts no download.
    /// </summary>
    public static ConfigManager GetInstance() {
        if (thisManager == null) {
            thisManager = new ConfigManager();
        }
        return thisManager;
    }

    /// <summary>
    /// This is the only assignment of JSON_SECTION, so ParseObject always reads the "android"
    /// block.
    /// </summary>
    private ConfigManager() {
        JSON_SECTION = ANDROID_JSON_SECTION;
    }
    #endregion



    #region Variables
    //The sections for the configuration files
    private const string ANDROID_JSON_SECTION = "android";
    private const string IOS_JSON_SECTION = "ios";
    /// <summary>
    /// Top-level key holding the configuration's version as a quoted integer. Remote and cached
    /// copies are compared by it.
    /// </summary>
    private const string VERSION_SECTION = "json_version";
    /// <summary>
    /// Static, and read by ParseObject to pick the platform block inside the downloaded object.
    /// </summary>
    private static string JSON_SECTION;

    //The third party keys
    public const string HASOFFER_KEY = "Hasoffers_mobile_tracking";
    /// <summary>
    /// Keys to pass to ThirdPartyConfig.GetThirdParty; they must match the JSON keys exactly.
    /// </summary>
    public const string FYBER_KEY = "sponsor_pay";
    public const string GAMEANALYTICS_KEY = "game_analytics";

    //The configuration variables
    private CurrentBuildConfigData currentBuildConfig = null;
    /// <summary>
    /// Each section reference is either replaced or set to null on every ParseObject call whose
    /// platform block is found.
    /// </summary>
    private SmartAdsConfigData smartAdsConfig = null;
    private ThirdPartyConfigData thirdPartyConfig = null;
    private GameConfigData gameConfig = null;
    private StoreConfigData storeConfig = null;
    private ABTestConfigData abTestConfig = null;
    private NewContentConfigData newContentConfig = null;
    private MissionsConfigData missionsConfig = null;
    private PromotionalCodesConfigManager promotionalCodesConfig = null;

    /// <summary>
    /// Remembers for this instance's lifetime that the update dialog was shown, so an optional
    /// update is offered only once.
    /// </summary>
    private bool updateDialogShowed = false;

    //The configuration loaded flag
    public bool configLoadedFlag = false;
    public bool flurryInit = false;
    
    //The configuration url
    private const string JSON_URL = "http://config-host.example/config_1_5_2.json";
    private const string JSON_NAME = "config_com.peltara.runforrestrun";
    /// <summary>
    /// A cache separate from JSON_NAME, so the alternative configuration's version is compared only
    /// with its own earlier copy.
    /// </summary>
    private const string JSON_ALT_NAME = "config_com.peltara.runforrestrun_alt";
    #endregion



    #region Awake & LoadURLConfiguration
    /// <summary>
    /// Order matters: CheckGroup runs before CurrentGroup is read. Only group B with a non-empty
    /// "ab_test_url" in PlayerPrefs loads the alternative URL; every other case loads the main URL.
    /// The coroutines are started by name, so renaming either method must be matched in these
    /// strings.
    /// </summary>
    void Awake() {
        // Keeps this component's GameObject alive across scene loads, so the parsed sections and
        // the singleton reference persist.
        DontDestroyOnLoad(this);
        thisManager = this;
        ABTestManager.Instance.CheckGroup();

        if (ABTestManager.Instance.CurrentGroup != ABTestManager.Group.B) {
            StartCoroutine("ParseJson", JSON_URL);
        } else {
            if (PlayerPrefs.HasKey("ab_test_url")) {
                string altJsonUrl = PlayerPrefs.GetString("ab_test_url", null);
                // An empty stored URL counts the same as no URL and falls back to the main
                // configuration.
                if (altJsonUrl != null && altJsonUrl.Length > 0) {
                    StartCoroutine("ParseABTestJson", altJsonUrl);
                } else {
                    StartCoroutine("ParseJson", JSON_URL);
                }
            } else {
                StartCoroutine("ParseJson", JSON_URL);
            }
        } 

        
    }

    /// <summary>
    /// Reads the cached copy first, so it can be used if the download fails or times out. Then it
    /// downloads, decides between the remote and cached copies by version, parses the winner, and
    /// finishes through CheckABTest(false).
    /// </summary>
    public System.Collections.IEnumerator ParseJson(string jsonUrl) {
        //Check cached configurations
        string fileSaved = DataUtils.ReadFileFromDisk(JSON_NAME);

        //If we read a file from disk
        Dictionary<string, object> savedObject = null;
        // A cache that fails to deserialize is logged and treated as absent rather than stopping
        // the coroutine.
        try {
            savedObject = Facebook.MiniJSON.Json.Deserialize(fileSaved) as Dictionary<string, object>;
        } catch (System.Exception e) {
            SerializingException(e);
            savedObject = null;
        }

        DebugLogMessage("ParseJson, Reading url: " + jsonUrl);

        WWW www = new WWW(jsonUrl);
        float elapsedTime = 0.0f;
        // Polls once per frame and gives up after 5 seconds of accumulated Time.deltaTime. That
        // time is scaled by Time.timeScale, so slow motion stretches the wait. After a break,
        // isDone is still false, which sends control to the offline branch below.
        while (!www.isDone) {
            elapsedTime += Time.deltaTime;
            if (elapsedTime >= 5.0f) {
                break;
            }
            yield return null;
        }
        // The download succeeds only when it finished in time and reported no error text.
        if (www.isDone && string.IsNullOrEmpty(www.error)) {
            string response = www.text;
            DebugLogMessage(elapsedTime + " : " + response);

            Dictionary<string, object> responseObject = null;
            try {
                responseObject = Facebook.MiniJSON.Json.Deserialize(response) as Dictionary<string, object>;
            } catch (System.Exception e) {
                SerializingException(e);
                responseObject = null;
            }

            // The remote copy is used only if it parsed and carries "json_version". Then it is
            // compared with the cache, or used directly if there is no versioned cache.
            if (responseObject != null && responseObject.ContainsKey(VERSION_SECTION)) {
                if (savedObject != null && savedObject.ContainsKey(VERSION_SECTION)) {
                    // Both versions must be quoted integers. Example: remote "12" against cached
                    // "11" saves and parses the remote copy. Remote "11" against cached "11", or
                    // against "12", parses the cached copy.
                    int versionRemote = int.Parse((string) responseObject[VERSION_SECTION]);
                    int versionLocal = int.Parse((string) savedObject[VERSION_SECTION]);
                    if (versionRemote > versionLocal) {
                        DebugLogMessage("New configuration file. Saving to disk");
                        // Called with the request URL and the cache name before the remote object
                        // is parsed.
                        DataUtils.SaveFileToDisk(jsonUrl, JSON_NAME);
                        ParseObject(responseObject);
                    } else {
                        DebugLogMessage("Configuration file already downloaded. Not saving to disk");
                        ParseObject(savedObject);
                    }
                } else {
                    DebugLogMessage("Creating local configuration file");
                    DataUtils.SaveFileToDisk(jsonUrl, JSON_NAME);
                    ParseObject(responseObject);
                }
            } else {
                // When the remote copy is unusable, a versioned cache is parsed instead. Without
                // one, nothing is parsed and every section keeps its earlier state, which is null
                // on a first load. CheckABTest still runs afterwards.
                if (savedObject != null && savedObject.ContainsKey(VERSION_SECTION)) {
                    DebugLogMessage("Remote configuration file is empty or doesn't have a version number.");
                    ParseObject(savedObject);
                }
            }

            // Passes false because this is already the main configuration, so the load must end
            // here rather than start again.
            CheckABTest(false);
        } else {
            // fileSaved can be non-null while savedObject is null, for example when the cache did
            // not deserialize. In that case ParseObject only logs its error and the sections are
            // unchanged.
            if (fileSaved != null) {
                ParseObject(savedObject);
                CheckABTest(false);
            } else {
                // With no download and no cache, the event and flag are still raised, so waiting
                // code moves on with null sections.
                Debug.LogError(string.Format("Fail Whale!\n{0}", www.error));
                if (configLoaded != null) {
                    configLoaded();
                }
                configLoadedFlag = true;
            }
        }
    }

    /// <summary>
    /// Follows the same flow as ParseJson but uses the alternative cache name. It passes true to
    /// CheckABTest, so a configuration that turns the A/B test off causes the main configuration to
    /// be loaded.
    /// </summary>
    public System.Collections.IEnumerator ParseABTestJson(string jsonUrl) {
        //Check cached configurations
        string fileSaved = DataUtils.ReadFileFromDisk(JSON_ALT_NAME);

        //If we read a file from disk
        Dictionary<string, object> savedObject = null;
        try {
            savedObject = Facebook.MiniJSON.Json.Deserialize(fileSaved) as Dictionary<string, object>;
        } catch (System.Exception e) {
            SerializingException(e);
            savedObject = null;
        }

        DebugLogMessage("ParseABTestJson, Reading url: " + jsonUrl);

        WWW www = new WWW(jsonUrl);
        float elapsedTime = 0.0f;
        while (!www.isDone) {
            elapsedTime += Time.deltaTime;
            if (elapsedTime >= 5.0f) {
                break;
            }
            yield return null;
        }
        if (www.isDone && string.IsNullOrEmpty(www.error)) {
            string response = www.text;
            DebugLogMessage(elapsedTime + " : " + response);

            Dictionary<string, object> responseObject = null;
            try {
                responseObject = Facebook.MiniJSON.Json.Deserialize(response) as Dictionary<string, object>;
            } catch (System.Exception e) {
                SerializingException(e);
                responseObject = null;
            }

            if (responseObject != null && responseObject.ContainsKey(VERSION_SECTION)) {
                if (savedObject != null && savedObject.ContainsKey(VERSION_SECTION)) {
                    int versionRemote = int.Parse((string) responseObject[VERSION_SECTION]);
                    int versionLocal = int.Parse((string) savedObject[VERSION_SECTION]);
                    if (versionRemote > versionLocal) {
                        DebugLogMessage("New configuration file. Saving to disk");
                        DataUtils.SaveFileToDisk(jsonUrl, JSON_ALT_NAME);
                        ParseObject(responseObject);
                    } else {
                        DebugLogMessage("Configuration file already downloaded. Not saving to disk");
                        ParseObject(savedObject);
                    }
                } else {
                    DebugLogMessage("Creating local configuration file");
                    DataUtils.SaveFileToDisk(jsonUrl, JSON_ALT_NAME);
                    ParseObject(responseObject);
                }
            } else {
                if (savedObject != null && savedObject.ContainsKey(VERSION_SECTION)) {
                    DebugLogMessage("Remote configuration file is empty or doesn't have a version number.");
                    ParseObject(savedObject);
                }
            }

            CheckABTest(true);            
        } else {
            if (fileSaved != null) {
                ParseObject(savedObject);
                CheckABTest(true);                
            } else {
                Debug.LogError(string.Format("Fail Whale!\n{0}", www.error));
                if (configLoaded != null) {
                    configLoaded();
                }
                configLoadedFlag = true;
            }
        }
    }

    /// <summary>
    /// Finishes a load. An enabled A/B test initialises ABTestManager and signals completion.
    /// Otherwise the test is cleaned up, and then either the main configuration is loaded again
    /// (alternative path) or completion is signalled (main path). This way each full load raises
    /// configLoaded once.
    /// </summary>
    private void CheckABTest(bool reParseIfABTestDisabled)
    {
        // A missing "abtest" section leaves abTestConfig null, which counts as disabled.
        if (abTestConfig != null && abTestConfig.Enabled) {
            ABTestManager.Instance.InitABTest();
            if (configLoaded != null) {
                configLoaded();
            }
            configLoadedFlag = true;
        } else {
            ABTestManager.Instance.CleanABTest();
            if (reParseIfABTestDisabled) {
                // Completion is not signalled here; the restarted ParseJson ends in
                // CheckABTest(false), which raises the event.
                StartCoroutine("ParseJson", JSON_URL);
            } else {
                if (configLoaded != null) {
                    configLoaded();
                }
                configLoadedFlag = true;
            }
        }
    }



    #endregion



    #region Parsing & ToString
    /// <summary>
    /// Logs the full exception text; callers then continue with a null object.
    /// </summary>
    public void SerializingException(System.Exception e) {
        UnityEngine.Debug.Log("ConfigManager: EXCEPTION parsing config json: " + e.ToString());
    }

    /// <summary>
    /// Parses the platform block into the section objects, in a fixed order. An exception from any
    /// section's ParseJson is not caught here, so it also ends the calling coroutine before
    /// CheckABTest can signal completion.
    /// </summary>
    public void ParseObject(Dictionary<string, object> objectToParse) {
        //get the correct section of the json (Android or IOS), an inside that for the Configuration section
        object sectionObject = null;
        // Requires a non-null dictionary that contains the platform key. Otherwise every section
        // is left as it was and only an error is logged.
        if (objectToParse != null && objectToParse.TryGetValue(JSON_SECTION, out sectionObject)) {
            DebugLogMessage("ResponseObject: " + objectToParse);
            DebugLogMessage("Casting");
            // A direct cast, so a platform value that is not a JSON object throws
            // InvalidCastException instead of becoming null.
            Dictionary<string, object> sectionConfigurationArray = (Dictionary<string, object>) sectionObject;
            DebugLogMessage("SectionObject: " + sectionConfigurationArray);

            //Now we can parse the data
            if (sectionConfigurationArray != null) {
                //CurrentBuild config
                object currentBuildObject = string.Empty;
                if (sectionConfigurationArray.TryGetValue(CurrentBuildConfigData.JSON_NODE_NAME, out currentBuildObject)) {
                    currentBuildConfig = new CurrentBuildConfigData();
                    currentBuildConfig.ParseJson(Facebook.MiniJSON.Json.Serialize(currentBuildObject));
                    // IsLastestBuild runs here on every parse even though DebugLogMessage discards
                    // its text, because the argument is built before the call.
                    DebugLogMessage("CurrentBuild: " + currentBuildConfig.ToString() + " -- " + currentBuildConfig.IsLastestBuild());
                } else {
                    currentBuildConfig = null;
                }

                //SmartAds config
                object smartAdsObject = string.Empty;
                if (sectionConfigurationArray.TryGetValue(SmartAdsConfigData.JSON_NODE_NAME, out smartAdsObject)) {
                    smartAdsConfig = new SmartAdsConfigData();
                    smartAdsConfig.ParseJson(Facebook.MiniJSON.Json.Serialize(smartAdsObject));
                    DebugLogMessage("SmartAds: " + smartAdsConfig.ToString());
                } else {
                    smartAdsConfig = null;
                }

                //ThirdPary config
                object thirdPartyObject = string.Empty;
                if (sectionConfigurationArray.TryGetValue(ThirdPartyConfigData.JSON_NODE_NAME, out thirdPartyObject)) {
                    thirdPartyConfig = new ThirdPartyConfigData();
                    thirdPartyConfig.ParseJson(Facebook.MiniJSON.Json.Serialize(thirdPartyObject));
                    DebugLogMessage("ThirdParty: " + thirdPartyConfig.ToString());
                } else {
                    thirdPartyConfig = null;
                }

                //GameConfig config
                object gameConfigObject = string.Empty;
                if (sectionConfigurationArray.TryGetValue(GameConfigData.JSON_NODE_NAME, out gameConfigObject)) {
                    gameConfig = new GameConfigData();
                    gameConfig.ParseJson(Facebook.MiniJSON.Json.Serialize(gameConfigObject));
                    DebugLogMessage("GameConfig: " + gameConfig.ToString());
                } else {
                    gameConfig = null;
                }

                //StoreConfig config
                object storeConfigObject = string.Empty;
                if (sectionConfigurationArray.TryGetValue(StoreConfigData.JSON_NODE_NAME, out storeConfigObject)) {
                    storeConfig = new StoreConfigData();
                    storeConfig.ParseJson(Facebook.MiniJSON.Json.Serialize(storeConfigObject));
                    DebugLogMessage("StoreConfig: " + storeConfig.ToString());
                } else {
                    storeConfig = null;
                }
              
                object abTestConfigObject = string.Empty;
                if (sectionConfigurationArray.TryGetValue(ABTestConfigData.JSON_NODE_NAME, out abTestConfigObject)) {
                    abTestConfig = new ABTestConfigData();
                    abTestConfig.ParseJson(Facebook.MiniJSON.Json.Serialize(abTestConfigObject));
                    DebugLogMessage("ABTestConfig: " + abTestConfig.ToString());
                } else {
                    abTestConfig = null;
                }

                //New Content config
                object newContentObject = string.Empty;
                if (sectionConfigurationArray.TryGetValue(NewContentConfigData.JSON_NODE_NAME, out newContentObject)) {
                    newContentConfig = new NewContentConfigData();
                    newContentConfig.ParseJson(Facebook.MiniJSON.Json.Serialize(newContentObject));
                    DebugLogMessage("NewContent: " + newContentConfig.ToString());
                } else {
                    newContentConfig = null;
                }

                // Mission
                object missionsObject = string.Empty;
                if (sectionConfigurationArray.TryGetValue(MissionsConfigData.JSON_NODE_NAME, out missionsObject)) {
                    // Missions and promotional codes reuse shared instances, so references held
                    // elsewhere see the new contents. The other sections are new objects, so
                    // references taken before this parse keep the old values.
                    missionsConfig = MissionsConfigData.GetInstance();
                    missionsConfig.ParseJson(Facebook.MiniJSON.Json.Serialize(missionsObject));
                } else {
                    missionsConfig = null;
                }

                //PromotionalCodes config
                object promotionalCodesObject = string.Empty;
                if (sectionConfigurationArray.TryGetValue(PromotionalCodesConfigManager.JSON_NODE_NAME, out promotionalCodesObject)) {
                    promotionalCodesConfig = PromotionalCodesConfigManager.GetInstance();
                    promotionalCodesConfig.ParseJson(Facebook.MiniJSON.Json.Serialize(promotionalCodesObject));
                    DebugLogMessage("Promotional Codes: " + promotionalCodesConfig.ToString());
                } else {
                    promotionalCodesConfig = null;
                }

            }
        } else {
            // Reached for a null input and for a dictionary without the platform key.
            Debug.LogError("ResponseObject null or there is no Json section : " + JSON_SECTION);
        }
    }

    /// <summary>
    /// True only when a build section exists, the running build is older, and either the dialog has
    /// not been shown yet or the update is forced. Example: with force_update true it returns true
    /// on every call, even after a showing; with false it returns true only until ShowUpdateDialog
    /// runs once.
    /// </summary>
    public bool MustShowUpdateDialog() {
        return (currentBuildConfig != null && !currentBuildConfig.IsLastestBuild() && (!updateDialogShowed || currentBuildConfig.ForceUpdate));
    }

    /// <summary>
    /// Sets updateDialogShowed after asking GUIManager for the menu, so the next
    /// MustShowUpdateDialog call already sees the dialog as shown.
    /// </summary>
    public void ShowUpdateDialog() {
        if (MustShowUpdateDialog()) {
            GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_UPDATE_WARNING);
            updateDialogShowed = true;
        }
    }

    /// <summary>
    /// Has an empty body, so the messages are dropped, but callers still build their argument
    /// strings before calling.
    /// </summary>
    public void DebugLogMessage(string message) {
		
    }
    #endregion



    #region Getters
    /// <summary>
    /// Each getter below returns null when its section was missing from the last parsed
    /// configuration or when nothing has been parsed yet.
    /// </summary>
    public CurrentBuildConfigData CurrentBuildConfig {
        get {
            return currentBuildConfig;
        }
    }

    public SmartAdsConfigData SmartAdsConfig {
        get {
            return smartAdsConfig;
        }
    }

    public ThirdPartyConfigData ThirdPartyConfig {
        get {
            return thirdPartyConfig;
        }
    }

    public GameConfigData GameConfig {
        get {
            return gameConfig;
        }
    }

    public StoreConfigData StoreConfig {
        get {
            return storeConfig;
        }
    }

    public ABTestConfigData ABTestConfig {
        get {
            return abTestConfig;
        }
    }

    public NewContentConfigData NewContentConfig {
        get {
            return newContentConfig;
        }
    }

    public MissionsConfigData MissionsConfig {
        get {
            return missionsConfig;
        }
    }

    public PromotionalCodesConfigManager PromotionalCodesConfig {
        get {
            return promotionalCodesConfig;
        }
    }
    #endregion
}
