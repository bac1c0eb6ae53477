/*
 * Shows the end-of-level results screen for a map pedestal. On enable it either opens the mystery
 * box menu, spending one stored box, or runs Init. Init reads the run's result from
 * MapLevelManager, saves the new record to the pedestal and the player save, and fills the labels,
 * title, buttons and goal animation. Stars earned before this run are marked gold before saving,
 * so the fill animation only celebrates goals reached now. The nested listeners chain the skip
 * flow: the skip button starts a purchase, and the purchase result either saves and leaves the
 * level or reopens the sale screen.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class GUIMapGameOver : MonoBehaviour {
    private const string SHARE_TEST_KEY = "map_fb_share_text";
    private const string GOAL_NOT_ACHIEVED = "EstrellaNegra";
    private const string GOAL_ACHIEVED = "EstrellaDorada";
    private const string COIN_CONTAINER_NAME = "MoneyBackground";
    public UIWidget objetive1;
    public UIWidget objetive2;
    public UIWidget objetive3;
    public UILocalize levelType;
    public GameObject objetiveSpriteContainer;
    public UILabel quantityObtainedLabel;
    public UILabel recordLabel;
    public UISprite titleSprite;
    public ZalsaVelUIButton retryButton;
    public ZalsaVelUIButton skipButton;
    public UIWidget buttonsContainer;
    public UIWidget backToMapCollider;

    private SoundManager soundManager;
    private AudioClip[] soundClips;
    private PedestalBridge actualPedestal;
    private float quantityObtained;
    private int feathersCollected;
    private float time;
    /// <summary>
    /// Three fill fractions, one per goal; AnimateFeathers replaces the array, and
    /// AnimateSpriteFill reads indices 0 to 2.
    /// </summary>
    private float[] percentages = new float[3];

    void OnEnable() {
        // MisteryBoxAvailable also takes one box from the saved stock, so a box is used up on each
        // enable that has stock. On that path Init is not called here, and the menu opens after a
        // 0.35 s delay.
        if (MisteryBoxAvailable()) {
            Invoke("ShowMisteryBox", 0.35f);
        } else {
            Init();
        }
    }

    public void Init() {
        actualPedestal = MapLevelManager.Instance.pedestal;
        // For DONT_TOUCH_GROUND the larger of the current and maximum counters is used. For
        // example, a counter of 4 with a maximum of 7 scores 7.
        if (actualPedestal.levelType == Pedestal.LevelType.DONT_TOUCH_GROUND) {
            MapLevelManager.Instance.targetCounter = MapLevelManager.Instance.targetCounter > MapLevelManager.Instance.maxTargetCounter ? MapLevelManager.Instance.targetCounter : MapLevelManager.Instance.maxTargetCounter;
        }
        // The score is captured here because ResetTargetCounter below clears the counter.
        // ShowMapGameOverGUI still formats the counter, so the reset must stay after it.
        quantityObtained = MapLevelManager.Instance.targetCounter;

        soundManager = SceneAssembler.GetInstance().GetSoundManagerScript();
        // The animation plays soundClips[i] for goals i = 1 to 3, so it never plays index 0.
        soundClips = new AudioClip[4] { soundManager.goalAchieved1, soundManager.goalAchieved2, soundManager.goalAchieved3, soundManager.goalAchieved4 };

        ShowMapGameOverGUI();
        MapLevelManager.Instance.ResetTargetCounter();
    }

    public void ShowMisteryBox() {
        GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_MYSTERY_BOX);
    }

    private bool MisteryBoxAvailable() {
        bool result = false;
        IData mysteryBoxData = GlobalItemManager.Instance.GetSavedOrDefaultData(GlobalItemManager.DB_ID_MISTERY_BOX);
        // The saved data is cast to IDataSimple to read and change its amount. The lowered amount
        // is saved straight away with UpdatePurchased.
        IDataSimple purchase = (IDataSimple)mysteryBoxData;
        int currentAmount = purchase.GetAmount();
        if (currentAmount > 0) {
            result = true;
            purchase.SetAmount(currentAmount - 1);
            PlayerSaveGame.GetInstance().UpdatePurchased(purchase, false);
        }
        return result;
    }

    public void ShowMapGameOverGUI() {
        // The star count is read before SavePedestalsState overwrites it. The stars it counts are
        // set gold first, so the check in AnimateSpriteFill skips their effects.
        int oldFeathersCollected = actualPedestal.GetMaxFeathersCollected();
        for (int i = 1; i <= oldFeathersCollected; i++) {
            ObjectFinder.Find<UISprite>(gameObject, "ShrimpIcon" + i).spriteName = GOAL_ACHIEVED;
        }

        SavePedestalsState();
        int maxFeathersCollected = actualPedestal.GetMaxFeathersCollected();
        // Turns the stored count into a goal index from 0 to 2: 3 becomes 2 and -1 becomes 0. With
        // 3 stars the text shows goal.z; with -1 it shows goal.x.
        maxFeathersCollected = maxFeathersCollected == 3 ? 2 : maxFeathersCollected;
        maxFeathersCollected = maxFeathersCollected == -1 ? 0 : maxFeathersCollected;
        FillUI.UpdateTitle(string.Format(Localization.Get(actualPedestal.levelType.ToString()), actualPedestal.goal[maxFeathersCollected]), levelType.gameObject, false, "Objetive_label");
        GUIManager.GetInstance().SetSpriteByLevelType(objetiveSpriteContainer, actualPedestal.levelType, "ObjetiveIcon");
        FillUI.UpdateTitle(((int)actualPedestal.goal.x).ToString(), objetive1.gameObject, false, "Objetive_label");
        FillUI.UpdateTitle(((int)actualPedestal.goal.y).ToString(), objetive2.gameObject, false, "Objetive_label");
        FillUI.UpdateTitle(((int)actualPedestal.goal.z).ToString(), objetive3.gameObject, false, "Objetive_label");
        GUIManager.GetInstance().SetSpriteByLevelType(gameObject, actualPedestal.levelType, "ObjetiveIcon");
        quantityObtainedLabel.text = string.Format(Localization.Get("score"), MapLevelManager.Instance.GetTargetCounterFormatted());
        recordLabel.text = string.Format(Localization.Get("record"), DataUtils.GetFormattedQuantityByLevelType(actualPedestal.GetMaxQuantityCollected(), actualPedestal.levelType));
        AnimateFeathers();

        // Title choice: a new star count, or all 3, shows "level_completed" and swaps the buttons
        // for the back-to-map collider. Stars without improvement show "try_again", and zero stars
        // tints the title and shows "you_failed".
        if (actualPedestal.GetMaxFeathersCollected() > 0) {
            if (oldFeathersCollected < actualPedestal.GetMaxFeathersCollected() || actualPedestal.GetMaxFeathersCollected() == 3) {
                titleSprite.GetComponentInChildren<UILabel>().text = Localization.Get("level_completed");
                buttonsContainer.gameObject.SetActive(false);
                backToMapCollider.gameObject.SetActive(true);
            } else {
                titleSprite.GetComponentInChildren<UILabel>().text = Localization.Get("try_again");
            }
        } else {
            titleSprite.color = Constants.COLORS[0];
            titleSprite.GetComponentInChildren<UILabel>().text = Localization.Get("you_failed");
        }

        // Bonus pedestals lose the retry button. Otherwise the skip button, priced at skipPrice,
        // appears only when no star was earned.
        if (actualPedestal.isBonus) {
            retryButton.gameObject.SetActive(false);
        } else if (actualPedestal.GetMaxFeathersCollected() == 0) {
            skipButton.gameObject.SetActive(true);
            FillUI.UpdatePrice(actualPedestal.skipPrice, skipButton.gameObject);
        }

        AnalyticsManager.GetInstance().TrackEvent("MAP_Pedestal_End", AnalyticsManager.GetInstance().ParamsFactory.EndPedestal(actualPedestal), false);
        SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackPedestaEnd(actualPedestal);
        SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackGetCoins(SFGameAnalyticsManager.CoinTransaction.InGame, null, 
                                                        new Vector3(SceneAssembler.GetInstance().GetScoreScript().Coins,
                                                                    SceneAssembler.GetInstance().GetScoreScript().Bonbons, 0f));

        // The one-time hint appears one second after the screen is filled.
        Invoke("CheckMustShowTutorial", 1f);
    }

    public void CheckMustShowTutorial() {
        // Each hint is shown once per device. Its PlayerPrefs flag is set to 1 right after it
        // first shows.
        if (actualPedestal.GetMaxFeathersCollected() == 0) {
            if (PlayerPrefs.GetInt("explain_stars_1", 0) != 1) {
                GUIManager.GetInstance().AddJennyText(Localization.Get("explain_stars_1"), retryButton.GetComponent<TweenScale>());
                PlayerPrefs.SetInt("explain_stars_1", 1);
            }
        } else {
            if (PlayerPrefs.GetInt("explain_map", 0) != 1) {
                GUIManager.GetInstance().AddJennyText(Localization.Get("explain_map"), backToMapCollider.GetComponent<TweenScale>());
                PlayerPrefs.SetInt("explain_map", 1);
            }
        }
    }

    public void SkipLevel() {
        // Clearing the handlers first leaves exactly one skip listener, even if this runs more
        // than once.
        if(skipButton != null) {
            skipButton.onClick.Clear();
            skipButton.onClick.Add(new OnSkipClickListener(this));
        }
    }

    public void SavePedestalsState() {
        // Feathers come from the score. The pedestal is updated in memory and then stored in the
        // player save.
        feathersCollected = actualPedestal.GetFeathersByScore(quantityObtained);
        actualPedestal.SetMaxFeathersCollected(feathersCollected);
        actualPedestal.SetMaxQuantityCollected(quantityObtained);
        PlayerSaveGame.GetInstance().AddPedestal(actualPedestal);
    }

    public void ShareOnFacebook() {
        if (FacebookIntegrationManager.Instance.IsLogged()) {
            string shareTextFormat = Localization.Get(SHARE_TEST_KEY);
            FacebookIntegrationManager.Instance.ShareAll(string.Format(shareTextFormat, actualPedestal.GetMaxFeathersCollected(), actualPedestal.pedestalId),
                                                        FacebookIntegrationManager.Instance.GetFacebookAppLogoUrl(),
                                                        "Run Forrest Run",
                                                        FacebookIntegrationManager.Instance.GetFacebookAppPageUrl());
        } else {
            // The handler subscribes before Login. OnLogged unsubscribes first, so each login
            // attempt shares at most once.
            FacebookIntegrationManager.Instance.OnLoggedInEvent += OnLogged;
            FacebookIntegrationManager.Instance.Login();
        }
    }

    public void OnLogged(bool logged) {
        FacebookIntegrationManager.Instance.OnLoggedInEvent -= OnLogged;
        if (logged) {
            ShareOnFacebook();
        }
    }

    public void AnimateFeathers() {
        percentages = MapLevelManager.Instance.PercentagesByGoal(quantityObtained, actualPedestal.goal);
        // With time = 1, a full goal circle takes one second, and a goal at 0.6 takes about 0.6 s.
        time = 1f;
        StartCoroutine("AnimateSpriteFill");
    }

    private IEnumerator AnimateSpriteFill() {
        float currentAccumTime = 0.0f;
        soundManager.PlayLoopSound(soundManager.quantityFill);
        UISprite firstCircle = ObjectFinder.Find<UISprite>(gameObject, "CircleObjetiveGreen");

        // The first circle always fills over one second before any goal segment animates.
        while (currentAccumTime < 1f) {
            currentAccumTime += Time.deltaTime;
            firstCircle.fillAmount = currentAccumTime / 1f;
            yield return null;
        }

        for (int i = 1; i <= 3; i++) {
            // Goals with a zero fraction are skipped entirely, line included. For the others, the
            // line fills over 0.3 s and then the circle grows until it reaches the fraction. For
            // example, at 0.6 the circle grows for about 0.6 s and is clamped to 0.6 on the frame
            // that overshoots.
            if (percentages[i-1] > 0) {
                UISprite line = ObjectFinder.Find<UISprite>(gameObject, "LineGreen0" + i);
                UISprite circle = ObjectFinder.Find<UISprite>(gameObject, "CircleShrimpGreen0" + i);
                UISprite shrimp = ObjectFinder.Find<UISprite>(gameObject, "ShrimpIcon" + i);

                currentAccumTime = 0.0f;
                line.fillAmount = 0;
                while (currentAccumTime < 0.3f) {
                    currentAccumTime += Time.deltaTime;
                    line.fillAmount = currentAccumTime / 0.3f;
                    yield return null;
                }

                currentAccumTime = 0.0f;

                while (currentAccumTime <= time * percentages[i-1]) {
                    currentAccumTime += Time.deltaTime;
                    if ((currentAccumTime / time) > percentages[i-1]) {
                        circle.fillAmount = percentages[i-1];
                    } else {
                        circle.fillAmount = currentAccumTime / time;
                    }
                    yield return null;
                }
                // Only a fully reached goal that is not already gold gets the sprite swap, scale
                // tween, particles and sound.
                if (percentages[i-1] == 1f && shrimp.spriteName != GOAL_ACHIEVED) {
                    shrimp.spriteName = GOAL_ACHIEVED;
                    shrimp.GetComponent<TweenScale>().PlayForward();
                    shrimp.particleSystem.Play();
                    SoundManager.PlayOneShot(soundClips[i]);
                }
            }
        }

        // The looping fill sound started at the top stops after every goal is processed.
        soundManager.StopLoopSound();
    }

    /// <summary>
    /// Handles the skip button click. It closes the sale dialog and buys the pedestal's skipPrice,
    /// handing the result to OnSkipPurchaseListener.
    /// </summary>
    public class OnSkipClickListener : EventDelegate {
        private GUIMapGameOver instance;
        
        public OnSkipClickListener(GUIMapGameOver instance) {
            this.instance = instance;
        }

        public override bool Execute() {
            GUIManager.GetInstance().DestroySaleDialog();
            Vector3 price = instance.actualPedestal.skipPrice;
            GlobalPurchaseManager.Instance.Buy(price, new OnSkipPurchaseListener(instance, price), "skip level");

            return true;
        }
    }

    /// <summary>
    /// Receives the skip purchase result. It keeps the screen and the price so the sale screen can
    /// be reopened with the same values.
    /// </summary>
    public class OnSkipPurchaseListener : OnPurchasedListener {
        private GUIMapGameOver instance;
        private Vector3 vectorPrice;

        public OnSkipPurchaseListener(GUIMapGameOver instance, Vector3 vectorPrice) {
            this.instance = instance;
            this.vectorPrice = vectorPrice;
        }

        public override void OnPurchased(bool canBuy) {
            base.OnPurchased(canBuy);
            if (canBuy && instance != null) {
                // Writes -1 to the pedestal's feather count. SavePedestalsState then applies its
                // score-based count and stores the pedestal before the scene changes and the skip
                // is tracked.
                instance.actualPedestal.SetMaxFeathersCollected(-1);
                instance.SavePedestalsState();
                instance.GetComponent<GoToScene>().ChangeSceneAndReset();
                AnalyticsManager.GetInstance().TrackEvent("MAP_Skip_Pedestal", AnalyticsManager.GetInstance().ParamsFactory.SkipPedestal(instance.actualPedestal), false);
                SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackPedestalSkip(instance.actualPedestal);
            } else {
                // A failed purchase opens the sale screen with a new listener for the same price.
                // A later successful purchase then comes back through this method.
                GUIManager.GetInstance().ShowSaleGui(vectorPrice, new OnSkipPurchaseListener(instance, vectorPrice));
            }
        }
    }
}
