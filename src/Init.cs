/*
 * Sets up the play scene on Awake. It resets and initialises shared managers, applies the sound
 * preference and registers this object's utility children with the scene assembler. It then
 * applies the saved scenery index to textures, fog and skybox, and afterwards handles deep links,
 * pending promo prizes and a game-type analytics event. OnApplicationPause and OnApplicationQuit
 * report the current menu to analytics, and resuming also reapplies sound and immersive mode.
 */
using UnityEngine;

public class Init : MonoBehaviour
{
    public Material[] materials;

	// Use this for initialization
	void Awake ()
    {
		FacebookGuyManager.Instance.Reset();
		MapLevelManager.Instance.Initialize();
        SoundActivate();
        CullDistancesLayers.InitCullDistancesLayers();

        InitSceneAssembleWithUtils();

        if (materials != null && materials.Length > 0)
        {
            // Only the first material is used; an empty or unassigned array leaves the scenery
            // manager's material as it was.
            ForrestSceneryManager.GetInstance().materialToChangeTexture = materials[0];
        }

        // The same saved scenery index drives textures, fog and skybox, so the three stay
        // consistent with each other.
        int actualScenery = SceneAssembler.GetInstance().GetPlayerSavedScenery();

        ForrestSceneryManager forrestManager = ForrestSceneryManager.GetInstance();
        forrestManager.ChangeTextures(actualScenery);
        forrestManager.ChangeFog(actualScenery);

        SkyBoxManager.GetInstance().ChangeSkyBox(actualScenery);

        if (PlayerSaveGame.GetInstance().IsStartPlay())
            PlayerSaveGame.GetInstance().SetStartPlay(true);

        FacebookIntegrationManager.Instance.DeepLinking();
        if (SFPromoCodesManager.Instance.HasPrizeToGive())
        {
        	SFPromoCodesManager.Instance.GivePrize();
        }

        AnalyticsManager.GetInstance().TrackEvent("Game Type",
            AnalyticsManager.GetInstance().ParamsFactory.GameType(), false);
    }

    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            string lastGui = GUIManager.GetInstance().GetActualMenuName();
            AnalyticsManager.GetInstance().TrackEvent("PauseGui",
                AnalyticsManager.GetInstance().ParamsFactory.WhichGui(lastGui, "PauseGui"), false);
        }
        else
        {
            SoundActivate();
            SFImmersiveMode.Activate();
        }

        // The session pause flag is passed straight through, and the GUI pause call runs on both
        // pause and resume.
        AnalyticsManager.GetInstance().PauseSession(paused);

        GUIManager.GetInstance().Pause();
    }
    
    private void OnApplicationQuit()
    {
        string lastGui = GUIManager.GetInstance().GetActualMenuName();
        AnalyticsManager.GetInstance().TrackEvent("ExitGui",
            AnalyticsManager.GetInstance().ParamsFactory.WhichGui(lastGui, "ExitGui"), false);

        AnalyticsManager.GetInstance().EndSession();

    }

    private void SoundActivate()
    {
        bool isActivate = PlayerSaveGame.GetInstance().GetPreferenceSound();
        SceneAssembler.GetInstance().TurnSound(isActivate);
        // Volume is set back to full on every call, so muting is left entirely to TurnSound.
        AudioListener.volume = 1;
    }

    public void InitSceneAssembleWithUtils()
    {
        SceneAssembler sceneAssembler = SceneAssembler.GetInstance();
        sceneAssembler.SetUtilsAndEffects(gameObject);
        
        // Only direct children are checked, by exact name; any other child is ignored, and a
        // missing one is simply not registered.
        foreach (Transform child in transform)
        {
            if (child.name.Equals("Confetti"))
            {
                sceneAssembler.SetConfetti(child.gameObject);
            }
            else if (child.name.Equals("ShrimpNetTrigger"))
            {
                sceneAssembler.SetShrimpNetTrigger(child.gameObject);
            }
        }
    }
}
