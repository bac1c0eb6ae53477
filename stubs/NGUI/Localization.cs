// Stand-in for NGUI's Localization: texts by key for the chosen language, read from the Localization component of the "GUI/Localization" resource.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	// Language name -> key -> text, as the resource holds it.
	public Dictionary<string, Dictionary<string, string>> languages = new Dictionary<string, Dictionary<string, string>>();

	const string RESOURCE = "GUI/Localization";
	const string PREF = "Language";
	static Localization mData;

	// Kept in PlayerPrefs, so the choice made on the first run lasts; English until one is made.
	public static string language
	{
		get { return PlayerPrefs.GetString(PREF, "English"); }
		set
		{
			PlayerPrefs.SetString(PREF, value);
			foreach (UILocalize loc in FindObjectsOfType<UILocalize>()) loc.OnLocalize();
		}
	}

	// The text of key in the current language; the key itself when it has none.
	public static string Get(string key)
	{
		if (key == null) return null;
		if (mData == null)
		{
			GameObject go = Resources.Load(RESOURCE) as GameObject;
			mData = go != null ? go.GetComponent<Localization>() : null;
		}
		Dictionary<string, string> texts;
		string text;
		if (mData != null && mData.languages != null && mData.languages.TryGetValue(language, out texts) && texts != null && texts.TryGetValue(key, out text))
			return text;
		return key;
	}
}
