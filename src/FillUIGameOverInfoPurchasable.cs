/*
 * Builds a game-over offer window. It uses the recommended offer if it can be bought, or else a
 * random item from the configured data types. The item's stored price is lowered while the window
 * is shown, and OnDisable puts the old price back. InitGUI picks the item and sets up the icon or
 * 3D character by data type. FillUIPurchasable then fills the window with a listener that selects
 * the item as helmet and continues when a purchase goes through. The enable flag is the static one
 * from the base class, so every other panel derived from it shares it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FillUIGameOverInfoPurchasable : FillUIGameOverInfoGenericContinue {

	public int[] defaultDataTypesToSearch;

	Vector3 oldPrice = Vector3.zero;
	IPurchasable modifiedPurchasable;

	public UIWidget character3DPosition;
	
	public UILabel discountLabel;
	public GameObject discountGameObject;
	
	bool noDesc;
	
	int discount;
	
	void OnEnable() {
        // OnDisable clears the flag, so each enable after a disable builds the window again.
        if (!onEnableCalled){
			InitGUI();
			onEnableCalled = true;
		}
	}
	
	void OnDisable() {
		// A zero vector means ModifyPrice never ran, so there is no price to put back.
		if (!oldPrice.Equals(Vector3.zero)) {
			GlobalPurchaseManager.Instance.SetPrice(modifiedPurchasable, oldPrice);
		}
		onEnableCalled = false;
	}
	
	public void InitGUI(){
		IPurchasable purchasable = CalculatePurchasable();
		// Runs before InitPurchasable so the sprite rename is in place before the window is
		// filled.
		InitWindowByType(purchasable);
		FillUIPurchasable.InitPurchasable(purchasable, gameObject,new OnPurchasedListenerGameOverInfoPurchasable(this, purchasable));
		
		if(noDesc){
			FillUI.UpdateDescription(" ",gameObject, true);
		}

		if(purchasable.GetFK() == 88) {
			FillUIPurchasable.ModifySpriteAspectRatio(gameObject, 1.828f);
		}
		
		discountLabel.text = discount + "%";
		// A discount of zero, e.g. when no price component was lowered, hides the discount badge.
		if(discount<=0){
			discountGameObject.SetActive(false);
		}
	}
	
	public void InitWindowByType(IPurchasable purchasable){
		
		UISprite spriteMap = ObjectFinder.Find<UISprite>(base.gameObject, "SpriteIconMap");
		UISprite spriteGeneric = ObjectFinder.Find<UISprite>(base.gameObject, "SpriteIconGeneric");
		
		bool generic=false;
		bool map=false;
		
		// Type 11 uses the map icon and type 2 a 3D character with a blank description; any other
		// type uses the generic icon. Each sprite is shown only when chosen, so type 2 hides both.
		if(purchasable.GetDataType()==11){
			map=true;
			spriteMap.name="SpriteIcon";
		}
		else if(purchasable.GetDataType()==2){
			ChargeCharacter(purchasable);
			noDesc=true;
		}
		else{
			generic=true;
			spriteGeneric.name="SpriteIcon";
		}
		
		spriteMap.gameObject.SetActive(map);
		spriteGeneric.gameObject.SetActive(generic);
	}
	
	public IPurchasable CalculatePurchasable(){
		return DialogLogicV2 ();
	}
	
	public IPurchasable DialogLogicV2() {
		IPurchasable purchasable = GlobalPurchaseManager.Instance.recommendedOfferPurchasable;
		if (purchasable == null || !GlobalPurchaseManager.Instance.CanBuyPurchasable(purchasable)) {
			List<IPurchasable> purchasableList = new List<IPurchasable>();
			foreach(int dataType in defaultDataTypesToSearch) {
				purchasableList.AddRange(GlobalPurchaseManager.Instance.LoadDefaultDataByType(dataType));
			}
			purchasableList = DataUtils.ClearPurchasableList(purchasableList);
			// Seeding from UTC seconds modulo 100 allows only 100 different seeds.
			Random.seed = (int) DateUtils.GetUtcNowInSeconds()%100;
			int rand = Random.Range(0, purchasableList.Count);
			purchasable = purchasableList[rand];
		}
		ModifyPrice(purchasable);
		// The recommended offer is cleared whether it was used or not.
		GlobalPurchaseManager.Instance.RemoveRecommendedOffer();
		return purchasable;
	}
	
	private void ModifyPrice(IPurchasable purchasable) {
		// Price components 0 and 1 are compared with the player's coins, and component 2 is kept.
		// If the player can't afford component 0 (or else 1), the new price is one more than they
		// hold; otherwise the first nonzero component is halved. Component 0 is then rounded up to
		// hundreds and component 1 to tens, and the rounded value is kept only if it is below the
		// old price. Example: old 1000 with coins 350 gives 351, rounded to 400, ratio 0.4,
		// discount 60%.
		oldPrice = GlobalPurchaseManager.Instance.GetPrice(purchasable);
		Vector3 coins = PlayerSaveGame.GetInstance().GetCoins();
		
		Vector3 price = Vector3.zero;
		price[2]=oldPrice[2];
		
		if(oldPrice[0]>coins[0]){
			price[0] = coins[0]+1;
		}
		else if(oldPrice[1]>coins[1]){
			price[1] = coins[1]+1;
		}
		else if(oldPrice[0]!=0&&oldPrice[0]<=coins[0]){
			price[0] = Mathf.Round(oldPrice[0]/2);
		}
		else if(oldPrice[1]!=0&&oldPrice[1]<=coins[1]){
			price[1] = Mathf.Round(oldPrice[1]/2);
		}
		
		if(price[0]>0){
			float aux = price[0];
			aux=Mathf.CeilToInt(aux/100f)*100;
			if(oldPrice[0]>aux){
				price[0]=aux;
			}
			SetDiscountPercentaje(price[0]/oldPrice[0]);
		}
		else if(price[1]>0){
			float aux = price[1];
			aux=Mathf.CeilToInt(aux/10f)*10;
			if(oldPrice[1]>aux){
				price[1]=aux;
			}
			SetDiscountPercentaje(price[1]/oldPrice[1]);
		}
		
		GlobalPurchaseManager.Instance.SetPrice(purchasable, price);
		modifiedPurchasable = purchasable;
	}

	private void SetDiscountPercentaje(float percentageBrute){
		// Under 1% off leaves discount as it was; 1% to under 10% floors to a whole percent (0.053
		// gives 5); 10% or more floors to tens (0.37 gives 30).
		float percentageToSubstract = 1-percentageBrute;
		if(percentageToSubstract < 0.1f && percentageToSubstract >= 0.01f){
			discount = System.Convert.ToInt32(System.Math.Floor(percentageToSubstract*100));
		}
		else if(percentageToSubstract >= 0.1f){
			discount = System.Convert.ToInt32(System.Math.Floor(percentageToSubstract*10))*10;
		}
	}
	
	private GameObject ChargeCharacter(IPurchasable purchasable){
		
		// Loads the character prefab by the item's name, places it under the anchor widget at 0.4
		// scale and starts its run animation.
		GameObject prefab = Resources.Load<GameObject>("GameResources/Characters/"+purchasable.GetName());
		prefab=(GameObject)GameObject.Instantiate(prefab, character3DPosition.transform.position, Quaternion.identity);
		prefab.transform.localScale=new Vector3(0.4f, 0.4f, 0.4f);
		prefab.transform.parent=character3DPosition.transform;
		prefab.GetComponentInChildren<SkinnedMeshRenderer>().gameObject.layer=14;
		prefab.GetComponent<Animator>().SetInteger("animationState", 1);
		prefab.GetComponent<Animator>().CrossFade("Run", 0f);
		return prefab;
	}

	public void ContinueButton() {
		Continue();
	}

	public class OnPurchasedListenerGameOverInfoPurchasable : OnPurchasedListener {
		
		private FillUIGameOverInfoPurchasable fillUIGameOverInfoPurchasable;
		private IPurchasable purchasable;
		
		public OnPurchasedListenerGameOverInfoPurchasable(FillUIGameOverInfoPurchasable fillUIGameOverInfoPurchasable, IPurchasable purchasable) {
			this.fillUIGameOverInfoPurchasable = fillUIGameOverInfoPurchasable;
			this.purchasable = purchasable;
		}
		
		/// <summary>
		/// Top-bar money is refreshed after every purchase attempt; only a successful one selects
		/// the helmet and advances.
		/// </summary>
		public override void OnPurchased(bool canBuy) {
			base.OnPurchased(canBuy);
			if(canBuy) {
				GameOverInfoSelectHelmet.SelectHelmet(purchasable);
				fillUIGameOverInfoPurchasable.Continue();
			}
			GUIManager.GetInstance().UpdateTopBarMoney(fillUIGameOverInfoPurchasable.gameObject);
		}
	}
	
}
