/*
 * Drives the panel for the pedestal currently held by MapLevelManager. Init fills the title, the
 * goal labels, the goal sprite and the per-goal progress, then schedules a one-time tutorial
 * check. RefreshPurchasable picks a recommended item to offer and fills its icon, name, price and
 * owned amount. It then rewires the offer button, after a half-second delay, to either a buy
 * delegate or an equip delegate. StartRun either blocks the run with a hint when a required
 * power-up is still at level zero, or starts or restarts gameplay and records the play. The nested
 * purchase listener calls Init and RefreshPurchasable again after a successful buy and can set
 * mustRestart, which StartRun reads.
 */
using System;
using UnityEngine;

public class GUIMapPedestalSelected : MonoBehaviour
{
	private const string COIN_CONTAINER_NAME = "MoneyBackground";
	private const string GOAL_NOT_ACHIEVED = "EstrellaNegra";
	private const string GOAL_ACHIEVED = "EstrellaDorada";

	public UIWidget objetive1;
	public UIWidget objetive2;
	public UIWidget objetive3;
	public UILabel title;
	public UILocalize levelType;
	public GameObject objetiveSpriteContainer;
	public UISprite purchasableSprite;
	public UILocalize purchasableName;
	public UILabel purchasablePriceQuantity;
	public UISprite purchasablePriceCoin;
	public ZalsaVelUIButton purchasableButton;
	public UISprite spriteAmount;

	public ZalsaVelUIButton runButton;
	public GameObject lockSprite;
	
	/// <summary>
	/// Pedestal read from MapLevelManager on each Init; the nested delegates read it for analytics.
	/// </summary>
	private PedestalBridge actualPedestal;
	/// <summary>
	/// Item currently offered. It is kept across refreshes while it can still be bought, and it is
	/// null when no recommendation exists.
	/// </summary>
	private IPurchasable purchasable;
	/// <summary>
	/// Count of successful purchases through the nested listener, reported with the run-start and
	/// offer analytics.
	/// </summary>
	private int timesPurchased; 
	/// <summary>
	/// Set by the purchase listener when a power-up reaches level 1, so that StartRun resets the
	/// scene instead of starting gameplay directly.
	/// </summary>
	private bool mustRestart;
	/// <summary>
	/// Found by name on each Init and passed to the money refresh after a purchase.
	/// </summary>
	private GameObject topBarMoney;
	private EventDelegate eventDelegate;

	/// <summary>
	/// Runs on every activation, so the panel is rebuilt each time it is shown.
	/// </summary>
	private void OnEnable()
	{
		FacebookGuyManager.Instance.Reset();
		Init();
	}

	public void Init()
	{
		topBarMoney = GameObject.Find(COIN_CONTAINER_NAME);
		actualPedestal = MapLevelManager.Instance.pedestal;

		RefreshPurchasable();

		// Disables the offer button when no item could be chosen; RefreshPurchasable also hides
		// the button in that case.
		if (purchasableButton != null && purchasable == null) {
			purchasableButton.isEnabled = false;
		}

		if (actualPedestal.isBonus) {
			title.text = Localization.Get("bonus_level");
		} else {
			title.text = Localization.Get("level") + " " + actualPedestal.pedestalId;
		}
		
		// Clamps the best collected-goal index into the goal vector's 0..2 range: 3 maps to 2 and
		// -1 maps to 0. A pedestal with no progress therefore shows the first goal, while 1 stays
		// 1 and shows goal.y.
		int indexObjetive = actualPedestal.GetMaxFeathersCollected ();
		indexObjetive = indexObjetive == 3 ? 2 : indexObjetive;
		indexObjetive = indexObjetive == -1 ? 0 : indexObjetive;
		// The level-type text is a localized format string whose placeholder receives the selected
		// goal value.
		FillUI.UpdateTitle(String.Format(Localization.Get(actualPedestal.levelType.ToString()), actualPedestal.goal[indexObjetive]), levelType.gameObject, false, "Content_label");

		// Each goal component is truncated to an int for its label.
		FillUI.UpdateTitle(((int)actualPedestal.goal.x).ToString(), objetive1.gameObject, false, "Objetive_label");
		FillUI.UpdateTitle(((int)actualPedestal.goal.y).ToString(), objetive2.gameObject, false, "Objetive_label");
		FillUI.UpdateTitle(((int)actualPedestal.goal.z).ToString(), objetive3.gameObject, false, "Objetive_label");
		
		GUIManager.GetInstance().SetSpriteByLevelType(objetiveSpriteContainer, actualPedestal.levelType);

		FillFeathersProgress();

		// Delayed by 1.2 s, so the tutorial hints are queued after the panel has been filled.
		Invoke("CheckMustShowTutorial", 1.2f);
	}

