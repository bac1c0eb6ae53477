/*
 * Drives the world map menu. On enable it places the Forrest indicator on the last played
 * pedestal. If no pedestal has been played, it animates toward pedestal 1 and starts the first
 * level by itself. Menu features unlock by the highest unlocked pedestal id, each recorded in a
 * PlayerPrefs flag so later enables simply show it again. MoveForrest finds pedestals by name
 * under pedestalContainer and either snaps the indicator or starts MoveForrestCoroutine, which
 * reads the from and to fields that MoveForrest sets.
 */
using UnityEngine;
using System.Collections;

public class GUIMapMainMenu : MonoBehaviour {
    public GameObject multiplier;
    public GameObject feathers;
    public GameObject dailyChallengeButton;
    public GameObject classicModeButton;
    public GameObject leaderboardButton;
    public GameObject shopButton;
    public GameObject missionsButton;
    public GameObject forrestIndicator;
    public GameObject pedestalContainer;

    /// <summary>
    /// Set by MoveForrest and read by MoveForrestCoroutine each frame, so a new MoveForrest call
    /// changes a move already under way.
    /// </summary>
    private GameObject from;
    private GameObject to;
    private PedestalDAO lastPedestalPlayed;
    public TweenPosition tweenPositionScroll;
    public TweenScale routeTransitionSign;
    /// <summary>
    /// Kept per component instance, so the travel hint shows at most once while this component
    /// lives.
    /// </summary>
    private bool travelTheWorldShowed = false;
    public ScrollPosition scrollPosition;
    public float forrestTransitionTime = 1.5f;
    public float forrestTransitionDelayTime = 0.5f;  

    void OnEnable() {
        lastPedestalPlayed = PlayerSaveGame.GetInstance().GetLastPedestalPlayed();

        if (lastPedestalPlayed != null) {
            if (PlayerPrefs.GetInt("explain_objectives", 0) != 1) {
                Invoke("CheckMustShowTutorial", 1f);
            }
            int pedestalId = lastPedestalPlayed.pedestalId;
            // The same id is used for start and end, with no animation, so the indicator snaps
            // onto the last pedestal.
            Transform pedestalTransform = MoveForrest(pedestalId, pedestalId, false);
            scrollPosition.ScrollToAPosition(pedestalTransform);
        } else {
            scrollPosition.ScrollToAPosition(null);
            PlayFirstLevel();
        }
        PedestalDAO maxPedestalUnlocked = PlayerSaveGame.GetInstance().GetMaxPedestalUnlocked();
        PedestalBridge pedestal = MapLevelManager.Instance.pedestal;
        if (pedestal != null) {
            // The else-if chain unlocks at most one new feature per enable, lowest threshold
            // first. A player already at pedestal 6 with no flags gets the multiplier now, then
            // the shop on the next enable, and so on. It only runs when MapLevelManager has a
            // current pedestal.
            if (maxPedestalUnlocked.pedestalId >= 3 && PlayerPrefs.GetInt("multiplier_enabled", 0) != 1) {
                PlayerPrefs.SetInt("multiplier_enabled", 1);
                this.multiplier.SetActive(true);
                this.feathers.SetActive(true);
            } else if (maxPedestalUnlocked.pedestalId >= 4 && PlayerPrefs.GetInt("shop_enabled", 0) != 1) {
                shopButton.SetActive(true);
                PlayerPrefs.SetInt("shop_enabled", 1);
            } else if (maxPedestalUnlocked.pedestalId >= 5 && PlayerPrefs.GetInt("dailychallenge_enabled", 0) != 1) {
                PlayerPrefs.SetInt("dailychallenge_enabled", 1);
                Invoke("ShowDailyChallengeJenny", 0.8f);
                dailyChallengeButton.SetActive(true);
            } else if (maxPedestalUnlocked.pedestalId >= 6 && PlayerPrefs.GetInt("leaderboard_enabled", 0) != 1) {
                PlayerPrefs.SetInt("leaderboard_enabled", 1);
                Invoke("ShowLeaderboardJenny", 0.8f);
                leaderboardButton.SetActive(true);
            } else if (maxPedestalUnlocked.pedestalId >= 7 && PlayerPrefs.GetInt("classicmode_enabled", 0) != 1) {
                PlayerPrefs.SetInt("classicmode_enabled", 1);
                classicModeButton.SetActive(true);
            } else if (maxPedestalUnlocked.pedestalId >= 10 && PlayerPrefs.GetInt("explain_stars_3", 0) != 1) {
                PlayerPrefs.SetInt("explain_stars_3", 1);
                // Each y position is divided by its object's own local scale and multiplied by the
                // scroll's scale. The scroll tweens from the indicator's height to 650 below the
                // route sign's height.
                tweenPositionScroll.from.y = tweenPositionScroll.transform.localScale.y * forrestIndicator.transform.localPosition.y / forrestIndicator.transform.localScale.y;
                tweenPositionScroll.to.y = tweenPositionScroll.transform.localScale.y * routeTransitionSign.transform.localPosition.y / routeTransitionSign.transform.localScale.y - 650;
                tweenPositionScroll.PlayForward();
            }
        }
        // All saved flags are reapplied on every enable, including any flag set just above.
        if (PlayerPrefs.GetInt("multiplier_enabled", 0) == 1) {
            this.multiplier.SetActive(true);
            this.feathers.SetActive(true);
        }

        if (PlayerPrefs.GetInt("shop_enabled", 0) == 1) {
            shopButton.SetActive(true);
        }

        if (PlayerPrefs.GetInt("leaderboard_enabled", 0) == 1) {
            leaderboardButton.SetActive(true);
        }

        if (PlayerPrefs.GetInt("dailychallenge_enabled", 0) == 1) {
            dailyChallengeButton.SetActive(true);
        }

        if (PlayerPrefs.GetInt("classicmode_enabled", 0) == 1) {
            classicModeButton.SetActive(true);
        }

        // missions_enabled is set by ClassicMode. The missions hint is shown once, the first time
        // the button appears.
        if (PlayerPrefs.GetInt("missions_enabled", 0) == 1) {
            missionsButton.SetActive(true);
            if (PlayerPrefs.GetInt("missions_tutorial_showed", 0) != 1) {
                PlayerPrefs.SetInt("missions_tutorial_showed", 1);
                Invoke("ShowMissionsJenny", 0.8f);
            }
        }
        if (PlayerPrefs.GetInt("first_game_started", 0) != 1) {
            PlayerPrefs.SetInt("first_game_started", 1);
        }
    }

