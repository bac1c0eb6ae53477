/*
 * Runs a mystery box popup that grants one weighted-random reward. Awake picks the prefs key from
 * isSuper and shows the coin and bonbon totals. It also works out which opening this is (the
 * stored count plus one) and loads the prize list. The first Open that CanOpen allows saves that
 * count and plays the open animation. It draws a prize, credits the saved inventory item, shows
 * the reward, sends analytics and schedules the confetti. Any later Open after rewarding dismisses
 * the popup, and ShowRewardData also schedules that dismissal after five seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class SuperMisteryBox : MonoBehaviour {
	private const string REWARD_LABEL = "RewardLabel";
	private const float MYSTERY_BOX_PRIZE_IDLE_TIME = 5.0f;
	private const int PRIZE_TYPE_COIN = 10;
	private const int PRIZE_TYPE_HELMET = 83;
	private const int PRIZE_TYPE_PLUS4 = 84;
	private const int PRIZE_TYPE_STARTBOOST = 85;
	private const int INITIAL_PROBABILITY = 0;
	private const int DEFAULT_PROBABILITY = 1;
	private const int REWARD_TYPE_INDEX = 2;
	private const int NUMBER_OF_INITIAL_REWARDS = 3;
	private const string BOX_NUMBER_PREF = "mistery_box_number";
	private const string SUPER_BOX_NUMBER_PREF = "super_mistery_box_number";
	
	private Animator anim;
	
	public bool isSuper = true;
	public GameObject mysteryBox;
	public GameObject mysteryBoxConfetti;
	public GameObject mysteryPrize;
	public GameObject tapToOpenLabel;
	public GameObject messageContainer;
	public UISprite prizeSprite;
	public GameObject prizeParty;
	public GameObject backgroundEffect;
	
	private List<IPurchasable> rewards;
	private UILabel quantityLabel;
	private bool rewarded;
	private string numberPrefToModify;
	private int numberToModify;
	private int probabilityIndex;
	
	void Awake(){
		if (this.isSuper) {
			numberPrefToModify = SUPER_BOX_NUMBER_PREF;
		}
		else {
			numberPrefToModify = BOX_NUMBER_PREF;
		}
		
		if (mysteryBox != null) {
			anim = mysteryBox.GetComponent<Animator>();
			anim.SetInteger("animationState", 0);
		}
		
		//Showing Coins & Bonbons
		int coins = PlayerSaveGame.GetInstance ().GetCoin (0);
		int bonbons = PlayerSaveGame.GetInstance ().GetCoin (1);
		// Finds the currency labels anywhere in the scene by object name, not through references
		// set on this component.
		UILabel[] labels = FindObjectsOfType<UILabel>();

		if (labels != null && labels.Length > 0) {
			for (int i = 0, length = labels.Length; i < length; i++) {
				UILabel label = labels[i];

				if (label.name.Equals ("ButtonBonbonsLabel")){
					label.text = bonbons.ToString ();
				}
				else if(label.name.Equals ("ButtonCoinsLabel")){
					label.text = coins.ToString ();
				}
			}
		}
		
		if (messageContainer != null){
			quantityLabel = messageContainer.transform.Find (REWARD_LABEL).GetComponent<UILabel>();	
		}
		
		// The count is only written back in Open, so a box that is shown but never opened does not
		// advance it. A stored 2 makes this the third opening.
		numberToModify = PlayerPrefs.GetInt (numberPrefToModify, 0) + 1;
		this.rewards = SelectNewRewardList ();
		rewarded = false;
	}

	public List<IPurchasable> SelectNewRewardList () {
		List<IPurchasable> misteryBoxRandomPurchases = new List<IPurchasable>();
		if (this.isSuper) {
			List<IPurchasable> consumeItems = GlobalPurchaseManager.Instance.LoadDefaultDataByType(GlobalItemManager.TYPE_DATA_SUPERMYSTERYBOX_PRIZE);
			misteryBoxRandomPurchases.AddRange (consumeItems);
		}
		else{
			misteryBoxRandomPurchases.AddRange (GlobalPurchaseManager.Instance.LoadDefaultDataByType(GlobalItemManager.TYPE_DATA_MYSTERYBOX_PRIZE));
		}
		
		// An empty prize list is only logged; the empty list is still returned and used.
		if (misteryBoxRandomPurchases == null || misteryBoxRandomPurchases.Count == 0) {
			Debug.LogError ("No rewards");
		}
		return misteryBoxRandomPurchases;
	}

	public List<float> GetProbabilityList(List<IPurchasable> rewardsList) {
		// Openings 1 to 3 read weights from price column 0 and later ones from column 1. For
		// example, numberToModify 3 gives index 0 and 4 gives index 1.
		if (numberToModify > NUMBER_OF_INITIAL_REWARDS) {
			probabilityIndex = DEFAULT_PROBABILITY;
		}
		else{
			probabilityIndex = INITIAL_PROBABILITY;
		}
		
		List<float> probabilityList = new List<float>();
		foreach (IPurchasable purchasable in rewardsList) {
			// The weights stay in the same order as rewardsList, so both can be passed to the
			// random pick as parallel arrays.
			probabilityList.Add(DataUtils.GetPrice(purchasable)[probabilityIndex]);
		}

		return probabilityList;
	}

	public void Open () {
		if (CanOpen ()) {
			// Set first so that CanOpen rejects any further taps during the same opening.
			rewarded = true;
			PlayerPrefs.SetInt (numberPrefToModify, numberToModify);
			anim.SetInteger("animationState", 1);
			if (mysteryPrize != null && rewards != null){
				List<float> probabilities = GetProbabilityList(rewards);
				IPurchasable item  = DataUtils.GetRandomValueByProbability(rewards.ToArray(), probabilities.ToArray());

				// The reward amount is the item value rounded down, so a value of 2.7 grants 2.
				int quantity = Mathf.FloorToInt(((ItemSimple)item).GetItemValue());

				// Price column 2 of the prize entry holds the id of the inventory item to credit.
				// The amount is added to that saved or default item, not to the prize entry
				// itself.
				var itemPurchased = (ItemSimple)GlobalItemManager.Instance.GetSavedOrDefaultData(
					(int) DataUtils.GetPrice(item)[REWARD_TYPE_INDEX]);
				itemPurchased.amount += quantity;
				
				PlayerSaveGame.GetInstance().UpdatePurchased(itemPurchased, false);
				
				ShowRewardData(item, quantity);
				
				string itemName = item.GetName();

				AnalyticsManager.GetInstance().Opened = true;
				AnalyticsManager.GetInstance().TrackEvent("MysteryBox", 
				                                          AnalyticsManager.GetInstance().ParamsFactory.MysteryBox(itemName), false);

				// Prizes that credit id 10 are reported as a coin gain, with the quantity in the x
				// component; every other prize is reported as a consumable.
				if(item != null && (int)DataUtils.GetPrice(item)[REWARD_TYPE_INDEX] == PRIZE_TYPE_COIN) {
					SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackGetCoins(
						SFGameAnalyticsManager.CoinTransaction.MysteryBox, 
						itemPurchased.GetName(), 
						new Vector3(quantity, 0,0));
				}
				else {
					SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackConsumableAdd(itemPurchased.GetName(), "mistery_box");
				}
				
				SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackGetAMisteryBox(itemName, quantity);
			}
			if (mysteryBoxConfetti != null) {
				// Confetti is delayed half a second after the open animation starts.
				Invoke ("Confetti", 0.5f);
			}
		}
		else if (rewarded) {
			Dismiss ();
		}
	}
	
	public bool CanOpen () {
		AnimatorStateInfo animState = anim.GetCurrentAnimatorStateInfo(0);
		// Opening is blocked while animator layer 0 is still in the "Start" state.
		return !this.rewarded && ! animState.IsName("Start");
	}
	
	public void Dismiss () {
		GUIManager.GetInstance().DismissPopUpGameOver();
	}
	
	//Private Methods
	private void ShowRewardData (IPurchasable reward, int amount) {
		string stringQuantity = amount.ToString();

		string itemName = reward.GetName ();
		string name = null;
		if (itemName != null) {
			name = Localization.Get (reward.GetName());
		}
		
		if (quantityLabel != null && name != null) {
			// The hex tag in brackets colours the "+quantity" part of the label; the label is left
			// unchanged when the item has no name.
			quantityLabel.text = name + " [FFCC00]+" + stringQuantity;
		}
		
		prizeSprite.spriteName = reward.GetIcon();
		// The single coin icon is shown as a coin stack instead.
		if (prizeSprite.spriteName == "GUI_icon_coin") {
			prizeSprite.spriteName = "store_icons_stack";
		}
		
		tapToOpenLabel.SetActive (false);
		messageContainer.SetActive (true);
		
		// Closes the popup automatically after MYSTERY_BOX_PRIZE_IDLE_TIME seconds unless a tap
		// closes it first.
		Invoke ("Dismiss", MYSTERY_BOX_PRIZE_IDLE_TIME);
	}
	
	private void Confetti(){
		if (mysteryBoxConfetti != null) {
			mysteryBoxConfetti.SetActive (true);
		}
		
		if (prizeSprite != null) {
			prizeSprite.gameObject.SetActive(true);
			// Reveals the prize together with its party effect and hides the background effect at
			// the same time.
			prizeParty.SetActive(true);
			backgroundEffect.SetActive(false);
		}
	}
}
