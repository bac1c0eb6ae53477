// Stand-in for the Facebook SDK's small types: FBResult, FacebookDelegate, HttpMethod, FbDebug.
using UnityEngine;

namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);

	public enum HttpMethod { GET, POST, DELETE }
}

public class FBResult
{
	public FBResult(string text, string error = null, Texture2D texture = null)
	{
		Text = text;
		Error = error;
		Texture = texture;
	}

	public string Text { get; private set; }
	public string Error { get; private set; }
	public Texture2D Texture { get; private set; }
}

public static class FbDebug
{
	public static void Error(string msg) { Debug.LogError(msg); }
}
