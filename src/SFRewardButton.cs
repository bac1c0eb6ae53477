/*
 * Drives one store reward button; the Reward property must be set first. SelectReward dispatches
 * on the reward type to a video, an interstitial, a web page or a Facebook action. The YouTube,
 * interstitial, post and invite paths call GiveReward, which grants the item and coins, marks the
 * reward collected and calls RefreshButton to update the icon. Update opens the Facebook page
 * three seconds after mustCheckFacebookAppInstalled is set, unless the app pauses first.
 */
using UnityEngine;
using System;

public class SFRewardButton : MonoBehaviour
{
    private const float TIME_BETWEEN_CHECKS = 3f;
    private const string FACEBOOK_TEXT_TO_SHARE = "Text to share Forrest! ";
    private const string FACEBOOK_TEXT_TO_SHARE_KEY = "text_to_share";

    private StoreRewardDAO reward;
    private float time;
    private bool mustCheckFacebookAppInstalled;

    void Update()
    {
        if (mustCheckFacebookAppInstalled)
        {
            time += Time.deltaTime;
            // Adds each frame's deltaTime while the flag is set; once past 3 seconds it clears the
            // flag, so the URL opens once per setting.
            if (time > TIME_BETWEEN_CHECKS)
            {
                time = 0f;
                Debug.Log("There is no app -> Going to webbrowser");
                mustCheckFacebookAppInstalled = false;
                Application.OpenURL(FacebookIntegrationManager.Instance.GetFacebookAppPageUrl());
            }
        }
    }

    void OnApplicationPause()
    {
        // A pause cancels the pending browser fallback, but the elapsed time is not reset.
        mustCheckFacebookAppInstalled = false;
    }

    public void RefreshButton()
    {
        // A reward counts as collected once State is true. Daily video rewards count as collected
        // instead when the manager has already rewarded or is disabled.
        bool collected = reward.State == true;
        if (reward.Type == StoreRewardDAO.TYPE_DAILY_VIDEO)
        {
            collected = SFDailyRewardVideoManager.Instance.AlreadyRewarded() || !SFDailyRewardVideoManager.Instance.IsEnabled();
        }

        UISprite sprite = ObjectFinder.Find<UISprite>(gameObject, "SpriteIcon");
        // Collected rewards show the icon at full alpha and uncollected ones at 0.25; disabling
        // this component also stops Update.
        float alpha = collected ? 1f : .25f;
        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
        this.enabled = !collected;
    }

    public void SelectReward()
    {
        // Only uncollected rewards act; types not listed below do nothing.
        if (reward != null && reward.State == false)
        {
            Debug.Log("Reward: " + reward.Name + " - " + reward.Type);
            switch (reward.Type)
            {
                case StoreRewardDAO.TYPE_DAILY_VIDEO:
                    ViewVideo(reward);
                    break;

                case StoreRewardDAO.TYPE_INTERSTITIAL:
                    ViewInterstitial(reward, name);
                    break;

                case StoreRewardDAO.TYPE_YOUTUBE_VIDEO:
                    ViewYoutubeVideo(reward);
                    break;

                case StoreRewardDAO.TYPE_FACEBOOK_LIKE:
                    FacebookLike(reward);
                    break;

                case StoreRewardDAO.TYPE_FACEBOOK_INVITE:
                    FacebookInvite(reward);
                    break;

                case StoreRewardDAO.TYPE_FACEBOOK_POST:
                    FacebookPost(reward);
                    break;

                case StoreRewardDAO.TYPE_GOTOURL:
                    GoToUrl(reward);
                    break;
            }
        }
    }

    public void GiveReward(StoreRewardDAO reward)
    {
        Debug.Log("Give Reward");
        if (reward != null)
        {
            // Grants one unit of the item the reward's purchasable points to, passing it to
            // UpdatePurchased.
            ItemSimple igp = (ItemSimple)GlobalItemManager.Instance.GetSavedOrDefaultData(reward.Purchasable.GetFK());
            igp.amount++;
            PlayerSaveGame.GetInstance().UpdatePurchased(igp, false);

            // Set before RefreshButton runs, so the button shows as collected.
            reward.State = true;
            SceneAssembler.GetInstance().AddCoins(reward.Prize);
            GUIManager.GetInstance().UpdateTopBarMoney(NGUITools.GetRoot(gameObject));

            AnalyticsManager.GetInstance().TrackEvent("Reward", AnalyticsManager.GetInstance().ParamsFactory.Reward(reward.Name), false);
            SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackGetCoins(SFGameAnalyticsManager.CoinTransaction.Reward, reward.Name, reward.Prize);
            RefreshButton();
        }
    }