	/// <summary>
	/// Each hint is shown at most once per device, because its PlayerPrefs flag is set to 1 right
	/// after it is queued. When both flags are unset, both hints are queued in the same call.
	/// </summary>
	public void CheckMustShowTutorial()
	{
		if (PlayerPrefs.GetInt("explain_stars", 0) != 1) 
		{
			GUIManager.GetInstance().AddJennyText(Localization.Get("explain_stars"), objetive1.GetComponent<TweenScale>());
			PlayerPrefs.SetInt("explain_stars", 1);
		}

		if (PlayerPrefs.GetInt("explain_correr", 0) != 1) 
		{
			GUIManager.GetInstance().AddJennyText(Localization.Get("explain_correr"), runButton.GetComponent<TweenScale>(),true);
			PlayerPrefs.SetInt("explain_correr", 1);
		}
	}
	
	//Se selecciona un recomendado aleatorio, si está disponible para comprar
	public void RefreshPurchasable(bool forceNew = false)
	{
		// True only when a new item is picked on this call. Only then is the button's click list
		// cleared and rebound, so refreshing the same item keeps its existing delegate.
		bool willNewAvailablePurchasableDifferentFromOld = false;		

		// A new item is picked when none is held, when the held one can no longer be bought (for
		// example just after buying it), or when the equip delegate passes forceNew.
		if (purchasable == null || !GlobalPurchaseManager.Instance.CanBuyPurchasable(purchasable) || forceNew) {

			purchasable = MapLevelManager.Instance.SelectRandomRecommendedPurchasable ();
			willNewAvailablePurchasableDifferentFromOld = true;
		}

		if (purchasable != null) {

			// Character items keep the sprite already shown; other types take the item's icon.
			if (purchasable.GetDataType () != GlobalItemManager.TYPE_DATA_CHARACTER) {
				purchasableSprite.spriteName = purchasable.GetIcon ();

				// Only this FK changes the aspect ratio; other items leave the sprite with
				// whatever ratio it last had.
				if (purchasable.GetFK () == 88) {
					purchasableSprite.aspectRatio = 1.83f;
				} 
			}		

			purchasableName.key = purchasable.GetName();
			purchasableName.OnLocalize();

			// Buyable items show their price and get a buy action; items that can't be bought show
			// the localized equip text and get an equip action.
			if (GlobalPurchaseManager.Instance.CanBuyPurchasable(purchasable)) {

				//si no está comprado y se va a cambiar entonces se configura el botón para comprar de nuevo
				if (purchasableButton != null && willNewAvailablePurchasableDifferentFromOld) {
					purchasableButton.onClick.Clear();	//Borramos la anterior	
					// AddBuyDelegate reads the purchasable field when it runs, not at this moment.
					Invoke("AddBuyDelegate", 0.5f);	// Dejamos tiempo para procesar onClick events
				}

				FillUI.UpdatePrice(GlobalPurchaseManager.Instance.GetPrice(purchasable), purchasableButton.gameObject);
		
				//Ponemos a la par el sprite de equipamiento
				if (purchasable.GetDataType().Equals(GlobalItemManager.TYPE_DATA_CONSUMABLE)) {
					spriteAmount.gameObject.SetActive (true);
					// The saved data is cast to IDataSimple here and to IDataUpgradable below, so
					// consumables and power-ups must have data of those kinds. Power-ups show
					// current/max level, for example 2/5.
					spriteAmount.GetComponentInChildren<UILabel>().text = ((IDataSimple) GlobalItemManager.Instance.GetSavedOrDefaultData (purchasable.GetFK())).GetAmount().ToString();
				} else if (purchasable.GetDataType().Equals(GlobalItemManager.TYPE_DATA_POWER_UP)) {
					spriteAmount.gameObject.SetActive (true);
					
					IDataUpgradable upgradable = (IDataUpgradable) GlobalItemManager.Instance.GetSavedOrDefaultData (purchasable.GetFK());					
					spriteAmount.GetComponentInChildren<UILabel>().text = upgradable.GetLevel () + "/" + upgradable.GetMaxLevel();
				} else {
					// Other buyable types hide the amount badge.
					spriteAmount.gameObject.SetActive (false);

				}				
		
			}else {

				FillUI.UpdatePrice(Localization.Get("equip"), purchasableButton.gameObject);

				//si no está comprado y se va a cambiar entonces se configura el botón para comprar de nuevo
				if (purchasableButton != null  && willNewAvailablePurchasableDifferentFromOld) {
					purchasableButton.onClick.Clear();	//Borramos la anterior	
					Invoke("AddEquipDelegate", 0.5f);	// Dejamos tiempo para procesar onClick events
				}
			}

			// When the pedestal requires a power-up and the offered one is still at level 0, the
			// run button turns red, its particles stop and the lock shows; StartRun applies the
			// same test to refuse the run. Every other case sets the button to blue with particles
			// playing.
			if (actualPedestal.mustBuyPowerup && purchasable != null && purchasable.GetDataType ().Equals (GlobalItemManager.TYPE_DATA_POWER_UP)) {
				if (((IDataUpgradable)GlobalItemManager.Instance.GetSavedOrDefaultData (purchasable.GetFK ())).GetLevel () == 0) {

					runButton.GetComponentInChildren<UISprite> ().color = Constants.COLORS [(int)Pedestal.ColorId.RED];
					runButton.GetComponentInChildren<ParticleSystem> ().Stop ();
					lockSprite.SetActive (true);
				} else {

					runButton.GetComponentInChildren<UISprite> ().color = Constants.COLORS [(int)Pedestal.ColorId.BLUE];
					// Play is called only when the particles are not already playing, so repeated
					// refreshes don't restart the effect.
					if (!runButton.GetComponentInChildren<ParticleSystem> ().isPlaying) {
						runButton.GetComponentInChildren<ParticleSystem> ().Play ();
					}
					lockSprite.SetActive (false);
				}
			} else {
				runButton.GetComponentInChildren<UISprite> ().color = Constants.COLORS [(int)Pedestal.ColorId.BLUE];
				if (!runButton.GetComponentInChildren<ParticleSystem> ().isPlaying) {
					runButton.GetComponentInChildren<ParticleSystem> ().Play ();
				}
				lockSprite.SetActive (false);
			}

		} else {	//En caso que no haya para comprar, entonces oculta el purchasable button
			// Nothing in this class reactivates the hidden button.
			purchasableButton.gameObject.SetActive (false);			
		}		
	}
	
