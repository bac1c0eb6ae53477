/*
 * Runs the shrimp net power-up while enabled during play. It registers as the active removable
 * power-up, activates a shared trigger object, flags the player as wearing the net and switches
 * the running animation and loop sound. It also schedules a countdown sound and RemoveItem from
 * the duration in scene value slot 1. While it is active, colliders entering this object are
 * disabled and passed to the score script, and the shrimp particles play. RemoveItem fires the
 * trigger's refresh event and undoes each of these settings.
 */
using UnityEngine;

public class ShrimpNet : RemovablePowerUp, IReset
{
	public ParticleSystem shrimpsParticle;

	private Score score;
	private GameObject shrimpNetTrigger;
	private SceneAssembler sceneAssembler;

	#region Unity Functions

	public override void OnEnable() 
	{
        if (GUIManager.GetInstance().GetStateInGame())
		{	
			SceneAssembler.thereIsAPowerupActive = true;
			SceneAssembler.GetInstance().GetItemsManager().removablePowerUpActive = this;
			// Unlike the lawn mower, the net leaves the player vulnerable.
			invulnerable = false;

			if (sceneAssembler == null)
			{
				sceneAssembler = SceneAssembler.GetInstance();
			}
            // Claims the coins target only when none is set, so an existing target is kept.
            if (sceneAssembler.GetCoinsTarget() == null)
            {
                sceneAssembler.SetCoinsTarget(transform);
            }

			if (score == null)
			{
				score = sceneAssembler.GetScoreScript();
			}
			if (shrimpNetTrigger == null)
			{
				shrimpNetTrigger = sceneAssembler.GetShrimpNetTrigger();
			}
			shrimpNetTrigger.SetActive(true);
			sceneAssembler.SetShrimpNet(this);

			sceneAssembler.AddResettableObject(this);
            
			ForrestCollisionFilter.wearShrimpNet = true;
			ForrestControl.shrimpNet = true;
			sceneAssembler.GetForrestAnimator().SetFloat("runningStyle", 2);
			sceneAssembler.GetSoundManagerScript().PlayLoopSound(sceneAssembler.GetSoundManagerScript().powerUpShrimpNet);
			
			float duration = sceneAssembler.GetValue(1);
            sceneAssembler.GetPowerupCounterManager().RegisterItem(duration, 1);

			Invoke("RemoveItem", duration);
            Invoke("PlayCountdownSound", duration - 2.632f);
        }
    }

	/// <summary>
	/// Disabling the object runs the teardown only while the net's trigger is active, so it is
	/// skipped when no net was set up or RemoveItem has already run.
	/// </summary>
	void OnDisable()
	{
		if (shrimpNetTrigger != null && shrimpNetTrigger.activeSelf)
		{
			RemoveItem();
		}
	}

	private void PlayCountdownSound()
    {
        SoundManager.PlayOneShot(sceneAssembler.GetSoundManagerScript().powerupCountdown);
    }

	void OnTriggerEnter(Collider _collider)
	{
		// Disabling the collider first means the same item does not raise a second trigger and
		// score twice.
		_collider.enabled = false;
		score.ProcessScorableItem(_collider);
		shrimpsParticle.Play();
	}
	#endregion
	public override void UnplannedRemoveItem()
	{
		CancelInvoke();
		sceneAssembler.RemoveResettableObject(this);
		RemoveItem();
	}
	
	
	public void RemoveItem()
	{
		shrimpNetTrigger.GetComponent<ShrimpNetTrigger>().LaunchEvent();
		shrimpNetTrigger.SetActive(false);
		ForrestCollisionFilter.wearShrimpNet = false;
		ForrestControl.shrimpNet = false;
		sceneAssembler.GetForrestAnimator().SetFloat("runningStyle", 0);
		sceneAssembler.GetSoundManagerScript().StopLoopSound();
		SceneAssembler.thereIsAPowerupActive = false;
		SceneAssembler.GetInstance().GetItemsManager().removablePowerUpActive = null;
		sceneAssembler.GetItemsManager().DeactivateItem(1);
	}
	
	
	public void ForrestHide()
	{
	}
	
	public void ForrestReset()
	{
		CancelInvoke();
		RemoveItem();
	}
}
