/*
 * Opens the continue screen from its UI prefab path and restarts its countdown timer every time it
 * is shown.
 */
using UnityEngine;

public class GUIContinue : GUIGeneric
{

	private TimerContinue timer;

	// Initialization
	public override string GetUIRootPath ()
	{
		return "GUI/GUI Continue";
	}
	
	public override void Show (bool show)
	{
		base.Show (show, false);
		if (show) {
			GetTimer ().Begin ();
		}
	}

	/// <summary>
	/// Finds the timer under the UI root on first use and caches it.
	/// </summary>
	TimerContinue GetTimer ()
	{
		if (timer == null) {
			timer = GetUIRoot ().GetComponentInChildren<TimerContinue> ();
		}
		return timer;
	}
}
