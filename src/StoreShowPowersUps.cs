using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Store show powers ups.
/// </summary>
public class StoreShowPowersUps : StoreShowPurchasableList
{
    /// <summary>
    /// The levels parent name.
    /// </summary>
    private const string LEVELS_PARENT_NAME = "Levels";
    /// <summary>
    /// The name of the price parent.
    /// </summary>
    private const string PRICE_PARENT_NAME = "coin";
    /// <summary>
    /// The max level widget.
    /// </summary>
    private const string MAX_LEVEL = "MaxLevelLabel";
    /// <summary>
    /// The parent.
    /// </summary>
    private const string PARENT = "Store Boost Background";
    /// <summary>
    /// The levels.
    /// </summary>
    private static string[] levels = { "Level 1", "Level 2", "Level 3", "Level 4", "Level 5" };
    /// <summary>
    /// The init done.
    /// </summary>
    private bool initDone = false;
    /// <summary>
    /// The type separators.
    /// </summary>
    public string[] typeSeparators;
    /// <summary>
    /// Label to instantiate.
    /// </summary>
    public GameObject labelToInstantiate;
    /// <summary>
    /// The index type separators.
    /// </summary>
    private int indexTypeSeparators = 0;
    /// <summary>
    /// The type actual.
    /// </summary>
    private int typeActual = -1;
    /// <summary>
    /// refresh amounts.
    /// </summary>
    public bool refreshAmounts;

