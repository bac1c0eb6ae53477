/*
 * Moves the particle system to a world position and plays it, stopping it timeToMove seconds
 * later.
 */
using UnityEngine;

public class PowerupParticle1Effect : MonoBehaviour 
{
	[Range(.1f, 100f)]
	public float timeToMove = 3;
	
	private Transform myTransform;
	private ParticleSystem myParticleSystem;
	
	private void Reset() 
	{
		timeToMove = 3f;
	}

	private void Start()
	{
        myTransform = transform;
        myParticleSystem = GetComponent<ParticleSystem>();
	}

	/// <summary>
	/// Activates the particle.
	/// </summary>
	/// <param name="offset">World position.</param>
	public void ActivateParticle(Vector3 offset) 
	{
		myTransform.position = offset;
		myParticleSystem.Play();

		// CancelInvoke drops every pending invoke on this component, so rapid calls restart the
		// timer: with timeToMove 3, calls at 0 s and 2 s stop the particles at 5 s.
		if (IsInvoking ()) {
			CancelInvoke();
		}
		Invoke("MoveOutOfCamera", timeToMove);
	}
	
	private void MoveOutOfCamera()
	{
		myParticleSystem.Stop();
	}
}
