/*
 * Runs a tutorial gesture prompt when the player enters this trigger. Entering it turns on touch
 * input, can show a dialog, and either slows the game for a swipe or waits up to two seconds for a
 * double tap. Touch checks input against the expected gesture, and a match calls Cancel, which
 * ends tracking and runs ResetForrest. ResetForrest restores time and input, equips an item after
 * a successful double tap, and turns the box collider back on.
 */
using UnityEngine;
public class ShowGestureIndicator : InputGameObject
{
    public FingerManager.Gesture gesture;
    public float timeScaleTarget = 0.05f;
    public float speedSmooth = 0.3f;
    public bool showJenny;
    public float tweenDuration = 0.5f;
    public string alternativeKey = string.Empty;
    private bool equiHelmet = false;
    private bool alreadyCancelled= false;
    private bool alreadyShown= false;
    /// <summary>
    /// Starting far in the past means the first tap can never complete a double tap.
    /// </summary>
    private float lastTapTime = -1000f;
    private float doubleTouchInterval = 0.2f;

    void OnEnable()
    {
        ForrestControl forrestControl = SceneAssembler.GetInstance().GetForrestControlScript();
        if (forrestControl != null)
        {
            // Once forrest dies, OnForrestDeath sets alreadyShown, and any later touch counts as
            // the gesture, which ends the prompt.
            forrestControl.OnForrestDeathEvent += OnForrestDeath;
        }
        
    }

    void OnDestroy()
    {
        ForrestControl forrestControl = SceneAssembler.GetInstance().GetForrestControlScript();
        if (forrestControl != null)
        {
            forrestControl.OnForrestDeathEvent -= OnForrestDeath;
        }
        DisableTouch();
    }

    public void OnForrestDeath()
    {
        alreadyCancelled=false;
        alreadyShown=true;
    }

    void OnTriggerEnter(Collider other)
    {
        EnableTouch();
        if (showJenny)
        {
            GUIManager.GetInstance().ShowHUDDialogNoDismiss
                (GetTutorialStringKey(gesture), tweenDuration);
        }

		// Widens the double-tap window from 0.2 to 0.6 seconds while this prompt is active.
		doubleTouchInterval = 0.6f;
		if (gesture != FingerManager.Gesture.DOUBLE_TAP)
		{
			GUIManager.GetInstance().IndicateGestureAndSlowDown
			(gesture, timeScaleTarget, speedSmooth);
		}
		else
		{
			// For double tap there is no slowdown; ResetForrest runs after two seconds unless
			// Cancel runs first, and equiHelmet stays false, so no item is equipped.
			Invoke("ResetForrest", 2f);
		}
        SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackStartTutorialGesture(gesture);
    
    }

    public override void Touch(TouchInput touchInput)
    {
        // Starts out true after forrest's death, so any input ends the prompt.
        bool nextGesture = alreadyShown;
        switch (gesture)
        {
            case FingerManager.Gesture.SWIPE_LEFT:
				if (touchInput.EventType == TouchInput.TYPE.LEFT)
				{
					nextGesture = true;
				}
                break;

            case FingerManager.Gesture.SWIPE_RIGHT:
				if (touchInput.EventType == TouchInput.TYPE.RIGHT)
                {
					nextGesture = true;
				}
                break;

            case FingerManager.Gesture.SWIPE_UP:
				if (touchInput.EventType == TouchInput.TYPE.UP)
				{
					nextGesture = true;
				}
                break;
            case FingerManager.Gesture.SWIPE_DOWN:
			case FingerManager.Gesture.SWIPE_DOWN_ROLL:
			if (touchInput.EventType == TouchInput.TYPE.DOWN)
                {
					nextGesture = true;
				}
                break;

            case FingerManager.Gesture.DOUBLE_TAP:
				//en vez de ir al gui, comenzar a contar el delay desde que se presiona y luego INIT_PRESS.
				if (touchInput.EventType == TouchInput.TYPE.START_PRESS)
				{
					// Presses that land on a GUI button are ignored and do not count as taps.
					if (GUIManager.GetInstance().OnButton()) return ;
					// Unscaled time keeps the timing unaffected by Time.timeScale. Example with
					// 0.6 s: a tap at 10.0 is stored; a tap at 10.4 gives 9.8 <= 10.0 and
					// completes it, while a tap at 10.7 gives 10.1 and becomes the new first tap.
					float now = Time.unscaledTime;
					if(now - doubleTouchInterval <= lastTapTime) {
						nextGesture = true;
					}
					else {
						lastTapTime = now;
					}
				}

                break;
        }
        if (nextGesture)
        {
            // Marks success so that ResetForrest equips the item in the double-tap case.
            equiHelmet = true;
            Cancel();
        }
    }

    
    /// <summary>
    /// Undoes what OnTriggerEnter set up. For double tap it also removes the helmet hint and clears
    /// forrest's respawn point. The box collider is re-enabled so the trigger can fire again.
    /// </summary>
    public void ResetForrest()
    {
        GUIManager.GetInstance().RemoveIndicationAndRestoreTime();
        SceneAssembler.GetInstance().GetForrestControlScript().receiveInputs = true;
        SceneAssembler.GetInstance().GetItemsManager().receiveInputs = true;
        if (gesture == FingerManager.Gesture.DOUBLE_TAP)
        {
            if (equiHelmet)
            {
                SceneAssembler.GetInstance().GetItemsManager().EquipItem();
            }
            GUIManager.GetInstance().RemoveHUDHelmetIndication();
            SceneAssembler.GetInstance().GetForrestControlScript().respawnPoint = null;
        }
        if (showJenny)
        {
            GUIManager.GetInstance().DismissHUDDialog(tweenDuration);
        }
        DisableTouch();
        BoxCollider b = GetComponent<BoxCollider>();
        if (b != null)
        {
            b.enabled = true;
        }
    }

    public void Cancel()
    {
        alreadyCancelled = true;
        // Removes the pending two-second call so ResetForrest runs only once, here.
        CancelInvoke("ResetForrest");
        SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackEndTutorialGesture(gesture);
        ResetForrest();
        
    }

    public string GetTutorialStringKey(FingerManager.Gesture gesture)
    {
        string key = string.Empty;
        // A non-empty alternativeKey takes precedence over the key for the gesture.
        if (alternativeKey != string.Empty)
        {
            key = alternativeKey;
        }
        else
        {
            switch (gesture)
            {
                case FingerManager.Gesture.SWIPE_LEFT:
                    key = "swipe_left";
                    break;
                case FingerManager.Gesture.SWIPE_RIGHT:
                    key = "swipe_right";
                    break;
                case FingerManager.Gesture.SWIPE_UP:
                    key = "swipe_up";
                    break;
                case FingerManager.Gesture.SWIPE_DOWN:
                    key = "swipe_down";
                    break;
			case FingerManager.Gesture.SWIPE_DOWN_ROLL:
				key = "swipin_down";
				break;
                case FingerManager.Gesture.DOUBLE_TAP:
                    key = "jenny_helmets";
                    break;
                default:
                    break;
            }
        }
        return Localization.Get(key);
    }
}
