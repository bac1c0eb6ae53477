/*
 * Keeps one lazily created GUIManager that loads, caches, shows and destroys the game's UI
 * screens, each identified by a GUIInterface value whose integer is its index into a table of
 * Resources paths. Navigation goes through ShowMenuAndDismissOther, which hides every other cached
 * screen, runs per-screen side effects such as pausing or filling the game-over labels, and
 * records the current and previous screen that the back-button handling and ReturnToPreviousGUI
 * read. HUD updates pass through a GUIHUDManager built in the constructor. The Jenny and sale
 * dialogs are built on demand outside the screen cache and disable the current screen's back
 * button until they are destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUIManager {
	
	// PATH
	public const string GUI_FOLDER = "GUI/";
	// DURARTION
	public const float DEFAULT_DIALOG_TIME = 2.0f;
	private const string GUI_LOCALIZATION = "Localization";
	
	// INTERFACE
	public enum GUIInterface
	{
		/// <summary>
		/// The negative members have no resource path. GUI_NO_INIT and GUI_NOTHING_TO_DO share -1,
		/// so they compare equal. From GUI_HUD on the values count up from 0 and index
		/// interfaceResourcesPath, so a new screen must be added at the same position in both
		/// lists.
		/// </summary>
		GUI_NO_INIT = -1,										// NO MENU
		GUI_NO_MENU=-2,										// NO MENU
		GUI_NOTHING_TO_DO=-1,								// NO MENU
		/// <summary>
		/// The trailing notes count from 1 and name the prefab, while the enum value is one less:
		/// GUI_GAMEOVER_1 is 13 and loads "GUI/GUI_NEW_RANKING", the entry at index 13.
		/// </summary>
		GUI_HUD = 0,											// GUI 1     - GUI_MAP_HUD
		GUI_MAIN_MENU,										// GUI 2     - GUI_MAIN_MENU
		GUI_CONTINUE,											// GUI 3     - GUI_CONTINUE_GIVEUP
		GUI_RESTART,											// GUI 4     - GUI_RESTART
		GUI_GOALS,											// GUI 5     - GUI_GOALS
		GUI_DAILY_CHALLENGE,									// GUI 6     - GUI_DAILY_CHALLENGE
		GUI_ZONES,											// GUI 7     - GUI_ZONES
		/// <summary>
		/// GUI_SHOP and GUI_SHOP_BOOST both load "GUI/GUI_SHOP_BOOST", but as separate dictionary
		/// keys each gets its own cached instance.
		/// </summary>
		GUI_SHOP,												// GUI 8     - GUI_SHOP_BOOST
		GUI_ADS,												// GUI 9     - GUI_ADS
		GUI_DEBUG,											// GUI 10    - GUI_DEBUG
		GUI_SETTINGS,											// GUI 11    - GUI_SETTINGS
		GUI_HELMETS_CONSUMABLE,								// GUI 12    - GUI_HELMETS_CONSUMABLE
		GUI_FRIENDS,											// GUI 13    - GUI_FRIENDS
		GUI_GAMEOVER_1,										// GUI 14    - GUI_NEW_RANKING
		GUI_GAMEOVER_2,										// GUI 15    - GUI_GAMEOVER_2
		GUI_GAMEOVER_3,										// GUI 16    - GUI_GAMEOVER_3
		GUI_SALES,											// GUI 17    - GUI_SALE
		GUI_FACEBOOK_INVITE,									// GUI 18    - GUI_FACEBOOK_INVITE_LIST
		GUI_MYSTERY_BOX,										// GUI 19    - GUI_MYSTERY_BOX
		GUI_FACEBOOK_END_CHALLENGE,							// GUI 20    - GUI_FACEBOOK_END_CHALLENGE
		GUI_FACEBOOK_CHALLENGE,								// GUI 21    - GUI_FACEBOOK_CHALLENGE
		GUI_LOADING,											// GUI 22    - GUI_LOADING
		GUI_DAILY_REWARDS,									// GUI 23    - GUI_DAILY_REWARD
		GUI_PAUSE,											// GUI 24    - GUI_PAUSE
		GUI_SHOP_BOOST,										// GUI 25    - GUI_SHOP_BOOST
		GUI_SHOP_HELMETS,										// GUI 26    - GUI_SHOP_HELMETS
		GUI_SHOP_STORE,										// GUI 27    - GUI_SHOP_STORE
		GUI_SHOP_REWARDS,									// GUI 28    - GUI_SHOP_REWARDS
		GUI_FACEBOOK_STATUS_OPEN,							// GUI 29    - GUI_FACEBOOK_STATUS_OPEN
		GUI_FACEBOOK_STATUS_FINISH,							// GUI 30    - GUI_FACEBOOK_STATUS_FINISH
		GUI_FACEBOOK_CHALLENGE_INFO,							// GUI 31    - GUI_FACEBOOK_CHALLENGE_START_TO_RUN_INFO
		GUI_FACEBOOK_INIT_NEW_CHALLENGE,						// GUI 32    - GUI_FACEBOOK_INIT_NEW_CHALLENGE
		GUI_FACEBOOK_SCORE_AND_OPONENT_TURN,					// GUI 33    - GUI_FACEBOOK_SCORE_AND_OPONENT_TURN
		GUI_QUIT_WARNING,									// GUI 34    - GUI_QUIT_WARNING
		GUI_ZONES_NEW,										// GUI 35    - GUI_ZONES_NEW
		GUI_SELECT_CHARACTER,                               // GUI 36    - GUI_SELECT_CHARACTER
		GUI_GAME_OVER_INFO_MISSIONS,						// GUI 37    - GUI_GAME_OVER_INFO_MISSIONS_NEW
		GUI_GAME_OVER_INFO_ACHIEVEMENT,						// GUI 38    - GUI_GAME_OVER_INFO_ACHIEVEMENT
		GUI_GAME_OVER_INFO_MAX_SCORE,						// GUI 39    - GUI_GAME_OVER_INFO_MAX_SCORE
		GUI_GAME_OVER_INFO_DAILY_CHALLENGE,					// GUI 40    - GUI_GAME_OVER_INFO_DAILY_CHALLENGE
		GUI_GAME_OVER_INFO_DAILY_CHALLENGE_COMPLETE,			// GUI 41    - GUI_GAME_OVER_INFO_DAILY_CHALLENGE_COMPLETE
		GUI_DOWN_COUNTER,		 							// GUI 42    - GUI_DOWN_COUNTER
		GUI_GOALS_ACHIEVEMENTS,								// GUI 43    - GUI_GOALS_ACHIEVEMENTS
		GUI_GOALS_MISSIONS,								// GUI 44    - GUI_GOALS_MISSIONS
		GUI_CONNECTION_PROBLEM,								// GUI 45    - GUI_CONNECTION_PROBLEM
		GUI_GAME_OVER_INFO_PURCHASABLE,                      // GUI 46    - GUI_GAME_OVER_PURCHASE_DIALOG
		GUI_UPDATE_WARNING,									// GUI 47    - GUI_UPDATE_WARNING
		GUI_GAME_OVER_INFO_RATE,                            // GUI 48    - GUI_GAME_OVER_INFO_RATE
		GUI_NEW_VERSION,                                    // GUI 49    - GUI_NEW_VERSION
		GUI_CONTINUE_EXTENDED,                              // GUI 50    - GUI_CONTINUE_EXTENDED_GIVEUP
		GUI_CONTINUE_VIDEO,                                 // GUI 51    - GUI_CONTINUE_VIDEO   
		GUI_REWARD_VIDEO,                                 // GUI 52    - GUI_REWARD_VIDEO   
		GUI_GAME_OVER_NEXT_MISSION,                 // GUI 53    - GUI_GAME_OVER_NEXT_MISSION     
		GUI_PROMOTION,                 // GUI 54    - GUI_PROMOTION      
		/// <summary>
		/// The members from here on carry no note; their values continue the count,
		/// GUI_MAP_MAIN_MENU being 54 and GUI_TUTORIAL_DEATH 64, matching the last index of the
		/// path table.
		/// </summary>
		GUI_MAP_MAIN_MENU,                              

		GUI_MAP_PEDESTAL_SELECTED,                      
		
		GUI_MAP_GAME_OVER,
		
		GUI_TIME_OVER,
		
		GUI_WELL_DONE,

		GUI_PROMOCODE_ERROR,
		
		GUI_JENNY,
		
		GUI_LOADING_LEVEL,
		
		GUI_LOADING_VIDEO,
		
		GUI_SUPER_MISTERY_BOX,
		GUI_TUTORIAL_DEATH,								// 64 GUI_TUTORIAL_DEATH 
	}
	
	// PATHS GUI
	private string[] interfaceResourcesPath = {
		"GUI/GUI_MAP_HUD", 											// OK
		"GUI/GUI_MAIN_MENU",											// OK
		"GUI/GUI_CONTINUE_GIVEUP", 										// OK
		"GUI/GUI_RESTART", 											// OK
		"GUI/GUI_GOALS", 												// OK
		"GUI/GUI_DAILY_CHALLENGE",											// OK
		"GUI/GUI_ZONES",												// OK
		"GUI/GUI_SHOP_BOOST",
		"GUI/GUI_ADS", 												// OK
		"GUI/GUI_DEBUG", 												// OK
		"GUI/GUI_SETTINGS", 											// OK
		"GUI/GUI_HELMETS_CONSUMABLE",										// OK
		"GUI/GUI_FRIENDS",											// OK
		"GUI/GUI_NEW_RANKING",											// OK
		"GUI/GUI_GAMEOVER_2", 											// OK
		"GUI/GUI_GAMEOVER_3", 											// OK
		"GUI/GUI_SALE", 												// OK
		"GUI/GUI_FACEBOOK_INVITE_LIST",									// OK
		"GUI/GUI_MYSTERY_BOX",                                        
		"GUI/GUI_FACEBOOK_END_CHALLENGE", 								// OK
		"GUI/GUI_FACEBOOK_CHALLENGE", 									// OK
		"GUI/GUI_LOADING", 											// OK
		"GUI/GUI_DAILY_REWARD", 										// OK
		"GUI/GUI_PAUSE",												// OK
		"GUI/GUI_SHOP_BOOST",											// OK
		"GUI/GUI_SHOP_HELMETS",											// OK
		"GUI/GUI_SHOP_STORE",											// OK
		"GUI/GUI_SHOP_REWARDS",											// OK
		"GUI/GUI_FACEBOOK_STATUS_OPEN",								// OK
		"GUI/GUI_FACEBOOK_STATUS_FINISH",								// OK
		"GUI/GUI_FACEBOOK_CHALLENGE_START_TO_RUN_INFO",    			// OK
		"GUI/GUI_FACEBOOK_INIT_NEW_CHALLENGE",                  		// OK
		"GUI/GUI_FACEBOOK_SCORE_AND_OPONENT_TURN",                  	// OK
		"GUI/GUI_QUIT_WARNING",                 						// OK
		"GUI/GUI_ZONES_NEW",                 						    // OK
		"GUI/GUI_SELECT_CHARACTER",                 					// OK
		"GUI/GUI_GAME_OVER_INFO_MISSIONS_NEW",                 					// OK
		"GUI/GUI_GAME_OVER_INFO_ACHIEVEMENT",                 					// OK
		"GUI/GUI_GAME_OVER_INFO_MAX_SCORE",                 					// OK
		"GUI/GUI_GAME_OVER_INFO_DAILY_CHALLENGE",                 	// OK
		"GUI/GUI_GAME_OVER_INFO_DAILY_CHALLENGE_COMPLETE",		// OK
		"GUI/GUI_DOWN_COUNTER",                                     // OK
		"GUI/GUI_GOALS_ACHIEVEMENTS",                 				// OK
		"GUI/GUI_GOALS_MISSIONS",                 				// OK
		"GUI/GUI_CONNECTION_PROBLEM",                 		// OK
		"GUI/GUI_GAME_OVER_PURCHASE_DIALOG",                 	// OK
		"GUI/GUI_UPDATE_WARNING", 			// OK
		"GUI/GUI_GAME_OVER_INFO_RATE",                     // OK
		"GUI/GUI_NEW_VERSION",                     // OK
		"GUI/GUI_CONTINUE_EXTENDED_GIVEUP",                     // OK
		
		"GUI/GUI_CONTINUE_VIDEO",                     // OK
		"GUI/GUI_REWARD_VIDEO", 					// OK
		"GUI/GUI_GAME_OVER_NEXT_MISSION",                     // OK             
		"GUI/GUI_PROMOTION",                     // OK  
		"GUI/GUI_MAP_MAIN_MENU",
		"GUI/GUI_MAP_PEDESTAL_SELECTED",
		"GUI/GUI_MAP_GAME_OVER",
		"GUI/GUI_TIME_OVER",
		"GUI/GUI_WELL_DONE",
		"GUI/GUI_PROMOCODE_ERROR",
		"GUI/GUI_JENNY",
		"GUI/GUI_LOADING_LEVEL",
		"GUI/GUI_LOADING_VIDEO",
		"GUI/GUI_SUPER_MISTERY_BOX",
		"GUI/GUI_TUTORIAL_DEATH", // GUI_TUTORIAL_DEATH
	};
	
	// GUI
	private bool stateIngame = true;
	/// <summary>
	/// Only stored here; ShowMenuAndDismissOther sets it true each time GUI_MAP_MAIN_MENU is shown,
	/// and others reach it through MapTouchEnabled.
	/// </summary>
	private bool mapTouchEnabled = true;
	/// <summary>
	/// The last value passed to ShowMenuAndDismissOther other than GUI_QUIT_WARNING. It can differ
	/// from the visible screen, because ShowGenericGUI may swap the main menu for a map menu and
	/// ShowMenu(menu, bool) shows a screen without touching it.
	/// </summary>
	private GUIManager.GUIInterface actualMenu = GUIManager.GUIInterface.GUI_MAIN_MENU;
	/// <summary>
	/// Takes the outgoing actualMenu on each navigation, except when leaving
	/// GUI_CONNECTION_PROBLEM, so returning from that screen goes back to the one before it.
	/// </summary>
	private GUIManager.GUIInterface previousGUI = GUIManager.GUIInterface.GUI_MAIN_MENU;
	/// <summary>
	/// Set when GUI_GAMEOVER_1 is shown and cleared nowhere in this class; while true,
	/// EvaluateMainMenuMap resets the scene and DismissPopUpGameOver hands over to the game-over
	/// sequence. A fresh instance after ResetInstance starts false.
	/// </summary>
	public 	bool mustRestart = false;
	/// <summary>
	/// True only after the main-menu case of ShowMenuAndDismissOther; together with stateIngame,
	/// which starts true and is set again only for the HUD and the down counter, it decides whether
	/// OnButton scans for pressed buttons.
	/// </summary>
	private bool inMainMenu = false;
	// GUI LIST
	private  Dictionary<GUIManager.GUIInterface,GUIGeneric> guiInstantiated;
	/// <summary>
	/// Built in the constructor from the HUD screen, so the HUD pass-through methods below always
	/// have an instance to call.
	/// </summary>
	private  GUIHUDManager guiHUDManager;
	private  GUISaleManager guiSaleManager;
	/// <summary>
	/// This and slowTimeDownManager are read from the HUD root each time the HUD is shown and stay
	/// null until then, hence the null checks in the gesture and time methods.
	/// </summary>
	private  FingerManager fingerManager;
	private  SlowTimeDownManager slowTimeDownManager;
	/// <summary>
	/// Like guiSaleManager, lives outside guiInstantiated, so DismissOther and DestroyInterface
	/// never touch it; it is created on first use and dropped by DestroyJennyDialog.
	/// </summary>
	private JennyDialogManager jennyDialogManager;

	private UIRoot uiRootActual;

	/// <summary>
	/// The SFBackButton disabled by the latest Jenny or sale dialog. The two dialogs share this
	/// field, so opening the second overwrites the reference and EnableBackButton re-enables only
	/// that one.
	/// </summary>
	private SFBackButton backButton;
	
	// GUI MANAGER INSTANCE
	private static GUIManager guiManagerInstance = null;
	/// <summary>
	/// Static, so the scan result from OnButton is shared by every instance and replaced on each
	/// scanning call.
	/// </summary>
	private static ZalsaVelUIButton[] buttons;
	
	/// <summary>
	/// After ResetInstance the next call builds a fresh manager with default state and a new HUD
	/// screen.
	/// </summary>
	static public GUIManager GetInstance()
	{
		if (guiManagerInstance == null)
		{			
			guiManagerInstance = new GUIManager();
		}
		return guiManagerInstance;
	}
	
	/// <summary>
	/// Destroys every cached screen except GUI_LOADING_LEVEL over indices 0 to 64, with uncreated
	/// ones skipped by DestroyInterface. The loading screen's object stays alive but the new
	/// instance does not know it, so a later request for it creates another one. The Jenny and sale
	/// dialogs are not touched.
	/// </summary>
	public void ResetInstance()
	{
		for(int ii=0; ii<interfaceResourcesPath.Length; ii++)
		{		
			if(ii != (int)GUIInterface.GUI_LOADING_LEVEL)
			{
				DestroyInterface((GUIInterface)ii);
			}
		}
		guiManagerInstance = null;
	}
	
	/// <summary>
	/// GetGenericGUI also creates the dictionary, so guiInstantiated exists from construction on.
	/// </summary>
	public GUIManager()
	{
		// Create HUD Manager!
		guiHUDManager = new GUIHUDManager(GetGenericGUI(GUIInterface.GUI_HUD));
	}

	/// <summary>
	/// From any screen but the HUD, the pause screen included, this does nothing.
	/// </summary>
	public void Pause()
	{
		//If GUI is different to HUD you musn't pause
		if(actualMenu.Equals(GUIInterface.GUI_HUD))
		{
			ShowMenu(GUIInterface.GUI_PAUSE);
		}
	}
	
	// Show Menu
	public void ShowMenu(GUIManager.GUIInterface _newMenu)
	{
		// Animated and with full bookkeeping, unlike the two-argument ShowMenu below.
		ShowMenuAndDismissOther(_newMenu,true, string.Empty);
	}

	/// <summary>
	/// Both flags are cleared first so that only the HUD, down-counter and main-menu cases set them
	/// again. The screen is shown before the switch because the cases read components or labels
	/// from the root it creates.
	/// </summary>
	public void ShowMenuAndDismissOther(GUIManager.GUIInterface _newMenu, bool animate, string CallerGameObject)
	{	
		// First Dismiss all dialogs and hide all menus.
		stateIngame = false;
		inMainMenu = false;

		// dismissOther is always true here, so every other cached screen is hidden even when
		// animate is false, as with the loading screens.
		ShowGenericGUI(_newMenu, true, animate);
		
		// Show new dialog
		switch( _newMenu )
		{		
			case GUIInterface.GUI_HUD:				
				// Re-read on each HUD show, so the gesture and time helpers follow the current HUD
				// root after it is rebuilt.
				fingerManager = GetGenericUIRoot( GUIInterface.GUI_HUD ).GetComponent<FingerManager>();
				slowTimeDownManager = GetGenericUIRoot( GUIInterface.GUI_HUD ).GetComponent<SlowTimeDownManager>();	
				stateIngame	= true;
				// SetPause(false) is called only when the game is paused, so entering the HUD from
				// a non-pause screen leaves the pause state alone.
				if (SceneAssembler.pause) 
				{
					SceneAssembler.GetInstance ().SetPause (false);
				}
				break;
			case GUIInterface.GUI_PAUSE:
				SceneAssembler.GetInstance ().SetPause (true);
				break;
			case GUIInterface.GUI_MAIN_MENU:
				inMainMenu = true;
				// EvaluateMainMenuMap may call ShowMenu itself. That nested call's bookkeeping
				// runs first, and the lines after the switch then set actualMenu back to the value
				// passed here.
				EvaluateMainMenuMap();
				break;
			case GUIInterface.GUI_GAMEOVER_1:
				// GUI_GAMEOVER_1 is in guiInstantiated at this point because ShowGenericGUI above
				// created it; SetRestartScore and SetRestartCoins read it with the plain indexer.
				SetRestartScore(SceneAssembler.GetInstance().GetScoreScript().ScoreValue);
				SetRestartCoins(SceneAssembler.GetInstance().GetScoreScript().Coins);
				TrackingManager.GetInstance().GamePause();
				// Interstitials play only when both SmartAdManager checks pass; a GameObject named
				// "InterstitialManager" must then exist in the scene.
				if (SmartAdManager.GetInstance().MustShowInterstitials() && SmartAdManager.GetInstance().MustShowIntersitialsOnGameOver())
				{
					UnityEngine.GameObject adObject = GameObject.Find("InterstitialManager");
					InterstitialManager interManager = (InterstitialManager) adObject.GetComponent<InterstitialManager>();
					interManager.ShowAds();
					TrackingManager.GetInstance().InterstitialShowed();
				}
				
				mustRestart = true;
				break;
			case GUIInterface.GUI_DEBUG:
				break;
			// Unlike the HUD case, the finger and slow-time components are not re-read here.
			case GUIInterface.GUI_DOWN_COUNTER:
				stateIngame	= true; // may be necessary in order to unpause.
				if (SceneAssembler.pause) 
				{
					SceneAssembler.GetInstance ().SetPause (false);
				}
				break;
			case GUIInterface.GUI_MAP_MAIN_MENU:
				MapTouchEnabled = true;
				break;
			default:
				break;
			
		} // end switch
		
		// Save the previous GUI state
		if(previousGUI != actualMenu && actualMenu != GUIInterface.GUI_CONNECTION_PROBLEM)
		{
			// Example: from MAIN_MENU, showing SHOP_STORE makes previous MAIN_MENU; then
			// CONNECTION_PROBLEM makes previous SHOP_STORE; returning from it keeps previous
			// SHOP_STORE since the outgoing screen is the connection screen.
			previousGUI = actualMenu;
		}
		
		// The quit warning shows over the menu without becoming actualMenu, so
		// CheckBackButtonPressed keeps treating the screen as the main menu and another back press
		// shows the warning again.
		if(_newMenu != GUIInterface.GUI_QUIT_WARNING)
		{
			actualMenu = _newMenu;
		}

		// The HUD and down counter are left out of analytics; every other screen is tracked by its
		// enum name.
		if(_newMenu != GUIInterface.GUI_HUD && _newMenu != GUIInterface.GUI_DOWN_COUNTER)
		{
			SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackNavigation(_newMenu.ToString());
		}
	}	
	
	/// <summary>
	/// Dispatches on actualMenu, the recorded screen rather than the visible one; screens not
	/// listed ignore the back press.
	/// </summary>
	public void CheckBackButtonPressed()
	{
		switch (actualMenu)
		{		
			case GUIInterface.GUI_HUD:
				Pause();
				return;
			case GUIInterface.GUI_MAIN_MENU:
				ShowMenu(GUIManager.GUIInterface.GUI_QUIT_WARNING);
				return;
			case GUIInterface.GUI_CONTINUE_EXTENDED:
			case GUIInterface.GUI_CONTINUE:
				// The continue screens only update the game-over info here and do not navigate.
				TimerContinue.UpdateGameOverCompleteInfo();
				break;
			case GUIInterface.GUI_FACEBOOK_END_CHALLENGE:
				SFChallengeGUIManager.GetInstance().CloseDialog();
				SFChallengeGUIManager.GetInstance().GuiToReturnOnClose = GUIInterface.GUI_FACEBOOK_STATUS_OPEN;
				break;
			case GUIInterface.GUI_FACEBOOK_STATUS_OPEN:
			case GUIInterface.GUI_FACEBOOK_STATUS_FINISH:
				// ActualMenu is one of the two status screens, so this repeats one of the next two
				// calls; DestroyInterface ignores keys already removed. Destroying both makes the
				// next visit rebuild them from their prefabs.
				DestroyInterface( GUIManager.GetInstance().ActualMenu);
				DestroyInterface(GUIInterface.GUI_FACEBOOK_STATUS_FINISH);
				DestroyInterface(GUIInterface.GUI_FACEBOOK_STATUS_OPEN);
				ShowMenu (GUIInterface.GUI_FACEBOOK_INVITE);
				break;
			case GUIInterface.GUI_FACEBOOK_SCORE_AND_OPONENT_TURN:
				// The loading screen is shown first, then the main-menu path runs, which may reset
				// the scene through EvaluateMainMenuMap when mustRestart is set.
				ShowLoadingLevel();
				ShowMenu(GUIInterface.GUI_MAIN_MENU);
				break;
			case GUIInterface.GUI_CONNECTION_PROBLEM:
				// The sale dialog is only hidden, not destroyed, before going back.
				DismissSaleGUIDialog();
				this.ReturnToPreviousGUI();
				break;
			case GUIInterface.GUI_CONTINUE_VIDEO:
			case GUIInterface.GUI_REWARD_VIDEO:
			case GUIInterface.GUI_FRIENDS:
				this.ReturnToPreviousGUI();
				break;
			case GUIInterface.GUI_MAP_PEDESTAL_SELECTED:
			case GUIInterface.GUI_MAP_GAME_OVER:
				// No target screen is shown here; the loading screen stays up while the scene
				// resets.
				GetInstance().ShowLoadingLevel();
				SceneAssembler.GetInstance().ResetScene();
				break;
			case GUIInterface.GUI_SELECT_CHARACTER:
				// The character screen stays cached while hidden, so after the menu change its
				// FillCharacter is still reachable to re-select the current character before the
				// characters manager refreshes.
				if(MapLevelManager.Instance.modeMap)
				{
					ShowMenu(GUIManager.GUIInterface.GUI_MAP_PEDESTAL_SELECTED);
					
				}
				else
				{
					ShowMenu(GUIManager.GUIInterface.GUI_MAIN_MENU);
				}
				
				FillCharacter charFill =  GetGenericUIRoot( GUIInterface.GUI_SELECT_CHARACTER ).GetComponent<FillCharacter>();
				charFill.SelectActual();
				SceneAssembler.GetInstance().GetCharactersManager().RefreshSelectedCharacter();
				break;
			default:
				break;
		}
	}
	
	// Show Menu
	public void ShowMenu(GUIManager.GUIInterface _newMenu, bool show)
	{		
		// The bool reaches dismissOther, not visibility: the menu is always shown, animated, and
		// the flags, actualMenu, previousGUI and analytics stay as they are.
		ShowGenericGUI(_newMenu, show, true);
	}
	/*************************************************/
	/*** GUI MANAGEMENT ******************************/
	/*************************************************/
	public void ShowGenericGUI(GUIManager.GUIInterface menuToShow, bool dismissOther, bool animate)
	{
		
		// Only this method swaps the main menu in map mode: on build index 2 it becomes the
		// pedestal screen, on any other level the map main menu.
		if(menuToShow == GUIInterface.GUI_MAIN_MENU && MapLevelManager.Instance.modeMap)
		{
			menuToShow = GUIInterface.GUI_MAP_MAIN_MENU;
			 if(Application.loadedLevel == 2)
			{
				menuToShow = GUIInterface.GUI_MAP_PEDESTAL_SELECTED;
			}
			else
			{
			
				menuToShow = GUIInterface.GUI_MAP_MAIN_MENU;
			}
				
		}
		
		// May create and cache the screen; it is null for an index outside the path table, and
		// then DismissOther hides everything and nothing is shown.
		GUIGeneric guiMenu = GetGenericGUI(menuToShow);
		// Dismiss others by default
		if(dismissOther)
			DismissOther(guiMenu);
		
		
		
		// NOT Load Hud; It is loaded at the beginning
		if(guiMenu != null)
			guiMenu.Show(true, animate);
	}
	
	/// <summary>
	/// Refreshs the actual GUI, destroying it and generating one more time
	/// </summary>
	public void RefreshActualGUI()
	{
		// Destroys the cached screen and reloads it from its prefab, showing it without hiding
		// others and without the switch side effects. Object.Destroy acts at the end of the frame,
		// so the old root lives briefly beside the new one.
		DestroyInterface(ActualMenu);
		ShowMenu(actualMenu, false);
	}
	
	/// <summary>
	/// Hides each cached screen except the one passed, compared by reference; passing null hides
	/// all of them. Jenny and sale dialogs are not in the cache and stay as they are.
	/// </summary>
	public void DismissOther(GUIGeneric notDismissMenu)
	{
		// Dismiss shown GUIs
		ICollection<GUIGeneric> guisInstantiated = guiInstantiated.Values;
		foreach(GUIGeneric guiGen in guisInstantiated)
		{
			if(!ReferenceEquals(guiGen, notDismissMenu))
				guiGen.Show(false);					
		}
	}
	
	/// <summary>
	/// Example: GUI_PAUSE is 23, so the first request builds a GUIGeneric from "GUI/GUI_PAUSE" and
	/// caches it; later requests return that instance until DestroyInterface removes it. An index
	/// beyond the table logs an error, returns null and caches nothing.
	/// </summary>
	public GUIGeneric GetGenericGUI(GUIManager.GUIInterface menu)
	{		
		GUIGeneric _genericMenu = null;
		if(guiInstantiated == null)
			guiInstantiated = new Dictionary<GUIInterface, GUIGeneric>();
		
		if(guiInstantiated.ContainsKey(menu))
		{
			_genericMenu = guiInstantiated[menu];					
		}
		else // Create and Save
		{						
			int index = (int)menu;
			if(index < interfaceResourcesPath.Length){
				_genericMenu = new GUIGeneric(interfaceResourcesPath[index]);	
				guiInstantiated.Add(menu,_genericMenu);
			}
			else{
				Debug.LogError(menu+" "+((int)menu) +" > interfaceResourcesPath.Length "+ interfaceResourcesPath.Length);
			}
		}		
		return _genericMenu;
	}
	
	/// <summary>
	/// Creates the screen if it is not cached yet.
	/// </summary>
	public UIRoot GetGenericUIRoot(GUIManager.GUIInterface menu)
	{
		GUIGeneric genericMenu = GetGenericGUI(menu);
		return genericMenu.GetUIRoot();
	}
	
	public string GetActualMenuName()
	{	
		return GetMenuName(ActualMenu);
	}
	
	/// <summary>
	/// Returns the root GameObject's name, or empty when GetUIRoot gives null; asking for an
	/// uncached screen builds it.
	/// </summary>
	public string GetMenuName(GUIManager.GUIInterface menu)
	{
		string guiName = string.Empty;
		UIRoot root = GetGenericUIRoot(menu);
		if(root != null)
		{
			guiName = root.name;
		}
		return guiName;
	}
	
	/// <summary>
	/// Always unpauses first. Example: with map mode on in the config and build index 2 loaded,
	/// mustRestart true resets the scene, otherwise modeMap picks the pedestal or map main menu.
	/// With map mode off, only a pending restart acts; on other levels nothing more happens.
	/// </summary>
	public void EvaluateMainMenuMap()
	{
		if (SceneAssembler.pause) 
		{
			SceneAssembler.GetInstance ().SetPause (false);
		}
		// A missing GameConfig counts as map mode off.
		if(ConfigManager.GetInstance().GameConfig != null && ConfigManager.GetInstance().GameConfig.ModeMapActivated)
		{
			if(Application.loadedLevel == 2)
			{
				inMainMenu = false;
				if(mustRestart)
				{
					SceneAssembler.GetInstance().ResetScene();
				}
				else
				{
					if(MapLevelManager.Instance.modeMap)
					{
						ShowMenu(GUIInterface.GUI_MAP_PEDESTAL_SELECTED);
					}
					else
					{
						ShowMenu(GUIInterface.GUI_MAP_MAIN_MENU);
					}
				}
			}
		}
		else
		{
			if(mustRestart)
				SceneAssembler.GetInstance().ResetScene();
		}
	}

	/// <summary>
	/// GetComponentsInChildren without arguments returns active children only.
	/// </summary>
	public ZalsaVelUIButton[] GetButtons(UIRoot root)
	{
		return root.GetComponentsInChildren<ZalsaVelUIButton>();
	}

	public bool MapTouchEnabled
	{
		get { return mapTouchEnabled; }
		set { mapTouchEnabled = value; }
	}
	
	/// <summary>
	/// Several level types share a sprite, and the movement-count types pass 1.5f as an extra
	/// argument; a level type not listed leaves the icon as it is.
	/// </summary>
	public void SetSpriteByLevelType(GameObject parent, Pedestal.LevelType levelType, string spriteName = "SpriteIcon")
	{
		switch (levelType)
		{
			case Pedestal.LevelType.GET_POINTS:
				FillUI.UpdateIcon("item_plus_4", parent, spriteName);
				break;
			case Pedestal.LevelType.COLLECT_COINS:
				FillUI.UpdateIcon("store_icons_stack", parent, spriteName);
				break;
			case Pedestal.LevelType.DESTROY_VEHICLES:	
			case Pedestal.LevelType.DESTROY_OBJECTS:
				FillUI.UpdateIcon("item_lawnmower", parent, spriteName);
				break;				
			case Pedestal.LevelType.DISTANCE:
			case Pedestal.LevelType.JUMP_TIMES:
			case Pedestal.LevelType.ROLL_TIMES:
			case Pedestal.LevelType.SLIDE_TIMES:
			case Pedestal.LevelType.CHANGE_LANE_TIMES:
				FillUI.UpdateIcon("item_starter_pack", parent, spriteName, 1.5f);
				break;
			case Pedestal.LevelType.JUMP_VEHICLES:
				FillUI.UpdateIcon("UI_Jumpvehicles", parent, spriteName);
				break;
			case Pedestal.LevelType.JUMP_OBJECTS:
			case Pedestal.LevelType.JUMP_FENCES:
				FillUI.UpdateIcon("UI_Jumpfence", parent, spriteName);
				break;
			case Pedestal.LevelType.PASS_UNDER_FENCE:
				FillUI.UpdateIcon("UI_Fence", parent, spriteName);
				break;
			case Pedestal.LevelType.KICK_BALLS:
				FillUI.UpdateIcon("UI_Ball", parent, spriteName);
				break;
			case Pedestal.LevelType.KICK_CONES:
				FillUI.UpdateIcon("UI_Cone", parent, spriteName);
				break;
			case Pedestal.LevelType.DONT_TOUCH_GROUND:
				FillUI.UpdateIcon("item_hglider", parent, spriteName);
				break;
			case Pedestal.LevelType.REACH_HEIGHT:
				FillUI.UpdateIcon("73", parent, spriteName);
				break;
			case Pedestal.LevelType.GET_VELOCITY:
				FillUI.UpdateIcon("76", parent, spriteName);
				break;
			case Pedestal.LevelType.DESTROY_BOSS:
				FillUI.UpdateIcon("UI_Pickup", parent, spriteName);
				break;
			case Pedestal.LevelType.OVERTAKE_FB_FRIEND:
				FillUI.UpdateIcon("facebook", parent, spriteName);
				break;
			case Pedestal.LevelType.BEAT_PLAYERS:
				FillUI.UpdateIcon("69", parent, spriteName);
				break;

			case Pedestal.LevelType.PASS_UNDER_TREES:
				FillUI.UpdateIcon("UI_Fence", parent, spriteName);
				break;
			case Pedestal.LevelType.JUMP_POLICE_CARS:
				FillUI.UpdateIcon("UI_Jumpvehicles", parent, spriteName);
				break;
			case Pedestal.LevelType.JUMP_FOOTBALL_PLAYERS:
				FillUI.UpdateIcon("UI_Jumpvehicles", parent, spriteName);
				break;
			case Pedestal.LevelType.JUMP_REFEREES:
				FillUI.UpdateIcon("UI_Jumpvehicles", parent, spriteName);
				break;
			case Pedestal.LevelType.USE_HELMET:
				FillUI.UpdateIcon("69", parent, spriteName);
				break;
		}
	}
	// Methods GUI Manager
	/*************************************************/
	/*** SET CONTROLS ********************************/
	/*************************************************/
	public void SetMaxScoreLabel(string _message)
	{
		// The main-menu label setters share one lookup: try the main menu, then the map main menu,
		// and do nothing if neither is cached.
		GUIGeneric menu = null;
		
		try{
			menu = guiInstantiated[GUIInterface.GUI_MAIN_MENU];
		}catch(KeyNotFoundException keyException){
			// The exception is only turned into a discarded string, so a missing screen just
			// leaves menu unchanged.
			keyException.ToString();
		}
		try{
			// The indexer throws before assigning, so with only the main menu cached menu keeps
			// it; with both cached, the map main menu wins.
			menu = guiInstantiated[GUIInterface.GUI_MAP_MAIN_MENU];
		}catch(KeyNotFoundException keyException){
			keyException.ToString();
		}
		if(menu != null)
			menu.SetLabel("ScoreCounter", _message);
	}
	
	public void SetScoreMILabel(string _message)
	{
		GUIGeneric menu = null;
		
		try{
			menu = guiInstantiated[GUIInterface.GUI_MAIN_MENU];
		}catch(KeyNotFoundException keyException){
			keyException.ToString();
		}
		try{
			menu = guiInstantiated[GUIInterface.GUI_MAP_MAIN_MENU];
		}catch(KeyNotFoundException keyException){
			keyException.ToString();
		}
		if(menu != null)
			menu.SetLabel("ScoreMICounter", _message);
	}
	
	/// <summary>
	/// The text is prefixed with "X", so "3" shows as "X3".
	/// </summary>
	public void SetMainMenuMultiplier(string multiplier)
	{
		GUIGeneric menu = null;
		
		try{
			menu = guiInstantiated[GUIInterface.GUI_MAIN_MENU];
		}catch(KeyNotFoundException keyException){
			keyException.ToString();
		}
		try{
			menu = guiInstantiated[GUIInterface.GUI_MAP_MAIN_MENU];
		}catch(KeyNotFoundException keyException){
			keyException.ToString();
		}
		if(menu!= null)
			menu.SetLabel("Multiplier","X"+multiplier);
	}
	
	/// <summary>
	/// The main menu must be cached, since the plain indexer throws otherwise; the result is
	/// whatever AddButtonOnClick reports for the button named "Goals Brown Background".
	/// </summary>
	public bool AddCharacterOnClick(EventDelegate eventDelegate)
	{
		GUIGeneric menu = guiInstantiated[GUIInterface.GUI_MAIN_MENU];
		return menu.AddButtonOnClick("Goals Brown Background", eventDelegate);
	}

	/// <summary>
	/// Looks only in the main menu, not the map one, and does nothing when it is not cached.
	/// </summary>
	public void SetNumberOfHelmets(GUIInterface guiInterface, string numberOfHelmets)
	{
		GUIGeneric menu = null;
		try{
			menu = guiInstantiated[GUIInterface.GUI_MAIN_MENU];
		}catch(KeyNotFoundException keyException){
			keyException.ToString();
		}
		if(menu != null)
			menu.SetLabel("HelmetCounter",numberOfHelmets);		
	}

	/// <summary>
	/// Looks only in the map main menu and does nothing when it is not cached.
	/// </summary>
	public void SetTotalFeathersCollected(string numberOfFeathers)
	{
		GUIGeneric menu = null;
		try{
			menu = guiInstantiated[GUIInterface.GUI_MAP_MAIN_MENU];
		}catch(KeyNotFoundException keyException){
			keyException.ToString();
		}
		if(menu != null)
			menu.SetLabel("ShrimpCounter",numberOfFeathers);
	}
	
	/// <summary>
	/// The HUD setters below forward straight to guiHUDManager, which the constructor always
	/// creates.
	/// </summary>
	public void SetScoreLabel(string text)
	{
		guiHUDManager.SetScore(text);		
	}
	public void SetMultiplier(string _multiplier)
	{
		guiHUDManager.SetMultiplier(_multiplier);
	}
	public void ShowMultiplierParticlesEffect(bool show)
	{
		guiHUDManager.ShowMultiplierParticlesEffects(show);
	}
	public void SetCoins(string _coins)
	{		
		guiHUDManager.SetCoins(_coins);
	}
	
	public void ShowPowerUp(bool show, float percentage)
	{
		guiHUDManager.ShowPowerUp(show,percentage);
	}
	
	
	public void UpdateCountdown(float percentage)
	{		
		guiHUDManager.UpdateCountdown(percentage);
	}
	
	public void UpdateHudDebugLabels(float time, float speed, string module)
	{
		guiHUDManager.UpdateDebugLabels(time, speed, module);
	}
	public void UpdateHudSpeedLabel(float speed)
	{
		guiHUDManager.UpdateDebugSpeed(speed);
	}
	
	public void UpdateHudTimeLabel(float time)
	{
		guiHUDManager.UpdateDebugTime(time);
	}
	
	public void UpdateHudModuleLabel(string module)
	{   
		guiHUDManager.UpdateDebugModule(module);
	}
	
	public void ShowInGameNotification(string message, float delay = 0.0f)
	{	
		// Notifications show only while stateIngame is true, that is after the HUD or down counter
		// was last shown.
		if(GetInstance().GetStateInGame())
		{
			guiHUDManager.ShowNotification(message, delay);
		}
	}
	
	public void ShowHUDDialog(string message, float durationShowSeconds)
	{
		ShowHUDDialog(message, durationShowSeconds, false);
	}

	public void ShowHUDDialog(string message, float durationShowSeconds, bool forceShowNoOptimization)
	{
		// Skipped when okFps is false unless forced, so the two-argument overload drops dialogs on
		// low frame rates.
		if(ForrestSetGeneratorManager.okFps || forceShowNoOptimization)
		{
			guiHUDManager.ShowHUDDialog(message, durationShowSeconds);
		}
	}

	public void ShowHUDDialogNoDismiss(string message, float tweenDuration = .5f)
	{
		guiHUDManager.ShowHUDDialogNoDismiss(message, tweenDuration);
	}

	public void DismissHUDDialog(float tweenDuration = 0.0f)
	{
		guiHUDManager.DismissHUDBackground(tweenDuration);
	}

	public void ActivateMultiplierTween(bool start)
	{
		guiHUDManager.ActivateMultiplierTween(start);
	}
	
	public void ShowHelmetHUD(float duration)
	{
		guiHUDManager.ShowHelmetHUD(duration);
	}
	public void RemoveHUDHelmetIndication()
	{
		guiHUDManager.RemoveHelmetHUD();
	}
	
	/// <summary>
	/// Pair with RemoveIndicationAndRestoreTime; both halves do nothing or only log until the HUD
	/// has been shown once.
	/// </summary>
	public void IndicateGestureAndSlowDown(FingerManager.Gesture gesture, float timeScaleTarget, float speedSmooth)
	{
		ShowGestureIndication(gesture);
		SlowDownTime(timeScaleTarget, speedSmooth);
	}
	
	public void RemoveIndicationAndRestoreTime()
	{
		StopGestureIndication();
		RestoreTimeScale();
	}
	
	public void ShowGestureIndication(FingerManager.Gesture gesture)
	{
		if(fingerManager != null)
			fingerManager.GestureIndicator(gesture);
	}
	
	public void StopGestureIndication()
	{
		if(fingerManager != null)
			fingerManager.StopInstruction();
	}
	
	public void SlowDownTime(float timeScaleTarget, float speedSmooth)
	{
		// A missing component logs an error here and in SpeedUpTime, whereas RestoreTimeScale
		// stays silent.
		if(slowTimeDownManager != null)
			slowTimeDownManager.StartSlowDown(timeScaleTarget, speedSmooth);
		else
			Debug.LogError("slowTimeDownManager is null");
	}
	
	public void SpeedUpTime(float speedSmooth)
	{
		if(slowTimeDownManager != null)
			slowTimeDownManager.StartSpeedUp(speedSmooth);
		else
			Debug.LogError("slowTimeDownManager is null");
	}

	public void RestoreTimeScale()
	{
		if(slowTimeDownManager != null)
			slowTimeDownManager.RestoreOriginalSpeed();
	}

	public void ShowDailyChallengeDialog(float durationShowSeconds)
	{
		if(guiHUDManager != null)
			guiHUDManager.ShowDailyChallengeDialog(durationShowSeconds);
	}
	
	public static UILabel GetLabelByName(string name, GameObject parent)
	{
		return GetLabelByName(name, parent, false);
	}
	
	/// <summary>
	/// Returns the first child label whose name matches exactly, ordinal and case-sensitive, in
	/// GetComponentsInChildren order; null when none match. Inactive labels count only with
	/// includeInactive.
	/// </summary>
	public static UILabel GetLabelByName(string name, GameObject parent, bool includeInactive)
	{
		UILabel[] replaceLabels = parent.GetComponentsInChildren<UILabel>(includeInactive);
		
		UILabel labelToReplace = null;
		foreach(UILabel label in replaceLabels)
		{
			if(name.Equals(label.name))
			{
				labelToReplace = label;
				break;
			}
		}
		return labelToReplace;
	}
	
	/// <summary>
	/// Outside the in-game and main-menu states this returns true without checking buttons, so
	/// every touch counts as a UI touch. Inside those states it rescans the scene for a pressed
	/// ZalsaVelUIButton on each call.
	/// </summary>
	public bool OnButton()
	{
		// Cases: in game or main menu, true only if some active button is pressed; any other
		// screen, true without scanning.
		bool result = !stateIngame;
		if(stateIngame || inMainMenu)
		{
			result = false;
			
			buttons = RecalculateButtons();
			
			if(buttons != null)
			{
				// A destroyed button compares equal to null in Unity, so a destroyed first entry
				// triggers one more scan.
				if(buttons.Length >0 && buttons[0] == null)
				{
					buttons = RecalculateButtons();
				}
				
				foreach(ZalsaVelUIButton uiButton in buttons)
				{
					if(uiButton.isPressed)
					{
						result = true;
						break;
					}
				}
			}
		}
		return result;
	}
	
	public bool GetStateInGame()
	{
		return stateIngame;
	}
	
	public ZalsaVelUIButton[] RecalculateButtons()
	{
		// FindObjectsOfType searches the whole scene for active objects, not just the current
		// screen, on every call.
		ZalsaVelUIButton[] buttons = UnityEngine.Object.FindObjectsOfType(typeof(ZalsaVelUIButton)) as ZalsaVelUIButton[];
		return buttons;
	}
	
	public GameObject GetLocalizationPrefab()
	{
		// Loads "GUI/Localization"; Resources.Load returns null when no such asset exists.
		GameObject language = (GameObject) Resources.Load(GUI_FOLDER + GUI_LOCALIZATION);
		return language;
	}
	
	public void OnLanguageChange()
	{
		// Only these two screens are dropped, so they are rebuilt in the new language next time
		// they are requested.
		DestroyInterface(GUIInterface.GUI_GOALS_ACHIEVEMENTS);
		DestroyInterface(GUIInterface.GUI_SHOP_BOOST);
	}

	public void SetRestartScore(int _scoreValue)
	{
		// Needs GUI_GAMEOVER_1 cached, since the indexer throws otherwise; ShowMenuAndDismissOther
		// creates it before calling this.
		GUIGeneric gameOverGUI = guiInstantiated[GUIInterface.GUI_GAMEOVER_1];
		gameOverGUI.SetLabel("Score Value", _scoreValue.ToString());
	}
	
	public void SetRestartCoins(int _coinsValue)
	{
		GUIGeneric gameOverGUI = guiInstantiated[GUIInterface.GUI_GAMEOVER_1];
		gameOverGUI.SetLabel("Coin Counter", _coinsValue.ToString());
	}
	
	public void ShowLoadingLevel()
	{
		// Goes through the full bookkeeping without animation, so actualMenu becomes
		// GUI_LOADING_LEVEL and every other cached screen is hidden.
		ShowMenuAndDismissOther(GUIInterface.GUI_LOADING_LEVEL, false, string.Empty);
	}
	
	/// <summary>
	/// Queues the text on the dialog, creating it from the GUI_JENNY path first if needed, then
	/// makes sure it is visible.
	/// </summary>
	public void AddJennyText(string textToShow, TweenScale tween = null, bool keepScaling = false, EventDelegate eventDelegate = null)
	{
		if(jennyDialogManager == null)
		{
			jennyDialogManager = new JennyDialogManager(interfaceResourcesPath[(int)GUIInterface.GUI_JENNY]);
		}
		
		jennyDialogManager.AddString(textToShow, tween, keepScaling, eventDelegate);
		
		ShowJennyGuiDialog();
	}
	
	public void ShowJennyGuiDialog()
	{	
		// Disables the back button of the screen recorded in actualMenu, if it is cached and has
		// one, until EnableBackButton runs.
		if(guiInstantiated != null)
		{
			if(guiInstantiated.ContainsKey(actualMenu))
			{
				backButton = guiInstantiated[actualMenu].GetUIRoot().GetComponent<SFBackButton>();			
				if(backButton != null)	backButton.enabled = false;
			}
		}

		if(jennyDialogManager == null)
		{
			jennyDialogManager = new JennyDialogManager(interfaceResourcesPath[(int)GUIInterface.GUI_JENNY]);
		}
		
		GameObject go  = jennyDialogManager.GetUIRoot().gameObject;
		go.SetActive (true);
	}
	
	public void ShowNextJennyText()
	{
		if(jennyDialogManager == null)
		{
			jennyDialogManager = new JennyDialogManager(interfaceResourcesPath[(int)GUIInterface.GUI_JENNY]);
		}
		
		jennyDialogManager.ShowNextString();
	}
	
	public void DestroyJennyDialog()
	{
		// Runs even when no dialog exists. Nulling the manager drops whatever it held, so the next
		// Jenny call builds a new dialog.
		EnableBackButton();

		if(jennyDialogManager != null)
		{	
			
			GameObject go  = jennyDialogManager.GetUIRoot().gameObject;
			go.SetActive (false);
			GameObject.Destroy(go);
		    jennyDialogManager = null;
		}
	}
	
	public bool IsJennyEnable()
	{
		// Reports the dialog's own active flag, false when it has never been created or was
		// destroyed.
		return (jennyDialogManager == null)?false:jennyDialogManager.GetUIRoot().gameObject.activeSelf;
	}
	
	public void DismissJennyDialog()
	{
		// Only hides the dialog; the back button stays disabled until DestroyJennyDialog or
		// DestroySaleDialog calls EnableBackButton.
		if(jennyDialogManager != null)
		{
			jennyDialogManager.GetUIRoot().gameObject.SetActive(false);
		}
	}

	public void ShowSaleGui(IPurchasable purchasableYouWantToBuy, OnPurchasedListener perviousPurchase)
	{
		// Both overloads turn the request into the coin purchase offered by GlobalPurchaseManager
		// and show it in the sale dialog.
		IPurchasable purchasableMoney = GlobalPurchaseManager.Instance.GetCoinsToPay(purchasableYouWantToBuy);
		ShowSaleGuiDialog(purchasableMoney, perviousPurchase);
	}

	public void ShowSaleGui(Vector3 price, OnPurchasedListener perviousPurchase)
	{
		IPurchasable purchasableMoney = GlobalPurchaseManager.Instance.GetCoinsToPay(price);
		ShowSaleGuiDialog(purchasableMoney, perviousPurchase);
	}

	private void ShowSaleGuiDialog(IPurchasable purchasableMoney, OnPurchasedListener perviousPurchase)
	{	
		// Same back-button handling as the Jenny dialog, sharing the backButton field.
		if(guiInstantiated != null)
		{
			if(guiInstantiated.ContainsKey(actualMenu))
			{
				backButton = guiInstantiated[actualMenu].GetUIRoot().GetComponent<SFBackButton>();			
				if(backButton != null)	backButton.enabled = false;
			}
		}
		
		if(guiSaleManager == null)
		{
			guiSaleManager = new GUISaleManager(interfaceResourcesPath[(int)GUIInterface.GUI_SALES]);
		}
		
		GameObject go  = guiSaleManager.GetUIRoot().gameObject;
		go.SetActive (true);



		// The purchase must implement IPurchasableSimple; any other type throws
		// InvalidCastException here.
		IPurchasableSimple purchasableMoneySimple = (IPurchasableSimple)purchasableMoney;
		Vector3 price = purchasableMoneySimple.GetPrice();
		string name = purchasableMoneySimple.GetName();
		string info = Localization.Get("coins_amount_for_only");
		// The localized text is a format string that receives the coin amount.
		info = string.Format(info, purchasableMoneySimple.GetAmount());
		FillUI.UpdateInterface(go, price, name, info, purchasableMoneySimple.GetIcon());
		
		// The buy listener is attached after the labels are filled, with the original purchase
		// passed along.
		guiSaleManager.InitBuyButtonListener(go, purchasableMoney, perviousPurchase);
	}

	public void DestroySaleDialog()
	{
		// Re-enables the back button even when no sale dialog exists; a destroyed dialog is
		// rebuilt from the GUI_SALES path on next use.
		EnableBackButton();
		
		if(guiSaleManager != null)
		{	
			GameObject go  = guiSaleManager.GetUIRoot().gameObject;
			go.SetActive (false);
			GameObject.Destroy(go);
			guiSaleManager = null;
		}
	}

	/// <summary>
	/// A variant of the sale dialog with free-offer text; it uses "coins_amount_for_free", hides
	/// the info block, swaps the description key and price label, and attaches no buy listener.
	/// </summary>
	public void ShowSaleGuiDialogPromo(IPurchasable purchasableMoney)
	{	
		if(guiInstantiated != null)
		{
			if(guiInstantiated.ContainsKey(actualMenu))
			{
				backButton = guiInstantiated[actualMenu].GetUIRoot().GetComponent<SFBackButton>();			
				if(backButton != null)	backButton.enabled = false;
			}
		}
		
		if(guiSaleManager == null)
		{
			guiSaleManager = new GUISaleManager(interfaceResourcesPath[(int)GUIInterface.GUI_SALES]);
		}
		
		GameObject go  = guiSaleManager.GetUIRoot().gameObject;
		go.SetActive (true);
		
		IPurchasableSimple purchasableMoneySimple = (IPurchasableSimple)purchasableMoney;
		Vector3 price = purchasableMoneySimple.GetPrice();
		string name = purchasableMoneySimple.GetName();
		string info = Localization.Get("coins_amount_for_free");
		info = string.Format(info, purchasableMoneySimple.GetAmount());
		FillUI.UpdateInterface(go, price, name, info, purchasableMoneySimple.GetIcon());
		// The prefab must have these child paths, since FindChild returns null and the chained
		// call would then throw.
		go.transform.FindChild("Content/Info").gameObject.SetActive(false);

		go.transform.FindChild("Content/SaleBackground/LabelDescInfo").GetComponentInChildren<UILocalize>().key = "promo_offer";
		GUIUtils.FindLabelByName(go, "LabelPrice").text = Localization.Get("get_it");

	}

	public void EnableBackButton()
	{
		// Unity's bool conversion is false for a destroyed component; clearing the field makes a
		// repeat call do nothing.
		if(backButton)
		{
			backButton.enabled = true;
			backButton = null;
		}
	}
	
	public bool MustRestart()
	{
		return mustRestart;
	}
	
	public bool IsSaleEnable()
	{
		// Same rule as IsJennyEnable, applied to the sale dialog.
		return (guiSaleManager == null)?false:guiSaleManager.GetUIRoot().gameObject.activeSelf;
	}
	
	public void DismissSaleGUIDialog()
	{
		if(guiSaleManager != null)
		{
			guiSaleManager.GetUIRoot().gameObject.SetActive(false);
		}
	}
	
	public void DismissPopUpGameOver()
	{
		// GetActualMenuName builds the current screen if it is not cached.
		Debug.Log(""+ GetActualMenuName());
		// The match is on the UIRoot GameObject name, not on the enum value. A super box shown by the
		// game-over sequence (mustRestart) goes on with the sequence like the other box.
		if(GetActualMenuName().Contains("MISTERY") && !mustRestart)
		{
			ShowMenu(previousGUI);
			DestroyInterface(GUIInterface.GUI_MYSTERY_BOX);
			DestroyInterface(GUIInterface.GUI_SUPER_MISTERY_BOX);
			
		}
		else
		{
			// Any other popup, or a box during the game-over sequence, either goes on with that
			// sequence or returns to previousGUI and destroys both boxes.
			if(mustRestart)
			{
				Debug.Log("DismissPopUpGameOver mustRestart");
				SFGameOverCompleteInfoManager.Instance.ShowNextGuiInterface();
			}
			else
			{
				Debug.Log("DismissPopUpGameOver mustRestart == false");
				ShowMenu(previousGUI);
				
				DestroyInterface(GUIInterface.GUI_MYSTERY_BOX);
				DestroyInterface(GUIInterface.GUI_SUPER_MISTERY_BOX);
			}
		}
	}

	public void ShowLoadingVideo()
	{
		ShowMenuAndDismissOther(GUIManager.GUIInterface.GUI_LOADING_VIDEO, false, string.Empty);
	}

	public LoadingVideoManager GetLoadingVideoManager()
	{
		LoadingVideoManager lvManager = null;

		// Returns the component only while the loading-video screen is the recorded screen, so
		// ChangeLoadingVideoState and CloseLoadingVideoDialog do nothing otherwise.
		if(actualMenu == GUIManager.GUIInterface.GUI_LOADING_VIDEO)
		{
			lvManager = guiInstantiated[actualMenu].GetUIRoot().GetComponent<LoadingVideoManager>();
		}

		return lvManager;
	}

	public void ChangeLoadingVideoState(LoadingVideoManager.State state)
	{
		LoadingVideoManager lvManager = GetLoadingVideoManager();
		if(lvManager != null)
		{
			lvManager.ChangeState(state);
		}
	}

	public void CloseLoadingVideoDialog()
	{
		LoadingVideoManager lvManager = GetLoadingVideoManager();
		if(lvManager != null)
		{
			lvManager.Close();
		}
	}

	public void UpdateTopBarMoney()
	{
		// The recorded screen must be cached, as the plain indexer throws otherwise.
		UpdateTopBarMoney(guiInstantiated[actualMenu].GetUIRoot().gameObject);
	}
	
	public void UpdateTopBarMoney(GameObject root)
	{
		// Refreshes every ShowCoins component under the given root.
		ShowCoins[] showCoins = ObjectFinder.Find<ShowCoins>(root);
		foreach(ShowCoins coins in showCoins)
		{
			coins.RefreshCoins();
		}
	}
	
	public void DestroyInterface(GUIManager.GUIInterface interfaceToDestroy)
	{
		// Unknown keys are ignored. Removing the entry makes the next GetGenericGUI reload the
		// screen from its prefab.
		if(guiInstantiated.ContainsKey(interfaceToDestroy))
		{
			GUIGeneric guiGen = guiInstantiated[interfaceToDestroy] as GUIGeneric;
			GameObject.Destroy(guiGen.GetUIRoot().gameObject);
			
			guiInstantiated.Remove(interfaceToDestroy);
		}
	}
	
	public void PreloadGUI()
	{
		for(int ii=0; ii<interfaceResourcesPath.Length; ii++)
		{		
			// Creates a cached instance of each screen except the friends, invite, mystery-box and
			// two Facebook challenge ones, and asks each for its UIRoot.
			if( ii != (int)GUIInterface.GUI_FRIENDS &&  ii != (int)GUIInterface.GUI_FACEBOOK_INVITE &&  ii != (int)GUIInterface.GUI_MYSTERY_BOX &&  ii != (int)GUIInterface.GUI_FACEBOOK_END_CHALLENGE &&  ii != (int)GUIInterface.GUI_FACEBOOK_INIT_NEW_CHALLENGE)
				GetGenericGUI((GUIInterface)ii).GetUIRoot();
		}
	}

	public UIProgressBar UpdateLoadingPercentage(float percentage, UIProgressBar progressBar)
	{
		// Callers pass back the bar returned last time so the "ProgressBar" search under the
		// loading screen runs once; a missing bar is only logged.
		if(progressBar == null)
		{
			progressBar = ObjectFinder.Find<UIProgressBar>(GetGenericGUI(GUIInterface.GUI_LOADING).GetUIRoot().gameObject,"ProgressBar");
		}
		if(progressBar != null)
		{
			progressBar.value = percentage;
		}
		else
		{
			Debug.Log("Error there is no ProgressBar in GUI_LOADING");	
		}
		return progressBar;
		
	}

	public GUIManager.GUIInterface ActualMenu
	{
		get{return actualMenu;}
	}
	
	public void ReturnToPreviousGUI()
	{
		// Falls back to the main menu if the previous screen was recorded as the connection
		// screen.
		if(previousGUI != GUIInterface.GUI_CONNECTION_PROBLEM)
		{
			ShowMenu(previousGUI);
		}
		else
		{
			Debug.LogError("GUI_CONNECTION_PROBLEM should return to previous gui.");
			ShowMenu(GUIInterface.GUI_MAIN_MENU);
		}
	}

	/// <summary>
	/// The remaining methods forward carnival and fruit HUD state to guiHUDManager.
	/// </summary>
	public void ShowCarnivalHud(bool show)
	{
		guiHUDManager.ShowCarnivalHud(show);
	}

	public void UpdateCarnivalHudPercentaje(float percentage, int type)
	{
		guiHUDManager.UpdateCarnivalHudPercentaje(percentage, type);
	}

	public bool HudFruitIsShowed()
	{
		return guiHUDManager.HudFruitIsShowed();
	}
}
