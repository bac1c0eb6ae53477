/*
 * Runs the lawn mower power-up while its object is enabled during play. On enable it registers as
 * the active removable power-up, makes the player invulnerable, gives the player the mower,
 * changes camera, music and loop sound, disables the level manager and raises forward speed. A
 * countdown sound and RemoveItem are scheduled from the duration in scene value slot 0. RemoveItem
 * undoes these changes and deactivates item 0. It is reached by the timer, by UnplannedRemoveItem
 * or by ForrestReset.
 */
using UnityEngine;
using System;

/// <summary>
/// Con esta clase se gestiona el power up del cortacesped
/// </summary>
public class LawnMower : RemovablePowerUp, IReset
{
 
    #region variables
    
    private SceneAssembler sceneAssembler;

    private ForrestControl forrestControl;

    private SoundManager soundManager;
    public AudioClip lawmMowerMusic;
    private AudioClip actualClip;

    /// <summary>
    /// Set only by ForrestReset. The reset path cancels pending invokes and skips the unregister,
    /// exit sound and grass cloud steps; RemoveItem clears the flag again before it ends.
    /// </summary>
    private bool fromReset = false;

    private LevelManager levelManager;	

	private float originalSpeed;

	/// <summary>
	/// Added directly to velocityVector.z. With a speed of 10 and the default of 2, SetVelocityZ
	/// receives 12 until removal restores originalSpeed.
	/// </summary>
	[Range(1, 10)]public float speedIncreasePercent = 2;

    #endregion
    #region unity functions

    //Función que se lanza cuando se introduce el powerUp del cortacesped
    public override void OnEnable() 
    {
        // Enabling outside the in-game state does nothing, so no timers are scheduled and nothing
        // is saved for RemoveItem to restore.
        if (GUIManager.GetInstance().GetStateInGame())
        {
            if (sceneAssembler == null)
            {
                sceneAssembler = SceneAssembler.GetInstance();
            }
            if (forrestControl == null)
            {
                forrestControl = sceneAssembler.GetForrestControlScript();
            }
            SceneAssembler.thereIsAPowerupActive = true;
            sceneAssembler.GetItemsManager().removablePowerUpActive = this;
            invulnerable = true;

            forrestControl.TakeLawmMower();
            
            //Hacemos el setup del sonido del cortacesped y arrancamos el Loop
            if (soundManager == null)
            {
                soundManager = sceneAssembler.GetSoundManagerScript();
            }
            SoundManager.PlayOneShot(soundManager.cortacespedIn);

            sceneAssembler.GetSmoothCameraScript().SetAndSaveCameraPosition(3, 3.4f, false);
            actualClip = soundManager.GetActualClip();
            soundManager.StartMusicCrossfade(lawmMowerMusic);

            
            sceneAssembler.AddResettableObject(this);
            
            soundManager.PlayLoopSound(soundManager.cortacespedLoop);
			
			float duration = sceneAssembler.GetValue(0);
            sceneAssembler.GetPowerupCounterManager().RegisterItem(duration, 0);

            Invoke("RemoveItem", sceneAssembler.GetValue(0));
            // The countdown sound starts 2.632 seconds before removal; with a 10 second duration
            // it plays at 7.368 seconds.
            Invoke("PlayCountdownSound", duration - 2.632f);
            if (levelManager == null)
            {
                levelManager = sceneAssembler.GetLevelManagerScript();
            }
            levelManager.enabled = false;
			
			originalSpeed = forrestControl.velocityVector.z;
			forrestControl.SetVelocityZ(forrestControl.velocityVector.z + speedIncreasePercent);
        }
    }

    #endregion
    private void PlayCountdownSound()
    {
        SoundManager.PlayOneShot(soundManager.powerupCountdown);
    }

    public void RemoveItem() 
    {
        if (fromReset)
        {
            CancelInvoke();
        }
        //Cuando lo quitamos le avisamos al forrest script que ha soltado el cortacesped
        forrestControl.DropLawmMower();

		forrestControl.SetVelocityZ(originalSpeed);
        sceneAssembler.GetLevelManagerScript().enabled = true;
        SceneAssembler.thereIsAPowerupActive = false;
        SceneAssembler.GetInstance().GetItemsManager().removablePowerUpActive = null;
        if (!fromReset)
        {
            sceneAssembler.RemoveResettableObject(this);
            SoundManager.PlayOneShot(soundManager.cortacespedOut);
			GameObject appearGrassCloud = (GameObject) Instantiate(sceneAssembler.GetEffectsManagerScript().grassCloud, 
			                                                       sceneAssembler.GetForrestTransform().position + new Vector3(0,1.0f,2.0f), 
			                                                       Quaternion.identity);      
			Destroy(appearGrassCloud, 2);
            fromReset = false;
        }
        soundManager.StopLoopSound();
        soundManager.StartMusicCrossfade(actualClip);
        sceneAssembler.GetSmoothCameraScript().RestoreDefaultCameraPosition(true);
        if(fromReset)
        {
            fromReset = false;
        }
        sceneAssembler.GetItemsManager().DeactivateItem(0);
    }

    /// <summary>
    /// Cancels both timers, unregisters from resets and stops the on-screen counter before the
    /// shared teardown. Because fromReset stays false, the exit sound and grass cloud still play.
    /// </summary>
    public override void UnplannedRemoveItem() 
    {
        CancelInvoke();
        sceneAssembler.RemoveResettableObject(this);
        sceneAssembler.GetPowerupCounterManager().StopItemCountdown(0);
        RemoveItem();
    }


    public void ForrestHide()
    {
    }

    public void ForrestReset()
    {
        fromReset = true;
        RemoveItem();
    }
}
