/*
 * Lists achievement missions. Each row shows the title, description, reward, progress and a state
 * colour. The collect button is active only for completed missions whose reward has not been
 * collected. Clicking it collects the reward, tracks the coins, refills that same row and
 * refreshes the top-bar money. The base class supplies no extra listeners because both listener
 * getters return null.
 */
using UnityEngine;

public class ShowGoalsList : ShowGenericList<BravoMission>
{
    public Color completed;
    public Color notCompleted;
    public Color collect;
    public GameObject androidButton;
    public GameObject iosButton;

    /// <summary>
    /// Captures the list, mission and row widget, so the row that was clicked is the one redrawn
    /// after collection.
    /// </summary>
    class CollectRewardDelegate : EventDelegate
    {
        ShowGoalsList goalsLists;
        BravoMission mission;
        GameObject widget;

        public CollectRewardDelegate(ShowGoalsList _goalLists, BravoMission _mission, GameObject _widget)
        {
            goalsLists = _goalLists;
            mission = _mission;
            widget = _widget;
        }


        public override bool Execute()
        {
            PlayerSaveGame.GetInstance().CollectReward(mission);

            SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackGetCoins(
                SFGameAnalyticsManager.CoinTransaction.Achievement, mission.missionUniqueId,new Vector3(mission.GetReward().quantity,0,0));
            
            // Re-runs the row fill so the row shows the mission's state after collection.
            goalsLists.InitWidget(widget, mission);

            GUIManager.GetInstance().UpdateTopBarMoney(NGUITools.GetRoot(widget));
            

            return true;
        }

     
    }

   

    /// <summary>
    /// Returning null makes the base skip these listeners, so the row root needs no
    /// ZalsaVelUIButton.
    /// </summary>
    public override EventDelegate GetUpdateLogicListener(BravoMission dao) {
        return null;
    }

    public override EventDelegate GetUpdateGraphicsListener(GameObject _widgetGameObject, BravoMission dao) {
        return null;
    }

    public override void InitWidget(GameObject widget, BravoMission dao)
    {
        androidButton.SetActive(true);
        iosButton.SetActive(false);

        ZalsaVelUIButton zalsaVelUIButton = ObjectFinder.Find<ZalsaVelUIButton>(widget, "CollectRewardButton");
        UIStretch uiStretch = widget.GetComponent<UIStretch>();
        if (uiStretch != null)
        {
            // Rows stretch to the list's parent rather than to the list itself.
            uiStretch.container = transform.parent.gameObject;
        }


        string notEnouthSpriteName = null;
        Vector3 price = Vector3.zero;
        // There are three cases. A collectable mission shows its reward and an active button. A
        // completed and collected mission shows a tick with no reward. An unfinished mission shows
        // its reward with the button hidden.
        if (dao.IsCompleted() && PlayerSaveGame.GetInstance().RewardNotCollected(dao))
        {
            price = new Vector3(dao.GetReward().quantity, 0, 0);
            // Clearing first keeps one collect delegate on the button even when the row is
            // refilled after a click.
            zalsaVelUIButton.onClick.Clear();
            zalsaVelUIButton.onClick.Add(new CollectRewardDelegate(this, dao, widget));
            zalsaVelUIButton.gameObject.SetActive(true);

            GUIUtils.FindLabelByName(widget, "LabelPrice").name += "_";
            GUIUtils.FindSpriteByName(widget, "SpritePrice").name += "_";
         }
        else if (dao.IsCompleted())
        {
            notEnouthSpriteName = "UI_General_Tick";
            zalsaVelUIButton.gameObject.SetActive(false);
        }
        else
        {
            price = new Vector3(dao.GetReward().quantity, 0, 0);
            zalsaVelUIButton.gameObject.SetActive(false);
        }

        FillUI.UpdateInterface(widget, price, dao.titleKey, dao.GetLocalizedDescription(), notEnouthSpriteName);
        FillUI.UpdatePrice(price, zalsaVelUIButton.gameObject);


        // The percentage is truncated, so a progress of 0.456 shows "45% " followed by the
        // upper-cased localized word.
        string progresString = (int)(dao.GetProgress() * 100) + "% " + Localization.Get("completed").ToUpper();
        FillUI.UpdateProgressBar(widget, dao.GetProgress(), true);
        FillUI.UpdateProgresLabel(widget, progresString, true, null);


        UISprite background = ObjectFinder.Find<UISprite>(widget, "Achievement");
        ChangeBackgroundColor(background, dao.IsCompleted(), PlayerSaveGame.GetInstance().RewardNotCollected(dao));

      
   }

    /// <summary>
    /// Colour mapping: completed and not collected uses collect, completed and collected uses
    /// completed, and anything unfinished uses notCompleted.
    /// </summary>
    public void ChangeBackgroundColor(UISprite background, bool isCompleted, bool notCollected)
    {
        if (isCompleted)
        {
            if (notCollected)
            {
                background.color = collect;
            }
            else
            {
                background.color = completed;
            }

        }
        else
        {
            background.color = notCompleted;
        }
    }

    public override BravoMission[] GetList() {
        // Each fetch re-enables the delayed repositioning in the base class.
        reposition = true;
        return BravoMissionManager.Instance.GetAchievementsMission();
    }
}
