// Stand-in for the Prime31 Play Game Services plugin (PlayGameServices, GPGManager): sign-in succeeds as a local player, reported on a later frame.
using System;
using UnityEngine;

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;

	internal static void Authenticated(string userId)
	{
		if (authenticationSucceededEvent != null) authenticationSucceededEvent(userId);
	}
}

public static class PlayGameServices
{
	const string LocalPlayerId = "local-player";
	static bool signedIn;

	public static bool isSignedIn()
	{
		return signedIn;
	}

	public static void authenticate()
	{
		signedIn = true;
		Scheduler.Answer(() => GPGManager.Authenticated(LocalPlayerId));
	}

	public static void showAchievements()
	{
		Debug.Log("PlayGameServices.showAchievements " + (signedIn ? LocalPlayerId : "(not signed in)"));
	}
}
