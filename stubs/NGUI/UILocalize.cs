// Stand-in for NGUI's UILocalize: shows the text of its key, in the current language, on the label beside it.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;

	void OnEnable() { OnLocalize(); }

	public void OnLocalize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key)) label.text = Localization.Get(key);
	}
}
