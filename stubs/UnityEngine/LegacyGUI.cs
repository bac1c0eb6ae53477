// Stand-in for the engine's legacy text and immediate-mode GUI: GUIText, TextMesh, GUI (state only, nothing is drawn).
namespace UnityEngine
{
	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	// No pointer reaches immediate-mode widgets, so no button is ever clicked.
	public static class GUI
	{
		public static bool Button(Rect position, string text) { return false; }
	}
}
