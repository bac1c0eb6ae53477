using UnityEngine;
using System.Collections.Generic;
using System;

public class SFZonesGUI : MonoBehaviour {
	private const string ALABAMA_BUTTON_NAME = "AlabamaButton"; // Do not change this! It's a child of the Zones Grid
	private const string ROUTE_BUTTON_NAME = "RouteButton"; // Do not change this! It's a child of the Zones Grid
	private const string TUTORIAL_BUTTON_NAME = "TutorialButton"; // Do not change this! It's a child of the Zones Grid
	private const string SELECTED_BUTTON_NAME = "ButtonStateSelectedBackgroundSprite"; // Inner child of each button
	private const string LOCKED_BUTTON_NAME = "ButtonStateLockedBackgroundSprite"; // Inner child of each button
	private const string MULTIPLIER_BUTTON_NAME = "ButtonMultiplierSprite"; // Inner child of each button (Route 66 only)
	private const string MULTIPLIER_TO_UNLOCKT = "MultiplierToUnlockt"; // Inner child of each button (Route 66 only)
	private const string MESSAGE_CONTAINER = "ButtonMessageContainer"; // Inner child of each button
	private const string MESSAGE_TEXT = "ButtonMessageLabel"; // Inner child of each button
	private const string MESSAGE_PRICE = "LabelPrice"; // Inner child of each button
	private const string MESSAGE_PLAY_ID = "zones_play"; // ID in Language for the "play" message
	private const string MESSAGE_UNLOCK_ID = "zones_unlock"; // ID in Language for the "unlock" message
	private const string ROUTE_SPRITE = "UI_Zones_Route66"; // Name of the Route66 Zone (for the button)
	private const string TUTORIAL_SPRITE = "UI_Zones_Tutorial"; // Name of the Tutorial Zone (for the button)
	private const string TUTORIAL_SCENE = "Tutorial_Scene_1"; // Name of the Tutorial scene to load
	private const int ALABAMA_ZONE = 2; // DataSubtype from DB (Zone.class.id = 2 in Database)
	private const int ROUTE_ZONE = 1; // DataSubtype from DB (Zone.class.id = 1 in Database)
	private const int TUTORIAL_ZONE = 0; // DataSubtype from DB (Zone.class.id = 0 in Database)
	private const int ZONE_PURCHASE = 0;
	private const int ZONE_PLAY = 1;

		
	public Transform contentContainer;

	private List<ItemSimple> zones;
	private bool alabamaLocked;
	private bool routeLocked;
	private bool tutorialLocked;
	private float routeMultiplier = 1;
	private Vector3 alabamaPrice = Vector3.zero;
	private Vector3 routePrice = Vector3.zero;
	private Vector3 tutorialPrice = Vector3.zero;
	private GameObject alabamaButton;
	private GameObject routeButton;
	private GameObject tutorialButton;

	/*
	 * Get the button references
	 * */
	private void Awake(){
		alabamaButton = this.GetButton (ALABAMA_BUTTON_NAME);
		routeButton = this.GetButton (ROUTE_BUTTON_NAME);
		tutorialButton = this.GetButton (TUTORIAL_BUTTON_NAME);
	}

	/*
	 * Initialize
	 * */
	private void Start(){
		this.Init (ForrestSceneryManager.GetInstance ().GetActualScenery (false));
	}

	/*
	 * Init with the scenery to check/select 
	 * */
	private void Init(int zoneToSelect){
		// Locked states must load before prices and selection, because both depend on the locked
		// flags.
		this.LoadLockedStates ();
		this.UncheckAllButtons ();
		this.LoadPrices ();
		this.UpdatePrices ();
		// The Route and Alabama calls always run so that each button gets its click handler, even
		// when it is not selected.
		this.SelectRouteAndClose (zoneToSelect == ROUTE_ZONE );
		this.SelectAlabamaAndClose (zoneToSelect == ALABAMA_ZONE );
	}

	/*
	 * Reset scene and closes gui.
	 * */
	public void Close(){
		SceneAssembler.GetInstance ().ResetScene ();
	}

