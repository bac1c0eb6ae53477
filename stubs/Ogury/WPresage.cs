// Stand-in for the Ogury (Presage) Unity plugin's WPresage: an ad is always found and shown at once.
using UnityEngine;

public static class WPresage
{
	public interface WHandler
	{
		void OnAdFoundHandler();
	}

	public static void Initialize()
	{
		Debug.Log("WPresage.Initialize");
	}

	public static void Start()
	{
		Debug.Log("WPresage.Start");
	}

	public static void AdToServe(string label, WHandler handler)
	{
		Debug.Log("WPresage ad shown: " + label);
		if (handler != null) handler.OnAdFoundHandler();
	}
}