    /// <summary>
    /// on enable.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        if (refreshAmounts)
        {
            RefreshAmounts();
        }
    }

    /// <summary>
    /// before init action.
    /// </summary>
    protected override void beforeInitAction()
    {
        // Runs before the base class loads purchasables, so the trimmed type lists decide what is
        // shown.
        CheckBubbaCapBuyed();
    }

    /// <summary>
    /// Inits the widget.
    /// </summary>
    /// <param name="_widget">Widget.</param>
    /// <param name="_purchasable">Purchasable.</param>
    public override void InitWidget(GameObject _widget, IPurchasable _purchasable)
    {
        // Separator labels are only made on the first build; refreshes re-run InitWidget and must
        // not add duplicate headers.
        if (!initDone)
        {
            ShowLabel(_purchasable);
        }
        IData item = GlobalItemManager.Instance.GetSavedOrDefaultData(_purchasable.GetFK());
        bool upgradable = _purchasable is IPurchasableUpgradable;
        UISprite bg = ObjectFinder.Find<UISprite>(_widget, PARENT);
        UIWidget levelsParent = ObjectFinder.Find<UIWidget>(_widget, LEVELS_PARENT_NAME),
                priceParent = ObjectFinder.Find<UIWidget>(_widget, PRICE_PARENT_NAME);
        if (upgradable)
        {
            levelsParent.gameObject.SetActive(true);
            // Upgradable purchasables are assumed to map to ItemUpgradable saved data; another
            // type throws here.
            int actualLevel = ((ItemUpgradable)item).GetLevel();
            int maxLevel = ((ItemUpgradable)item).GetMaxLevel();
            // The price shows while the level is not negative and below the max; a max of zero or
            // less means no cap. With level 2 of max 5 it shows, with level 5 of 5 it is hidden
            // and the max-level label appears.
            bool showPrice = actualLevel >= 0 && (maxLevel <= 0 || actualLevel < maxLevel);
            InitWidgetUpgradable((IPurchasableUpgradable)_purchasable, (IDataUpgradable)item, levelsParent.gameObject, showPrice);
            // -1 hides the amount counter, which upgrades do not use.
            FillUI.UpdateAmount(_widget, -1, false);
            priceParent.gameObject.SetActive(showPrice);
            UIWidget maxLevelWidget = ObjectFinder.Find<UIWidget>(_widget, MAX_LEVEL);
            if (maxLevelWidget != null)
            {
                maxLevelWidget.gameObject.SetActive(!showPrice);
                if (!showPrice)
                {
                    // Maxed items get a highlight color and a slight 5% grow tween.
                    bg.color = Constants.COLORS[6];
                    TweenScale.Begin(bg.gameObject, 0.5f, new Vector3(1.05f, 1.05f, 1.05f));
                }
            }
        }
        else
        {
            levelsParent.gameObject.SetActive(false);
            int quantity = ((ItemSimple)item).GetAmount();
            // The amount badge shows only when the player owns at least one.
            FillUI.UpdateAmount(_widget, quantity, quantity > 0);
            if (item.GetID() == 88)
            {
                FillUI.UpdateAspectRatio(_widget, 1.8285f);
            }
        }

        GUIManager.GetInstance().UpdateTopBarMoney(NGUITools.GetRoot(_widget));
    }

    /// <summary>
    /// Refreshs the amounts.
    /// </summary>
    private void RefreshAmounts()
    {
        // Only type 10 purchasables are in this dictionary, so only those widgets refresh on
        // enable.
        foreach (KeyValuePair<IPurchasable, GameObject> pair in storeConsumableList)
        {
            InitWidget(pair.Value, pair.Key);
        }
    }

    /// <summary>
    /// after init action.
    /// </summary>
    protected override void AfterInitAction()
    {
        this.initDone = true;
    }

    /// <summary>
    /// Shows the label.
    /// </summary>
    /// <param name="purchasable">Purchasable.</param>
    public void ShowLabel(IPurchasable purchasable)
    {
        if (this.labelToInstantiate != null)
        {
            int newType = purchasable.GetDataType();

            // A header is added whenever the data type changes, so the list must arrive grouped by
            // type for one header per group.
            if (this.typeActual != newType)
            {
                this.typeActual = newType;

                GameObject newLabel = (GameObject)GameObject.Instantiate(this.labelToInstantiate);
                // The name is the previous row's order plus "a", so the UITable, which sorts
                // children by name, puts it right after that row and before the next group's first
                // row.
                newLabel.name = (this.order - 1) + "a";
                newLabel.transform.parent = this.transform;

                UILocalize uiLocalize = newLabel.GetComponentInChildren<UILocalize>();

                if (uiLocalize != null)
                {
                    // Separator keys are taken in order and wrap with the modulo, so fewer keys
                    // than groups repeat them.
                    uiLocalize.key = this.typeSeparators[this.indexTypeSeparators % this.typeSeparators.Length];
                    uiLocalize.OnLocalize();
                }

                this.indexTypeSeparators++;
            }
        }
    }

    /// <summary>
    /// Inits the widget for upgrades.
    /// </summary>
    /// <param name="_purchasable">Purchasable.</param>
    /// <param name="item">Item.</param>
    /// <param name="levelsParentNameWidget">Levels parent name widget.</param>
    public static void InitWidgetUpgradable(IPurchasableUpgradable _purchasable, IDataUpgradable item, GameObject levelsParentNameWidget, bool showUpgradeBars)
    {
        // A null item counts as level 0, which hides the level bars.
        int itemLevel = item != null ? item.GetLevel() : 0;
        InitLevels(itemLevel, levelsParentNameWidget, showUpgradeBars);
    }

    /// <summary>
    /// Inits the levels.
    /// </summary>
    /// <param name="level">Level.</param>
    /// <param name="levelsParentNameWidget">Levels parent name widget.</param>
    private static void InitLevels(int level, GameObject levelsParentNameWidget, bool showUpgradeBars)
    {
        if (level != 0 && showUpgradeBars)
        {
            // Level n lights n-1 bars, so level 1 lights none and level 3 lights bars 0 and 1.
            for (int i = 0; i < level - 1; i++)
            {
                ActivateLevel(i, levelsParentNameWidget);
            }
        }
        else
        {
            levelsParentNameWidget.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Activates the level.
    /// </summary>
    /// <param name="_levelNumber">Level number.</param>
    /// <param name="_levelsParentNameWidget">Levels parent name widget.</param>
    public static void ActivateLevel(int _levelNumber, GameObject levelsParentNameWidget)
    {
        // Indices beyond the five named level objects are ignored.
        if (_levelNumber < levels.Length)
        {
            TweenColor colorTween = GUIUtils.FindTweenColor(levelsParentNameWidget, levels[_levelNumber]);

            if (colorTween != null)
            {
                colorTween.enabled = true;
            }
        }
    }

    /// <summary>
    /// Gets the update logic listener.
    /// </summary>
    /// <returns>The update logic listener.</returns>
    /// <param name="_widgetGameObject">Widget game object.</param>
    /// <param name="_purchasable">Purchasable.</param>
    public override EventDelegate GetUpdateLogicListener(GameObject _widgetGameObject, IPurchasable _purchasable)
    {
        // Purchasables with FK 5 and 88 get their own purchase listeners instead of the generic
        // graphics refresh.
        if (_purchasable.GetFK() == 5)
        {
            return new EventDelegatePurchasableOnClick(_purchasable, new MisteryBoxPurchaseListener(this, _purchasable));
        }
        else if (_purchasable.GetFK() == 88)
        {
            return new EventDelegatePurchasableOnClick(_purchasable, new DoubleCoinsPurchaseListener());
        }
        else
        {
            return base.GetUpdateLogicListener(_widgetGameObject, _purchasable);
        }
    }

    /// <summary>
    /// Check if already buyed item bubba cap
    /// </summary>
    public void CheckBubbaCapBuyed()
    {
        bool itemCanBuy = GlobalPurchaseManager.Instance.CanBuyItem(88);
        if (!itemCanBuy)
        {
            // Only the last configured type is checked, so type 69 must be listed last for the
            // trim to happen.
            int purchaseTypeInShop = defaultDataTypes[defaultDataTypes.Length - 1];
            if (purchaseTypeInShop == 69)
            {
                // Drops the last data type and the last separator key together so headers stay
                // aligned with groups.
                int[] defaultTemp = new int[defaultDataTypes.Length - 1];
                // Assumes typeSeparators is not empty; a zero length array gives a negative size
                // and throws.
                string[] typeTemp = new string[typeSeparators.Length - 1];

                for(int i=0;i<defaultTemp.Length;i++)
                {
                    defaultTemp[i] = defaultDataTypes[i];
                    if(i < typeTemp.Length)
                    {
                        typeTemp[i] = typeSeparators[i];
                    }
                }

                defaultDataTypes = defaultTemp;
                typeSeparators = typeTemp;
            }
        }
    }

    /// <summary>
    /// Double coins purchase listener.
    /// </summary>
    public class DoubleCoinsPurchaseListener : OnPurchasedListener
    {
        /// <summary>
        /// Action when the purchasable is bought
        /// </summary>
        /// <param name="canBuy">boolean if you can buy it</param>
        public override void OnPurchased(bool canBuy)
        {
            base.OnPurchased(canBuy);
            if (canBuy)
            {
                // Double coins take effect at once in the current scene, and the GUI is refreshed
                // to reflect it.
                SceneAssembler.GetInstance().GetSetGeneratorManager().amountDoubleCoin = 1;
                SceneAssembler.GetInstance().GetItemsManager().SetRedHatTrue();
                GUIManager.GetInstance().RefreshActualGUI();
            }
        }
    }
}