	/// <summary>
	/// Binds a click that buys the current purchasable and reports the result through
	/// PedestalSelectedPurchasedListener.
	/// </summary>
	public void AddBuyDelegate()
	{
		purchasableButton.onClick.Add (new EventDelegatePurchasableOnClick (purchasable, new PedestalSelectedPurchasedListener (this, purchasable)));
	}
	
	/// <summary>
	/// Binds a click that equips the current purchasable and then forces a new recommendation.
	/// </summary>
	public void AddEquipDelegate()
	{
		purchasableButton.onClick.Add (new EquipHelmetDelegate(this, purchasable));
	}

	public void StartRun()
	{		
		// Same lock test as in RefreshPurchasable; when it holds, only the hint is shown and
		// nothing is saved or tracked.
		if (actualPedestal.mustBuyPowerup && purchasable != null && purchasable.GetDataType().Equals(GlobalItemManager.TYPE_DATA_POWER_UP)
		    && ((IDataUpgradable)GlobalItemManager.Instance.GetSavedOrDefaultData (purchasable.GetFK ())).GetLevel () == 0) {
			GUIManager.GetInstance().AddJennyText(Localization.Get("explain_must_buy"));
		} else {
			// After a first-level power-up purchase, the scene is reset with start-play flagged
			// instead of starting gameplay directly.
			if(mustRestart) {
				PlayerSaveGame.GetInstance().SetStartPlay(true);
				SceneAssembler.GetInstance().ResetScene();
			}
			else {
			    // The friend-overtake level type starts gameplay with the flag set to true and
			    // then initializes the target counter.
			    if((actualPedestal.levelType == Pedestal.LevelType.OVERTAKE_FB_FRIEND)){
	                SceneAssembler.GetInstance().StartGamePlay(true);
	                MapLevelManager.Instance.InitTargetCounterFbFriend();
	            }
	            else{
	                SceneAssembler.GetInstance().StartGamePlay();	
	            }
			}
	        		
			// The pedestal is marked as played and saved whichever branch started the run.
			actualPedestal.state = PedestalDAO.PedestalState.PLAYED;
			PlayerSaveGame.GetInstance().AddPedestal(actualPedestal);		
			
			// Bonus pedestals are saved but not recorded as the last pedestal played.
			if(!actualPedestal.isBonus){			
				PlayerSaveGame.GetInstance().SetLastPedestalPlayed(new PedestalDAO(actualPedestal));
			}
			
			// Per-pedestal play counter keyed by id; a missing key reads as 0, so the first run
			// stores 1.
			int plays = PlayerPrefs.GetInt("pedestal"+ actualPedestal.pedestalId);
			PlayerPrefs.SetInt("pedestal"+ actualPedestal.pedestalId, plays+1);

			//Track pedestal start
			AnalyticsManager.GetInstance().TrackEvent("MAP_Pedestal_Start", AnalyticsManager.GetInstance().ParamsFactory.StartPedestal(actualPedestal, purchasable, timesPurchased), false);
			
			// Track pedestal start Forrester
			SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackPedestalStart (actualPedestal, purchasable, timesPurchased);
			//track show offer
			SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackShowOffer(purchasable,GUIManager.GetInstance().GetActualMenuName(),actualPedestal,
			                                                                  !SFGameAnalyticsManager.ForrestGameAnalyticsEventTracker.CanBeEquipped(purchasable),timesPurchased > 0, false);
		}
	}
	
