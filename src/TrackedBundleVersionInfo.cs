/// <summary>
/// One released bundle version: its label, for example "1.5.4".
/// </summary>
public class TrackedBundleVersionInfo
{
	public readonly string version;

	/// <summary>
	/// The ordinal is TrackedBundleVersion's order of the versions; nothing reads it back.
	/// </summary>
	public TrackedBundleVersionInfo (string version, int ordinal)
	{
		this.version = version;
	}
}