	/*
	 * Select and Close Alabama
	 * 
	 * */
	public void SelectAlabamaAndClose (bool select){
		if (!alabamaLocked) {
			if(select){
				this.UncheckAllButtons ();
				this.SelectButton (alabamaButton, true, alabamaLocked);
				ForrestSceneryManager.GetInstance ().SetActualScenery (ALABAMA_ZONE, false);
			}
			// A price of 10 is only there to get past the price > 0 check in UnlockZone; index
			// ZONE_PLAY picks the play purchasable.
			this.UnlockZone (2,alabamaButton, 10, ZONE_PLAY, true);
		} else{
			// A locked zone whose price magnitude floors to 0 gets no new click handler.
			this.UnlockZone (2,alabamaButton, Mathf.FloorToInt(alabamaPrice.magnitude), ZONE_PURCHASE, true);
		}
		this.UpdatePrices ();
	}


	/*
	 * Select and Close Route
	 * 
	 * */
	public void SelectRouteAndClose (bool select){
		if (!routeLocked) {
			if(select){
				this.UncheckAllButtons ();
				this.SelectButton (routeButton, true, routeLocked);
				ForrestSceneryManager.GetInstance ().SetActualScenery (ROUTE_ZONE,false);
			}
			Debug.Log ("SelectRouteAndClose");
			this.UnlockZone (1,routeButton, 10, ZONE_PLAY, true);
		} else{
			this.UnlockZone (1,routeButton, Mathf.FloorToInt(routePrice.magnitude), ZONE_PURCHASE, true);
		}
		this.SetButtonSprite (ROUTE_SPRITE, routeButton, routeLocked);
		
		this.UpdatePrices ();
	}

	/*
	 * Select Tutorial
	 * */
	public void SelectTutorial(){
		if (!tutorialLocked) {

			this.UncheckAllButtons ();
			this.SelectButton (tutorialButton, true, tutorialLocked);
			Application.LoadLevel(TUTORIAL_SCENE);

		} else{
			// A locked tutorial still uses index ZONE_PLAY, unlike the purchase index used for the
			// other zones.
			this.UnlockZone (0,tutorialButton, Mathf.FloorToInt(tutorialPrice.magnitude), ZONE_PLAY, true);
		}

		this.SetButtonSprite (TUTORIAL_SPRITE, tutorialButton, tutorialLocked);
		
		this.UpdatePrices ();
	}

	// Init locked states and purchasable items to each zone
	private void LoadLockedStates(){
		this.alabamaLocked = true;
		this.routeLocked = true;
		this.tutorialLocked = true;
		
		
		// Type 11 is the data type the zone records are loaded with.
		List<IData>  zonesList = GlobalItemManager.Instance.GetSavedOrDefaultDataByType(GlobalItemManager.TYPE_DATA_ZONE);
		int multiplier = PlayerSaveGame.GetInstance ().GetMultiplier ();
		
		this.zones = new List<ItemSimple> ();
		
		for(int i=0,length = zonesList.Count;i<length;i++){
			ItemSimple zoneItem = (ItemSimple)zonesList[i];
			
			List<IPurchasable> purchasable = GlobalPurchaseManager.Instance.LoadDefaultData(zoneItem);
			
			int zoneId = zoneItem.GetDataSubtype();
			
			Debug.Log (zoneItem.GetName()+" --> item "+zoneItem.amount);
			
			bool isFreeItem = true; // purchasable doesn't have a price, because it's free
			
			// A zone unlocks through the multiplier or through a recorded purchase; only Route is
			// then saved as owned.
			if(multiplier >= zoneItem.GetItemValue() || zoneItem.GetAmount() > 0){
				switch(zoneId){
				case ALABAMA_ZONE:
					this.alabamaLocked = false;
					break;
				case ROUTE_ZONE:
					this.routeLocked = false;
					if(zoneItem.GetAmount() == 0){
						zoneItem.SetAmount(1);
						PlayerSaveGame.GetInstance().UpdatePurchased(zoneItem, false);
					}
					break;
				case TUTORIAL_ZONE:
					this.tutorialLocked = false;
					break;
				}
				
				isFreeItem = false;
			}
			
			Vector3 price =  Vector3.zero;
			
			
			for(int j = 0,length2 = purchasable.Count;j<length2;j++){
				IPurchasable wrapperedPurchasable = purchasable[j];
				ItemSimple wrappedItem = (ItemSimple)wrapperedPurchasable;
				
				// Unlocked zones take the price of the value-1 purchasable and free zones the
				// value-0 one; otherwise the last price found carries over.
				if((!isFreeItem && wrappedItem.GetItemValue() == 1) || (isFreeItem && wrappedItem.GetItemValue() == 0)){
					price = GlobalPurchaseManager.Instance.GetPrice(wrapperedPurchasable);
				}
				
				// Runs inside the inner loop, so each zone ends with the price set on the last
				// pass.
				switch(zoneId){
				case ALABAMA_ZONE:
					this.alabamaPrice = price;
					break;
				case ROUTE_ZONE:
					this.routePrice = price;
					break;
				case TUTORIAL_ZONE:
					this.tutorialPrice = price;
					break;
				}
			}
			
			this.zones.Add(zoneItem);
		}

		// After sorting by subtype, the list index matches the zone id (0 Tutorial, 1 Route, 2
		// Alabama) only when those three subtypes are all present.
		zones.Sort (this.CompareZonesItem);

		this.SetButtonSprite (ROUTE_SPRITE, routeButton, routeLocked);
		this.SetButtonSprite (TUTORIAL_SPRITE, tutorialButton, tutorialLocked);

		this.SetButtonMultiplier (ROUTE_ZONE);
		this.SetButtonMultiplier (TUTORIAL_ZONE);
	}
	private void LoadPrices(){

	}

