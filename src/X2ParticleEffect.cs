/*
 * On enable, sets the particle start speed between startSpeed and endSpeed by Forrest's speed
 * relation. For example, at 0.5 it is 7 + 11 × 0.5 = 12.5.
 */
using UnityEngine;

public class X2ParticleEffect : MonoBehaviour
{
	private ParticleSystem myParticleSystem;
	public float startSpeed = 7f;
	public float endSpeed = 18f;

	void Reset ()
	{
		startSpeed = 7f;
		endSpeed = 18f;
	}

	void OnEnable ()
	{
		if (myParticleSystem == null) {
			myParticleSystem = GetComponent<ParticleSystem> ();
		}
		myParticleSystem.startSpeed = startSpeed + (endSpeed - startSpeed) * SceneAssembler.GetInstance().GetForrestControlScript().GetSpeedRelation01();
	}
}
