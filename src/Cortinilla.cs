/*
 * Ends a tutorial screen. StartFadeOut fades this object's alpha to 1 over two seconds and fades
 * the tagged sound over the same time; ChangeScene then destroys the sound and loads scene 2
 * unless map mode is on. Pause and quit are reported to analytics, labelled with the current level
 * index.
 */
using UnityEngine;

public class Cortinilla : MonoBehaviour 
{	
	private bool fadeOutStarted = false;
	private UISprite mySprite = null;
    private GameObject sound;

    public void StartFadeOut()
    {
        // The flag turns later calls into no-ops, so the fade and the scene change are scheduled
        // only once.
        if (!fadeOutStarted)
        {
            // Invoke counts scaled time, so with a timeScale of 0 ChangeScene would never run.
            Time.timeScale = 1f;
            fadeOutStarted = true;
            sound = GameObject.FindGameObjectWithTag("Sound");

            if (sound != null)
            {
                sound.GetComponent<TutorialSound>().StartFadeOut(2f);
            }
            TweenAlpha.Begin(this.gameObject, 2f, 1f);
            Invoke("ChangeScene", 2f);
        }
    }

    public void ChangeScene()
    {
        Destroy(sound);
        if (MapLevelManager.Instance.modeMap == false)
        {
            Application.LoadLevel(2);
        }

        Time.timeScale = 1f; 
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            AnalyticsManager.GetInstance().TrackEvent("PauseGui", AnalyticsManager.GetInstance().ParamsFactory.WhichGui("Tutorial " + Application.loadedLevel, "PauseGui"), false);
        }

        AnalyticsManager.GetInstance().PauseSession(paused);
    }

    void OnApplicationQuit()
    {
        AnalyticsManager.GetInstance().TrackEvent("ExitGui", AnalyticsManager.GetInstance().ParamsFactory.WhichGui("Tutorial " + Application.loadedLevel, "ExitGui"), false);
        AnalyticsManager.GetInstance().EndSession();
    }
}
