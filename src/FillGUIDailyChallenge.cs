/*
 * Runs the daily challenge panel. Each frame, Update writes the manager's timer string into
 * downTimer. When the manager reports an interface reset, Update rebuilds the price display and
 * the wait labels and tells the child letter, big icon and day background components to reset.
 * RefreshInterface first picks the price to show, then RefreshLabelsWaitInfo sets localization
 * keys and colors. Those depend on two things: whether the phrase is waiting and whether the daily
 * reward is still available. CollectReward passes isPause to the manager and then refreshes the
 * panel the same way.
 */
using UnityEngine;

public class FillGUIDailyChallenge : MonoBehaviour {

	public UILabel downTimer = null;
	public UILabel dailyPrice = null;
    public UILocalize collectTodaysWord;
    public UILocalize timeLeft;
    public UILocalize toGainDailyReward;
    public UIWidget collectContainer;

    public UISprite dailyPriceIcon;
    public UISprite dailyPriceIconBox;
    public UISprite backgroundBigIcon;

    public bool isPause = false;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Rebuilding here makes the panel correct every time it is shown, because Update only rebuilds
	/// it after a reported reset.
	/// </summary>
	void OnEnable() {
		RefreshInterface ();
	}

	// Update is called once per time
	void Update () {
        NewDailyChallengeManager c = NewDailyChallengeManager.Instance;
        string timerToShow = NewDailyChallengeManager.Instance.GetTimerToShow();
		// Interface refreshes are only checked while a timer is shown; with no timer the reset
		// flag waits for the next shown one.
		if (timerToShow != null) {
			downTimer.text = timerToShow;
			if (c.IsResetGraphicInterface()) {
				RefreshInterface();
				ResetSubInterfaces();
			}
		}
	}

	public void RefreshInterface() {
        NewDailyChallengeManager pcm = NewDailyChallengeManager.Instance;
        // Only the first component of the price vector is shown as the number.
        float i = (pcm.GetActualWordPrice() [0]);
        // Once today's reward is collected and the phrase is waiting, the price shown is the next
        // word's.
        if (pcm.IsActualPhraseWaiting() && !PlayerSaveGame.GetInstance().IsDailyChallengeRewardAvailable() ) {
            i = (pcm.GetNextWordPrice() [0]);
        }
        // -5000 marks a price shown as a box icon instead of a number.
        if (i == -5000) {
            // Both branches turn on the price label's parent, so the price area stays visible in
            // either form.
            dailyPrice.transform.parent.gameObject.SetActive(true);
            dailyPrice.gameObject.SetActive(false);
            dailyPriceIcon.gameObject.SetActive(false);
            dailyPriceIconBox.gameObject.SetActive(true);
        }
        else {
            dailyPrice.transform.parent.gameObject.SetActive(true);
            dailyPrice.gameObject.SetActive(true);
            dailyPrice.text = i.ToString();
            dailyPriceIconBox.gameObject.SetActive(false);
            dailyPriceIcon.gameObject.SetActive(true);
        }
		RefreshLabelsWaitInfo ();		
	}