    void OnDisable() {
        GUIManager.GetInstance().DestroyJennyDialog();
    }

    public void ShowLeaderboardJenny() {
        GUIManager.GetInstance().AddJennyText(Localization.Get("splash_text_11"), leaderboardButton.GetComponent<TweenScale>());
    }

    public void ShowDailyChallengeJenny() {
        GUIManager.GetInstance().AddJennyText(Localization.Get("collect_todays_word"), dailyChallengeButton.GetComponent<TweenScale>());
    }

    public void ShowTravelTheWorldJenny() {
        // Sets the delay before the hint's button plays the scroll tween in reverse through
        // JennyButtonDelegate.
        tweenPositionScroll.delay = 0.5f;
        if (!travelTheWorldShowed) {
            GUIManager.GetInstance().AddJennyText(Localization.Get("explain_stars_3"), routeTransitionSign, false, new JennyButtonDelegate(tweenPositionScroll));
            travelTheWorldShowed = true;
        }
    }


    public void ShowMissionsJenny() {
        GUIManager.GetInstance().AddJennyText(Localization.Get("plash_text_16"), missionsButton.GetComponent<TweenScale>());
    }

    public void CheckMustShowTutorial() {
        GUIManager.GetInstance().AddJennyText(string.Format(Localization.Get("explain_objectives"), PlayerSaveGame.GetInstance().GetMaxPedestalUnlocked().pedestalId), null, false);
        PlayerPrefs.SetInt("explain_objectives", 1);
    }

    public void PlayFirstLevel() {
        MoveForrest(0, 1, true);
        // The wait adds the transition delay, the transition time and one more second. With the
        // defaults, 0.5 + 1.5 + 1, the level starts after 3 s, once the indicator has arrived.
        Invoke("ExecuteFirstLevel", forrestTransitionTime + forrestTransitionDelayTime + 1f);
    }

