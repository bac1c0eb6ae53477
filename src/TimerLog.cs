using UnityEngine;

/// <summary>
/// Logs a loading step with the real time since the start, to measure scene loading.
/// </summary>
public static class TimerLog
{
	public static void Log (string tag, string message)
	{
		Debug.Log ("[" + tag + "] " + Time.realtimeSinceStartup.ToString ("0.000") + "s " + message);
	}
}
