/// <summary>
/// Overrides GetUIRootPath to name the daily challenge UI root.
/// </summary>
public class GUIDailyChallenge : GUIGeneric {
	public override string GetUIRootPath() {
		return "GUI/GUI Daily Challenge";
	}
}