    public void ExecuteFirstLevel() {
        // "Peana001" matches the name FindPedestalById builds for id 1. The pedestal is marked
        // PLAYED and saved as last played. Its PlayerPrefs play counter, which starts at 0, goes
        // up by one before Pushed is called.
        Pedestal pedestal = ObjectFinder.Find<Pedestal>(pedestalContainer, "Peana001");
        pedestal.state = PedestalDAO.PedestalState.PLAYED;
        PlayerSaveGame.GetInstance().AddPedestal(new PedestalBridge(pedestal));
        PlayerSaveGame.GetInstance().SetLastPedestalPlayed(new PedestalDAO(new PedestalBridge(pedestal)));
        int isPlayed = PlayerPrefs.GetInt("pedestal" + pedestal.pedestalId);
        PlayerPrefs.SetInt("pedestal" + pedestal.pedestalId, isPlayed + 1);
        PlayerSaveGame.GetInstance().SetStartPlay(true);
        pedestal.Pushed();
    }

    public void InitMove() {
        // Needs a saved last pedestal, since its id is read without a null check. It animates to
        // MapLevelManager's current pedestal, or snaps in place if there is none.
        PedestalDAO pedestalPlayed = PlayerSaveGame.GetInstance().GetLastPedestalPlayed();
        int from = pedestalPlayed.pedestalId;
        int to;
        if (MapLevelManager.Instance.pedestal != null) {
            to = MapLevelManager.Instance.pedestal.pedestalId;
            MoveForrest(from, to);
        } else {
            to = from;
            MoveForrest(from, to, false);
        }
    }

    /// <summary>
    /// Returns the destination transform, or null if either pedestal is not found. It animates only
    /// when the positions differ, and only that path updates the last played pedestal.
    /// </summary>
    public Transform MoveForrest(int fromPedestal, int toPedestal, bool animate = true) {
        from = FindPedestalById(fromPedestal);
        to = FindPedestalById(toPedestal);
        Transform toTransform = null;
        if (from != null && to != null) {
            if (animate && from.transform.position != to.transform.position) {
                StartCoroutine("MoveForrestCoroutine");
                PlayerSaveGame.GetInstance().SetLastPedestalPlayed(new PedestalDAO(new PedestalBridge(to.GetComponent<Pedestal>())));
            } else {
                forrestIndicator.transform.position = to.transform.position;
            }
            toTransform = to.transform;
        }
        return toTransform;
    }

    /// <summary>
    /// Waits forrestTransitionDelayTime, then lerps over forrestTransitionTime. Vector3.Lerp clamps
    /// t to 1, so the last frame lands exactly on the destination.
    /// </summary>
    private IEnumerator MoveForrestCoroutine() {
        float currentAccumTime = 0;
 
        while (currentAccumTime < forrestTransitionDelayTime) {
            currentAccumTime += Time.deltaTime;
            yield return null;
        }
 
        currentAccumTime = 0;
        while (currentAccumTime < forrestTransitionTime) {
            currentAccumTime += Time.deltaTime;
            forrestIndicator.transform.position = Vector3.Lerp(from.transform.position, to.transform.position, currentAccumTime / forrestTransitionTime);
            yield return null;
        }
    }

    public void ClassicMode() {
        // Leaves map mode and sets the missions flag, so the missions button appears the next time
        // the map menu is enabled.
        MapLevelManager.Instance.modeMap = false;
        if (PlayerPrefs.GetInt("missions_enabled", 0) != 1) {
            PlayerPrefs.SetInt("missions_enabled", 1);
        }
        ChangeSceneManager.Instance.ChangeScene(Constants.Scenes.SCENE_GAME_PLAY, true, true);
    }

    /// <summary>
    /// Names use three digits, so id 7 looks for "Peana007" and then "Peana007Bonus". It returns
    /// null if neither exists.
    /// </summary>
    public GameObject FindPedestalById(int id) {
        GameObject obj = null;
        obj = ObjectFinder.FindGameObject(pedestalContainer, "Peana" + id.ToString("000"), true);
        if (obj == null) {
            obj = ObjectFinder.FindGameObject(pedestalContainer, "Peana" + id.ToString("000") + "Bonus", true);
        }
        return obj;
    }

    /// <summary>
    /// Button action for the travel hint: it plays the scroll tween in reverse, back toward the
    /// indicator.
    /// </summary>
    private class JennyButtonDelegate : EventDelegate {
        private TweenPosition tween;

        public JennyButtonDelegate(TweenPosition tweenPosition) {
            this.tween = tweenPosition;
        }
    
        public override bool Execute() {
            tween.PlayReverse();
            return true;
        }
    }
}
