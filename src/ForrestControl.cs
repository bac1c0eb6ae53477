/*
 * Drives the runner in an endless-runner scene through its CharacterController. While alive, each
 * Update raises forward speed toward a target, advances any lane change, jump or roll, moves the
 * controller by velocityVector scaled by frame time, and then reads whether it landed. Touch input
 * starts lane changes, jumps and rolls; while the runner is busy, one input can be cached and
 * replayed after the lane change or landing ends. Side hits go through a 2.5-second rule that
 * either bounces the runner back or calls Die, and Die at zero lives stops the runner and opens a
 * continue or finish path that RespawnNow or RespawnAt later undoes. Hang glider, lawn mower and
 * boost power-ups reshape the collider, set lives to int.MaxValue and take over vertical motion,
 * so the flags, lane indices and velocityVector must stay consistent across all of these paths.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Awake fetches a CharacterController from this GameObject, and every movement goes through its
/// Move, so the component cannot work on an object without one.
/// </summary>
public class ForrestControl : InputGameObject, IPlayerControl
{
    /// <summary>
    /// Added to vZ once per Update in Accelerate, without scaling by frame time, so the ramp is
    /// measured per frame. At 60 fps, 0.05 per frame gives 3 units/s gained each second.
    /// </summary>
    public float acceleration = 0.05f;
    /// <summary>
    /// Peak rise above the take-off height. JumpAction multiplies it by the animator float
    /// JumpingPositionPercentage to get the target height for each frame.
    /// </summary>
    public float jumpHeight = 2.8f;
    /// <summary>
    /// Base forward distance of a roll. StartRoll adds a speed-dependent part: vZ 12 gives 9 +
    /// 12*0.25 = 12 units for a fresh roll.
    /// </summary>
    public float rollDistance = 9;
    /// <summary>
    /// Chosen before a death so that PlayOneShotDieAnim can pick the matching animator state. That
    /// coroutine sets it back to Default afterwards.
    /// </summary>
    public enum DeathType
    {
        Default = 0,
        ByFall = 1,
        ByFence = 2,
        ByVehicle = 3,
        BySideCrash = 4
    };
    /// <summary>
    /// Set on every alive frame from the CollidedBelow bit of the last Move. When stopForrest skips
    /// Move, the flag is read from the stale collisionFlags.
    /// </summary>
    public bool touchingFloor = false;
    /// <summary>
    /// Latched by the VX getter once vZ reaches maxXSpeed. This class never clears it.
    /// </summary>
    public bool reachedXMaxSpeed = false;
    [System.NonSerialized]
    public bool hangGlider = false;
    /// <summary>
    /// Vertical-transition flags of the glider state machine in Update. GoUp and GoDown set them,
    /// and Update clears them when the target height is reached.
    /// </summary>
    public bool hangGliderGoingUp = false;
    public bool hangGliderGoingDown = false;
    [System.NonSerialized]
    public bool isAlive = true;
    [System.NonSerialized]
    public bool lawnMower = false;
    public bool canFallByBorders = false;
    [System.NonSerialized]
    public bool x2TravelDistance = false;
    [System.NonSerialized]
    public bool plus4IsActive = false;
    [System.NonSerialized]
    public static bool shrimpNet = false;
    [System.NonSerialized]
    public float lastJump = -1;
    /// <summary>
    /// Holds at most one pending input. A later swipe overwrites cachedMovement, so only the last
    /// one is replayed.
    /// </summary>
    public bool thereIsACachedMovement = false;
    enum CachedMovement { Jump, Slide, Right, Left }
    CachedMovement cachedMovement = CachedMovement.Jump;
    [System.NonSerialized]
    public bool isJumping = false, isRolling = false, isChangingTrack = false, isFalling = false;
    [System.NonSerialized]
    public int jumpingState = 0, lives = 1;
    //0: no jumping, 1: jumpingUp, 2: jumpingDown
    const int JUMPING_STATE_NOJUMPING = 0, JUMPING_STATE_UP = 1, JUMPING_STATE_DOWN = 2;
    [System.NonSerialized]
    public bool wearAnItem = false, itemPlusTwoLives = false;
    public const float WIDTH_TRACK = 3.0f;
    /// <summary>
    /// Roll collider height is radius * 2.4. DropHangGlider also uses this value as its delay in
    /// seconds before SetVulnerable.
    /// </summary>
    const float MULTIPLIER_RADIOUS_HEIGHT_ROLL = 2.4f;
    /// <summary>
    /// A second side hit within this many seconds of the recorded lastHitTime goes to Die instead
    /// of a bounce.
    /// </summary>
    const float MINIMUN_TIME_BETWEEN_HITS = 2.5f;
    [System.NonSerialized]
    public float lastHitTime = 0;
    [System.NonSerialized]
    public Vector3 velocityVector = new Vector3(0, -4, 11);
    [System.NonSerialized]
    public float vZ = 0f;

    [System.NonSerialized]
    public float futureVz = 0f;

    /// <summary>
    /// When true, Update skips the controller Move, so the runner holds position while its other
    /// per-frame logic still runs.
    /// </summary>
    public bool stopForrest = false;
    public bool receiveInputs = true;
    /// <summary>
    /// Set by LaneChangeAction when the runner arrives, and cleared again in the same call.
    /// </summary>
    public bool laneChangeReached = false;
    /// <summary>
    /// Index into middleXCoordinateTracks, from 0 to 4, with 2 as the centre. Lanes 0 and 4 are
    /// edge positions: reaching them triggers ReturnToPreviousTrack instead of stopping.
    /// </summary>
    private int actualLane = 2;
    public int PreviousLane
    {
        get
        {
            return previousLane;
        }
    }
    public int ActualLane
    {
        get
        {
            return actualLane;
        }
    }
    private int previousLane = 2;
    /// <summary>
    /// Glider levels map to heights: 0 is the ground, 1 is hangGliderHeight1 and 2 is
    /// hangGliderHeight2.
    /// </summary>
    private int actualHeight; //0 -> Down, 1-> Medium, 2-> Top.
    /// <summary>
    /// Lives saved by SetInvulnerable so that SetVulnerable can restore them after a power-up.
    /// </summary>
    private int actualLives;
    public const int NUMBER_OF_TRACKS = 3;
    [System.NonSerialized]
    public DeathType deathType = DeathType.Default;
    /// <summary>
    /// Z of the last grounded frame. CheckFall compares the current z against it.
    /// </summary>
    private float lastZCoordTouchingFloor;
    /// <summary>
    /// Cap on sideways lane-change speed; see VX.
    /// </summary>
    private float maxXSpeed = 16f;
    private float initialJumpingHeight = 0, lastJumpingAnimPercentage = 0, jumpingAnimPercentage = 0;
    /// <summary>
    /// Forward distance the runner may travel without ground before CheckFall starts a fall.
    /// </summary>
    private float rollingDistance = 0, autoFallingDistance = 0.8f;
    private float XDestinationCoordInLaneChange;
    /// <summary>
    /// Original collider shape captured in Start. ResetCollider restores it after rolls and
    /// power-ups shrink the collider.
    /// </summary>
    private float colliderHeight, colliderCenterX, colliderCenterY, colliderCenterZ;
    private float rollingInitialZPosition;
    /// <summary>
    /// X centre of each of the five lane indices, filled in Start.
    /// </summary>
    private float[] middleXCoordinateTracks;
    /// <summary>
    /// Frame time copied at the start of each alive Update. The dead branch reuses the last copied
    /// value.
    /// </summary>
    [System.NonSerialized]
    public float myDeltaTime;
    private Transform myTransform;
    private CharacterController myCharacterController;
    private Animator myAnimator;
    private ItemsManager itemsManager;
    private EffectsManager effectsManager;
    private ParticleSystem slideSmoke, landingSmoke, goldenFootSteps;
    private CollisionFlags collisionFlags;
    private SceneAssembler sceneAssembler;
    private SoundManager soundManager;
    private GameObject myShadow;
    private float powerActivationTime;
    /// <summary>
    /// Falling below this y kills the runner regardless of items or lives.
    /// </summary>
    private float minimumHeightToDie = -1f;
    /// <summary>
    /// Glider level heights. StartBoost lowers hangGliderHeight1 to 5.6, and FinishForrestFly
    /// restores it to 18.
    /// </summary>
    private float hangGliderHeight1 = 18, hangGliderHeight2 = 30;
    /// <summary>
    /// Start fills these with the baseline speed, the range to the level's max speed, and their
    /// reciprocals, so the speed ratios multiply instead of divide.
    /// </summary>
    private float initialVZ, initialVZPercentage, futureVZMinusInitialVZPercentage, futureVZMinusInitialVZ;
    /// <summary>
    /// When set, Die shows the tutorial death menu instead of the continue menus, and RespawnAt
    /// places the runner here.
    /// </summary>
    public Transform respawnPoint;

    /// <summary>
    /// Counter events for goals. Action events pass 1 per action; the remaining events pass
    /// per-frame height, frame time or forward speed from Update.
    /// </summary>
    public event Action<int> TargetCounterSlide;
    public event Action<int> TargetCounterRoll;
    public event Action<int> TargetCounterJump;
    public event Action<int> TargetCounterChangeLane;
    public event Action<float, float> TargetCounterDontTouchGround;
    public event Action<float> TargetCounterHeight;
    public event Action<float> TargetCounterVelocity;

    /// <summary>
    /// Raised only by RespawnAt when a respawn point exists, before the runner's state is reset.
    /// </summary>
    public event System.Action OnForrestDeathEvent;

    /// <summary>
    /// Unity calls this when the component is reset in the editor, restoring the tuning defaults.
    /// </summary>
    void Reset()
    {
        acceleration = 0.05f;
        jumpHeight = 2.8f;
        rollDistance = 9;
    }

    /// <summary>
    /// Disabling the component stops Update until another script enables it. Start is also deferred
    /// until then, so the baseline speed it captures is vZ at that moment.
    /// </summary>
    void Awake()
    {

        myTransform = transform;
        myCharacterController = GetComponent<CharacterController>();
        sceneAssembler = SceneAssembler.GetInstance();

        vZ = sceneAssembler.GetLevelManagerScript().forrestInitialSpeed;

        futureVz = sceneAssembler.GetLevelManagerScript().forrestInitialSpeed;
        enabled = false;
    }

    /// <summary>
    /// Start's lane loop yields -1.5, 1.5, 4.5, 7.5 and 10.5. Indices 1 to 3 keep 1.5, 4.5 and 7.5.
    /// The two edges are then overwritten to 0.15 and 8.85, each 1.35 outside its neighbour lane.
    /// </summary>
    void Start()
    {
        myAnimator = sceneAssembler.GetForrestAnimator();
        colliderHeight = myCharacterController.height;
        colliderCenterX = myCharacterController.center.x;
        colliderCenterY = myCharacterController.center.y;
        colliderCenterZ = myCharacterController.center.z;
        middleXCoordinateTracks = new float[5];
        middleXCoordinateTracks[0] = -1.5f;
        for (int i = 1; i < middleXCoordinateTracks.Length; i++)
        {
            middleXCoordinateTracks[i] = middleXCoordinateTracks[i - 1] + 3;
        }
        middleXCoordinateTracks[0] = -1.5f + 0.15f + 1.5f;
        middleXCoordinateTracks[middleXCoordinateTracks.Length - 1] = 6f + 3f - 0.15f;

        // The reciprocals are computed once here. A later change to the level's max speed is not
        // reflected in GetSpeedRelation01 or the animator speed.
        initialVZ = vZ;
        initialVZPercentage = 1f / initialVZ;
        velocityVector.z = initialVZ;
        futureVZMinusInitialVZ = sceneAssembler.GetLevelManagerScript().forrestMaxSpeed - initialVZ;
        futureVZMinusInitialVZPercentage = 1f / futureVZMinusInitialVZ;


        rollingDistance = rollDistance;
        itemsManager = sceneAssembler.GetItemsManager();
        effectsManager = sceneAssembler.GetEffectsManagerScript();
        slideSmoke = effectsManager.slideSmoke.GetComponent<ParticleSystem>();
        landingSmoke = effectsManager.landingSmoke.GetComponent<ParticleSystem>();
        goldenFootSteps = effectsManager.footsteps.GetComponent<ParticleSystem>();

        soundManager = sceneAssembler.GetSoundManagerScript();
    }

    // Update is called once per frame
    void Update()
    {

        // The step order matters. Speed is raised first so the Move uses it, and the lane, jump
        // and roll checks read the position from the previous frame's Move. Landing is evaluated
        // after the Move.
        if (isAlive)
        {
            myDeltaTime = Time.deltaTime;
            AnalyticsManager.GetInstance().RunDuration += myDeltaTime;
            Accelerate();

            if (isChangingTrack)
            {
                LaneChangeAction();
            }
            if (jumpingState == JUMPING_STATE_UP)
            {
                JumpAction();
            }
            if (isRolling)
            {
                RollAction();
            }
            if (isFalling)
            {
                // Multiplies the vertical speed by (1 + 5*dt) each frame, so a fall speeds up
                // exponentially. For example, -5 at dt 0.02 becomes -5.5.
                velocityVector.y += velocityVector.y * 5 * myDeltaTime;
            }
            // collisionFlags keeps the previous frame's value when Move is skipped.
            if (!stopForrest) { collisionFlags = myCharacterController.Move(velocityVector * myDeltaTime); }
            
            touchingFloor = (collisionFlags & CollisionFlags.CollidedBelow) != 0;

            // Glider state machine. Climbing runs at +8 until the next height is reached.
            // Descending from level 2 stops at hangGliderHeight1 with y zeroed; descending from
            // level 1 ends only on the floor below 0.5.
            if (hangGlider)
            {
                if (hangGliderGoingUp)
                {
                    if (actualHeight == 0)
                    {
                        if (myTransform.position.y >= hangGliderHeight1)
                        {
                            hangGliderGoingUp = false;
                            actualHeight = 1;
                        }
                    }
                    else if (actualHeight == 1)
                    {
                        if (myTransform.position.y >= hangGliderHeight2)
                        {
                            hangGliderGoingUp = false;
                            actualHeight = 2;
                        }
                    }
                    if (!hangGliderGoingUp)
                    {
                        velocityVector.y = 0;
                        myAnimator.SetInteger("HangGliderControl", 1);
                    }
                }
                if (hangGliderGoingDown)
                {
                    if (actualHeight == 1)
                    {
                        if (touchingFloor)
                        {
                            if (transform.position.y < 0.5f)
                            {
                                hangGliderGoingDown = false;
                                actualHeight = 0;
                            }
                        }
                    }
                    else if (actualHeight == 2)
                    {
                        if (myTransform.position.y <= hangGliderHeight1)
                        {
                            hangGliderGoingDown = false;
                            actualHeight = 1;
                            velocityVector.y = 0;
                        }
                    }
                    if (!hangGliderGoingDown)
                    {
                        myAnimator.SetInteger("HangGliderControl", 1);
                    }
                }
            }
            else if (!isFalling)
            {
                // Edge detection runs only when not gliding and not already falling.
                CheckFall();
            }
            if (TargetCounterDontTouchGround != null)
            {
                TargetCounterDontTouchGround(myTransform.position.y, myDeltaTime);
            }
            if (TargetCounterHeight != null)
            {
                TargetCounterHeight(myTransform.position.y);
            }
            if (TargetCounterVelocity != null)
            {
                TargetCounterVelocity(velocityVector.z);
            }
            // Falling out of the world forces lives to 1 and strips any worn item first. Die then
            // cannot absorb this death and always kills the runner.
            if (myTransform.position.y < minimumHeightToDie)
            {
                lives = 1;
                if (wearAnItem)
                {
                    Vector3 pos = myTransform.position;
                    pos.y += 1;
                    Destroy(Instantiate(effectsManager.crashEffectParticle, pos, Quaternion.identity), 1.5f);
                    sceneAssembler.GetPowerupCounterManager().ResetCountdown();
                    itemsManager.UnequipItem();
                    wearAnItem = false;
                }
                deathType = ForrestControl.DeathType.ByFall;
                Die();
            }

            FacebookGuyManager.Instance.CheckSolreniaToSpawn(velocityVector.z);
        }
        else
        {
            // The dead body sinks at 10 units/s until it is below y -3, using the last stored
            // frame time.
            if (myTransform.position.y > -3)
            {
                myCharacterController.Move(new Vector3(0, -10, 0) * myDeltaTime);
            }
        }
    }

    public void SetPause(bool pause)
    {
        this.receiveInputs = !pause;
    }

	/// <summary>
	/// Input is ignored entirely while receiveInputs is false, for example during death or the
	/// boost launch.
	/// </summary>
	public override void Touch(TouchInput _touchInput)
	{
	    if (receiveInputs)
	    {
	        switch (_touchInput.EventType)
	        {
	            // The bounds checks allow lane indices up to 4, so a swipe toward an edge lane is
	            // accepted. LaneChangeAction then bounces the runner back as a hit. During a
	            // change, actualLane already holds the destination.
	            case TouchInput.TYPE.RIGHT:
	                if (!isChangingTrack)
	                {
	                    if (actualLane < 4)
	                    {
	                        this.StartLaneChange(this.actualLane + 1);
	                    }
	                }
	                else if (actualLane < 4)
	                {
	                    thereIsACachedMovement = true;
	                    cachedMovement = CachedMovement.Right;
	                }
	                return;

	            case TouchInput.TYPE.LEFT:
	                if (!isChangingTrack)
	                {
	                    if (actualLane > 0)
	                    {
	                        this.StartLaneChange(this.actualLane - 1);
	                    }
	                }
	                else if (actualLane > 0)
	                {
	                    thereIsACachedMovement = true;
	                    cachedMovement = CachedMovement.Left;
	                }
	                return;

	            // Jumps are blocked on the mower and ignored on the glider. While falling, the
	            // jump is cached for StopJumping to replay. A swipe during the rising part of a
	            // jump is dropped.
	            case TouchInput.TYPE.UP:
	            {
	                if (this.lawnMower)
	                {
	                    return;
	                }
	                if (!this.hangGlider)
	                {
	                    if (!this.isJumping && !this.isFalling)
	                    {
	                        this.StartJump();
	                    }
	                    else if (this.isFalling)
	                    {
	                        thereIsACachedMovement = true;
	                        cachedMovement = CachedMovement.Jump;
	                    }
	                }
	                return;
	            }
	            // On foot this rolls. On the glider, the swipe removes the power-up unless it is
	            // descending or less than 1 s has passed since activation. On the mower, it
	            // removes the power-up at once.
	            case TouchInput.TYPE.DOWN:
	                if (!this.hangGlider && !this.lawnMower)
	                {
	                    this.StartRoll();
	                }
	                else if (((this.hangGlider && !this.hangGliderGoingDown) && ((this.actualHeight >= 0) && ((Time.time - this.powerActivationTime) > 1.0f))) || this.lawnMower)
	                {
	                    sceneAssembler.GetItemsManager().removablePowerUpActive.UnplannedRemoveItem();
	                }
	                return;
            default:
                return;

        } }
	}

	/// <summary>
	/// Started by name, so the coroutine runs on this component and waits one frame before acting.
	/// </summary>
	private void ProcessCachedMovement()
	{
        StartCoroutine("DoCachedMovement");
	}
    /// <summary>
    /// The one-frame wait lets the clears done by the caller settle before the cached input runs.
    /// Examples are isChangingTrack in LaneChangeAction and the jump flags in StopJumping.
    /// </summary>
    IEnumerator DoCachedMovement()
    {
        yield return null;
        switch (cachedMovement)
        {
            // A cached jump fires only if the last Move reported ground.
            case CachedMovement.Jump:
                if (touchingFloor)
                {
                    this.StartJump();
                }
                else
                {
                    thereIsACachedMovement = true;
                }
                break;
            case CachedMovement.Slide:
                this.StartRoll();
                break;
            // Lane targets are computed from actualLane at replay time. StartLaneChange rejects
            // indices outside 0 to 4.
            case CachedMovement.Right:
                StartLaneChange(actualLane + 1);
                break;
            case CachedMovement.Left:
                StartLaneChange(actualLane - 1);
                break;
        }
        thereIsACachedMovement = false;
    }

    /// <summary>
    /// Can overshoot the target by up to one step: with vZ 11.98, futureVz 12 and acceleration
    /// 0.05, vZ becomes 12.03.
    /// </summary>
    void Accelerate()
    {
        if (vZ < futureVz)
        {
            vZ += acceleration;
            SetVelocityZ(vZ);
        }
    }

    /// <summary>
    /// Writes only velocityVector.z. The next Accelerate that raises vZ writes vZ back over it.
    /// </summary>
    public void SetVelocityZ(float newZVelocity)
    {
        bool StoredSpeed = (newZVelocity != velocityVector.z);
        velocityVector.z = newZVelocity;
        if (StoredSpeed)
        {
            // Set up the running speed variable.
            // 1 will be maxRunningSpeed and 0 referencialSpeed
            // 0 ------ 1
            float velocidad = Mathf.Clamp01((velocityVector.z - initialVZ) * futureVZMinusInitialVZPercentage);
            velocidad = velocidad + 1;
            AnalyticsManager.GetInstance().Speed = newZVelocity;
            myAnimator.SetFloat("runningSpeed", velocidad);
        }
    }

	/// <summary>
	/// Edge detection. Each grounded frame records z. Once the runner has gone 0.8 units forward
	/// with no ground and is not jumping, it starts a fall at y -5, which Update then accelerates.
	/// At vZ 12 that gap is about 0.07 s.
	/// </summary>
	void CheckFall()
    {
        if (!touchingFloor)
        {
            if (!isJumping)
            {
                if (myTransform.position.z - lastZCoordTouchingFloor >= autoFallingDistance)
                {
                    myAnimator.SetInteger("animationState", 3);

                    velocityVector.y = -5;
                    isFalling = true;
                }
            }
        }
        else
        {
            lastZCoordTouchingFloor = myTransform.position.z;
        }
    }
    #region WORLD

    /// <summary>
    /// Unlike SetVelocityZ, the result is not clamped, so it can go below 0 or above 1.
    /// </summary>
    public float GetSpeedRelation01()
    {
        // from 0 to 1
        // 0 will be the initial speed and 1 the maximum speed possible
        return (vZ - initialVZ) * futureVZMinusInitialVZPercentage;
    }
    /// <summary>
    /// Ratio to the starting speed: 2 means twice the initial speed.
    /// </summary>
    public float GetSpeedRelation()
    {
        return vZ * initialVZPercentage;
    }

    #endregion
    #region STATE CONTROL
    
    /// <summary>
    /// Removes the active glider, mower or net power-up and any worn item, and sets lives back to
    /// 1. It does not kill the runner.
    /// </summary>
    public void RemoveAllItemsAndPowerups()
    {
        if (hangGlider || lawnMower || shrimpNet)
        {
            sceneAssembler.GetItemsManager().removablePowerUpActive.UnplannedRemoveItem();
        }
        lives = 1;
        if (wearAnItem)
        {
            Vector3 pos = myTransform.position;
            pos.y += 1;
            Destroy(Instantiate(effectsManager.crashEffectParticle, pos, Quaternion.identity), 1.5f);
            sceneAssembler.GetPowerupCounterManager().ResetCountdown();
            itemsManager.UnequipItem();
            wearAnItem = false;
        }
    }

    /// <summary>
    /// Die with the continue offer enabled.
    /// </summary>
    public bool Die()
    {
        return Die(true);
    }

	/// <summary>
	/// Returns true when the runner actually died. With lives at int.MaxValue, the decrement never
	/// reaches zero, so power-ups make the runner immune here.
	/// </summary>
	public bool Die(bool cont)
	{
		receiveInputs = true;
		lives--;
		if (lives <= 0)
		{
		    SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackCrashModule();
			// A worn item absorbs the death: the crash effect plays, the item is unequipped, false
			// is returned, and the runner stays alive with lives at zero or below.
			if (wearAnItem)
			{
				Vector3 pos = myTransform.position;
				pos.y += 1;
                if (this.deathType == DeathType.BySideCrash)
				    SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackCrash("helmet");
				Destroy(Instantiate(effectsManager.crashEffectParticle, pos, Quaternion.identity), 1.5f);
				sceneAssembler.GetPowerupCounterManager().ResetCountdown();
				itemsManager.UnequipItem();
				return false;
			}
		    // Clearing isAlive stops the alive branch of Update, so the body only sinks from now
		    // on.
		    isAlive = false;

		    receiveInputs = false;

            StartCoroutine(PlayOneShotDieAnim());

			if (x2TravelDistance)
			{
				effectsManager.footsteps.SetActive(false);
			}
		    slideSmoke.Stop();
			// On the first death the shadow is only looked up and not hidden. Later deaths hide
			// the cached shadow.
			if (myShadow)
			{
				myShadow.SetActive(false);
			}
			else
			{
				myShadow = sceneAssembler.GetForrestShadow();
			}
			if (shrimpNet)
			{
				sceneAssembler.GetShrimpNet().UnplannedRemoveItem();
			}
			sceneAssembler.GetScoreScript().SaveScoreAndCollectedCoins();
            sceneAssembler.AddMiles(myTransform.position.z * 0.00056818f);
			AchievementProgressManager.GetInstance().ActionDie();

            // In tutorial mode the tutorial death menu replaces the continue flow.
            if (respawnPoint != null)
            {
                GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_TUTORIAL_DEATH);
                return true;
            }

		    // Map levels that forbid continuing finish the level after 0.8 s. Otherwise the
		    // extended continue menu is shown when a rewarded video is available and none was used
		    // this run; all other cases get the plain continue menu.
		    if (cont)
		    {
                // No video based continue
                if (MapLevelManager.Instance.modeMap && !MapLevelManager.Instance.pedestal.allowContinue)
                {
                    Invoke("FinishInvoke", 0.8f);
                }
						else if ( !NewVideoManager.Instance.ContinueRewardedOnThisRun
										&& NewVideoManager.Instance.IsEnabled()
										&& NewVideoManager.Instance.VideoAvailable)
						{
							GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_CONTINUE_EXTENDED);
						}
						else
						{
							GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_CONTINUE);
						}

		    }
			return true;
		}
        // Reached when lives went from 2 to 1: only the crash effect plays, and the runner
        // survives.
        if (lives == 1)
        {
            Vector3 pos = myTransform.position;
            pos.y += 1;
			Destroy(Instantiate(effectsManager.crashEffectParticle, pos, Quaternion.identity), 1.5f);
        }
		return false;
	}

    /// <summary>
    /// Called by name through Invoke in Die.
    /// </summary>
    public void FinishInvoke()
    {
        MapLevelManager.Instance.FinishLevel();
    }
    /// <summary>
    /// Holds the death-specific state for one frame, then switches to -2. It clears deathType so a
    /// later death without a cause uses the default animation.
    /// </summary>
    IEnumerator PlayOneShotDieAnim()
    {
        switch (deathType)
        {
            case DeathType.ByFall:
                myAnimator.SetInteger("animationState", -11);
                break;
            case DeathType.ByFence:
                myAnimator.SetInteger("animationState", -12);
                break;
            case DeathType.ByVehicle:
                myAnimator.SetInteger("animationState", -13);
                break;
            case DeathType.BySideCrash:
                myAnimator.SetInteger("animationState", -14);
                break;
            default:
                myAnimator.SetInteger("animationState", -1);
                break;
        }

        yield return null;
        myAnimator.SetInteger("animationState", -2);
        deathType = DeathType.Default;
        yield break;
    }

    /// <summary>
    /// Rewinds to the start of a module. A respawn module is shown only when that position is
    /// beyond 10, and its returned length is subtracted from the spawn z.
    /// </summary>
    public void RespawnNow()
    {
        float respawnDistance = sceneAssembler.GetModuleGeneratorScript().GetAModuleBeginningPosition();
        float lenth = 0f;
        if (respawnDistance > 10)
            lenth = sceneAssembler.ShowRespawnModule(respawnDistance);

        // Previous scenery assets are reloaded only when a particular previous scenery differs
        // from the current one and the module length is not 90.
        int c = ForrestSceneryManager.GetInstance().GetPreviousScenery();
        if (c == ForrestSceneryManager.SCENERY_ALABAMA
            && c != ForrestSceneryManager.GetInstance().GetActualScenery(false) && 90f != lenth)
            ForrestSceneryManager.GetInstance().InitNextSceneryAssets(ForrestSceneryManager.GetInstance().GetPreviousScenery());

        sceneAssembler.ResetAllResettableObjects();
        sceneAssembler.GetManagerInputScript().ClearInputs();
        // Clears movement flags before repositioning, so a jump or lane change from the death
        // frame does not continue after respawn.
        StopActions();
        lives = 1;
        lastHitTime = 0;
        sceneAssembler.GetPowerupCounterManager().ResetCountdown();
        if (hangGlider)
        {
            hangGlider = false;
            itemsManager.DeactivateItem((int)ItemsManager.ItemType.hang_glider);
            hangGliderGoingDown = false;
            hangGliderGoingUp = false;
            actualHeight = 0;
        }
        actualLane = 2;
        sceneAssembler.GetScoreScript().SetLastDistance(Mathf.FloorToInt(myTransform.position.z));
        if (myShadow)
        {
            myShadow.SetActive(true);
        }
        else
        {
            myShadow = sceneAssembler.GetForrestShadow();
        }
        GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_CONTINUE, false);
		GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_CONTINUE_EXTENDED, false);
        GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_HUD);
        myAnimator.SetInteger("animationState", 1);
        // The runner is placed at the centre lane x of 4.5, slightly above the floor, one unit
        // past the module start.
        myTransform.position = new Vector3(middleXCoordinateTracks[2], 0.1f, respawnDistance + 1f - lenth);
        sceneAssembler.GetSmoothCameraScript().RestoreDefaultCameraPosition(true);
        isAlive = true;
        receiveInputs = true;
        // Speed restarts from the initial value, but futureVz is kept, so Accelerate ramps back up
        // to the previous target.
        vZ = sceneAssembler.GetLevelManagerScript().forrestInitialSpeed;
        sceneAssembler.GetModuleGeneratorScript().VelocityStepBack();
        AchievementProgressManager.GetInstance().ActionContinue();
    }

    /// <summary>
    /// With no respawn point this runs RespawnNow and returns. Otherwise the code below moves the
    /// runner to respawnPoint.position.
    /// </summary>
    public void RespawnAt(Transform location = null)
    {
        // A passed location replaces respawnPoint for later calls too, so later deaths also take
        // the tutorial path in Die.
        if (location != null)
        {
            respawnPoint = location;
        }

        if (respawnPoint == null)
        {
            RespawnNow();
            return;
        }


        sceneAssembler.ResetAllResettableObjects();
        sceneAssembler.GetManagerInputScript().ClearInputs();
        sceneAssembler.GetPowerupCounterManager().ResetCountdown();
        sceneAssembler.GetScoreScript().SetLastDistance(Mathf.FloorToInt(myTransform.position.z));
        sceneAssembler.GetSmoothCameraScript().RestoreDefaultCameraPosition(true);

        GUIManager.GetInstance().StopGestureIndication();
        GUIManager.GetInstance().DismissHUDDialog(0f);

        if(OnForrestDeathEvent != null)
        {
            OnForrestDeathEvent();
        }

        StopActions();

        lives = 1;
        lastHitTime = 0;
        if (hangGlider)
        {
            hangGlider = false;
            itemsManager.DeactivateItem((int)ItemsManager.ItemType.hang_glider);
            hangGliderGoingDown = false;
            hangGliderGoingUp = false;
            actualHeight = 0;
        }
        actualLane = 2;

        if (myShadow)
        {
            myShadow.SetActive(true);
        }
        else
        {
            myShadow = sceneAssembler.GetForrestShadow();
        }
        GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_CONTINUE, false);
        GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_CONTINUE_EXTENDED, false);
        GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_HUD);
        myAnimator.SetInteger("animationState", 1);
        // X comes from the respawn point rather than a lane centre, while actualLane is set to 2
        // regardless. Unlike RespawnNow, this path leaves vZ unchanged.
        myTransform.position = new Vector3(respawnPoint.position.x, 0.1f, respawnPoint.position.z);
        isAlive = true;
        receiveInputs = true;
    }

    /// <summary>
    /// Returns to plain running: no jump, fall, roll or lane change, the resting downward push
    /// restored, and the full collider. Glider and mower flags are left as they are.
    /// </summary>
    public void StopActions()
    {
        jumpingState = JUMPING_STATE_NOJUMPING;
        isJumping = false;
        isFalling = false;
        isChangingTrack = false;
        isRolling = false;
        velocityVector.x = 0;
        velocityVector.y = -4;
        ResetCollider();
        slideSmoke.Stop();
    }

    public void ResetCollider()
    {
        myCharacterController.center = new Vector3(colliderCenterX, colliderCenterY, colliderCenterZ);
        myCharacterController.height = colliderHeight;
    }

    /// <summary>
    /// Saves the lives to restore later, keeping the current count only for the plus-two-lives
    /// item. Callers then set lives to int.MaxValue.
    /// </summary>
    public void SetInvulnerable()
    {
        if (wearAnItem && itemPlusTwoLives)
        {
            actualLives = lives;
        }
        else
        {
            actualLives = 1;
        }
    }
    /// <summary>
    /// Does nothing while an invulnerable removable power-up is active. Otherwise it restores the
    /// saved lives, or 1. The drop methods call it by name after a delay.
    /// </summary>
    public void SetVulnerable()
    {
        if (SceneAssembler.thereIsAPowerupActive
            && SceneAssembler.GetInstance().GetItemsManager().removablePowerUpActive != null
            && SceneAssembler.GetInstance().GetItemsManager().removablePowerUpActive.invulnerable)
                return;
        if (wearAnItem && itemPlusTwoLives)
        {
            lives = actualLives;
        }
        else
        {
            lives = 1;
        }
    }
    /// <summary>
    /// Rejects indices outside 0 to 4. The destination x and both lane indices are updated before
    /// the mode branches, so LaneChangeAction always sees a consistent target.
    /// </summary>
    private void StartLaneChange(int destinationLane)
    {
        if (middleXCoordinateTracks.Length <= destinationLane || destinationLane < 0)
        {
            return;
        }
        isChangingTrack = true;
        XDestinationCoordInLaneChange = middleXCoordinateTracks[destinationLane];
        previousLane = actualLane;
        actualLane = destinationLane;
        // Vehicles move sideways at a fixed 8 units/s. The mower plays its own turn sound and the
        // glider plays none; both return before the common lane-change sound.
        if (lawnMower)
        {
            if (destinationLane < previousLane)
            {
                myAnimator.SetInteger("LawmMowerControl", 2);
                velocityVector.x = -8;
            }
            else if (destinationLane > previousLane)
            {
                myAnimator.SetInteger("LawmMowerControl", 1);
                velocityVector.x = 8;
            }
            else
            {
                Debug.Log("<color=orange>It's happening something weird. It's trying to lane change to same lane.</color>");
            }
            SoundManager.PlayOneShot(soundManager.cortacespedGiro);
            return;
        }
        else if (hangGlider)
        {
            if (destinationLane < previousLane)
            {
                myAnimator.SetInteger("HangGliderControl", 3);
                velocityVector.x = -8;
            }
            else if (destinationLane > previousLane)
            {
                myAnimator.SetInteger("HangGliderControl", 2);
                velocityVector.x = 8;
            }
            else
            {
                Debug.Log("<color=orange>It's happening something weird. It's trying to lane change to same lane.</color>");
            }
            return;
        }
        else
        {
            // Changing lanes on foot ends a roll early and restores the full collider.
            if (isRolling)
            {
                isRolling = false;
                ResetCollider();
                slideSmoke.Stop();
            }
            if (destinationLane < previousLane)
            {
                if (!isJumping && !isFalling)
                {
                    myAnimator.SetInteger("animationState", 6);
                }
                velocityVector.x = -VX;
                AchievementProgressManager.GetInstance().ActionLaneChanges(false);
                if (TargetCounterChangeLane != null)
                {
                    TargetCounterChangeLane(1);
                }
            }
            else if (destinationLane > previousLane)
            {
                if (!isJumping && !isFalling)
                {
                    myAnimator.SetInteger("animationState", 5);
                }
                velocityVector.x = VX;
                AchievementProgressManager.GetInstance().ActionLaneChanges(true);
                if (TargetCounterChangeLane != null)
                {
                    TargetCounterChangeLane(1);
                }
            }
            else
            {
                Debug.Log("<color=orange>It's happening something weird. It's trying to lane change to same lane.</color>");
            }
            if(isJumping || isFalling)
            {
                AchievementProgressManager.GetInstance().ActionAirLaneChanges();
            }
        }
        SoundManager.PlayOneShot(soundManager.changeTrackClip);
    }

    /// <summary>
    /// Arrival counts once the runner is within 0.1 of the target in its direction of travel, and
    /// passing it counts too. For example, moving right toward 4.5, x = 4.42 gives 0.08 &lt; 0.1.
    /// </summary>
    private void LaneChangeAction()
    {
        if (!laneChangeReached)
        {
            if (actualLane > previousLane)
            {
                if (XDestinationCoordInLaneChange - myTransform.position.x < 0.1f)
                {
                    laneChangeReached = true;
                }
            }
            else if (actualLane < previousLane)
            {
                if (XDestinationCoordInLaneChange - myTransform.position.x > -0.1f)
                {
                    laneChangeReached = true;
                }
            }
        }
        if (laneChangeReached)
        {
            laneChangeReached = false;
            // Arriving at edge lane 0 or 4 counts as a side hit and sends the runner back.
            if (actualLane == 0 || actualLane == 4)
            {
                ReturnToPreviousTrack();
            }
            else
            {
                // A cached sideways input keeps the x velocity for the one-frame wait before the
                // cached change starts. Any other case stops sideways motion.
                if (thereIsACachedMovement)
                {
                    if(cachedMovement != CachedMovement.Left && cachedMovement != CachedMovement.Right)
                    {
                        velocityVector.x = 0;
                    }
                }
                else
                {
                    velocityVector.x = 0;
                }
                // Snaps the remaining distance in one direct Move so the runner ends exactly on
                // the lane centre.
                myCharacterController.Move(new Vector3(XDestinationCoordInLaneChange - myTransform.position.x, 0, 0));
                if (hangGlider || lawnMower)
                {
                    if (hangGlider)
                    {
                        myAnimator.SetInteger("HangGliderControl", 1);
                    }
                    else
                    {
                        if (lawnMower)
                        {
                            myAnimator.SetInteger("LawmMowerControl", 0);
                        }
                    }
                }
                else
                {
                    if (!isJumping && !isFalling && !isRolling)
                    {
                        myAnimator.SetInteger("animationState", 1);
                    }
                }
                isChangingTrack = false;
                if (thereIsACachedMovement)
                {
                    ProcessCachedMovement();
                }
            }
        }
    }

    /// <summary>
    /// Timed side-hit rule. A first hit, or one more than 2.5 s after the last recorded hit, only
    /// bounces. A hit at t = 11.5 after one at t = 10 is 1.5 s apart, so it calls Die, except on
    /// the glider. If the runner survives, lastHitTime returns to 0, so the next hit counts as a
    /// first one again.
    /// </summary>
    public void ReturnToPreviousTrack()
    {
		float time = Time.time;
		if (lastHitTime == 0 || time - lastHitTime > MINIMUN_TIME_BETWEEN_HITS)
		{
			lastHitTime = time;
			ReturnToPreviousTrackAction(previousLane);
		}
		else
		{
			if (lives <= 1)
			{
				deathType = DeathType.BySideCrash;
			}
			if (!hangGlider && Die())
			{
				SoundManager.PlayOneShot(soundManager.sideCrash);
			}
			else
			{
				lastHitTime = 0; //para amortiguar el crash
				ReturnToPreviousTrackAction(previousLane);
			}
		}
    }

    /// <summary>
    /// Bouncing from edge lane 0 to lane 1 leaves previousLane at 0 and actualLane at 1 with
    /// positive x speed. isChangingTrack stays true, so LaneChangeAction steers to the new target
    /// from the next frame.
    /// </summary>
    private void ReturnToPreviousTrackAction(int nextTrack)
    {
        Debug.Log("<color=yellow>ReturnToPreviousTrackAction nextTrack "+ nextTrack +"</color>");
        if (!hangGlider && !lawnMower)
        {
            StartCoroutine(PlayLandingRun());
        }
        XDestinationCoordInLaneChange = middleXCoordinateTracks[nextTrack];

        previousLane = actualLane;
        actualLane = nextTrack;
        Debug.Log("<color=orange>XDestinationCoordInLaneChange " + XDestinationCoordInLaneChange + " previousLane/actualLane " + previousLane + " actualLane = nextTrack " + actualLane + "</color>");

        if (nextTrack < previousLane)
        {
            velocityVector.x = -VX;
        }
        else if (nextTrack > previousLane)
        {
            velocityVector.x = VX;
        }
        else
        {
            Debug.LogError("It's happening something weird in (ReturnToPreviousTrackAction). It's trying to lane change to same lane.");
        }
        if (!isChangingTrack)
        {
            isChangingTrack = true;
        }
    }

	/// <summary>
	/// Applies the same 2.5-second hit rule as ReturnToPreviousTrack, but never moves the runner
	/// between lanes.
	/// </summary>
	public void LittleTouchAnimation()
	{
		float time = Time.time;
		if (lastHitTime == 0 || time - lastHitTime > MINIMUN_TIME_BETWEEN_HITS)
		{
			lastHitTime = time;
			if (!hangGlider && !lawnMower)
			{
			    StartCoroutine(PlayLandingRun());
			}
		}
		else
		{

			if (lives <= 1)
			{
				deathType = DeathType.BySideCrash;
			}
			if (!hangGlider && Die())
			{
				SoundManager.PlayOneShot(soundManager.sideCrash);
			}
			else
			{
				lastHitTime = 0; //para amortiguar el crash
				if (!hangGlider && !lawnMower)
				{
				    StartCoroutine(PlayLandingRun());
				}
			}
		}
	}

    /// <summary>
    /// Keeps ReturningByCrash true for nine frames, then clears it.
    /// </summary>
    IEnumerator PlayLandingRun()
    {
        myAnimator.SetBool("ReturningByCrash", true);
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        myAnimator.SetBool("ReturningByCrash", false);
    }

    /// <summary>
    /// Cancels a roll, records the take-off height and zeroes vertical speed, so JumpAction's
    /// direct moves alone set the rise. Random.Range with ints excludes the maximum, so the variant
    /// is 1, 2 or 3, or 4 with the net.
    /// </summary>
    void StartJump()
    {
        isJumping = true;
        if (isRolling)
        {
            isRolling = false;
            ResetCollider();
            slideSmoke.Stop();
        }
        initialJumpingHeight = myTransform.position.y;
        if (!shrimpNet)
        {
            myAnimator.SetInteger("randomJump", UnityEngine.Random.Range(1, 4));
        }
        else
        {
            myAnimator.SetInteger("randomJump", 4);
        }
        myAnimator.SetInteger("animationState", 2);
        lastJumpingAnimPercentage = 0;
        velocityVector.y = 0;
        SoundManager.PlayOneShot(soundManager.jumpClip);
        AchievementProgressManager.GetInstance().ActionJump();
        if (TargetCounterJump != null)
        {
            TargetCounterJump(1);
        }
        if (x2TravelDistance)
        {
            goldenFootSteps.Pause();
        }
        lastJump = Time.time;
        // jumpingState becomes UP one frame later, after the animator has entered the jump state,
        // so JumpAction starts reading the curve from that state.
        StartCoroutine(PlayOneShotJumpAnim());
    }

    IEnumerator PlayOneShotJumpAnim()
    {
        yield return null;
        jumpingState = JUMPING_STATE_UP;
        yield break;
    }

    /// <summary>
    /// While rising, moves the runner so that y = take-off height + jumpHeight * curve, and only
    /// upward. For example, with a take-off height of 0, a curve of 0.5 and a jump height of 2.8,
    /// the target is 1.4; if y is 1.1, the move is 0.3. When the curve drops after passing 0.9, the
    /// jump switches to falling at y -1.
    /// </summary>
    void JumpAction()
    {
        jumpingAnimPercentage = myAnimator.GetFloat("JumpingPositionPercentage");
        if (lastJumpingAnimPercentage > jumpingAnimPercentage && lastJumpingAnimPercentage > 0.9f)
        {
            jumpingState = JUMPING_STATE_DOWN;
            velocityVector.y = -1;
            isFalling = true;
        }
        if (jumpingState == JUMPING_STATE_UP && jumpingAnimPercentage > lastJumpingAnimPercentage)
        {
            lastJumpingAnimPercentage = jumpingAnimPercentage;
            float toMove = initialJumpingHeight + jumpHeight * jumpingAnimPercentage - myTransform.position.y;
            if (toMove > 0)
            {
                myCharacterController.Move(new Vector3(0, toMove, 0));
            }
        }
    }

    /// <summary>
    /// Ends a jump or fall: flags cleared, the resting downward push restored, and landing or slide
    /// effects played. Any cached input is replayed last.
    /// </summary>
    public void StopJumping()
    {
        isFalling = false;
        isJumping = false;
        jumpingState = JUMPING_STATE_NOJUMPING;
        velocityVector.y = -4;
        if (!isRolling)
        {
            landingSmoke.Play();
            myAnimator.SetInteger("animationState", 1);
            SoundManager.PlayOneShot(soundManager.land);
        }
        else
        {
            slideSmoke.Play();
        }
        if (thereIsACachedMovement)
        {
            ProcessCachedMovement();
        }
        if (x2TravelDistance && goldenFootSteps.isPaused)
        {
            goldenFootSteps.Play();
        }
    }

    /// <summary>
    /// Halves the collider centre y and sets its height to radius * 2.4. A mid-air roll ends the
    /// rise, forces a fall of at least 6 units/s and adds 1 to the distance. Swiping down again
    /// while rolling restarts the distance from the current z with the smaller vZ * 0.1 term and
    /// fires no events.
    /// </summary>
    void StartRoll()
    {
        if (!isRolling)
        {
            isRolling = true;
            myCharacterController.center = new Vector3(colliderCenterX, colliderCenterY * 0.5f, colliderCenterZ);
            myCharacterController.height = myCharacterController.radius * MULTIPLIER_RADIOUS_HEIGHT_ROLL;
            myAnimator.SetInteger("animationState", 4);
            rollingInitialZPosition = myTransform.position.z;
            rollingDistance = rollDistance + vZ * 0.25f;
            if (isJumping)
            {
                jumpingState = JUMPING_STATE_NOJUMPING;
                isFalling = true;
                rollingDistance++;
                if (velocityVector.y > -6)
                {
                    velocityVector.y = -6;
                }
                SoundManager.PlayOneShot(soundManager.rollClip);
                AchievementProgressManager.GetInstance().ActionRoll();
                if (TargetCounterRoll != null)
                {
                    TargetCounterRoll(1);
                }
            }
            else
            {
                slideSmoke.Play();

                SoundManager.PlayOneShot(soundManager.slideClip);
                AchievementProgressManager.GetInstance().ActionSlide();
                if (TargetCounterSlide != null)
                {
                    TargetCounterSlide(1);
                }
            }
        }
        else
        {
            rollingInitialZPosition = myTransform.position.z;
            rollingDistance = rollDistance + vZ * 0.1f;
        }
    }

    /// <summary>
    /// Ends the roll once the runner has gone rollingDistance forward from where it started, and
    /// restores the run animation and collider.
    /// </summary>
    private void RollAction()
    {
        if (myTransform.position.z - rollingInitialZPosition >= rollingDistance)
        {
            isRolling = false;

            myAnimator.SetInteger("animationState", 1);
            slideSmoke.Stop();
            ResetCollider();
        }
    }

    /// <summary>
    /// Sideways speed equals forward speed until that reaches 16, then stays at 16 for good. At vZ
    /// 12, crossing the 3-unit gap between lanes takes 0.25 s.
    /// </summary>
    private float VX
    {
        get
        {
            if (!reachedXMaxSpeed)
            {
                if (vZ < maxXSpeed)
                {
                    return vZ;
                }
                else
                {
                    reachedXMaxSpeed = true;
                    return maxXSpeed;
                }
            }
            else
            {
                return maxXSpeed;
            }
        }
    }

    /// <summary>
    /// Every later animator parameter write in this class goes to the new animator.
    /// </summary>
    public void SetUsedAnimator(Animator anim)
    {
        myAnimator = anim;
    }

    #endregion

    #region HANGGLIDER

    /// <summary>
    /// Level is chosen from y with heights 18 and 30: below 9 gives level 0, below 24 gives level
    /// 1, otherwise level 2. After 0.1 s the runner climbs from level 0 or descends from level 2.
    /// powerActivationTime starts the 1 s lock on removal by swipe.
    /// </summary>
    public void TakeHangGlider()
    {
        SetInvulnerable();
        lives = int.MaxValue;
        myAnimator.SetBool("DropHGlider", false);
        myAnimator.SetTrigger("TakeHangGlider");
        jumpingState = JUMPING_STATE_NOJUMPING;
        isJumping = false;
        isFalling = false;
        isRolling = false;
        myCharacterController.center = new Vector3(colliderCenterX, colliderCenterY * 0.5f, colliderCenterZ);
        myCharacterController.height = myCharacterController.radius * 2;
        slideSmoke.Stop();
        velocityVector.y = 0;
        hangGlider = true;
        sceneAssembler.GetSmoothCameraScript().SetAndSaveCameraPosition(5, 7, false);
        if (myTransform.position.y < hangGliderHeight1 * 0.5f)
        {
            actualHeight = 0;
        }
        else if (myTransform.position.y < ((hangGliderHeight2 - hangGliderHeight1) * 0.5f) + hangGliderHeight1)
        {
            actualHeight = 1;
        }
        else
        {
            actualHeight = 2;
        }
        if(actualHeight == 0)
        {
            Invoke("GoUp", 0.1f);
        }else if(actualHeight == 2)
        {
            Invoke("GoDown", 0.1f);
        }
        
        myAnimator.SetInteger("animationState", 1);
        powerActivationTime = Time.time;
    }

    /// <summary>
    /// The runner drops into a fall at y -0.5, which Update accelerates. Lives are restored 2.4 s
    /// later through SetVulnerable.
    /// </summary>
    public void DropHangGlider()
    {
        myAnimator.SetBool("DropHGlider", true);
        myAnimator.SetInteger("HangGliderControl", 1);
        lastHitTime = 0;
        hangGlider = false;
        hangGliderGoingUp = false;
        hangGliderGoingDown = false;
        ResetCollider();
        sceneAssembler.GetSmoothCameraScript().RestoreDefaultCameraPosition(true);
        myAnimator.SetInteger("animationState", 3);
        velocityVector.y = -0.5f;
        isFalling = true;
        Invoke("SetVulnerable", MULTIPLIER_RADIOUS_HEIGHT_ROLL);
    }

    /// <summary>
    /// Called by name through Invoke. It reverses a descent by lowering actualHeight, so Update's
    /// climb branch aims back at the level the runner left. Idle at level 1, it does nothing.
    /// </summary>
    void GoUp()
    {
        if (hangGliderGoingDown)
        {
            actualHeight--;
            hangGliderGoingDown = false;
        }
        else if (actualHeight == 1)
        {
            return;
        }
        hangGliderGoingUp = true;
        myAnimator.SetInteger("HangGliderControl", 4);
        velocityVector.y = 8;
    }

    /// <summary>
    /// Mirror of GoUp. It reverses a climb by raising actualHeight and does nothing when idle on
    /// the ground.
    /// </summary>
    void GoDown()
    {
        if (hangGliderGoingUp)
        {
            actualHeight++;
            hangGliderGoingUp = false;
        }
        else if (actualHeight == 0)
        {
            return;
        }
        hangGliderGoingDown = true;
        myAnimator.SetInteger("HangGliderControl", 5);
        velocityVector.y = -8;
    }

    /// <summary>
    /// Keeps the full collider, unlike the glider, and starts the removal timer.
    /// </summary>
    public void TakeLawmMower()
    {
        SetInvulnerable();
        lives = int.MaxValue;
        lawnMower = true;
        jumpingState = JUMPING_STATE_NOJUMPING;
        isJumping = false;
        isFalling = false;
        isRolling = false;
        ResetCollider();
        myAnimator.SetBool("DropLawnMower", false);
        myAnimator.SetInteger("LawmMowerControl", 0);
        myAnimator.SetTrigger("TakeLawnMower");
        myAnimator.SetInteger("animationState", 1);

        powerActivationTime = Time.time;
    }

    /// <summary>
    /// Lives return through SetVulnerable after 1.2 s.
    /// </summary>
    public void DropLawmMower()
    {
        myAnimator.SetBool("DropLawnMower", true);
        lawnMower = false;
        Invoke("SetVulnerable", 1.2f);
    }

    /// <summary>
    /// Freezes movement and input and hides the character while FireForrest runs. It reuses glider
    /// mode with a first height of 5.6: below 2.8 gives level 0, and below 17.8 gives level 1.
    /// </summary>
    public void StartBoost(Transform canyonTransform)
    {
        receiveInputs = false;
        stopForrest = true;
        SetInvulnerable();
        lives = int.MaxValue;
        SceneAssembler.thereIsAPowerupActive = true;
        sceneAssembler.GetCharacterRenderer().enabled = false;
        StartCoroutine("FireForrest", canyonTransform);
        myAnimator.SetBool("DropHGlider", false);
        myAnimator.SetTrigger("TakeHangGlider");
        jumpingState = JUMPING_STATE_NOJUMPING;
        isJumping = false;
        isFalling = false;
        isRolling = false;
        myCharacterController.center = new Vector3(colliderCenterX, colliderCenterY * 0.5f, colliderCenterZ);
        myCharacterController.height = myCharacterController.radius * 2;
        slideSmoke.Stop();
        velocityVector.y = 0;
        hangGliderHeight1 = 5.6f;
        hangGlider = true;
        sceneAssembler.GetSmoothCameraScript().SetAndSaveCameraPosition(5, 7, false);
        if (myTransform.position.y < hangGliderHeight1 * 0.5f)
        {
            actualHeight = 0;
        }
        else if (myTransform.position.y < ((hangGliderHeight2 - hangGliderHeight1) * 0.5f) + hangGliderHeight1)
        {
            actualHeight = 1;
        }
        else
        {
            actualHeight = 2;
        }
        if (actualHeight == 0)
        {
            Invoke("GoUp", 0.1f);
        }
        else if (actualHeight == 2)
        {
            Invoke("GoDown", 0.1f);
        }

        myAnimator.SetInteger("animationState", 1);
        SoundManager.PlayOneShot(soundManager.startBoostIn);
        Invoke("PlayCountdownSound", 5f);
    }

    private void PlayCountdownSound()
    {
        SoundManager.PlayOneShot(soundManager.powerupCountdown);
    }

    /// <summary>
    /// After 0.7 s it detaches the launcher, swaps in the boost helmet and trail, and disables the
    /// level manager. Forward velocity is multiplied by 4, so 12 becomes 48, while vZ is left
    /// unchanged.
    /// </summary>
    IEnumerator FireForrest(Transform canyonTransform)
    {
        yield return new WaitForSeconds(0.7f);
        canyonTransform.parent = null;
        sceneAssembler.GetCharacterRenderer().enabled = true;
        if (wearAnItem)
        {
            itemsManager.UnequipItem();
            sceneAssembler.GetPowerupCounterManager().ResetCountdown();
        }
        itemsManager.EquipItem((int)ItemsManager.ItemType.canyon_helmet);
        itemsManager.ActivateItem((int)ItemsManager.ItemType.canyon_trail);
        sceneAssembler.GetLevelManagerScript().enabled = false;
        SetVelocityZ(velocityVector.z * 4f);
        stopForrest = false;
        sceneAssembler.GetSmoothCameraScript().ShakeCamera(5.5f, 0.4f);
        sceneAssembler.GetSetFieldOfView().SetFoV(110f);
        sceneAssembler.GetScoreScript().AddInstantScore(700);
        receiveInputs = true;
        StartCoroutine("FinishForrestFly");
        soundManager.PlayLoopSound(soundManager.startBoostLoop);
    }

    /// <summary>
    /// The start z is recorded before the 0.8 s wait. The position is then polled every 0.5 s until
    /// the runner is 300 units past it. After that the glider settings, field of view and level
    /// manager are restored, the speed is divided by 4, and the runner falls, becoming vulnerable 1
    /// s later.
    /// </summary>
    IEnumerator FinishForrestFly()
    {
        float firePointZ = myTransform.position.z;
        yield return new WaitForSeconds(0.8f);
        AchievementProgressManager.GetInstance().ActionUseStarBoost();
        // Integer Random.Range excludes the maximum, so the value is 6 or 7.
        myAnimator.SetInteger("HangGliderControl", UnityEngine.Random.Range(6, 8));
        while (true)
        {
            if (myTransform.position.z >= firePointZ + 300)
            {
                break;
            }
            yield return new WaitForSeconds(0.5f);
        }
        hangGliderHeight1 = 18;
        soundManager.StopLoopSound();
        SoundManager.PlayOneShot(soundManager.startBoostOut);
        myAnimator.SetBool("DropHGlider", true);
        myAnimator.SetInteger("HangGliderControl", 1);
        ResetCollider();
        lastHitTime = 0;
        hangGlider = false;
        hangGliderGoingUp = false;
        hangGliderGoingDown = false;
        itemsManager.DeactivateItem((int)ItemsManager.ItemType.canyon_trail);
        sceneAssembler.GetSetFieldOfView().SetFoV(80);
        sceneAssembler.GetSmoothCameraScript().RestoreDefaultCameraPosition(true);
        SetVelocityZ(velocityVector.z * 0.25f);
        sceneAssembler.GetLevelManagerScript().enabled = true;
        SceneAssembler.thereIsAPowerupActive = false;
        myAnimator.SetInteger("animationState", 3);
        velocityVector.y = -0.5f;
        isFalling = true;
        Invoke("SetVulnerable", 1f);
    }

    #endregion
    #region FACEBOOK MANAGERS

    /// <summary>
    /// Returns the ramped speed, which differs from velocityVector.z during a boost.
    /// </summary>
    public float GetVz()
    {
        return vZ;
    }

    public Transform GetTransform()
    {
        return transform;
    }

    /// <summary>
    /// Accelerate climbs toward the new value at acceleration per frame, but vZ never decreases
    /// when the target is lowered.
    /// </summary>
    public void SetFutureVz(float futureVz)
    {
        this.futureVz = futureVz;
    }

    #endregion
}
