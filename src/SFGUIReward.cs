/*
 * Drives one slot of the daily reward screen. Awake makes sure a reward list exists and finds the
 * slot's sprite. If today's reward is still open, ButtonAction draws a random reward, shows its
 * icon and a coloured amount-and-name message, and reveals the get-it button. Dismiss returns to
 * the main menu.
 */
using UnityEngine;

public class SFGUIReward : MonoBehaviour {
  
    private const string REWARD_SPRITE_NAME = "Reward0";
    private const string REWARD_QUANTITY_LABEL_NAME = "QuantityLabel";
    private const string REWARD_NAME_LABEL_NAME = "NameLabel";
    
    private const int REWARDS_TO_SHOW = 9;
    	private UISprite rewardSprite;
    	private UILabel rewardNameLabel;
    
    public GameObject messageContainer;

    public GameObject getItButton;
    
    /// <summary>
    /// Suffix of the sibling sprite name, so index 3 finds Reward03.
    /// </summary>
    public int index = -1;
	
    //---------------------------------------------------------------------------
    private void Awake()
    {
        // Nine rewards are selected only when the manager is not yet initialized, so later slots
        // reuse the same list.
        if(!DailyRewardManager.GetInstance().IsInitialized())
            DailyRewardManager.GetInstance().SelectNewRewardList( REWARDS_TO_SHOW );
        
        this.rewardSprite = transform.parent.Find( REWARD_SPRITE_NAME + index ).gameObject.GetComponent<UISprite>();

        if(messageContainer != null)
        {
            this.rewardNameLabel = ObjectFinder.Find<UILabel>(messageContainer, REWARD_NAME_LABEL_NAME);
        }

        if (getItButton != null)
        {
            // The button stays hidden until a reward has been drawn.
            getItButton.SetActive(false);
        }
    }
       
    //---------------------------------------------------------------------------
    public void ButtonAction()
    {
        // The integer Random.Range excludes its upper bound, so the drawn index stays within the
        // reward list.
        if (DailyRewardManager.GetInstance().CanBeRewardedToday() && getItButton !=null)
        {
			// Get Reward
			int rewardIndex = Random.Range(0, DailyRewardManager.GetInstance().GetRewardsCount());
			IPurchasable reward = DailyRewardManager.GetInstance().SelectReward( rewardIndex );
			ItemSimple itemSimple = (ItemSimple)reward;
			if (itemSimple != null && this.rewardSprite != null)
			{
				this.rewardSprite.spriteName = itemSimple.GetIcon();
				this.rewardSprite.Invalidate(true);
                
				this.rewardSprite.gameObject.SetActive(true);
                if(messageContainer != null)
                {
					UILocalize localizable = rewardNameLabel.GetComponent<UILocalize>();
					localizable.enabled = true;
                    localizable.key = itemSimple.name;
                    localizable.OnLocalize();
                    
                    int amount = DailyRewardManager.GetInstance().GetRewardAmount( reward );
                    this.messageContainer.SetActive(true);
										// The label is first localized from the item name and then
										// prefixed with the amount in an NGUI colour tag, so 3 and
										// Coins give [FFEE3E]3[-] Coins. Localization is then
										// disabled so it does not overwrite the composed text.
										this.rewardNameLabel.text = "[FFEE3E]"+amount + "[-] " + rewardNameLabel.text;
					localizable.enabled = false;
                }

                if (getItButton != null)
                {
                    getItButton.SetActive(true);
                }
            }
        }
    }

    public void Dismiss()
    {
        GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_MAIN_MENU);
    }

}
