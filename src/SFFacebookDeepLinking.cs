/*
 * Parses a deep-link URL from Facebook. When its fb_action_types value equals
 * ACTION_TYPE_PROMOCODE, it hands the action_object_map value to
 * FacebookIntegrationManager.DeepLinkingAction. AnalyzeActionObjectInfo separately reads
 * data.promo_code from a JSON string and logs it. The lazily created singleton keeps no instance
 * state.
 */
using UnityEngine;
using Facebook.MiniJSON;
using System.Collections.Generic;

public class SFFacebookDeepLinking 
{
	public static string PARAM_ACTION_TYPE = "fb_action_types";
	public static string ACTION_TYPE_PROMOCODE = "runforresrrun:send";
	public static string ACTION_OBJECT_ID = "action_object_map";
	
	public static string OBJECT_PARAM_PROMOCODE = "promo_code";
	
	
	private static SFFacebookDeepLinking _instance;
	
	private SFFacebookDeepLinking()
	{
		Init ();		
	}
	
	public static SFFacebookDeepLinking Instance
	{
		get
		{
			if (_instance == null)
				_instance = new SFFacebookDeepLinking();
			return _instance;
		}
	}
	
	protected void Init ()
	{
		
	}	
	
	public void AnalyzeDeepLink (string deepLinkingText)
	{
		// The literal text null is treated like a missing link.
		if (deepLinkingText != null && !deepLinkingText.Equals("null"))
		{
			deepLinkingText = CleanString(deepLinkingText);
			
			try
			{
				// Building the Uri only checks the format, since a malformed link throws and is
				// logged below. The parameters are then read from the whole text, not from
				// uri.Query.
				System.Uri uri =new System.Uri(deepLinkingText);
				
				string query = uri.Query;
				
				Debug.Log("-DeepLinkingText: " + deepLinkingText);
				Debug.Log("Query: " + query);
				
				string action = GetParam(deepLinkingText, PARAM_ACTION_TYPE);
				ManageAction(deepLinkingText,action);
			}
			catch(System.Exception e)
			{
				Debug.Log("Deep Linking Exception: " + e.Message);
			}
		}
	}
	
	public void AnalyzeActionObjectInfo(string actionObjectInfo)
	{
		if (actionObjectInfo != null)
		{
			// When the text does not yield a JSON object, the as cast gives null and the error
			// branch runs. A data value that is not an object makes the cast throw.
			Dictionary<string,object> jsonResult = Json.Deserialize(actionObjectInfo) as Dictionary<string,object>;
			if (jsonResult != null && jsonResult.ContainsKey("data"))
			{
				Dictionary<string,object> dataObject = (Dictionary<string,object>) jsonResult["data"];
				if (dataObject != null && dataObject.ContainsKey(OBJECT_PARAM_PROMOCODE))
				{
					string promoCode = (string)dataObject[OBJECT_PARAM_PROMOCODE];
					Debug.Log("Promo Code: " + promoCode);
				}
				else
				{
					Debug.LogError("No Promo Code");
				}
			}
			else
			{
				Debug.LogError("No Promo Code");
			}
		}
	}
	
	private string GetParam(string query, string param)
	{
		string result = null;
		
		if (query != null && param != null)
		{
			// Finds the first occurrence of param anywhere in the text and returns what lies
			// between the next '=' and the next '&', or the end of the text. For
			// a?fb_action_types=x&y=1 it returns x. It returns null if param or '=' is absent.
			int actionIndex = query.IndexOf(param);
			if (actionIndex != -1)
			{
				int equalsIndex = query.IndexOf("=",actionIndex);
				if (equalsIndex != -1)
				{
					int endIndex = query.IndexOf("&",equalsIndex);
					
					if (endIndex != -1)
						result = query.Substring(equalsIndex + 1,endIndex - (equalsIndex + 1));
					else
						result = query.Substring(equalsIndex + 1);

					Debug.Log("Action!!: " + result);
				}
			}
		}
		
		return result;	
	}
	
	private void ManageAction(string query, string action)
	{
		if (action != null && action.Equals(ACTION_TYPE_PROMOCODE))
		{
			string actionObject = GetParam(query,ACTION_OBJECT_ID);
			// With no action_object_map, GetParam returns null and Replace throws; the catch in
			// AnalyzeDeepLink logs it. Double quotes are stripped from the value.
			actionObject = actionObject.Replace("\"",string.Empty);
			Debug.Log("Requesting Action Info: " + action + " -- " + actionObject);
			FacebookIntegrationManager.Instance.DeepLinkingAction(actionObject);
			
		}
		
	}
	
	private string CleanString(string stringToClean)
	{
		// Turns the percent-encoded colon back into ':' and drops the encoded square brackets and
		// single quote before the parameters are searched.
		return stringToClean.Replace("%3A",":").Replace("%5B",string.Empty).Replace("%5D",string.Empty).Replace("%27",string.Empty);
		
	}
	
}
