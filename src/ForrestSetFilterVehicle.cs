/*
 * Plays the vehicle's audio when it starts far ahead, or whenever it is repositioned.
 */
using UnityEngine;
public class ForrestSetFilterVehicle : ForrestSetFilter
{
    private AudioSource myAudio;
	public override void Start()
	{
		base.Start();
		myAudio = audio;
        if (myAudio != null) {
			// Audio starts on spawn only when the vehicle is beyond z 60.
			if (transform.position.z > 60f) {
                myAudio.Play();
            }
        }
	}

    public override void Reposition()
    {
        // This replaces the base Reposition and only restarts audio that has stopped.
        if (myAudio != null && !myAudio.isPlaying) {
            myAudio.Play();
        }
    }
}
