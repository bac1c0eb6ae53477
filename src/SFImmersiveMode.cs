using UnityEngine;

/// <summary>
/// Android immersive mode: the status and navigation bars stay hidden until the player swipes
/// them in. Android shows them again after a pause, so callers activate it on every resume.
/// </summary>
public static class SFImmersiveMode
{
	// View.SYSTEM_UI_FLAG_ LAYOUT_STABLE | LAYOUT_HIDE_NAVIGATION | LAYOUT_FULLSCREEN |
	// HIDE_NAVIGATION | FULLSCREEN | IMMERSIVE_STICKY
	private const int IMMERSIVE_STICKY_FLAGS = 0x100 | 0x200 | 0x400 | 0x2 | 0x4 | 0x1000;
	private const int ANDROID_KITKAT = 19;

	public static void Activate ()
	{
		if (Application.platform != RuntimePlatform.Android || AndroidProperties.GetAndroidSDK () < ANDROID_KITKAT) {
			return;
		}
		AndroidJavaObject activity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject> ("currentActivity");
		// The window's decor view may only be changed on the UI thread.
		activity.Call ("runOnUiThread", new AndroidJavaRunnable (() => {
			activity.Call<AndroidJavaObject> ("getWindow").Call<AndroidJavaObject> ("getDecorView").Call ("setSystemUiVisibility", IMMERSIVE_STICKY_FLAGS);
		}));
	}
}
