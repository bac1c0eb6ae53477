/*
 * Starts the vehicle's AudioSource at Start only when the vehicle sits beyond z 60, and restarts
 * the audio on Reposition if it is stopped. On reset, switches the lights object off if it is
 * active.
 */
using UnityEngine;

public class ForrestSetFilterMoveVehicle : ForrestSetFilterMove
{
	public GameObject lights;

	private AudioSource myAudio;


	public override void Start ()
	{
		base.Start();
		myAudio = GetComponent<AudioSource>();
		if (myAudio != null)
		{
			if (transform.position.z > 60f)
			{
				myAudio.Play();
			}
		}
	}

	public override void Reposition() // no call to base.Reposition()
	{
		if (myAudio != null && ! myAudio.isPlaying)
		{
			myAudio.Play();
		}
	}

	public override void ForrestReset ()
	{
		base.ForrestReset ();

		if (lights != null && lights.activeSelf == true)
			lights.SetActive (false); // desactivamos las luces del coche
	}
}