	/*
	 * Update the price of each button
	 * */
	private void UpdatePrices(){
		this.UpdateButtonPrice (alabamaButton, this.alabamaPrice, this.alabamaLocked);
		this.UpdateButtonPrice (routeButton, this.routePrice, this.routeLocked);
		this.UpdateButtonPrice (tutorialButton, this.tutorialPrice, this.tutorialLocked);

		
	}

	/*
	 * Update the button or set free status (if the price is 0)
	 * */
	private void UpdateButtonPrice(GameObject button, Vector3 zonePrice, bool locked){
		if (button != null) {
			Transform messageContainer = button.transform.Find (MESSAGE_CONTAINER);
			if (messageContainer != null) {
				UILocalize message = (messageContainer.Find (MESSAGE_TEXT)).GetComponent<UILocalize> ();
				message.key = locked ? MESSAGE_UNLOCK_ID : MESSAGE_PLAY_ID;
				message.OnLocalize();

				FillUI.UpdatePrice(zonePrice,messageContainer.gameObject);

				// A zero price magnitude hides the whole message container, which is how a zone is
				// shown as free.
				messageContainer.gameObject.SetActive(zonePrice.magnitude > 0);
			}
		}
	}

	private void UnlockZone(int zoneId,GameObject button, int price, int purchasableIndex, bool close){
		// Price is only a gate here; the real cost comes from the purchasable at purchasableIndex.
		if (button != null && price > 0) {
			// Indexes the sorted zone list by zone id, which depends on the ordering set in
			// LoadLockedStates.
			ItemSimple zone = this.zones [zoneId];
			List<IPurchasable> itemZone = GlobalPurchaseManager.Instance.LoadDefaultData(zone);
			
			if(button != null && itemZone.Count > 0){
				ZalsaVelUIButton sfButton = button.GetComponent<ZalsaVelUIButton> ();
				if(sfButton != null){
					sfButton.onClick.Clear ();
					sfButton.onClick.Add (new EventDelegatePurchasableOnClick (itemZone[purchasableIndex], new ZonePurchasedListener (this, close, zoneId)));
				}
			}
		}
	}


	/*
	 * Set and calc multiplier in button widget
	 * */
	private void SetButtonMultiplier(int zoneId){
		if (zoneId == ROUTE_ZONE) {
			// Needs zones already loaded and sorted, so it only runs after LoadLockedStates.
			routeMultiplier = this.zones[zoneId].GetItemValue();
			UILabel label = ObjectFinder.Find<UILabel> (gameObject, MULTIPLIER_TO_UNLOCKT);
			if (label != null) {
				label.text = "X"+this.routeMultiplier;
			}
		}
	}

	/*
	 * Button select/checked GUI state
	 * */
	private void SelectButton(GameObject button, bool selected, bool locked){
		if (button != null) {
			Transform backgroundSelection = button.transform.Find (SELECTED_BUTTON_NAME);
			Transform backgroundLocked = button.transform.Find (LOCKED_BUTTON_NAME);
			
			// Selection shows only on unlocked buttons, and the lock overlay only on locked
			// buttons that are not selected.
			backgroundSelection.gameObject.SetActive (!locked && selected);
			backgroundLocked.gameObject.SetActive (locked && !selected);
			
		}
	}

