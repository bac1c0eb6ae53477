/*
 * Log severity levels, ordered from most verbose up to Off.
 */
namespace SponsorPay
{
	public enum SPLogLevel
	{
		Verbose,
		Debug,
		Info,
		Warn,
		Error,
		Fatal,
		Off
	}
}
