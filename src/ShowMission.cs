/*
 * Mission panel: fills one fixed row per selected mission, along with the overall progress and
 * multiplier row and the next-zone widget. An unfinished mission's skip button starts a purchase
 * for its skip cost. On success, the listener completes the mission, tracks the skip, updates the
 * top-bar money and flags a refresh that the next Update applies. When the purchase cannot be
 * made, it opens the sale screen with a new listener for the same mission, so a later successful
 * purchase still completes it.
 */
using UnityEngine;

public class ShowMission : MonoBehaviour
{
    public GameObject[] subMissionRows;
    public GameObject zoneContainer;
    public GameObject multiplierRowZones;
    public GameObject multiplierRowNoZones;
    /// <summary>
    /// Whichever multiplier row InitMultiplier last chose.
    /// </summary>
    private GameObject multiplierRow;
    public Color completed;
    public Color notCompleted;

    /// <summary>
    /// Set from the purchase callback, so the rebuild of the mission and multiplier rows runs in
    /// the next Update.
    /// </summary>
    private bool needToRefresh = false;

    // Use this for initialization
    void OnEnable()
    {
        InitMission();
        InitMultiplier();
        InitNextZone();
    }

    void Update()
    {
        if (needToRefresh)
        {
            // The next-zone widget is still refreshed, because InitMission calls RefreshWidget on
            // zoneContainer.
            InitMission();
            InitMultiplier();
            needToRefresh = false;
        }
    }


    /// <summary>
    /// Holds the price, row, mission and panel so the same skip can be retried after the sale
    /// screen.
    /// </summary>
    public class OnPurchasedMissionListener : OnPurchasedListener
    {
        Vector3 price;
        BravoMission mission;
        ShowMission showMission;
        GameObject subMissionRow;


        public OnPurchasedMissionListener(Vector3 price, GameObject subMissionRow, BravoMission mission, ShowMission showMission)
        {
            this.subMissionRow = subMissionRow;
            this.mission = mission;
            this.showMission = showMission;
            this.price = price;
        }
        public override void OnPurchased(bool canBuy)
        {
            if (canBuy)
            {
                BravoMissionManager.Instance.CompleteMissionActualDifficulty(mission);
                System.Collections.Generic.Dictionary<string, string> parameters = AnalyticsManager.GetInstance().ParamsFactory.MissionSkipped(SceneAssembler.GetInstance().GetMultiplierValue(true), mission);
                AnalyticsManager.GetInstance().TrackEvent("Mission Skipped", parameters, false);
                // Only flags the panel; the rows are redrawn on its next Update.
                showMission.needToRefresh = true;
                GUIManager.GetInstance().UpdateTopBarMoney(NGUITools.GetRoot(subMissionRow));
            }
            else
            {
                // The fresh listener carries the same price and mission, so the retry repeats this
                // same handling.
                GUIManager.GetInstance().ShowSaleGui(price, new OnPurchasedMissionListener(price, subMissionRow, mission, showMission));
            }
        }
    }


    public class OnSubmissionClickListener : EventDelegate
    {

        GameObject subMissionRow;
        BravoMission mission;
        ShowMission showMission;

        public OnSubmissionClickListener(GameObject subMissionRow, BravoMission mission, ShowMission showMission)
        {
            this.subMissionRow = subMissionRow;
            this.mission = mission;
            this.showMission = showMission;
        }


        public override bool Execute()
        {

            // Closes any open sale dialog before starting a new purchase.
            GUIManager.GetInstance().DestroySaleDialog();

            Vector3 price = Vector3.zero;
            // The skip cost goes in the second component, the same slot FillRow uses when it
            // displays the cost.
            price[1] = mission.GetSkipCost();

            GlobalPurchaseManager.Instance.Buy(price, new OnPurchasedMissionListener(price, subMissionRow, mission, showMission), "mission");

            // The loss is recorded right after Buy is called, without waiting for the listener.
            SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackLoseCoins(
                SFGameAnalyticsManager.CoinTransaction.Skip, mission.name,
                price);

            SFGameAnalyticsManager.Instance.ForrestEventTracker.missionSkipped = true;
            return true;
        }
    }

    public void InitNextZone()
    {

    }

