/*
 * Button-facing wrapper that forwards each call to the SFSponsorPayListener singleton, which does
 * the work. On Start it registers a ButtonCallbacks instance whose handlers only log the
 * listener's results, so each started component adds one more logging callback.
 */
using UnityEngine;

public class SFSponsorPayButtonActions : MonoBehaviour {

    /// <summary>
    /// Overrides the three result callbacks with log output only and changes no state.
    /// </summary>
    public class ButtonCallbacks : SFSponsorPayListener.SFSponsorPayCallback {
        public override void OnMBEResultReceived(string message) {
            Debug.Log("BUTTONACTIONS OnMBEResultReceived: " + message);
        }

        public override void OnSPBrandEngageResponseReceived(bool offersAvailable) {
            Debug.Log("BUTTONACTIONS OnSPBrandEngageResponseReceived: " + offersAvailable);
        }

        public override void OnSPBrandEngageErrorReceived(string message) {
            Debug.Log("BUTTONACTIONS OnSPBrandEngageErrorReceived: " + message);
        }
    }

    void Start()
    {
        // Runs once per component, when it first becomes active and enabled, so a component that
        // stays disabled never registers.
        SFSponsorPayListener.Instance.AddCallback(new ButtonCallbacks());
    }

    // Use this for initialization
    public void StartSDK() {
        SFSponsorPayListener.Instance.StartSDK();
    }


    public void RequestMBEOffers() {
        SFSponsorPayListener.Instance.RequestMBEOffers();
    }

    public void StartMBE() {
        SFSponsorPayListener.Instance.StartMBE();
    }

    /// <summary>
    /// These forwarders have no access modifier and so are private in C#.
    /// </summary>
    void LaunchOfferWall() {
        SFSponsorPayListener.Instance.LaunchOfferWall();
    }

    void RequestNewCoins() {
        SFSponsorPayListener.Instance.RequestNewCoins();
    }

    void ShowVCSNotification(bool shownNotification) {
        SFSponsorPayListener.Instance.ShowVCSNotification(shownNotification);
    }

    void ReportActionCompletion(string actionId) {
        SFSponsorPayListener.Instance.ReportActionCompletion(actionId);
    }

    void ShowMBERewardNotification(bool showRewardNotification) {
        SFSponsorPayListener.Instance.ShowMBERewardNotification(showRewardNotification);
    }

    void RequestInterstitialAds() {
        SFSponsorPayListener.Instance.RequestInterstitialAds();
    }

    void ShowInterstitialAd() {
        SFSponsorPayListener.Instance.ShowInterstitialAd();
    }
}