	/// <summary>
	/// The labels follow two states: whether the phrase is waiting, and, if it is, whether today's
	/// reward is still available.
	/// </summary>
	public void RefreshLabelsWaitInfo() {
        if (NewDailyChallengeManager.Instance.IsActualPhraseWaiting()) {
            if (collectTodaysWord != null) {
                collectTodaysWord.key = "daily_challengue_complete";
                collectTodaysWord.OnLocalize();
            }
            // While waiting with a reward still available, the collect button replaces the
            // countdown.
            if (PlayerSaveGame.GetInstance().IsDailyChallengeRewardAvailable() ) {
                this.downTimer.parent.gameObject.SetActive(false);
                collectContainer.gameObject.SetActive(true);
                // With a reward ready, the background keeps color index 3, the same color used
                // when the phrase is not waiting.
                backgroundBigIcon.color = Constants.COLORS[3];
            }
            else {
                this.downTimer.parent.gameObject.SetActive(true);
                collectContainer.gameObject.SetActive(false);
                timeLeft.key = "next_in";
                timeLeft.OnLocalize();
                // Color index 0 marks the waiting countdown, for both the timer label and the
                // background.
                Color colorWait = Constants.COLORS[0];
                this.downTimer.gameObject.GetComponent<UILabel>().color = colorWait;
                toGainDailyReward.key = "come_back_and_win";
                toGainDailyReward.OnLocalize();
                backgroundBigIcon.color = Constants.COLORS[0];
            }
        }
        else {
            // Only collectTodaysWord is checked for null, so timeLeft, toGainDailyReward and
            // backgroundBigIcon must be assigned for either branch to run.
            if (collectTodaysWord != null) {
                collectTodaysWord.key = "collect_todays_word";
                collectTodaysWord.OnLocalize();
            }
            timeLeft.key = "time_left";
            timeLeft.OnLocalize();
            Color colorNormal = Constants.COLORS[3];
            this.downTimer.gameObject.GetComponent<UILabel>().color = colorNormal;
            toGainDailyReward.key = "to_gain_daily_reward";
            toGainDailyReward.OnLocalize();
            backgroundBigIcon.color = Constants.COLORS[3];
        }
	}

	public void ResetSubInterfaces() {
		// Each child component is looked up in this object and its children, and any that is
		// absent is simply skipped.
		FillGUIDailyChallengeLetters letters = GetComponentInChildren<FillGUIDailyChallengeLetters> ();
		if (letters != null) {
			letters.ForrestReset();
		}
        FillGUIDailyChallengeBigIcon bigIcon = GetComponentInChildren<FillGUIDailyChallengeBigIcon> ();
        if (bigIcon != null) {
            bigIcon.ForrestReset();
        }
        FillGUIDailyChallengeRefreshDayBackground refreshDayBackground = GetComponentInChildren<FillGUIDailyChallengeRefreshDayBackground> ();
		if (refreshDayBackground != null) {
			refreshDayBackground.ForrestReset();
		}
	}

	public void CollectReward() {
        NewDailyChallengeManager.Instance.CollectReward(isPause);
        // The top bar money is updated only outside pause.
        if (!isPause) {
		    GUIManager.GetInstance().UpdateTopBarMoney (this.gameObject);
        }
		// The refresh runs after collecting, so the price and labels switch to the reward's new
		// state in the same call.
		RefreshInterface ();
		ResetSubInterfaces ();
	}

	/// <summary>
	/// Debug key shortcuts to shift the stored time, reveal letters or reset the timer.
	/// </summary>
	public void Test() {
        NewDailyChallengeManager c = NewDailyChallengeManager.Instance;
		// Only one key is handled per call because of the else-if chain. R and W leave refresh
		// false, so the panel waits for Update's reset check.
		bool refresh = false;
		// H, M and S pass 3600, 60 and 10 seconds; G, N and A pass the same amounts negated.
		if (Input.GetKeyDown (KeyCode.H)) {
			refresh = true;
			c.TestReduceTime(3600f);
		}
		else if (Input.GetKeyDown(KeyCode.L)) {
			refresh = true;
			c.TestNewLetter();
		}
		else if (Input.GetKeyDown(KeyCode.M)) {
			refresh = true;
			c.TestReduceTime(60f);
		}
		else if (Input.GetKeyDown(KeyCode.S)) {
			refresh = true;
			c.TestReduceTime(10);
		}
		else if (Input.GetKeyDown(KeyCode.A)) {
			refresh = true;
			c.TestReduceTime(-10);
		}
		else if (Input.GetKeyDown(KeyCode.G)) {
			refresh = true;
			c.TestReduceTime(-3600f);
		}
		else if (Input.GetKeyDown(KeyCode.N)) {
			refresh = true;
			c.TestReduceTime(-60f);
		}
		else if (Input.GetKeyDown(KeyCode.R)) {
			c.TestResetTime();
		}
		else if (Input.GetKeyDown(KeyCode.W)) {
			// The reward returned for the new letter is discarded here.
			c.NewLetterTaken();
		}
		if (refresh) {
			RefreshInterface();
		}
	}
}
