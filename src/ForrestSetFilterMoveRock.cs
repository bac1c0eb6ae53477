/*
 * Plays the falling-rock animation on a pass, faster as the runner speeds up, and rewinds it on
 * reset. PlaySound picks the rock sound that matches fallingRockType. ShowParticles shakes the
 * camera, spawns RockParticles at ground level plus particlesOffset, and destroys the spawned copy
 * after two seconds.
 */
using UnityEngine;

public class ForrestSetFilterMoveRock : ForrestSetFilterMove 
{
	[Range(1,3)] public int fallingRockType = 1;

	public string animationClipName;
	public GameObject RockParticles;
	public Vector3 particlesOffset = Vector3.zero;

	public float shakingTime = 0.25f;
	public float shakingStrength = 0.8f;
	
	void Reset ()
	{
		shakingTime = 0.25f;
		shakingStrength = 0.8f;
	}
	
	public override void OnPass (int index)
	{
		base.OnPass (index);
		
		if (forrestSetFilterParent != null)
		{
			// Clip speed is the speed relation plus one; a relation of 0.5 plays the clip at 1.5
			// times normal speed. Nothing plays without forrestSetFilterParent.
			animation[animationClipName].speed = SceneAssembler.GetInstance().GetForrestControlScript().GetSpeedRelation01() + 1f;
			animation.Play();
		}
	}
	
	public override void ForrestReset ()
	{
		base.ForrestReset ();
		// Drops any Invoke calls still pending on this component before the animation is rewound.
		CancelInvoke();
		AnimatedResettableObject.ResetDefaultAnimation(animation);
		
	}
	
	
	private void PlaySound()
	{
		switch(fallingRockType)
		{
		case 1: SoundManager.PlayOneShot(SceneAssembler.GetInstance().GetSoundManagerScript().fallingRockA); break;
		case 2: SoundManager.PlayOneShot(SceneAssembler.GetInstance().GetSoundManagerScript().fallingRockB); break;
		case 3: SoundManager.PlayOneShot(SceneAssembler.GetInstance().GetSoundManagerScript().fallingRockC); break;
		}
	}
	
	private void ShowParticles()
	{
		Vector3 spawnPos = transform.position;
		// Zeroing y before adding the offset puts the spawn at ground height: a rock at (2, 8, 40)
		// with offset (0, 1, 0) spawns at (2, 1, 40).
		spawnPos.y = 0f;
		spawnPos += particlesOffset;
		SceneAssembler.GetInstance().GetSmoothCameraScript().ShakeCamera(shakingTime,shakingStrength);
		Destroy(Instantiate(RockParticles, spawnPos, Quaternion.identity), 2f);
	}
}