    public void InitMultiplier()
    {
        // Uses the zones row only when it exists and is active, otherwise the no-zones row.
        if (multiplierRowZones != null && multiplierRowZones.activeSelf)
        {
            multiplierRow = multiplierRowZones;
        }
        else
        {
            multiplierRow = multiplierRowNoZones;
        }

        // The overall progress is truncated to a whole percent; for example, 0.73 shows "73% "
        // followed by the upper-cased localized word.
        string progresString = (int)(BravoMissionManager.Instance.GetActualMissionOverallProgress() * 100) + "% " + Localization.Get("completed").ToUpper();
        FillUI.UpdateProgressBar(multiplierRow, BravoMissionManager.Instance.GetActualMissionOverallProgress(), false);
        FillUI.UpdateProgresLabel(multiplierRow, progresString, true, null);

        MultiplierLabelUpdate[] labels = multiplierRow.GetComponentsInChildren<MultiplierLabelUpdate>();
        foreach (MultiplierLabelUpdate label in labels)
        {
            label.RevertMultiplierValue(true);
        }

    }


    public void InitMission()
    {
        BravoMission[] missions = BravoMissionManager.Instance.GetSelectedMissions();
        if (missions != null)
        {
            // Rows are filled only when the number of rows equals the number of missions.
            // Otherwise the panel is left unchanged.
            if (subMissionRows.Length.Equals(missions.Length))
            {
                if (zoneContainer != null)
                {
                    ShowNextZone showNextZone = zoneContainer.GetComponent<ShowNextZone>();

                    if (showNextZone != null)
                    {
                        showNextZone.RefreshWidget();
                    }
                }

                for (int i = 0; i < missions.Length; i++)
                {
                    FillRow(subMissionRows[i], missions[i]);
                }
            }
            else
            {
                // There is someone problem
            }
        }
    }

    public void InitMission(float delay)
    {
        // An exact zero runs immediately; any other delay is scheduled through Invoke by method
        // name.
        if (delay == 0)
        {
            InitMission();
        }
        else
        {
            Invoke("InitMission", delay);
        }
    }

    public void FillRow(GameObject subMissionRow, BravoMission mission)
    {
        Vector3 price = Vector3.zero;
        
        // Fill the interface
        string notEnouthSpriteName = null;
        // A null mission counts as completed. It gets the tick and completed colours, but its text
        // is not filled and no button listener is set.
        bool completed = mission == null ? true : mission.IsCompleted();
        if (!completed)
        {
            price = new Vector3(0, mission.GetSkipCost(),0);
        }
        else
        {
            notEnouthSpriteName = "UI_General_Tick";
        }

        if (mission != null)
        {
           
            FillUI.UpdateInterface(subMissionRow, price, mission.titleKey, mission.GetLocalizedDescription(), notEnouthSpriteName);
        }

        // The skip button's object is passed so that the progress update can disable it once
        // progress is full.
        GameObject[] disableByMaxProgress = new GameObject[1] { ObjectFinder.Find<UISprite>(subMissionRow, "SkipButton").gameObject };

        if (mission != null)
        {
            FillUI.UpdateProgressSprite(subMissionRow, mission.GetCurrentQuantity() / mission.GetTargetQuantity(), !completed, disableByMaxProgress);

            ZalsaVelUIButton zalsaVelUIButton = subMissionRow.GetComponentInChildren<ZalsaVelUIButton>();
            if (zalsaVelUIButton != null)
            {
                // Clearing, then adding only for unfinished missions, leaves completed rows with a
                // button that does nothing.
                zalsaVelUIButton.onClick.Clear();

                if (!completed)
                {
                    zalsaVelUIButton.onClick.Add(new OnSubmissionClickListener(subMissionRow, mission, this));
                }
            }
        }

        //Chage the color to complete missions
        UpdateBackgroundColors(subMissionRow, completed);
    }

    public void UpdateBackgroundColors(GameObject subMissionRow, bool isCompleted)
    {
        // The row background and its "MissionIndexLabel" label always get the same colour.
        UISprite background = subMissionRow.GetComponent<UISprite>();
        UILabel backgroundIndex = ObjectFinder.Find<UILabel>(subMissionRow, "MissionIndexLabel");

        if (isCompleted)
        {
            background.color = completed;
            backgroundIndex.color = completed;
        }
        else
        {
            background.color = notCompleted;
            backgroundIndex.color = notCompleted;
        }
    }

}
