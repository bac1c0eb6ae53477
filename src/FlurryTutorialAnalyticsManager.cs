/*
 * Forwards application lifecycle events to analytics: Awake initializes it, and pause and quit
 * each log the menu shown at that moment before the session is paused or ended.
 */
using UnityEngine;

public class FlurryTutorialAnalyticsManager : MonoBehaviour {
	
	void Awake () {
		AnalyticsManager.GetInstance().Init();
	}

	void OnApplicationPause(bool paused)
	{
		// Only going to the background logs the menu; the session and the GUI are told on both
		// pause and resume.
		if (paused)
		{
			string activeMenu = GUIManager.GetInstance().GetActualMenuName();
			AnalyticsManager.GetInstance().TrackEvent ("PauseGui", AnalyticsManager.GetInstance ().ParamsFactory.WhichGui (activeMenu, "PauseGui"), false);
		}
		
		
		AnalyticsManager.GetInstance().PauseSession(paused);
		GUIManager.GetInstance().Pause();
		
	}
	
	
	void OnApplicationQuit()
	{
		//Take the active menu
		// Track event exitGui on it
		// Finish the session
		string activeMenu = GUIManager.GetInstance().GetActualMenuName();
		AnalyticsManager.GetInstance().TrackEvent ("ExitGui", AnalyticsManager.GetInstance ().ParamsFactory.WhichGui (activeMenu, "ExitGui"), false);
		AnalyticsManager.GetInstance().EndSession();
	}
	
}
