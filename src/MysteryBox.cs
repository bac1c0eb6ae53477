/*
 * Runs the mystery-box popup. Awake sets the box animator to its idle state, writes the player's
 * two coin balances into the matching labels and draws nine candidate rewards. Open, when allowed,
 * plays the opening animation, picks one reward at random, grants it and shows its name, amount
 * and icon. It then sends analytics and schedules confetti and a dismissal five seconds later.
 * Once a reward has been given, a further Open dismisses the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class MysteryBox : MonoBehaviour {
	private const string REWARD_LABEL = "RewardLabel";
	private const float MYSTERY_BOX_PRIZE_IDLE_TIME = 5.0f;

	public GameObject mysteryBox;
	public GameObject mysteryBoxConfetti;
	public GameObject mysteryPrize;
	public GameObject tapToOpenLabel;
	public GameObject messageContainer;
	public UISprite prizeSprite;
	public GameObject prizeParty;
	public GameObject backgroundEffect;

	private Animator anim;
	private List<IPurchasable> rewards;
	private UILabel quantityLabel;
	/// <summary>
	/// Set once the prize is granted; it blocks a second grant and turns later Open calls into a
	/// dismiss.
	/// </summary>
	private bool rewarded;
	
	// Use this for initialization
	private void Awake() {
		if (mysteryBox != null) {

			anim = mysteryBox.GetComponent<Animator>();
			anim.SetInteger("animationState", 0);

		}

		int coins = PlayerSaveGame.GetInstance().GetCoin (GlobalPurchaseManager.COIN_NORMAL);
		int bonboncoins = PlayerSaveGame.GetInstance ().GetCoin (GlobalPurchaseManager.COIN_PREMIUM);

		// Scans every UILabel in the scene and updates only those named for the two balances.
		UILabel[] labelArray = FindObjectsOfType<UILabel>();
		
		if (labelArray != null && labelArray.Length > 0) {
			for(int i = 0, total = labelArray.Length; i < total;  i++)
			{
				UILabel  label = labelArray[i];
				
				if(label.name.Equals("ButtonBonbonsLabel")) {
					label.text = bonboncoins.ToString();
				} else if(label.name.Equals("ButtonCoinsLabel")) {
					label.text = coins.ToString();
				}
			}
		}

		if (messageContainer != null) {
			quantityLabel = messageContainer.transform.Find (REWARD_LABEL).GetComponent<UILabel>();
		}

		rewards = DailyRewardManager.GetInstance ().SelectNewRewardList (9);
		rewarded = false;
	}

	public void Open () {
		bool canOpen = CanOpen ();

		if (canOpen) {
			rewarded = true;
			anim.SetInteger("animationState", 1);

			if (mysteryPrize != null) {
				if(rewards != null) {
					// The seed is shifted by the last frame time in milliseconds before each draw.
					Random.seed += (int) (Time.deltaTime * 1000);
					
					int index = Random.Range(0, rewards.Count);
					
					IPurchasable reward = rewards[index];	
					int amount = DailyRewardManager.GetInstance().GetRewardAmount(reward);

					// A first draw whose amount exceeds 100 gets one redraw, and the second result
					// is kept whatever its amount.
					if(amount > 100) {

						Random.seed += (int) (Time.deltaTime * 1000);
                        index = Random.Range(0, rewards.Count);

                        reward = rewards[index];

					}

					// SelectReward grants the reward and returns the amount actually added, which
					// for daily-reward items is ten times the listed amount.
					int rewardAmount = SelectReward(reward);
					ShowRewardData(reward, rewardAmount);

					string label = reward.GetName();

					AnalyticsManager.GetInstance().Opened = true;
					AnalyticsManager.GetInstance().TrackEvent("MysteryBox", AnalyticsManager.GetInstance().ParamsFactory.MysteryBox(label), false);

					// Daily-reward items are tracked as coin gains; all others are tracked as
					// consumable additions.
					if(reward != null && reward.GetDataType() == GlobalItemManager.TYPE_DATA_DAILYREWARD) {
						SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackGetCoins(SFGameAnalyticsManager.CoinTransaction.MysteryBox,label,new Vector3(rewardAmount,0,0));
					}else{
						SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackConsumableAdd(label,"mistery_box");
					}
					SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackGetAMisteryBox(label,rewardAmount);
					
				}
			}
			
			if (mysteryBoxConfetti != null) {
			
				Invoke("Confetti", 0.5f);
			}
		} else if (rewarded) {			
			Dismiss();
		}
	}

	/// <summary>
	/// True only before any reward is given and while layer 0 is not in the state named Start, so
	/// taps during the intro animation are ignored.
	/// </summary>
	public bool CanOpen () {
		AnimatorStateInfo stateInfo = anim.GetCurrentAnimatorStateInfo(0);

		return rewarded == false && !stateInfo.IsName("Start");
	}

	public void Dismiss() {
		GUIManager.GetInstance().DismissPopUpGameOver();
	}

	/// <summary>
	/// For daily-reward items, the item's value, floored, is used as the id of the item that
	/// receives the amount, and the amount is multiplied by ten, so 15 becomes 150. Other items add
	/// the amount to their own saved data. The updated item is then saved.
	/// </summary>
	private int SelectReward(IPurchasable reward) {
		int amount = DailyRewardManager.GetInstance ().GetRewardAmount (reward);

		ItemSimple savedReward = null;

	    if(reward.GetDataType() == GlobalItemManager.TYPE_DATA_DAILYREWARD){
            IData book = GlobalItemManager.Instance.GetSavedOrDefaultData(reward.GetFK());
            int coin = Mathf.FloorToInt(((ItemSimple)book).GetItemValue());
            IData rewardDao = GlobalItemManager.Instance.GetSavedOrDefaultData(coin);
            savedReward = (ItemSimple)rewardDao;
            
            amount *= 10;
	    }else{
	        savedReward = (ItemSimple)GlobalItemManager.Instance.GetSavedOrDefaultData(reward.GetFK());
	    }

	    savedReward.amount += amount;
		PlayerSaveGame.GetInstance ().UpdatePurchased (savedReward, false);

		return amount;
	}

	private void ShowRewardData(IPurchasable reward, int amount) {
		string name = reward.GetName();
		string rewardName = null;

		if (name != null) {
			rewardName = Localization.Get(reward.GetName());
		}
		
		if (quantityLabel != null && rewardName != null) {
			// The reward name is followed by the amount in a color tag, for example name +150.
			quantityLabel.text = rewardName + " [FFCC00]+" + amount;
		}

		prizeSprite.spriteName = reward.GetIcon();

		// The single-coin icon is replaced by the stack icon.
		if(prizeSprite.spriteName == "GUI_icon_coin") {
			prizeSprite.spriteName = "store_icons_stack";
		}
		
		tapToOpenLabel.SetActive(false);
		messageContainer.SetActive(true);
		Invoke("Dismiss", MYSTERY_BOX_PRIZE_IDLE_TIME);
	}

	/// <summary>
	/// Runs 0.5 s after opening: shows the confetti, the prize and its party effect, and hides the
	/// background effect.
	/// </summary>
	private void Confetti() {
		if (mysteryBoxConfetti != null) 
		{
			mysteryBoxConfetti.SetActive(true);
		}

		if (prizeSprite != null) 
		{
			prizeSprite.gameObject.SetActive(true);

			prizeParty.SetActive(true);
			backgroundEffect.SetActive(false);
		}
	}
}
