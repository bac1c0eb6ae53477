// Stand-in for the SponsorPay Unity plugin (the game holds its AndroidSPUser, DeltaOfCoins, SPLogLevel, SPUtils): offers finish at once, no coins owed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SponsorPay
{
	public abstract class SPUser
	{
		protected abstract void NativePut(string json);
		protected abstract string GetJsonMessage(string key);
	}

	public class RequestError
	{
		public string Message { get; internal set; }
	}

	// Events are raised synchronously, inside the call that asks for them.
	public class SponsorPayPlugin
	{
		const string Finished = "CLOSE_FINISHED";

		string credentialsToken;
		bool logging;
		int lastTransaction;

		public event Action<double, string> OnDeltaOfCoinsReceived;
		public event Action<RequestError> OnDeltaOfCoinsRequestFailed;
		public event Action<bool> OnBrandEngageRequestResponseReceived;
		public event Action<string> OnBrandEngageRequestErrorReceived;
		public event Action<string> OnNativeExceptionReceived;
		public event Action<string> OnOfferWallResultReceived;
		public event Action<string> OnBrandEngageResultReceived;
		public event Action<bool> OnInterstitialRequestResponseReceived;
		public event Action<string> OnInterstitialRequestErrorReceived;
		public event Action<string> OnInterstitialStatusCloseReceived;
		public event Action<string> OnInterstitialStatusErrorReceived;

		public void EnableLogging(bool enable) { logging = enable; }

		// Extra parameters go with the offer requests to the ad server, which is not here.
		public void AddParameters(Dictionary<string, string> extra) { }

		/// <summary>
		/// The security token is ignored, and the returned credentials are only appId and userId
		/// joined by a colon.
		/// </summary>
		public string Start(string appId, string userId, string securityToken)
		{
			credentialsToken = appId + ":" + userId;
			Log("started for app " + appId);
			return credentialsToken;
		}

		public void LaunchOfferWall(string currencyName) { LaunchOfferWall(credentialsToken, currencyName); }
		/// <summary>
		/// Ignores the credentials and reports the wall closed as finished at once, instead of
		/// showing offers.
		/// </summary>
		public void LaunchOfferWall(string credentials, string currencyName)
		{
			if (Started("LaunchOfferWall")) Raise(OnOfferWallResultReceived, Finished);
		}

		public void RequestNewCoins(string currencyName) { RequestNewCoins(credentialsToken, currencyName); }
		/// <summary>
		/// Always reports 0 coins with a counted transaction id; the SDK asks its currency server
		/// instead.
		/// </summary>
		public void RequestNewCoins(string credentials, string currencyName)
		{
			if (Started("RequestNewCoins") && OnDeltaOfCoinsReceived != null)
				OnDeltaOfCoinsReceived(0, "transaction-" + (++lastTransaction));
		}

		public void ShowVCSNotifications(bool show) { Log("VCS notifications " + show); }

		public void ReportActionCompletion(string actionId) { ReportActionCompletion(credentialsToken, actionId); }
		public void ReportActionCompletion(string credentials, string actionId)
		{
			if (Started("ReportActionCompletion")) Log("action completed: " + actionId);
		}

		public void RequestBrandEngageOffers(string currencyName, bool showNotification) { RequestBrandEngageOffers(credentialsToken, currencyName, showNotification); }
		/// <summary>
		/// Always answers that offers are available, without asking an ad server.
		/// </summary>
		public void RequestBrandEngageOffers(string credentials, string currencyName, bool showNotification)
		{
			if (Started("RequestBrandEngageOffers") && OnBrandEngageRequestResponseReceived != null) OnBrandEngageRequestResponseReceived(true);
		}

		public void ShowBrandEngageRewardNotification(bool show) { Log("brand engage reward notification " + show); }

		public void StartBrandEngage()
		{
			if (Started("StartBrandEngage")) Raise(OnBrandEngageResultReceived, Finished);
		}

		public void RequestInterstitialAds() { RequestInterstitialAds(credentialsToken); }
		public void RequestInterstitialAds(string credentials)
		{
			if (Started("RequestInterstitialAds") && OnInterstitialRequestResponseReceived != null) OnInterstitialRequestResponseReceived(true);
		}

		public void ShowInterstitialAd()
		{
			if (Started("ShowInterstitialAd")) Raise(OnInterstitialStatusCloseReceived, "CLOSED");
		}

		bool Started(string call)
		{
			Log(call);
			if (credentialsToken == null) Raise(OnNativeExceptionReceived, call + ": the SDK has not been started");
			return credentialsToken != null;
		}

		void Log(string message)
		{
			if (logging) Debug.Log("SponsorPay: " + message);
		}

		static void Raise(Action<string> handler, string message)
		{
			if (handler != null) handler(message);
		}
	}
}

public class SponsorPayPluginMonoBehaviour : MonoBehaviour
{
	static SponsorPay.SponsorPayPlugin plugin;

	public static SponsorPay.SponsorPayPlugin PluginInstance
	{
		get { return plugin ?? (plugin = new SponsorPay.SponsorPayPlugin()); }
	}
}
