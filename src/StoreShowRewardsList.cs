using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Store show rewards list.
/// </summary>
public class StoreShowRewardsList : ShowGenericList <StoreRewardDAO>
{
    /// <summary>
    /// The name of the row.
    /// </summary>
    private const string ROW_NAME = "Content";
    /// <summary>
    /// The name of the icon container.
    /// </summary>
    public const string SPRITE_ENABLED_NAME = "SpriteIcon";
    /// <summary>
    /// The name of the sprite that show the purchasing state of an item.
    /// </summary>
    private const string STATE_CONTAINER_NAME = "StateContainer";
    /// <summary>
    /// The rewards.
    /// </summary>
    private List<StoreRewardDAO> rewards;
    /// <summary>
    /// The position.
    /// </summary>
    private int position;

    /// <summary>
    /// Inits the widget.
    /// </summary>
    /// <param name="widget">Widget.</param>
    /// <param name="dao">Dao.</param>
    public override void InitWidget(GameObject widget, StoreRewardDAO dao)
    {
        if (widget != null && dao != null)
        {
            // A running count makes each row name unique and in insertion order.
            this.position ++;
            widget.name = widget.name + this.position;

            // Stretching needs the parent, so the widget must already be parented when this runs.
            ParentStretch(widget, widget.transform.parent.gameObject);

            Transform transformWidget = widget.transform;
            UISprite spriteEnabled = ObjectFinder.Find<UISprite>(widget, SPRITE_ENABLED_NAME);

            // Throws if the row lacks a child named "Content".
            GameObject widgetRow = transformWidget.FindChild(ROW_NAME).gameObject;
            FillUI.UpdatePrice(dao.Prize, widgetRow);
            FillUI.UpdateTitle(dao.Name, widgetRow, true);
            FillUI.UpdateDescription(dao.Desc, widgetRow, true);

            string stringIcon = dao.Icon;
            // A null or empty icon falls back to the medal sprite.
            if (stringIcon == null || stringIcon.Equals(string.Empty))
            {
                stringIcon = StoreRewardDAO.DEFAULT_SPRITE_ICON;
            }
            FillUI.UpdateIcon(stringIcon, widgetRow, 0f);

            // Done rewards show the icon at full opacity and pending ones at 25%.
            float boolFactor = dao.State ? 1f : 0.25f;
            spriteEnabled.color = new Color(spriteEnabled.color.r, spriteEnabled.color.g, spriteEnabled.color.b, boolFactor);
           
            SFRewardButton rewardBehaviour = widget.GetComponent<SFRewardButton>();
            // Only pending rewards get an active button bound to this reward.
            if (!dao.State)
            {
                rewardBehaviour.enabled = true;
                rewardBehaviour.Reward = dao;
                rewardBehaviour.RefreshButton();
            }
            else
            {
                rewardBehaviour.enabled = false;
            }
            
            // Each row schedules a reposition a second later, so the table settles after the last
            // row.
            this.Invoke("RepositionNow", 1f);
        }
    }
    
    /// <summary>
    /// Gets the list.
    /// </summary>
    /// <returns>The list.</returns>
    public override StoreRewardDAO[] GetList()
    {
        List<StoreRewardDAO> daos = null;
        // Rewards are purchasables of type 14 and are assumed to be ItemSimple.
        List<IPurchasable> purchasableList = GlobalPurchaseManager.Instance.LoadDefaultDataByType(GlobalItemManager.TYPE_DATA_REWARD);
        bool mustShowAdReward = CheckShowAdReward();

        if (purchasableList != null && purchasableList.Count > 0)
        {
            purchasableList.Sort(SortRewards);

            daos = new List<StoreRewardDAO>();
            for (int i = 0, size = purchasableList.Count; i < size; i++) {
                StoreRewardDAO storeRewardDAO = new StoreRewardDAO();
                IPurchasable purchasable = purchasableList[i];
                ItemSimple itemSaved = (ItemSimple)GlobalItemManager.Instance.GetSavedOrDefaultData(purchasable.GetFK());
                ItemSimple purchasableSimple = (ItemSimple)purchasable;
                storeRewardDAO.Name = purchasableSimple.GetName();
                storeRewardDAO.Prize = GlobalPurchaseManager.Instance.GetPrice(purchasable);
                // A reward counts as done once its saved amount reaches the max amount.
                storeRewardDAO.State = itemSaved.amount >= itemSaved.maxAmount;

                // The item with id 100 uses the ad timer instead: it is done while no ad reward is
                // due.
                if (itemSaved.id.Equals(GlobalItemManager.DB_ID_SHOWAD_REWARD))
                {
                    storeRewardDAO.State = !mustShowAdReward;
                }

                storeRewardDAO.SetJsonDesc(purchasableSimple.GetDescription());
                storeRewardDAO.Purchasable = purchasable;
                daos.Add(storeRewardDAO);
            }
        }

        // Returns null, not an empty array, when there are no rewards.
        return (daos != null && daos.Count > 0) ? daos.ToArray() : null;
    }

    /// <summary>
    /// Checks if must to show the reward of watch video.
    /// </summary>
    public bool CheckShowAdReward()
    {
        bool result = ShowAdRewardTimerManager.GetInstance().MustShowReward();

        return result;
    }

    /// <summary>
    /// Gets the update logic listener.
    /// </summary>
    /// <returns>The update logic listener.</returns>
    /// <param name="dao">Dao.</param>
    public override EventDelegate GetUpdateLogicListener(StoreRewardDAO dao)
    {
        return null;
    }
    
    /// <summary>
    /// Gets the update graphics listener.
    /// </summary>
    /// <returns>The update graphics listener.</returns>
    /// <param name="_widgetGameObject">Widget game object.</param>
    /// <param name="dao">Dao.</param>
    public override EventDelegate GetUpdateGraphicsListener(GameObject _widgetGameObject, StoreRewardDAO dao)
    {
        return null;
    }

    /// <summary>
    /// Changes the state of the reward store.
    /// </summary>
    /// <param name="reward">Reward.</param>
    /// <param name="done">If set to <c>true</c> done.</param>
    public void ChangeRewardState(StoreRewardDAO reward, bool done)
    {
        reward.State = done;
    }

    /// <summary>
    /// Sorts the rewards.
    /// </summary>
    /// <returns>The rewards.</returns>
    /// <param name="rewardA">Reward a.</param>
    /// <param name="rewardB">Reward b.</param>
    public int SortRewards(IPurchasable rewardA, IPurchasable rewardB)
    {
        int diff = 0;
        if (rewardA != null && rewardB != null)
        {
            ItemSimple reward1 = (ItemSimple)rewardA;
            ItemSimple reward2 = (ItemSimple)rewardB;

            float value1 = reward1.itemValue;
            float value2 = reward2.itemValue;

            // Higher item value comes first; ties go to the smaller price magnitude.
            diff = value2.CompareTo(value1);
            if (diff == 0)
            {
                Vector3 price1 = GlobalPurchaseManager.Instance.GetPrice(rewardA);
                Vector3 price2 = GlobalPurchaseManager.Instance.GetPrice(rewardB);
                diff = Vector3.Magnitude(price1).CompareTo(Vector3.Magnitude(price2));
            }
        }
        else if (rewardA != null)
        {
            // Non-null rewards sort ahead of null ones.
            diff = -1;
        }
        else if (rewardB != null)
        {
            diff = 1;
        }
        return diff;
    }
}
