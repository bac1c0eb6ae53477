/*
 * Update prompt button: UpdateGame opens the build config's download link, or quits when the link
 * is null or empty. CheckCloseButton hides the close button whenever the build config demands a
 * forced update. It runs on Awake, Start and each OnEnable, so the close button's visibility is
 * rechecked every time the object is shown.
 */
using UnityEngine;

public class SFUpdateGameButton : MonoBehaviour {

	public GameObject closeButton;
	private bool forceUpdate;
	
	private void Awake () {
		CheckCloseButton();
	}
	
	private void Start () {
		CheckCloseButton();
	}
	
	private void OnEnable () {
		CheckCloseButton();
	}
	
	public void UpdateGame()
	{
		string link = ConfigManager.GetInstance().CurrentBuildConfig.UpdateDownloadLink;
		if(link != null && link.Length > 0)
			Application.OpenURL(link);
		else
			Application.Quit();
	}

	public void CheckCloseButton() {
		forceUpdate = ConfigManager.GetInstance().CurrentBuildConfig.ForceUpdate;
		Debug.Log("CloseButton Visible: "+(closeButton != null && !forceUpdate));
		if (closeButton != null) {
			closeButton.SetActive(!forceUpdate);
		}
	}
}
