// Stand-in for the Fyber Unity plugin (namespace FyberPlugin): every request finds an ad, a shown ad finishes at once, no coins are owed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FyberPlugin
{
	public enum AdFormat { OFFER_WALL, REWARDED_VIDEO, INTERSTITIAL }

	// A request is answered in the next frame; a shown ad is started and finished inside the Start call.
	public static class FyberCallback
	{
		public static event Action<Ad> AdAvailable;
		public static event Action<AdFormat> AdNotAvailable;
		public static event Action<RequestError> RequestFail;
		public static event Action<Ad> AdStarted;
		public static event Action<AdResult> AdFinished;
		public static event Action<VirtualCurrencyResponse> VirtualCurrencySuccess;
		public static event Action<VirtualCurrencyErrorResponse> VirtualCurrencyError;
		public static event Action<string> NativeError;

		internal static void Available(Ad ad) { if (AdAvailable != null) AdAvailable(ad); }
		internal static void Failed(RequestError error) { if (RequestFail != null) RequestFail(error); }
		internal static void Started(Ad ad) { if (AdStarted != null) AdStarted(ad); }
		internal static void Finished(AdResult result) { if (AdFinished != null) AdFinished(result); }

		// For a test only: the next ad shown is closed before its end.
		internal static bool closeNextEarly;
		public static void CloseNextAdEarly() { closeNextEarly = true; }
		internal static void Currency(VirtualCurrencyResponse response) { if (VirtualCurrencySuccess != null) VirtualCurrencySuccess(response); }
	}

	public class Fyber
	{
		internal static Settings settings;
		readonly string appId;
		string userId;

		Fyber(string appId) { this.appId = appId; }

		public static Fyber With(string appId) { return new Fyber(appId); }
		public Fyber WithUserId(string userId) { this.userId = userId; return this; }
		public Fyber WithSecurityToken(string securityToken) { return this; }

		public Settings Start()
		{
			Debug.Log("Fyber started: app " + appId + ", user " + userId);
			settings = new Settings();
			return settings;
		}
	}

	public class Settings
	{
		// Extra parameters go with the requests to the ad server, which is not here.
		public Settings AddParameters(Dictionary<string, string> extra) { return this; }
	}

	public class Ad
	{
		static int lastPlacement;

		internal Ad(AdFormat format)
		{
			AdFormat = format;
			PlacementId = format + "-" + (++lastPlacement);
		}

		public AdFormat AdFormat { get; private set; }
		public string PlacementId { get; private set; }

		public void Start()
		{
			Debug.Log("Fyber ad shown: " + PlacementId);
			FyberCallback.Started(this);
			FyberCallback.Finished(new AdResult(FyberCallback.closeNextEarly ? "CLOSE_ABORTED" : "CLOSE_FINISHED"));
			FyberCallback.closeNextEarly = false;
		}
	}

	public class AdResult
	{
		internal AdResult(string message) { Message = message; }

		public string Message { get; private set; }
	}

	public class RequestError
	{
		internal RequestError(string description) { Description = description; }

		public string Description { get; private set; }
	}

	public class VirtualCurrencyResponse { }

	public class VirtualCurrencyErrorResponse { }

	public abstract class Requester
	{
		protected abstract void Answer();

		// Answered as the SDK's native side answers: in the next frame, not inside the call.
		public void Request()
		{
			Scheduler.Answer(() =>
			{
				if (Fyber.settings == null)
					FyberCallback.Failed(new RequestError("Fyber has not been started"));
				else
					Answer();
			});
		}
	}

	public class OfferWallRequester : Requester
	{
		public static OfferWallRequester Create() { return new OfferWallRequester(); }
		protected override void Answer() { FyberCallback.Available(new Ad(AdFormat.OFFER_WALL)); }
	}

	public class RewardedVideoRequester : Requester
	{
		public static RewardedVideoRequester Create() { return new RewardedVideoRequester(); }
		protected override void Answer() { FyberCallback.Available(new Ad(AdFormat.REWARDED_VIDEO)); }
	}

	public class VirtualCurrencyRequester : Requester
	{
		public static VirtualCurrencyRequester Create() { return new VirtualCurrencyRequester(); }
		protected override void Answer() { FyberCallback.Currency(new VirtualCurrencyResponse()); }
	}
}