	/*
	 * All buttons to unselected state
	 * */
	private void UncheckAllButtons(){
		this.SelectButton (this.alabamaButton, false, this.alabamaLocked);
		this.SelectButton (this.routeButton, false, this.routeLocked);
		this.SelectButton (this.tutorialButton, false, this.tutorialLocked);
		this.SetButtonSprite (ROUTE_SPRITE, this.routeButton, this.routeLocked);
		this.SetButtonSprite (TUTORIAL_SPRITE, this.tutorialButton, this.tutorialLocked);
	}

	/*
	 * Remove the purchase click events of the button
	 * */
	private void ClearButtonEvents(GameObject button){
		if (button != null) {
			ZalsaVelUIButton sfButton = button.GetComponent<ZalsaVelUIButton> ();
			
			if(sfButton != null){
				List<EventDelegate> eventButtons = new List<EventDelegate>();
				
				foreach(EventDelegate del in sfButton.onClick){
					if(!del.GetType().Equals(new EventDelegatePurchasableOnClick(null,null).GetType())){
						eventButtons.Add(del);
					}
				}
				
				sfButton.onClick.Clear();
				sfButton.onClick.AddRange(eventButtons);
			}
		}
	}

	/*
	 * Return a reference to the button with the name of buttonName
	 * */
	private GameObject GetButton(string buttonName){
		GameObject button = null;

		if (buttonName != null && contentContainer != null) {
			// Find returns null for a missing child, and reading gameObject from it throws.
			button = contentContainer.Find (buttonName).gameObject;
		}
		
		return button;
	}

	/*
	 * Set the button sprite inner the widget
	 * */
	private void SetButtonSprite(string spriteName, GameObject button, bool locked){
		if (button != null && spriteName != null) {
			if(locked){
				// Locked buttons use the same sprite name with "_locked" added.
				spriteName += "_locked";
			}
			UISprite sprite = button.GetComponent<UISprite>();
			ZalsaVelUIButton sfButton = button.GetComponent<ZalsaVelUIButton> ();
			if (sprite != null) {
				sprite.spriteName = spriteName;
			}
			if(sfButton != null){
				sfButton.normalSprite = spriteName;
			}
				
		}
	}
	
	private int CompareZonesItem(ItemSimple x, ItemSimple y) {
		int compare = 0;
		if (x != null && y != null) {
			// Sorts ascending by subtype; null items sort first.
			compare = x.GetDataSubtype() - y.GetDataSubtype();
		}else if (x != null) {
			compare = 1;
		}else if (y != null) {
			compare = -1;
		}		
		
		return compare;
	}
	
	private int CompareZonesPurchasableItemValue(ItemSimple x, ItemSimple y) {
		int compare = 0;
		if (x != null && y != null) {
			compare = int.Parse((x.GetItemValue() - y.GetItemValue()).ToString());
		}else if (x != null) {
			compare = 1;
		}else if (y != null) {
			compare = -1;
		}		
		
		return compare;
	}

	/*
	 * Event listener for purchased zone
	 * */
	public class ZonePurchasedListener: OnPurchasedListener{

		private SFZonesGUI instance;
		private bool close;
		private int zone;

		public ZonePurchasedListener(SFZonesGUI _instance,bool close, int zone): base(){
			instance = _instance;
			this.close = close;
			this.zone = zone;
		}

		public override void OnPurchased (bool canBuy){

			base.OnPurchased (canBuy);

			Debug.Log ("**> close " + this.close + " ==> ZonePurchasedListener canBuy "+canBuy+", zone "+this.zone);

			if (canBuy && instance != null) {

				// Every caller passes close as true, so a successful purchase sets the scenery,
				// logs it and closes.
				if(instance != null && !close){
					instance.Init(this.zone);
				}else{
					PlayerSaveGame.GetInstance().SetStartPlay(true);
					if(this.zone == ROUTE_ZONE){ // if route
						ForrestSceneryManager.GetInstance ().SetActualScenery (ROUTE_ZONE, false);
						AnalyticsManager.GetInstance().TrackEvent("Zone",AnalyticsManager.GetInstance().ParamsFactory.Zone("route"), false);
					}else if(this.zone == ALABAMA_ZONE){ // if alabama
						ForrestSceneryManager.GetInstance ().SetActualScenery (ALABAMA_ZONE, false);
						AnalyticsManager.GetInstance().TrackEvent("Zone",AnalyticsManager.GetInstance().ParamsFactory.Zone("alabama"), false);
					}

					instance.Close();
				}
			}
		}
	}
}
