using UnityEngine;

/// <summary>
/// HOW TO USE:
/// Pretty simple. Attach this script to the Video Button.
/// </summary>

public class SFContinueWithVideoButton : MonoBehaviour
{
	public void ContinueWithVideo ()
	{
		// A continue by video is allowed once per run.
		if (!SFContinueVideoManager.Instance.RewardedOnThisRun) {
			GUIManager.GetInstance ().ShowMenu (GUIManager.GUIInterface.GUI_CONTINUE_VIDEO);
		} else {
			Debug.LogError ("Load Video Error. Hide this button.");
		}
	}
}
