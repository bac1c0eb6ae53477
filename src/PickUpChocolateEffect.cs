using UnityEngine;

/// <summary>
/// GameObject that has a particle system and that, when the ActivateParticle() is called, it plays the particle.
/// </summary>
public class PickUpChocolateEffect : MonoBehaviour 
{
    private Transform myTransform;
    private ParticleSystem myParticleSystem;

	private void Start()
	{
        // Cached in Start, so ActivateParticle must not be called before Start has run.
        myTransform = transform;
        myParticleSystem = GetComponent<ParticleSystem>();
	}

	/// <summary>
	/// Activates the particle.
	/// </summary>
	/// <param name="offset">World position.</param>
	public void ActivateParticle(Vector3 offset) 
	{
		// The offset is used as a world position, not added to the current one.
		myTransform.position = offset;
		myParticleSystem.Play();
	}
}
