/// <summary>
/// Receives the Fyber callbacks that FyberListener hands on.
/// </summary>
public interface IFyberDelegate
{
	void OnCurrencyResponse (FyberPlugin.VirtualCurrencyResponse response);

	void OnCurrencyErrorResponse (FyberPlugin.VirtualCurrencyErrorResponse vcsError);

	/// <summary>
	/// Gets the ad itself; OnAdNotAvailable gets only an ad format, since there is no ad to pass.
	/// </summary>
	void OnAdAvailable (FyberPlugin.Ad ad);

	void OnAdNotAvailable (FyberPlugin.AdFormat adFormat);

	void OnRequestFail (FyberPlugin.RequestError error);

	void OnAdStarted (FyberPlugin.Ad ad);

	void OnAdFinished (FyberPlugin.AdResult result);

	/// <summary>
	/// Gets only the message text, not an exception object.
	/// </summary>
	void OnNativeExceptionReceivedFromSDK (string message);
}
