/*
 * Fills a store table with one row per boost of type 0, built once on first enable. Each row is
 * cloned from a prefab, filled with icon, title and description keys, next-level cost and lit
 * level markers, parented here and given its click listener, then the UITable is asked to
 * reposition.
 */
using UnityEngine;
using System.Collections.Generic;


public class StoreShowPowersUpsTmp : MonoBehaviour
{
	private const string SPRITE_ICON = "iconStoreBoostRow";
	private const string LABEL_TITLE = "Title Boost";
	private const string LABEL_DESC = "Description Boost";
	private const string LABEL_COST = "StoreBoostMoneyCost";
	public UIWidget rowToInstantiate;

	/// <summary>
	/// Keeps rows from being created again when the object is re-enabled.
	/// </summary>
	private bool initialized = false;

	private static string[] levels = new string[]{"Level 1", "Level 2", "Level 3", "Level 4", "Level 5"};

	
	void OnEnable ()
	{

		if (!initialized) {
			List<IPurchasable> purchasableBoosts = GlobalPurchaseManager.Instance.LoadDefaultDataByType (0);
			foreach (IPurchasable purchasableBoost in purchasableBoosts) {
				UIWidget widget = (UIWidget)Instantiate (rowToInstantiate);
				if (widget != null) {
					InitWidget (widget, purchasableBoost);
					widget.transform.position = this.transform.position;
					widget.transform.parent = this.transform;
					// The row prefab must carry an OnClickListenerUpdateStoreBoostsGraphics
					// component; the null graphics delegate is replaced inside SetPurchasable.
					widget.GetComponent<OnClickListenerUpdateStoreBoostsGraphics> ().SetPurchasable (purchasableBoost, null);
				}
			}
			// The short delay gives the new rows a moment in the hierarchy before the UITable on
			// this object lays them out.
			Invoke ("RepositionNow", 0.05f);
			initialized = true;
		}

	}

	public void RepositionNow(){
		UITable uiTable = GetComponent<UITable> ();
		uiTable.repositionNow = true;
	}
	
	public void InitWidget (UIWidget _widget, IPurchasable _purchasable)
	{
		IData dataPowerUp = GlobalItemManager.Instance.GetSavedOrDefaultData (_purchasable.GetFK ());
		// Only upgradable purchasables get their texts and levels filled; other rows keep the
		// prefab's content.
		if (_purchasable is IPurchasableUpgradable) {
			InitWidgetUpgradable (_widget, ((IPurchasableUpgradable)_purchasable), (IDataUpgradable)dataPowerUp);
		}
	}

	
	
	
	public static void InitWidgetUpgradable (UIWidget _widget, IPurchasableUpgradable _purchasable, IDataUpgradable item)
	{
		// With no saved data the row shows level 1 and the cost of level 2; at level 3 of max 5 it
		// shows the cost of level 4, and at max level the cost label keeps its prefab text.
		int level = item != null ? item.GetLevel () : 1;
		InitIcon (_widget, _purchasable.GetIcon ());
		InitTitle (_widget, _purchasable.GetName ());
		InitDescription (_widget, _purchasable.GetDescription ());
		if (item == null || level < item.GetMaxLevel ()) { // (IN case there is a bug with the menu and level is higher than maxLevel
			InitCost (_widget, _purchasable.GetPrice ((level + 1)));
		} 
		InitLevels (_widget, level);
		

	}

	private static void InitLevels (UIWidget _widget, int level)
	{
		// Level 3 lights markers at indexes 0, 1 and 2, that is "Level 1" to "Level 3".
		for (int fakelevel = 0; fakelevel < level; fakelevel++) {
			ActivateLevel(_widget, fakelevel);
		}
	}



	public static void ActivateLevel(UIWidget _widget, int _levelNumber){
		// Indexes past the fifth name are skipped, so levels above 5 light no more markers.
		if (_levelNumber < StoreShowPowersUpsTmp.levels.Length) {
			TweenColor tweenColorActivePowerUp = GUIUtils.FindTweenColor (_widget.gameObject, levels [_levelNumber]);
			if (tweenColorActivePowerUp != null) {
				tweenColorActivePowerUp.enabled = true;
			}
		}
	}
	
	private static void InitCost (UIWidget _widget, Vector3 price)
	{
		UILabel uiLabelCost = GUIUtils.FindLabelByName (_widget.gameObject, LABEL_COST);
		// Only the first component of the price vector is shown.
		uiLabelCost.text = price [0].ToString ();

	}

	
	public static void InitDescription (UIWidget _widget, string idName)
	{
		UILocalize uiDescription = GUIUtils.FindLocalizeByName (_widget.gameObject, LABEL_DESC);
		uiDescription.key = idName;
	}
	
	public static void InitTitle (UIWidget _widget, string idName)
	{
		UILocalize uiTitle = GUIUtils.FindLocalizeByName (_widget.gameObject, LABEL_TITLE);
		uiTitle.key = idName;
	}
	
	public static void InitIcon (UIWidget _widget, string iconName)
	{
		UISprite uiIcon = GUIUtils.FindSpriteByName (_widget.gameObject, SPRITE_ICON);
		uiIcon.spriteName = iconName;
	}
}
