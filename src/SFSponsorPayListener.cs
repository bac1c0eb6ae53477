/*
 * Wraps the SponsorPay plugin in a lazily created singleton that starts the SDK, forwards offer
 * wall, virtual currency, brand engage and interstitial calls, and fans every plugin event out to
 * registered callbacks. The first read of Instance runs Init, which subscribes the fan-out methods
 * to the plugin's events, adds extra parameters and calls StartSDK. Listeners subclass
 * SFSponsorPayCallback, override the events they care about and register through AddCallback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class SFSponsorPayListener
{
	/// <summary>
	/// Base listener whose virtual handlers only write to the Unity log; subclasses override the
	/// ones they need and leave the rest logging.
	/// </summary>
	public class SFSponsorPayCallback
	{
		public SFSponsorPayCallback ()
		{
		}
		
		public virtual void OnNativeExceptionReceivedFromSDK (String message)
		{
			Debug.Log (" FYBER SponsorPay OnNativeExteptionReceivedFromSDK: " + message);
		}

		public virtual void OnOFWResultReceived (string message)
		{
			Debug.Log (" FYBER SponsorPay OnOFWResultReceived: " + message);
		}
		
		public virtual void OnMBEResultReceived (string message)
		{
			Debug.Log (" FYBER SponsorPay OnMBEResultReceived: " + message);
		}
		
		public virtual void OnSPInterstitialStatusCloseReceived (string closeReason)
		{
			Debug.Log (" FYBER SponsorPay OnSPInterstitialStatusCloseReceived: " + closeReason);
		}
		
		public virtual void OnSPInterstitialStatusErrorReceived (String message)
		{
			Debug.Log (" FYBER SponsorPay OnSPInterstitialStatusErrorReceived: " + message);
		}

		public virtual void OnSPDeltaOfCoinsReceived (double deltaOfCoins, string lastTransactionId)
		{
			Debug.Log (" FYBER SponsorPay OnSPDeltaOfCoinsReceived: " + lastTransactionId + " -- " + deltaOfCoins);
		}
		
		public virtual void OnSPDeltaOfCoinsRequestFailed (SponsorPay.RequestError error)
		{
			// error is dereferenced for its Message, so the plugin is expected to pass a non-null
			// RequestError.
			Debug.Log (" FYBER SponsorPay OnSPDeltaOfCoinsRequestFailed: " + error.Message);
		}
		
		public virtual void OnSPBrandEngageResponseReceived (bool offersAvailable)
		{
			Debug.Log (" FYBER SponsorPay OnSPBrandEngageResponseReceived: " + offersAvailable);
		}
		
		public virtual void OnSPBrandEngageErrorReceived (string message)
		{
			Debug.Log (" FYBER SponsorPay OnSPBrandEngageErrorReceived: " + message);
		}
		
		public virtual void OnSPInterstitialResponseReceived (bool adsAvailable)
		{
			Debug.Log (" FYBER SponsorPay OnSPInterstitialResponseReceived: " + adsAvailable);
		}
		
		public virtual void OnSPInterstitialErrorReceived (string message)
		{
			Debug.Log (" FYBER SponsorPay OnSPInterstitialErrorReceived: " + message);
		}
	}
	
	/// <summary>
	/// Created on first access to Instance and kept for the rest of the run.
	/// </summary>
	private static SFSponsorPayListener _instance = null;
	
	// Holds the plugin instance
	protected SponsorPay.SponsorPayPlugin sponsorPayPlugin;
	
	/// <summary>
	/// Receivers of every plugin event, in registration order.
	/// </summary>
	private List<SFSponsorPayCallback> callbacks;
	
	/// <summary>
	/// Passed to Start together with userId by StartSDK; changing them after the singleton exists
	/// has no effect until StartSDK is called again.
	/// </summary>
	public string appId = "YOUR_APP_ID";
	public string securityToken = "YOUR_SECURITY_TOKEN";
	public string userId = String.Empty;
	
	/// <summary>
	/// Currency name sent with offer wall, coin and brand engage requests.
	/// </summary>
	public string customCurrencyName = "Chocolates";
	/// <summary>
	/// When set, calls use the overload that takes credentialsToken, the value StartSDK got back
	/// from Start; otherwise the overload without it.
	/// </summary>
	private bool overrideCredentials = false;
	private string credentialsToken = String.Empty;
	
	private bool showNotification = true;
	
	// Play Everywhere
	private bool mbeVCSshowNotification = false;
	
	
	/// <summary>
	/// The private constructor makes this getter the only way to obtain an instance.
	/// </summary>
	public static SFSponsorPayListener Instance {
		get {
			if (_instance == null) {
				_instance = new SFSponsorPayListener ();
			}
			
			return _instance;
		}
	}
	
	private SFSponsorPayListener ()
	{
		this.Init ();
	}
	
	void Init ()
	{
		callbacks = new List<SFSponsorPayCallback> ();
		
		// The plugin must exist when Instance is first read: Init is not retried, and with
		// sponsorPayPlugin left null the SDK methods below throw NullReferenceException.
		if (SponsorPayPluginMonoBehaviour.PluginInstance != null) {
			sponsorPayPlugin = SponsorPayPluginMonoBehaviour.PluginInstance;
			sponsorPayPlugin.EnableLogging (true);
			// Every plugin event is routed to the matching fan-out method on this object, which
			// passes it to each registered callback.
			sponsorPayPlugin.OnDeltaOfCoinsReceived += OnSPDeltaOfCoinsReceived;
			sponsorPayPlugin.OnDeltaOfCoinsRequestFailed += OnSPDeltaOfCoinsRequestFailed;
			sponsorPayPlugin.OnBrandEngageRequestResponseReceived += OnSPBrandEngageResponseReceived;
			sponsorPayPlugin.OnBrandEngageRequestErrorReceived += OnSPBrandEngageErrorReceived;
			sponsorPayPlugin.OnNativeExceptionReceived += OnNativeExceptionReceivedFromSDK;
			sponsorPayPlugin.OnOfferWallResultReceived += OnOFWResultReceived;
			sponsorPayPlugin.OnBrandEngageResultReceived += OnMBEResultReceived;
			
			sponsorPayPlugin.OnInterstitialRequestResponseReceived += OnSPInterstitialResponseReceived;
			sponsorPayPlugin.OnInterstitialRequestErrorReceived += OnSPInterstitialErrorReceived;
			
			sponsorPayPlugin.OnInterstitialStatusCloseReceived += OnSPInterstitialStatusCloseReceived;
			sponsorPayPlugin.OnInterstitialStatusErrorReceived += OnSPInterstitialStatusErrorReceived;
			
			// These key-value pairs are handed to the plugin through AddParameters before the SDK
			// is started.
			Dictionary<string, string> theParams = new Dictionary<string, string> ();
			theParams.Add ("additionalParam", "WOOT");
			theParams.Add ("anotherOne", "ImHERE");
			
			sponsorPayPlugin.AddParameters (theParams);
			
			// Starting last means all event handlers are already attached when Start is called.
			this.StartSDK ();
		} else {
			Debug.LogError ("SponsorPayPlugin is not ready");
		}
	}
	
	void Update ()
	{
		
	}
	
	public void AddCallback (SFSponsorPayCallback callback)
	{
		// Recreates the list if missing; a null callback is ignored, and the same callback added
		// twice is called twice per event.
		if (callbacks == null) {
			callbacks = new List<SFSponsorPayCallback> ();
		}
		
		if (callback != null) {
			callbacks.Add (callback);
		}
	}
	
	public void RemoveCallback (SFSponsorPayCallback callback)
	{
		// Removes only the first occurrence of a callback added more than once.
		if (callbacks != null && callbacks.Count > 0 && callback != null) {
			callbacks.Remove (callback);
		}
	}

	/**
	 * C A L L   S D K   M E T H O D S /* e.g. OFW, VCS...
	 **/
	public void StartSDK ()
	{
	
		// Keeps the token returned by Start for the credential-overriding overloads used below.
		credentialsToken = sponsorPayPlugin.Start (appId, userId, securityToken);
	
	}

	public void LaunchOfferWall ()
	{
		if (overrideCredentials) {
			sponsorPayPlugin.LaunchOfferWall (credentialsToken, customCurrencyName);
		} else {
			sponsorPayPlugin.LaunchOfferWall (customCurrencyName);
		}
	}
	
	public void RequestNewCoins ()
	{
		if (overrideCredentials) {
			sponsorPayPlugin.RequestNewCoins (credentialsToken, customCurrencyName);
		} else {
			sponsorPayPlugin.RequestNewCoins (customCurrencyName);
		}
	}
	
	/// <summary>
	/// Forwards the flag straight to the plugin; unlike the request methods it does not depend on
	/// overrideCredentials.
	/// </summary>
	public void ShowVCSNotification (bool shownNotification)
	{
		sponsorPayPlugin.ShowVCSNotifications (shownNotification);
	}
	
	public void ReportActionCompletion (string actionId)
	{
		if (overrideCredentials) {
			sponsorPayPlugin.ReportActionCompletion (credentialsToken, actionId);
		} else {
			sponsorPayPlugin.ReportActionCompletion (actionId);
		}
	}
	
	public void RequestMBEOffers ()
	{
		if (overrideCredentials) {
			// mbeVCSshowNotification, false here, is passed as the notification flag of the
			// request.
			sponsorPayPlugin.RequestBrandEngageOffers (credentialsToken, customCurrencyName, mbeVCSshowNotification);
		} else {
			sponsorPayPlugin.RequestBrandEngageOffers (customCurrencyName, mbeVCSshowNotification);
		}
	}
	

	
	public void ShowMBERewardNotification (bool showRewardNotification)
	{
		sponsorPayPlugin.ShowBrandEngageRewardNotification (showRewardNotification);
	}
	
	public void StartMBE ()
	{
		sponsorPayPlugin.StartBrandEngage ();
	}
	
	public void RequestInterstitialAds ()
	{
		if (overrideCredentials) {
			sponsorPayPlugin.RequestInterstitialAds (credentialsToken);
		} else {
			sponsorPayPlugin.RequestInterstitialAds ();
		}
	}
	
	public void ShowInterstitialAd ()
	{
		sponsorPayPlugin.ShowInterstitialAd ();
	}
	
	
	
	public void OnNativeExceptionReceivedFromSDK (String message)
	{
		// Each fan-out walks callbacks in registration order; adding or removing a callback from
		// inside a handler changes the list during enumeration and throws
		// InvalidOperationException.
		foreach (SFSponsorPayCallback cb in this.callbacks) {
			cb.OnNativeExceptionReceivedFromSDK (message);
		}
	}
	
	/*
     * 	O F F E R    W A L L    C A L L B A C K S
     * 
     **/
	public void OnOFWResultReceived (string message)
	{
		foreach (SFSponsorPayCallback cb in this.callbacks) {
			cb.OnOFWResultReceived (message);
		}
	}
	
	/*
     * 	P L A Y   E V E R Y W H E R E   C A L L B A C K S
     * 
     **/
	public void OnMBEResultReceived (string message)
	{
		foreach (SFSponsorPayCallback cb in this.callbacks) {
			cb.OnMBEResultReceived (message);
		}
	}
	
	
	/*
     * 	I N T E R S T I T I A L   C A L L B A C K S
     * 
     **/
	public void OnSPInterstitialStatusCloseReceived (string closeReason)
	{
		foreach (SFSponsorPayCallback cb in this.callbacks) {
			cb.OnSPInterstitialStatusCloseReceived (closeReason);
		}
	}
	
	public void OnSPInterstitialStatusErrorReceived (String message)
	{
		foreach (SFSponsorPayCallback cb in this.callbacks) {
			cb.OnSPInterstitialStatusErrorReceived (message);
		}
	}
	
	
	/**
     * 	V I R T U A L   C U R R E N C Y   C A L L B A C K S 
     * 
     **/
	public void OnSPDeltaOfCoinsReceived (double deltaOfCoins, string lastTransactionId)
	{
		// The coin delta and transaction ID are passed through unchanged to each callback.
		foreach (SFSponsorPayCallback cb in this.callbacks) {
			cb.OnSPDeltaOfCoinsReceived (deltaOfCoins, lastTransactionId);
		}
	}
	
	public void OnSPDeltaOfCoinsRequestFailed (SponsorPay.RequestError error)
	{
		foreach (SFSponsorPayCallback cb in this.callbacks) {
			cb.OnSPDeltaOfCoinsRequestFailed (error);
		}
	}
	
	/**
     * 	B R A N D   E N G A G E   C A L L B A C K S 
     * 
     **/
	public void OnSPBrandEngageResponseReceived (bool offersAvailable)
	{
		foreach (SFSponsorPayCallback cb in this.callbacks) {
			cb.OnSPBrandEngageResponseReceived (offersAvailable);
		}
	}
	
	public void OnSPBrandEngageErrorReceived (string message)
	{
		foreach (SFSponsorPayCallback cb in this.callbacks) {
			cb.OnSPBrandEngageErrorReceived (message);
		}
	}
	
	/**
     * 	I N T E R S T I T I A L   C A L L B A C K S 
     * 
     **/
	public void OnSPInterstitialResponseReceived (bool adsAvailable)
	{
		foreach (SFSponsorPayCallback cb in this.callbacks) {
			cb.OnSPInterstitialResponseReceived (adsAvailable);
		}
	}
	
	public void OnSPInterstitialErrorReceived (string message)
	{
		foreach (SFSponsorPayCallback cb in this.callbacks) {
			cb.OnSPInterstitialErrorReceived (message);
		}
	}
}
