/*
 * Fills one zone row widget from the saved or default data found through the purchasable's key. It
 * shows either the locked panel or the play panel with a price. It marks the saved scenery as
 * selected, or else attaches a purchase click handler. It also sets the title, the row name and
 * the background sprite. After a successful purchase, the nested listener switches the scenery,
 * sends analytics and resets the scene.
 */
using UnityEngine;

public class InitWidgetWrapperZone : InitWidgetWrapperIPurchasable{
	
	public InitWidgetWrapperZone():base(){
		
	}
	
	public override void InitWidget(GameObject widget, IPurchasable data){
		IDataSimple dataItem = (IDataSimple)GlobalItemManager.Instance.GetSavedOrDefaultData(data.GetFK()); 
		
		UIWidget playForModeWidget = ObjectFinder.Find<UIWidget>(widget,"PlayForMode");
		UIWidget lockedModeWidget = ObjectFinder.Find<UIWidget>(widget,"LockedMode");
		UIWidget selectedModeWidget = ObjectFinder.Find<UIWidget>(widget,"SelectedMode");
		UILocalize title = ObjectFinder.Find<UILocalize>(widget,"LabelTitle");

		// A saved amount above 0 means the zone is unlocked.
		if(dataItem.GetAmount() > 0){ // Is unlocked
			InitUnlockedGUI(playForModeWidget,lockedModeWidget,data);
		}else{ // Is locked
			InitLockedGUI(playForModeWidget,lockedModeWidget,data,dataItem);
		}
		
		// This runs after the locked/unlocked setup so it can override it. The selected zone gets
		// no click handler and its play panel is hidden.
		if(!InitSelectedGUI(selectedModeWidget,data,dataItem)){
			InitSelectListener(widget,data,dataItem);
		}else{ // if it's Selected, close playForModeWidget
			playForModeWidget.gameObject.SetActive(false);
		}

		InitTitle(title,dataItem);
		InitRowTitleToOrder(widget,dataItem);
		InitBackground(widget, dataItem);
	}

	public void InitBackground(GameObject widget, IDataSimple dataItem){
		UISprite backgroundImage = ObjectFinder.Find<UISprite>(widget,"background");
		string imageName = ((IDataDescription)dataItem).GetIcon();

		// When no icon is stored, one is derived from the subtype. For subtypes other than 1 and 2
		// it can still be empty.
		if(imageName == null || imageName.Equals(string.Empty)){
			imageName = InitIconToDB(dataItem); // Init icon based on the zone subtype in case the PlayerSaveGame doesn't have that much data
		}

		backgroundImage.spriteName = imageName;
		
		// A null name, or a zone that is still locked, gets a grey tint.
		if(imageName != null && dataItem.GetAmount() > 0){
			backgroundImage.color = Color.white;
		}else{
			backgroundImage.color = Color.grey;
		}
	}
	
	/// <summary>
	/// Only subtypes 1 and 2 get an icon written and saved. Any other subtype returns whatever icon
	/// is already stored.
	/// </summary>
	public string InitIconToDB(IDataSimple dataItem){
		IDataDescription description = ((IDataDescription)dataItem);
		
		int dataSubtype = dataItem.GetDataSubtype();
		
		if(dataSubtype == 1){ // Route66
			description.SetIcon("UI_Zones_Route66");
			PlayerSaveGame.GetInstance().UpdatePurchased(description, false);
		}else if(dataSubtype == 2){ // Alabama
			description.SetIcon("UI_Zones_Alabama");
			PlayerSaveGame.GetInstance().UpdatePurchased(description, false);
		}
		
		return description.GetIcon();
	}

	/// <summary>
	/// The widget name is the subtype with 1 and 2 swapped. For example, subtype 1 becomes "2",
	/// subtype 2 becomes "1", and 0 stays "0".
	/// </summary>
	public void InitRowTitleToOrder(GameObject widget, IDataSimple dataItem){
		int dataSubtype = dataItem.GetDataSubtype();

		if(dataSubtype == 1){ // Route66
			dataSubtype = 2;
		}else if(dataSubtype == 2){ // Alabama
			dataSubtype = 1;
		}

		widget.name = dataSubtype.ToString();
	}
	
