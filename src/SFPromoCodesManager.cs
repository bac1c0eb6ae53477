/*
 * Turns incoming deep links into promo-code rewards. DeepLinkReceived normalizes the link and
 * pulls out either an offline code or a Facebook action. An offline code is checked straight away.
 * A promo action needs a Facebook login and is sent to FacebookIntegrationManager. The resulting
 * JSON reaches ActionObjectInfoReceived, which finds the code or falls back to the offline one.
 * AnalyzePromoCode then checks the code against configuration and the save game. It either gives
 * the prize or stores an ErrorType in Data and opens the error menu.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Facebook.MiniJSON;

public class SFPromoCodesManager
{
    public static string PARAM_ACTION_TYPE = "fb_action_types";
    public static string ACTION_TYPE_PROMOCODE = "runforresrrun:send";
    public static string ACTION_OBJECT_ID = "action_object_map";
    public static string OBJECT_PARAM_PROMOCODE = "promo_code";
    public static string OFFLINE_PARAM = "promocode";

    public enum ErrorType
    {
        NotLoggedIn,
        NoPromoCode,
        IsUsed,
        IsNotActivated,
        IsNotValid,
        Unknown
    }

    public class PromoCodeData
    {
        public string DeepLink;

        public string Action;
        public string ActionObjectId;
        public string OfflinePromoCode;

        public string PromoCode;
        public bool HasPrizeToGive;

        public ErrorType Error = ErrorType.Unknown;
    }

    private static SFPromoCodesManager _instance;
    public static SFPromoCodesManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SFPromoCodesManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Holds the state of the link being handled. Reset replaces it with a fresh instance.
    /// </summary>
    private PromoCodeData data;
    /// <summary>
    /// Codes already checked during this session, whatever the result. A code in this list is
    /// ignored when it arrives again.
    /// </summary>
    private List<string> usedPromoCodes;

    private SFPromoCodesManager()
    {
        Init();
    }
	
	
	
	private void Init()
	{
		data = new PromoCodeData();
        usedPromoCodes = new List<string>();
	}

    /// <summary>
    /// UsePromoCode must run before Reset because Reset discards data and the code with it.
    /// </summary>
    public void GivePrize()
    {
        if (this.HasPrizeToGive())
        {
            PlayerSaveGame.GetInstance().UsePromoCode(data.PromoCode);

            GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_PROMOTION, true);

            // Reset also rebuilds usedPromoCodes, so after a prize the list of checked codes
            // starts empty again.
            Reset();
        }
    }

    public bool HasPrizeToGive()
    {
        return data != null && data.HasPrizeToGive;
    }

    /// <summary>
    /// Stores the cleaned link on data so RequestActionObjectInfo can later read the action object
    /// id from it.
    /// </summary>
    public void DeepLinkReceived(string deepLink)
    {
        deepLink = CleanString(deepLink);

        data.DeepLink = deepLink;

        AnalyzeDeepLink(data.DeepLink);
    }

    /// <summary>
    /// A null argument is ignored. Otherwise the code comes from data[promo_code] in the JSON, or
    /// falls back to OfflinePromoCode when that entry is missing.
    /// </summary>
    public void ActionObjectInfoReceived(string actionObjectInfo)
    {
        if (actionObjectInfo != null)
        {
            // Json.Deserialize comes from MiniJSON. The "as" cast leaves dict null when the
            // top-level JSON is not an object.
            Dictionary<string, object> dict = Json.Deserialize(actionObjectInfo) as Dictionary<string, object>;

            if (dict != null && dict.ContainsKey("data"))
            {
                Dictionary<string, object> dataObject = (Dictionary<string, object>)dict["data"];
                if (dataObject != null && dataObject.ContainsKey(OBJECT_PARAM_PROMOCODE))
                {
                    data.PromoCode = (string)dataObject[OBJECT_PARAM_PROMOCODE];
                }
                else
                {
                    data.PromoCode = data.OfflinePromoCode;
                }
            }
            else
            {
                data.PromoCode = data.OfflinePromoCode;
            }

            // Reaching this with neither a JSON code nor an offline code shows the NoPromoCode
            // error.
            if (data != null && data.PromoCode != null)
            {
                PrintLog("Promo Code: " + data.PromoCode);
                AnalyzePromoCode(data.PromoCode);
            }
            else
            {
                PrintLog("No Promo Code");
                ShowErrorDialog(ErrorType.NoPromoCode);
            }
        }
    }

    /// <summary>
    /// The literal string "null" is treated like a missing link. A link that Uri cannot parse
    /// throws, and the exception is caught and logged.
    /// </summary>
    private void AnalyzeDeepLink(string deepLink)
    {
        if (deepLink != null && !deepLink.Equals("null"))
        {
            try
            {
                // Parsing only checks that the link is a valid URI. The parameters are then read
                // from the whole string.
                Uri uri = new Uri(deepLink);
                string query = uri.Query;
                PrintLog("DeepLinkingText: " + deepLink);
                PrintLog("Query: " + query);

                data.Action = GetParam(deepLink, PARAM_ACTION_TYPE);
                data.OfflinePromoCode = GetParam(deepLink, OFFLINE_PARAM);

                // Links that carry neither parameter are dropped without showing an error.
                if (data.Action != null || data.OfflinePromoCode != null)
                {
                    CheckLogin();
                }
            }
            catch (Exception ex)
            {
                PrintLog("Deep Linking Exception: " + ex.Message);
            }
        }
    }

    /// <summary>
    /// An offline code skips the Facebook login check entirely. Without one, a login is required
    /// before the action can be resolved.
    /// </summary>
    private void CheckLogin()
    {
        if (FacebookIntegrationManager.Instance.IsLogged() || data.OfflinePromoCode != null)
        {
            if (data.OfflinePromoCode != null)
            {
                PrintLog("Offline Promo Code: " + data.PromoCode);
                data.PromoCode = data.OfflinePromoCode;

                AnalyzePromoCode(data.PromoCode);
            }
            else
            {
                RequestActionObjectInfo(data.Action);
            }
        }
        else
        {
            ShowErrorDialog(ErrorType.NotLoggedIn);
        }
    }

    /// <summary>
    /// Checks run in order: listed in config, active in config, then not yet redeemed in the save
    /// game. The first failing check picks the error that is shown.
    /// </summary>
    private void AnalyzePromoCode(string promoCode)
    {
        // Null codes and codes already checked this session fall through, and only the log line
        // runs.
        bool usePromoCode = (promoCode != null && usedPromoCodes != null && !usedPromoCodes.Contains(promoCode));

        if (promoCode != null && usePromoCode)
        {
            if (IsValid(promoCode))
            {
                if (IsActivated(promoCode))
                {
                    if (!IsUsed(promoCode))
                    {
                        PrintLog("Prize Available!");
                        data.HasPrizeToGive = true;
                        GivePrize();
                    }
                    else
                    {
                        ShowErrorDialog(ErrorType.IsUsed);
                    }
                }
                else
                {
                    ShowErrorDialog(ErrorType.IsNotActivated);
                }
            }
            else
            {
                ShowErrorDialog(ErrorType.IsNotValid);
            }

            // Recorded after the checks, so a repeat of the same code in this session is ignored
            // even when it failed.
            usedPromoCodes.Add(promoCode);
        }

        PrintLog("UsedPromoCode: " + usePromoCode);
    }

    /// <summary>
    /// An exact, case-sensitive match against the configured codes. The loop stops at the first
    /// hit. A missing config gives false.
    /// </summary>
    private bool IsValid(string promoCode)
    {
        bool isValid = false;

        if (ConfigManager.GetInstance().PromotionalCodesConfig != null && ConfigManager.GetInstance().PromotionalCodesConfig.PromotionalCodes != null)
        {
            List<ConfigManager.PromotionalCodesConfigData> list = ConfigManager.GetInstance().PromotionalCodesConfig.PromotionalCodes;

            bool hasCode = false;
            for (int i = 0; i < list.Count && !hasCode; ++i)
            {
                ConfigManager.PromotionalCodesConfigData config = list[i];
                hasCode = config.Code.Equals(promoCode);
            }

            isValid = hasCode;
        }

        return isValid;
    }

    /// <summary>
    /// Active means GetActiveItemsByCode returns at least one item for this code.
    /// </summary>
    private bool IsActivated(string promoCode)
    {
        bool isActivated = false;

        if (ConfigManager.GetInstance().PromotionalCodesConfig != null && ConfigManager.GetInstance().PromotionalCodesConfig.PromotionalCodes != null)
        {
            List<ConfigManager.PromotionalCodesConfigData> list = ConfigManager.GetInstance().PromotionalCodesConfig.GetActiveItemsByCode(promoCode);
            isActivated = list != null && list.Count > 0;
        }

        return isActivated;
    }

    private bool IsUsed(string promoCode)
    {
        return PlayerSaveGame.GetInstance().HasUsedPromoCode(promoCode);
    }

    /// <summary>
    /// The error is stored on data so it can be read through Data before the error menu opens.
    /// </summary>
    private void ShowErrorDialog(ErrorType error)
    {
        data.Error = error;

        GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_PROMOCODE_ERROR);
    }

    /// <summary>
    /// Only the promo-send action type is forwarded. Other actions end here without an error.
    /// </summary>
    private void RequestActionObjectInfo(string action)
    {
        if (action != null && action.Equals(ACTION_TYPE_PROMOCODE))
        {
            string actionId = GetParam(data.DeepLink, ACTION_OBJECT_ID);
            // Quote characters are removed from the id before it is sent to Facebook.
            actionId = actionId.Replace("\"", string.Empty);

            PrintLog("Requesting Action Info: " + action + " -- " + actionId);
            FacebookIntegrationManager.Instance.DeepLinkingAction(actionId);
        }
    }

    /// <summary>
    /// Turns percent-encoded separators, including double-encoded %25 forms, into literal
    /// characters so GetParam can split name=value pairs. An encoded '?' becomes '&amp;' so it ends
    /// a value, and encoded brackets and quotes are dropped.
    /// </summary>
    private string CleanString(string stringToClean)
    {
		return stringToClean.Replace("%3F", "&").Replace("%2522", string.Empty).Replace("%253A", ":").Replace("%3A", ":").Replace("%2F", "/").Replace("%3D", "=").Replace("%26", "&").Replace("%255B", string.Empty).Replace("%255D", string.Empty).Replace("%5B", string.Empty).Replace("%5D", string.Empty);
    }

    /// <summary>
    /// Returns the text between the first '=' after the name and the next '&amp;', or to the end of
    /// the string. It returns null when the name or '=' is missing.
    /// </summary>
    private string GetParam(string query, string param)
    {
        string target = null;

        PrintLog("Getting Param: " + param + " query: " + query);
        if (query != null && param != null)
        {
            // This matches the first place the name appears anywhere in the string, not only at
            // the start of a parameter.
            int index1 = query.IndexOf(param);
            if (index1 != -1)
            {
                PrintLog("Index1: " + index1 + " substring: " + query.Substring(index1));
                int index2 = query.IndexOf("=", index1);
                if (index2 != -1)
                {
                    PrintLog("Index2: " + index2 + " substring: " + query.Substring(index2));
                    // For example, in "x?promocode=ABC&y=1" with the name promocode, this finds
                    // the '&' after ABC and the result is "ABC".
                    int index3 = query.IndexOf("&", index2);
                    if (index3 != -1)
                    {
                        PrintLog("Index31: " + (index2 + 1) + " substring: " + query.Substring((index2 + 1), index3 - (index2 + 1)));
                        target = query.Substring((index2 + 1), index3 - (index2 + 1));
                    }
                    else
                    {
                        PrintLog("Index32: " + (index2 + 1) + " substring: " + query.Substring((index2 + 1)));
                        target = query.Substring((index2 + 1));
                    }
                }
            }
        }

        return target;
    }

    public PromoCodeData Data
    {
        get
        {
            return data;
        }
    }

    /// <summary>
    /// Afterwards data is a fresh PromoCodeData with Error set to Unknown, never null.
    /// </summary>
    public void Reset()
    {
        data = null;
        Init();
    }

    private void PrintLog(string log)
    {
    }
}
