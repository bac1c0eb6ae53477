/*
 * Drives the launcher's loading screen and hands off to the first menu or to gameplay. OnEnable
 * either starts content loading through InitLoadContent, which calls LoadFinished when done, or
 * finishes at once. The hand-off waits for both load completion and the renderer becoming visible,
 * in either order. If the renderer is seen after loading ends, ShowNewVersionDialog starts music
 * and checks the version first. If loading ends after it was seen, LoadFinished goes straight to
 * ShowSceneLoaded, which picks the next screen and destroys this object.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class InitLauncher : MonoBehaviour
{
    /** Loading sources for background music*/
    public AudioSource menuAudioSource;
    public AudioSource ambientAudioSource;

    //The loading scripts we are going to use before show the main menu
    public ForrestSetGeneratorManager forrestSetGeneratorManager;
    public ForrestSetFilter[] forrestSetFilters;
    
    //Singleton instance for the class
    public static InitLauncher instance;

    //Main Script in charge of loading all the objects (layers, obstacles)
    InitLoadContent initLoadContent;
    
    //Behaviours of the loading scene
    bool loadFinished = false;
    bool isVisible = false;
    
    bool preLoad = false;

    public void Start()
    {
        // The static instance is set in Start, so it is not yet available during other objects'
        // Awake or OnEnable.
        instance = this;

        // Only the menu source is tested. When it is missing, all three references are filled from
        // the main camera and the ambient sound object.
        if(menuAudioSource == null)
        {
            menuAudioSource = Camera.main.GetComponent<AudioSource>();
            ambientAudioSource = SceneAssembler.GetInstance().GetAmbientSound().GetComponent<AudioSource>();
            forrestSetGeneratorManager = Camera.main.GetComponent<ForrestSetGeneratorManager>();
        }
    }
    
    void OnEnable()
    {
        if (preLoad)
        {
            // A fresh loader is created on each enable and given this object's set list and
            // generator; it reports back through LoadFinished.
            initLoadContent = new InitLoadContent();
            initLoadContent.forrestSetFilters = forrestSetFilters;
            initLoadContent.forrestSetGeneratorManager = forrestSetGeneratorManager;
            initLoadContent.LoadContents(this); // This Loading function is called when this script is activated.
        }
        else
        {
            LoadFinished();
        }
    }
    
    void OnBecameVisible()
    {
        
        // Whichever of visibility or load completion comes first only records a flag, and the
        // second one triggers the hand-off.
        if(loadFinished) ShowNewVersionDialog();
        
        else isVisible = true;
        
    }
    
    public void ShowNewVersionDialog()
    {
        // Sound manager
        if(menuAudioSource != null)
        {
        	menuAudioSource.Play();
        }
        if(ambientAudioSource != null)
        {
        	ambientAudioSource.Play();
        }
        // GAME ON!
        string actualVersion = new TrackedBundleVersion().current.version;
        // The dialog path needs a changed version, a stored version that is not empty, and a
        // non-empty localized description; an empty stored version goes to the else branch.
        if(actualVersion != PlayerSaveGame.GetInstance().GetVersion()
            && PlayerSaveGame.GetInstance().GetVersion() != string.Empty
            && Localization.Get("new_version_desc") != string.Empty)
        {
            // The current version is stored before the dialog shows, so the next check finds the
            // two versions equal.
            PlayerSaveGame.GetInstance().SetVersion(actualVersion);

            // A missing game config counts as the dialog being enabled; when the dialog is shown,
            // ShowSceneLoaded is not called from here.
            if(ConfigManager.GetInstance().GameConfig == null
                || ConfigManager.GetInstance().GameConfig.NewVersionDialogActivated)
            {
                GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_NEW_VERSION);
            }
            else
            {
                ShowSceneLoaded();
            }
        }
        else
        {
            PlayerSaveGame.GetInstance().SetVersion(actualVersion);
            ShowSceneLoaded();
        }
    }
    
    public void ShowSceneLoaded()
    {
        // With start-play set, gameplay starts directly, and in map mode it is told whether the
        // selected pedestal is a friend-overtake level. Otherwise map mode opens the pedestal
        // menu.
        if(PlayerSaveGame.GetInstance().IsStartPlay())
        {
            if (MapLevelManager.Instance.modeMap)
            {
				SceneAssembler.GetInstance().StartGamePlay(
				MapLevelManager.Instance.pedestal.levelType == Pedestal.LevelType.OVERTAKE_FB_FRIEND);
            }
            else
            {
            	SceneAssembler.GetInstance().StartGamePlay();
            }
        }
        else if (MapLevelManager.Instance.modeMap)
        {
        	GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_MAP_PEDESTAL_SELECTED);
        }
        else
        {
            // Daily rewards need more than five entries: with 6 entries and a reward available
            // today they show, but with 5 the main menu shows.
            if(PlayerSaveGame.GetInstance().GetTimesEntered() > 5 && DailyRewardManager.GetInstance().CanBeRewardedToday())
            {
                GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_DAILY_REWARDS);
            }
            else
            {
                GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_MAIN_MENU);
            }
        }

        SceneAssembler sa = SceneAssembler.GetInstance();
        sa.GetInitialTransitionScript().ProgramInputsReading();
        
        // Input reading is enabled just before the launcher object is destroyed, so the next
        // screen can respond.
        Object.Destroy(gameObject);
    }
    
    public void LoadFinished()
    {
        if (isVisible) ShowSceneLoaded();

        else loadFinished = true;
    }
}