	/// <summary>
	/// Goals are numbered 1..3 in object names and 0..2 in the percentage array. Only goals with
	/// progress above 0 are touched: the connector line is filled, the disk fill equals the
	/// percentage, and a goal at exactly 1 switches its icon to the achieved sprite. Goals at 0 are
	/// left as they are, so a sprite set earlier is not reverted.
	/// </summary>
	public void FillFeathersProgress(){
		UISprite greenLine;
		UISprite disk;
		UISprite shrimpFeather;

		float[] feathersPercentageProgress = new float[3];
		//Feathers representation
		feathersPercentageProgress = MapLevelManager.Instance.PercentagesByGoal(actualPedestal.GetMaxQuantityCollected(), actualPedestal.goal);

		for (int i = 1; i <=3; i++) {

			//If feathers percentage progress is a usable number
			if(feathersPercentageProgress[i-1] > 0){

				greenLine = ObjectFinder.Find<UISprite>(gameObject, "LineGreen0" + i);
				disk = ObjectFinder.Find<UISprite>(gameObject, "CircleShrimpGreen0" + i);
				shrimpFeather = ObjectFinder.Find<UISprite>(gameObject, "ShrimpIcon" + i);

				greenLine.fillAmount = 1 ;
				disk.fillAmount = feathersPercentageProgress[i-1];

				if (feathersPercentageProgress[i-1] == 1 && shrimpFeather.spriteName != GOAL_ACHIEVED) {
					shrimpFeather.spriteName = GOAL_ACHIEVED;
				} 
			}

		}

	}
	