	public void InitTitle(UILocalize title,IDataSimple dataItem){
		if (dataItem is IDataDescription) {
			title.key = ((IDataDescription)dataItem).GetName();
			// This refreshes the label from the newly assigned key.
			title.OnLocalize();
		}
	}
	
	public void InitLockedGUI(UIWidget playForModeWidget,UIWidget lockedModeWidget,IPurchasable data,IDataSimple dataItem){
		lockedModeWidget.gameObject.SetActive (true);
		playForModeWidget.gameObject.SetActive (false);
		
		InitPriceGUI (lockedModeWidget.gameObject, "zones_unlock", data);

		if(dataItem is IItem){
			float multiplier = ((IItem)dataItem).GetItemValue();
			// The multiplier is shown as "X" plus the value, so a value of 5 reads "X5".
			FillUI.UpdateLocalization(lockedModeWidget.gameObject,"LabelMultiplier","X"+multiplier,false);
		}
	}

	/// <summary>
	/// This re-reads the saved amount. The price shows only while the amount is below 1; otherwise
	/// the given panel is deactivated instead.
	/// </summary>
	private void InitPriceGUI(GameObject modeWidget,string key,IPurchasable data){
		IDataSimple dataItem = (IDataSimple)GlobalItemManager.Instance.GetSavedOrDefaultData(data.GetFK()); 

		if(dataItem.GetAmount() < 1){
			UILabel price = FillUI.UpdatePrice (((IPurchasableSimple)data).GetPrice (), modeWidget);
			
			string keyText = Localization.Get (key);
			string priceText = price.text;
			// The localized prefix is followed by the price wrapped in colour markup, for example
			// "<unlock text> [FFE700]100[-]".
			price.text = keyText+" [FFE700]"+priceText+"[-]";
		}else{
			modeWidget.SetActive(false);
		}
	}
	
	public void InitUnlockedGUI(UIWidget playForModeWidget,UIWidget lockedModeWidget,IPurchasable data){
		lockedModeWidget.gameObject.SetActive (false);
		playForModeWidget.gameObject.SetActive (true);

		InitPriceGUI (playForModeWidget.gameObject, "zones_play", data);
	}
	
	public bool InitSelectedGUI(UIWidget selectedModeWidget,IPurchasable data,IDataSimple dataItem){
		int scenery = SceneAssembler.GetInstance().GetPlayerSavedScenery ();
		// A zone is selected when the scenery saved for the player equals its subtype.
		bool isSelected = scenery.Equals (dataItem.GetDataSubtype ());

		selectedModeWidget.gameObject.SetActive (isSelected);

		return isSelected;
	}
	
	public void InitSelectListener(GameObject widget,IPurchasable data,IDataSimple item){
		ZalsaVelUIButton button = widget.GetComponent<ZalsaVelUIButton> ();

		if (button != null) {
			// Existing handlers are cleared first, so re-initialising the same widget does not
			// stack purchase handlers.
			button.onClick.Clear();
			button.onClick.Add (new EventDelegatePurchasableOnClick (data, new ZonePurchasedListener (data,item)));
		}else{
			Debug.LogWarning("InitSelectListener cant be found.");
		}
	}
	
	public class ZonePurchasedListener: OnPurchasedListener{

		private IPurchasable data;
		private IDataSimple dataItem;

		public ZonePurchasedListener(IPurchasable data,IDataSimple dataItem): base(){
			this.data = data;
			this.dataItem = dataItem;
		}

		/// <summary>
		/// The base handler always runs first. Scenery, analytics and the scene reset happen only
		/// when the purchase succeeded.
		/// </summary>
		public override void OnPurchased (bool canBuy){
			base.OnPurchased (canBuy);

			if (canBuy) {
				PlayerSaveGame.GetInstance().SetStartPlay(true);
				ForrestSceneryManager.GetInstance().SetActualScenery (dataItem.GetDataSubtype (), true);

				AnalyticsManager.GetInstance().TrackEvent("Zone",AnalyticsManager.GetInstance().ParamsFactory.Zone(data.GetName()), false);
				SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackZoneSelected(data.GetName());
				SceneAssembler.GetInstance().ResetScene ();
			}
		}
	}
	
}
