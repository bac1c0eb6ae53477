/*
 * Switches all assigned trail renderers on or off together for the full-speed effect.
 */
using UnityEngine;

public class TrailSpeedEffect : MonoBehaviour
{
	public TrailRenderer[] trailRenderers;
	
	public void EnableFullSpeedEffect ()
	{
		for (int i = 0; i < trailRenderers.Length; i++) {
			trailRenderers[i].enabled = true;
		}
	}
	
	public void DisableFullSpeedEffect ()
	{
		for (int i = 0; i < trailRenderers.Length; i++) {
			trailRenderers[i].enabled = false;
		}
	}
}
