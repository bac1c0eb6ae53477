/*
 * Shows the rewards from the player's last promo code one after another, granting each one as it
 * is shown. OnEnable loads the code's active items and starts InitGUI. InitGUI handles the item at
 * index, then calls itself again every timeBetweenItems seconds until the list runs out, and then
 * Continue moves on to a menu. InitWindowByType picks the visual for an item: map icon, generic
 * icon or 3D character. FillUIPromo writes the texts. The shared flags noDesc, noSprite and
 * isMapSprite carry that choice from one method to the other.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static ConfigManager;

public class FillUIPromoOffer : MonoBehaviour 
{
	public int[] defaultDataTypesToSearch;

	private IPurchasable modifiedPurchasable;
	public UIWidget character3DPosition;
	
	private bool noDesc = false;
	private bool noSprite = false;
	private GameObject characterObject;

	private bool isGenericSprite;
	private bool isMapSprite;
	private UISprite mapSprite;
	private UISprite genericSprite;
	
	/// <summary>
	/// Position in itemList of the next item to show. OnEnable resets it, and each InitGUI call
	/// that shows an item advances it by one.
	/// </summary>
	private int index = 0;
	public float timeBetweenItems = 3.5f;
	private List<PromotionalCodesConfigData> itemList = new List<PromotionalCodesConfigData>();
	
	//  ONENABLE  //
	/////////////////
	void OnEnable()
	{
		string code = PlayerSaveGame.GetInstance().GetLastPromoCodeUsed();
		// If the list is empty, the first InitGUI call goes straight to Continue.
		itemList = ConfigManager.GetInstance().PromotionalCodesConfig.GetActiveItemsByCode(code);

		index = 0;

		mapSprite = ObjectFinder.Find<UISprite>(gameObject, "SpriteIconMap");
		genericSprite = ObjectFinder.Find<UISprite>(gameObject, "SpriteIconGeneric");

		InitGUI();
	}
	
	//  FILLUI  //
	/////////////
	public void InitGUI()
	{
		// Undoes the "SpriteIcon" rename from the previous item. isMapSprite tells which of the
		// two sprites was renamed.
		if (isMapSprite)	mapSprite.name = "SpriteIconMap";
		else				genericSprite.name = "SpriteIconGeneric";

		noDesc = false;
		noSprite = false;
		// Removes the previous item's 3D model so models do not pile up under character3DPosition.
		if(characterObject != null)
			Destroy(characterObject);

		if(index < itemList.Count)
		{
			PromotionalCodesConfigData currentItem = itemList[index];
			if(currentItem.AmountToAdd == 0)
			{
				List<IPurchasable> purchasables = GlobalPurchaseManager.Instance.LoadDefaultData(currentItem.ItemId);
				
				IPurchasableSimple purchasable = (IPurchasableSimple)purchasables.Find(p => p.GetID() == currentItem.PurchasableId);
				IDataSimple itemSaved = (IDataSimple)GlobalItemManager.Instance.GetSavedOrDefaultData(currentItem.ItemId);
				
				// An item the player already holds at its maximum is replaced by its price. A
				// nonzero price.x is given to item 10, otherwise a nonzero price.y goes to item
				// 11. For example, a price of (0, 25, 0) gives 25 of item 11. If both are zero,
				// nothing is granted or shown.
				if(itemSaved.GetAmount() == purchasable.GetMaxAmount())
				{
					Vector3 priceToConvert = purchasable.GetPrice();
					if(priceToConvert.x != 0)
						GiveItemAmount(10, priceToConvert.x);
					else if(priceToConvert.y != 0)
						GiveItemAmount(11, priceToConvert.y);
				}
				else
				{
					InitWindowByType(purchasable);
					
					if(purchasable is IDataDescription)
					{
						IDataDescription descriptionData = (IDataDescription)purchasable;
						FillUIPromo(descriptionData, purchasable);
					}
					
					if(purchasable.GetFK() == 88)
						FillUIPurchasable.ModifySpriteAspectRatio(gameObject, 1.828f);
					
					GlobalPurchaseManager.Instance.Buy(purchasable, null, true, new PromoPurchasedListener());
				}
			}
			else
			{
				GiveItemAmount(currentItem.ItemId, currentItem.AmountToAdd);
			}
			index++;
			
			// Invoke calls InitGUI by name after the delay. Because index was already advanced,
			// the next call handles the next item, and the call after the last item reaches
			// Continue.
			Invoke("InitGUI", timeBetweenItems);
		}
		else
		{
			Continue();
		}
		
	}
	
	public void GiveItemAmount(int id, float amount)
	{
		ItemSimple itemSaved = (ItemSimple)GlobalItemManager.Instance.GetSavedOrDefaultData(id);
		// The amount is truncated when stored, so 2.9 adds 2, while the message still shows the
		// float value.
		itemSaved.SetAmount(itemSaved.GetAmount()+(int)amount);
		
		// Passing null always selects the generic icon branch.
		InitWindowByType(null);
		
		if(itemSaved is IDataDescription)
		{
			IDataDescription descriptionData = (IDataDescription)itemSaved;
			FillUIPromo(descriptionData, null);
		}
		
		string text = Localization.Get("mysterybox_youwon")+" "+amount+" ";
		// The noun is chosen by item id. Any other id leaves the text ending after the amount.
		if(itemSaved.GetID() == 83)
			text += Localization.Get("helmets");
		else if(itemSaved.GetID() == 10)
			text += Localization.Get("coins_title_coins");
		else if(itemSaved.GetID() == 11)
			text += Localization.Get("bonbon_title_bonbon");
		
		FillUI.UpdateDescription(text, gameObject, false);
		PlayerSaveGame.GetInstance().UpdatePurchased(itemSaved, false);
	}
	
	public void FillUIPromo(IDataDescription dataDescription, IPurchasable purchasable)
	{
		string name = string.Empty;
		string description = string.Empty;
		string icon = string.Empty;
		
		name = dataDescription.GetName();
		description = dataDescription.GetDescription();
		icon = dataDescription.GetIcon();
		
		FillUI.UpdateInterface(gameObject, name, description, icon, true);
		
		if(noDesc)
			FillUI.UpdateDescription(string.Empty, gameObject, false);
		else
		{
			// For these two FK values the localized description is a format string, and the
			// purchasable's amount fills its {0}.
			if(purchasable != null && (purchasable.GetFK() == 10 || purchasable.GetFK() == 11) )
				FillUI.UpdateDescription(string.Format(Localization.Get(description), ((IPurchasableSimple)purchasable).GetAmount()), gameObject, false);
			else
				FillUI.UpdateDescription(Localization.Get(description), gameObject, false);
		}
		
		// noSprite is set only for character items. It hides both icons so that only the 3D model
		// shows.
		if(noSprite)
		{
			GUIUtils.FindSpriteByName(gameObject, "SpriteIconMap").gameObject.SetActive(false);
			GUIUtils.FindSpriteByName(gameObject, "SpriteIconGeneric").gameObject.SetActive(false);
		}
	}
	
	public void InitWindowByType(IPurchasable purchasable)
	{
		if(purchasable != null && purchasable.GetDataType() == 11)
		{
			isMapSprite = true;
			isGenericSprite = false;
			
			noDesc = true;
			// The chosen sprite is renamed to "SpriteIcon" while it is in use. InitGUI and
			// Continue give it back its own name.
			mapSprite.name = "SpriteIcon";
		}
		else if(purchasable != null && purchasable.GetDataType() == 2)
		{
			characterObject = ChargeCharacter(purchasable);
			noDesc = true;
			noSprite = true;
		}
		else
		{
			isGenericSprite = true;
			isMapSprite = false;
			
			genericSprite.name = string.Empty;
			genericSprite.name = "SpriteIcon";
		}
		
		mapSprite.gameObject.SetActive(isMapSprite);
		genericSprite.gameObject.SetActive(isGenericSprite);
	}
	
	private GameObject ChargeCharacter(IPurchasable purchasable)
	{
		// The prefab is looked up by the purchasable's name under Resources. It is shrunk to 0.4,
		// parented to the widget so it follows it, and its skinned mesh is moved to layer 14.
		GameObject characterPrefab = Resources.Load<GameObject>("GameResources/Characters/"+purchasable.GetName());
		GameObject characterObject = (GameObject)Instantiate(characterPrefab, character3DPosition.transform.position, Quaternion.identity);
		characterObject.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
		characterObject.transform.parent = character3DPosition.transform;
		characterObject.GetComponentInChildren<SkinnedMeshRenderer>().gameObject.layer = 14;
		
		characterObject.GetComponent<Animator>().SetInteger("animationState", 1);  // Run animation
		characterObject.GetComponent<Animator>().CrossFade("Run", 0);
		
		return characterObject;
	}
	
	// BUTTON CONTINUE  //
	//////////////////////
	public void Continue()
	{
		if(isMapSprite)
			mapSprite.name = "SpriteIconMap";
		else
			genericSprite.name = "SpriteIconGeneric";

		// The map main menu opens if the config enables map mode, which also sets modeMap. It also
		// opens if there is no config and modeMap is already set. Otherwise the main menu opens.
		if(ConfigManager.GetInstance().GameConfig != null &&
		   ConfigManager.GetInstance().GameConfig.ModeMapActivated == true)
		{
			MapLevelManager.Instance.modeMap = true;
			GUIManager.GetInstance().ShowMenuAndDismissOther(GUIManager.GUIInterface.GUI_MAP_MAIN_MENU, true, gameObject.ToString());
		}
		else if(ConfigManager.GetInstance().GameConfig == null &&
		        MapLevelManager.Instance.modeMap == true)
		{
			GUIManager.GetInstance().ShowMenuAndDismissOther(GUIManager.GUIInterface.GUI_MAP_MAIN_MENU, true, gameObject.ToString());
		}
		else
		{
			GUIManager.GetInstance().ShowMenuAndDismissOther(GUIManager.GUIInterface.GUI_MAIN_MENU, true, gameObject.ToString());
		}
	}

	public class PromoPurchasedListener : OnPurchasedListener {}
}