    public void ViewVideo(StoreRewardDAO reward)
    {
        Debug.Log("Reward Daily Video");
        // Only starts the video with the second Prize entry as an int; this path does not call
        // GiveReward.
        NewVideoManager.Instance.ShowVideo(NewVideoManager.VideoReward.PREMIUM_COIN, (int)reward.Prize[1]);
    }

    public void ViewYoutubeVideo(StoreRewardDAO reward)
    {
        Debug.Log("Reward Youtube Video");
        // The reward is granted right after the page opens, with no check that the video was
        // watched.
        GoToUrl(reward);
        GiveReward(reward);
    }

    /// <summary>
    /// The gameObject parameter is not read; name here is this component's own object name.
    /// </summary>
    public void ViewInterstitial(StoreRewardDAO reward, string gameObject)
    {
        Debug.Log("Reward Interstitial");
        // Shows a cached ad when one is ready, otherwise requests one, then caches the next; the
        // reward follows however the ad went.
        if (GAdsLibManager.IsInterstitialCached())
        {
            GAdsLibManager.ShowCachedInterstitial(name);
        }
        else
        {
            GAdsLibManager.ShowInterstitial(name);
        }
        GAdsLibManager.CacheInterstitial(name);

        GiveReward(reward);
    }

    public void FacebookLike(StoreRewardDAO reward)
    {
    }

    public void FacebookPost(StoreRewardDAO reward)
    {
        Debug.Log("Reward Facebook Post");

        string textToShare = Localization.Get(FACEBOOK_TEXT_TO_SHARE_KEY);

        FacebookIntegrationManager.Instance.OnSharedAllEvent += FacebookPostReward;
        FacebookIntegrationManager.Instance.ShareAll(
            textToShare, FacebookIntegrationManager.Instance.GetFacebookAppLogoUrl(), "Run Forrest Run", FacebookIntegrationManager.Instance.GetFacebookAppPageUrl());
    }

    public void FacebookPostReward(FBResult result)
    {
        // The handler unsubscribes itself first, so one share yields at most one reward; a
        // cancelled result grants nothing.
        FacebookIntegrationManager.Instance.OnSharedAllEvent -= FacebookPostReward;
        if (!FacebookIntegrationManager.Instance.CancelledFBResult(result))
        {
            GiveReward(reward);
        }
    }

    public void FacebookInvite(StoreRewardDAO reward)
    {
        Debug.Log("Reward Facebook Invite");
        FacebookIntegrationManager.Instance.OnInvitedEvent += FacebookInviteReward;
        FacebookIntegrationManager.Instance.InviteFriends();
    }

    public void FacebookInviteReward(FBResult result)
    {
        FacebookIntegrationManager.Instance.OnInvitedEvent -= FacebookInviteReward;
        if (!FacebookIntegrationManager.Instance.CancelledFBResult(result))
        {
            GiveReward(reward);
        }
    }

    public void GoToUrl(StoreRewardDAO reward)
    {
        Debug.Log("Reward Facebook Reward");

        string url = GetRewardUrl(reward);
        Application.OpenURL(url);
    }

    private string GetRewardUrl(StoreRewardDAO reward)
    {
        string url = string.Empty;
        // An empty string comes back when there is no "url" parameter; a non-string value makes
        // the cast throw.
        if (reward != null && reward.Parameters != null && reward.Parameters.ContainsKey("url"))
        {
            url = (string)reward.Parameters["url"];
        }
        return url;
    }

    public StoreRewardDAO Reward
    {
        set
        {
            this.reward = value;
        }
        get
        {
            return this.reward;
        }
    }
}
