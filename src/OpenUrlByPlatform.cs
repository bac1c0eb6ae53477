/*
 * Opens the first entry of urlArray when OpenUrl is called; other entries are not read.
 */
using UnityEngine;

public class OpenUrlByPlatform : MonoBehaviour
{
	public string[] urlArray;

    public void OpenUrl()
    {
		string urlString = string.Empty;

		urlString = urlArray[0];

		Application.OpenURL(urlString);
    }
}