	/// <summary>
	/// Created for each buy delegate with the item offered at that time. It acts only when the
	/// purchase succeeds and the panel instance is not null.
	/// </summary>
	public class PedestalSelectedPurchasedListener: OnPurchasedListener{

		GUIMapPedestalSelected instance;
		IPurchasable purchasable;
		public PedestalSelectedPurchasedListener( GUIMapPedestalSelected _instance, IPurchasable purchasable)
		{
			instance = _instance;
			this.purchasable = purchasable;
		}

		public override void OnPurchased(bool canBuy)
		{
			base.OnPurchased(canBuy);
			if (canBuy && instance != null) {				
				GUIManager.GetInstance().UpdateTopBarMoney(instance.topBarMoney);
				if(purchasable != null){
					instance.Init();	//Agregado para hacer el refresh de la información del pedestal: Objetivos tanto en label de texto como en visualización con estrellas
					// Init has already refreshed the panel by this point; the explicit
					// RefreshPurchasable at the end runs after the equip and character changes
					// below.
					instance.timesPurchased++;

					// Helmets are equipped right away; characters become the active character, and
					// the scene's character is refreshed.
					if(purchasable.GetDataType().Equals(GlobalItemManager.TYPE_DATA_HELMET)){
						DataUtils.EquipHelmet(purchasable);
					}else if (purchasable.GetDataType().Equals(GlobalItemManager.TYPE_DATA_CHARACTER)) {
						PlayerSaveGame.GetInstance().SetActualCharacter(purchasable.GetFK());
						SceneAssembler.GetInstance().GetCharactersManager().RefreshSelectedCharacter();
					}else if (purchasable.GetDataType().Equals(GlobalItemManager.TYPE_DATA_POWER_UP)){

						//En caso de ser el primer nivel del powerup entonces indica que se tiene que reiniciar
						if(((IDataUpgradable) GlobalItemManager.Instance.GetSavedOrDefaultData (purchasable.GetFK())).GetLevel().Equals(1)){
							instance.mustRestart = true;  						
						} 
					} 

					SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackShowOfferBuy(purchasable,GUIManager.GetInstance().GetActualMenuName(),instance.actualPedestal,
					                                                                      true);

					// With forceNew false, a new item is picked only if the bought one can no
					// longer be bought.
					instance.RefreshPurchasable(false);					
				}				
			}
		}
	}

	/// <summary>
	/// Click action for an item that can't be bought: it equips the item as a helmet, tracks the
	/// equip, then forces RefreshPurchasable to pick a new recommendation.
	/// </summary>
	public class EquipHelmetDelegate : EventDelegate
	{
		IPurchasable purchasable;
		GUIMapPedestalSelected instance;

		public EquipHelmetDelegate(GUIMapPedestalSelected _instance,IPurchasable purchasable)
		{
			instance = _instance;
			this.purchasable = purchasable;
		}

		public override bool Execute()
		{
			DataUtils.EquipHelmet(purchasable);
			SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackShowOfferEquip(purchasable,GUIManager.GetInstance().GetActualMenuName(),instance.actualPedestal,true);
			instance.RefreshPurchasable(true);
			return true;
		}
	}
}
