/*
 * Runs the splash-screen startup. On the first run it picks the localization language from the
 * system language, then starts the store, module, ad and social services. After a delay it fades
 * in a splash and loads the gameplay scene. The scene change waits on two things: loaded sets
 * (setsCharged) and loaded config, which is checked one second after the fade begins or awaited
 * through ConfigManager.configLoaded. The bool fields record which steps are done or waiting, so a
 * step reached too early is finished later by the step it waited on.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeSplash : MonoBehaviour {


	public GameObject splashRunForrestRun;
	public GameObject splashGenera;
	/// <summary>
	/// Set in OnEnable once modules are loaded; ChargeRunForrestRun defers itself while this is
	/// false.
	/// </summary>
	private bool modulesCharged;
	private bool chargingRunForrestRun;
	private bool cantChargeRunForrestRunWaitingForModules;
	private bool setsCharged;
	private bool cantChangeSceneWaitingForSetCharged;
	private int gamePlayLevel = 2; // GamePlay scene

	public void OnEnable () {

		// GetInt returns 0 when the key is missing, so this block runs once per install; system
		// languages not listed keep the current Localization setting.
		if (PlayerPrefs.GetInt("firstrun") == 0) {

			PlayerPrefs.SetInt("firstrun", 1);

			if (Application.systemLanguage == SystemLanguage.Spanish) {
				Localization.language = "Spanish";
			}
			if (Application.systemLanguage == SystemLanguage.French) {
				Localization.language = "French";
			}
			if (Application.systemLanguage == SystemLanguage.Italian) {
				Localization.language = "Italian";
			}
			if (Application.systemLanguage == SystemLanguage.Chinese) {
				Localization.language = "Chinese";
			}
			if (Application.systemLanguage == SystemLanguage.Japanese) {
				Localization.language = "Japanese";
			}
			if (Application.systemLanguage == SystemLanguage.Korean) {
				Localization.language = "Korean";
			}
			if (Application.systemLanguage == SystemLanguage.Portuguese) {
				Localization.language = "Portuguese";
			}
			if (Application.systemLanguage == SystemLanguage.Russian) {
				Localization.language = "Russian";
			}
			if (Application.systemLanguage == SystemLanguage.German) {
				Localization.language = "German";
			}

		}

		// Delayed by one second, so the synchronous module loading below normally finishes and
		// sets modulesCharged before this runs.
		Invoke ("ChargeRunForrestRun", 1f);
		ChargeInapps ();
		ChargeModules();
		modulesCharged = true;
		InitInmobi ();
		// True only if ChargeRunForrestRun ran before modulesCharged was set; the deferred charge
		// is then replayed here.
		if (cantChargeRunForrestRunWaitingForModules) {
			Debug.Log("cantChargeRunForrestRunWaitingForModules ChargeRunForrestRun");
			ChargeRunForrestRun();
		}

        FacebookGuyManager.Instance.Init();
        FacebookGameChallengeManager.Instance.Init();

        // ActivateApp is subscribed before Init is called and removes itself when it runs.
        FacebookIntegrationManager.Instance.OnInitEvent += ActivateApp;
        FacebookIntegrationManager.Instance.Init();

        SocialIntegrationManager.Instance.SocialPlatform.InitSocialPlatforms();
	}

    public void ActivateApp()
    {
		// Reports activation only while the stored entry count is still 0, before ChargeMainScene
		// has counted the first entry.
		if (PlayerSaveGame.GetInstance().GetTimesEntered() < 1) {
			
			FacebookIntegrationManager.Instance.ActivateApp();
			AnalyticsManager.GetInstance().TrackEventApplicationActivated();
		}
		FacebookIntegrationManager.Instance.OnInitEvent -= ActivateApp;

    }

	public void ChargeRunForrestRun() {
		if (modulesCharged) {
			ForceChargeRunForrestRun();
		}
		else {
			Debug.Log("***cantChargeRunForrestRunWaitingForModules***");
			cantChargeRunForrestRunWaitingForModules = true;
		}
	}
	/// <summary>
	/// chargingRunForrestRun lets this body run at most once, even if both the delayed call and the
	/// replay in OnEnable reach it.
	/// </summary>
	public void ForceChargeRunForrestRun () {		
		if (!chargingRunForrestRun) {
			chargingRunForrestRun = true;
			TweenAlpha.Begin (splashRunForrestRun, 1f, 1f);
			// The config check waits one second, matching the one-second fade started just above.
			Invoke ("CheckConfigLoaded", 1f);
			ChargeSets ();
			setsCharged = true;
		}
	}

	private void CheckConfigLoaded(){
		if (ConfigManager.GetInstance().configLoadedFlag) {
			ChargeMainScene ();
		} else {
			ConfigManager.configLoaded += HandleconfigLoaded;
		}
	}

	void HandleconfigLoaded(){
		// Unsubscribes first so a later configLoaded event cannot load the scene a second time.
		ConfigManager.configLoaded -= HandleconfigLoaded;
		ChargeMainScene ();
	}

	public void ChargeModules() {
		LoadModulesAndSetsManager.GetInstance().GetGeneratedModules();
	}
	
	public void ChargeSets() {
		LoadModulesAndSetsManager.GetInstance().GetForrestSetToInstantiate();
		LoadSaveGame ();
		// True only if ChargeMainScene ran before the sets were ready; the scene change is then
		// completed here.
		if (cantChangeSceneWaitingForSetCharged) {
			setsCharged = true;
			ChargeMainScene();
		}
	}

	public void LoadSaveGame()
	{
		PlayerSaveGame.GetInstance().GetItemsList();
	}

	public void ChargeMainScene () {
		if (setsCharged) {
			InitStore();
			int timesEntered = PlayerSaveGame.GetInstance().GetTimesEntered();
			// Example: on a fresh install the count is 0, so starting coins are seeded, the level
			// loads, and 1 is saved and passed to TrackStartApp; later runs skip this block.
			if (timesEntered == 0) {
				PlayerPrefs.SetInt("UserHasEndTutorial", 23);
				SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackNewInstallation();
				InitCoins();
			}
			Application.LoadLevel(gamePlayLevel);
			timesEntered++;
			PlayerSaveGame.GetInstance().SetTimesEntered(timesEntered);
			SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackStartApp(timesEntered);
		}
		else {
			// Records the early call so ChargeSets can resume it once the sets are loaded.
			cantChangeSceneWaitingForSetCharged = true;
		}
	}

	public void ChargeInapps () {
		ExternalStore.GetInstance ();
	}

	public void InitInmobi () {
		SmartAdManager.GetInstance ().Init ();
	}

	/// <summary>
	/// While the carnival is off, a player whose current character is the Rio one is moved to the
	/// alternative character.
	/// </summary>
	private void CheckRio() {
		if (!ForrestCarnivalSetGeneratorManager.GetInstance(null).CarnivalActivated) {
			if (PlayerSaveGame.GetInstance().GetActualCharacterID() == SaveGameDAO.RIO_CHARACTER_ID) {
				PlayerSaveGame.GetInstance().SetActualCharacter(SaveGameDAO.ALTERNATIVE_CHARACTER_ID);
			}
		}
	}

	private void InitCoins () {
		// Without a game config nothing is seeded; otherwise the saved-or-default normal and
		// premium coin items get the configured starting amounts and are passed to
		// UpdatePurchased.
		if(ConfigManager.GetInstance().GameConfig != null){
			IDataSimple monedas = (IDataSimple) GlobalItemManager.Instance.GetSavedOrDefaultData(GlobalPurchaseManager.COIN_NORMAL_DB_ID);
			IDataSimple bonbons = (IDataSimple) GlobalItemManager.Instance.GetSavedOrDefaultData(GlobalPurchaseManager.COIN_PREMIUM_DB_ID);
			monedas.SetAmount(ConfigManager.GetInstance().GameConfig.StartingCoins);
			bonbons.SetAmount(ConfigManager.GetInstance().GameConfig.StartingBonbons);
			PlayerSaveGame.GetInstance().UpdatePurchased(monedas, false);
			PlayerSaveGame.GetInstance().UpdatePurchased(bonbons, false);
		}
	}
	private void InitStore () {
		if(ConfigManager.GetInstance().StoreConfig != null){
			List<IPurchasable> coinsData = GlobalPurchaseManager.Instance.LoadDefaultDataByType(GlobalItemManager.TYPE_DATA_NORMAL_COIN);
			// Each default pack is matched by its name key and given the amount from StoreConfig;
			// packs with other names keep their default amount.
			foreach (IPurchasable purchasable in coinsData) {
				IPurchasableSimple purchasableSimple = (IPurchasableSimple) purchasable;
				if(purchasableSimple.GetName() == "coins_title_monedas"){
					purchasableSimple.SetAmount(ConfigManager.GetInstance().StoreConfig.Monedas);
				}
				else if(purchasableSimple.GetName() == "coins_title_stack_coins"){
					purchasableSimple.SetAmount(ConfigManager.GetInstance().StoreConfig.StackOfCoins);
				}
				else if(purchasableSimple.GetName() == "coins_title_bag_coins"){
					purchasableSimple.SetAmount(ConfigManager.GetInstance().StoreConfig.BagOfCoins);
				}
				else if(purchasableSimple.GetName() == "coins_title_chest_coins"){
					purchasableSimple.SetAmount(ConfigManager.GetInstance().StoreConfig.ChestOfCoins);
				}
				else if(purchasableSimple.GetName() == "coins_title_calderilla"){
					purchasableSimple.SetAmount(ConfigManager.GetInstance().StoreConfig.Calderilla);
				}
			}
			List<IPurchasable> bonbonsData = GlobalPurchaseManager.Instance.LoadDefaultDataByType(GlobalItemManager.TYPE_DATA_PREMIUM_COIN);
			foreach (IPurchasable purchasable in bonbonsData) {
				IPurchasableSimple purchasableSimple = (IPurchasableSimple) purchasable;
				if(purchasableSimple.GetName() == "coins_title_handful_of_chocolates"){
					purchasableSimple.SetAmount(ConfigManager.GetInstance().StoreConfig.HandfulOfChocolates);
				}
				else if(purchasableSimple.GetName() == "coins_title_assortment_bonbons"){
					purchasableSimple.SetAmount(ConfigManager.GetInstance().StoreConfig.AssortmentOfBonbons);
				}
				else if(purchasableSimple.GetName() == "coins_title_box_bonbons"){
					purchasableSimple.SetAmount(ConfigManager.GetInstance().StoreConfig.BoxOfBonbons);
				}
				else if(purchasableSimple.GetName() == "coins_title_crate_bonbons"){
					purchasableSimple.SetAmount(ConfigManager.GetInstance().StoreConfig.CrateOfBonbons);
				}
			}
		}
		// Runs even when StoreConfig is null, so the character check happens on every call of
		// ChargeMainScene that loads the scene.
		CheckRio ();
	}
}
