/*
 * Drives one runner with a CharacterController that keeps pace with the forrest transform, along a
 * five-entry lane table. Its forward speed comes from forrest's z velocity scaled by the
 * animator's "runningSpeed" value. Awake caches components and copies forrestControl's velocity,
 * Init (called by FacebookGuyManager) sets the spawn offset, lanes and points threshold, and Start
 * builds the lane x coordinates and records the collider's original shape. While isAlive and not
 * stopped, each Update sets speed, checks the score against points, moves by velocityVector and
 * then advances any lane change, jump or slide. After Die sets isStopped, Update only lets it sink
 * until forrest is more than 10 units past it, then asks the manager to respawn it, spawn the next
 * one or remove it.
 */
using UnityEngine;
using System;

public class FacebookGuyControl : MonoBehaviour
{
    /// <summary>
    /// Reference body the runner paces against: every distance in ChangeCharacterSpeed and the
    /// despawn check is measured from its z position.
    /// </summary>
    public Transform forrest;
    /// <summary>
    /// Floor height used by the Update checks; SpawnNow sets it to 0.
    /// </summary>
    public float initialY;

    public const int NUMBER_OF_TRACKS = 3;
    /// <summary>
    /// Spacing between lane centres in world x; Start steps the lane table by this amount.
    /// </summary>
    public const float WIDTH_TRACK = 3f;
    private const int JUMPING_STATE_NOJUMPING = 0;
    private const int JUMPING_STATE_UP = 1;
    private const int JUMPING_STATE_DOWN = 2;
    private const int RUNNING_STATE_RUNNING = 0;
    private const int RUNNING_STATE_ACCELERATING = 1;
    private const int RUNNING_STATE_STOPPING = 2;
    private const float MINIMUN_TIME_BETWEEN_HITS = 2.5f;

    private int jumpingState;
    /// <summary>
    /// Height gained over a full jump, where the jump percentage runs from 0 to 1 in JumpAction.
    /// </summary>
    private int jumpHeight = 3;
    /// <summary>
    /// Base z distance a slide covers, before StartSlide adds vZ * 0.1.
    /// </summary>
    private float slideDistance = 2f;

    [NonSerialized]
    public bool isAlive;
    [NonSerialized]
    public bool isFalling;
    [NonSerialized]
    public bool isJumping;
    [NonSerialized]
    public bool isChangingTrack;
    [NonSerialized]
    public float lastHitTime;

    private bool isSliding;
    private bool reachedXMaxSpeed;
    private bool canFallByBorders = false;

    private float initialJumpingHeight;
    private float lastJumpingAnimPercentage;
    private float jumpingAnimPercentage;

    /// <summary>
    /// Movement per second passed to Move each frame; the negative y keeps pulling the runner down,
    /// and Awake replaces the whole vector with forrestControl's velocity when that exists.
    /// </summary>
    public Vector3 velocityVector = new Vector3(0, -4, 11);
    [NonSerialized]
    public float zOffset = 5;
    [NonSerialized]
    public float vZ = 10; // = velocityVector.z

    private float slidingDistance;
    private float colliderHeight;
    private float colliderCenterX;
    private float colliderCenterY;
    private float colliderCenterZ;

    /// <summary>
    /// Index into middleXCoordinateTracks; lane 2 is x 4.5, the x SpawnNow uses.
    /// </summary>
    [NonSerialized]
    public int actualLane = 2;
    [NonSerialized]
    public int previousLane = 2;
    private float XDestinationCoordInLaneChange;
    private float rollingInitialZPosition;
    /// <summary>
    /// Cap on VX, the lateral speed during lane changes.
    /// </summary>
    private float maxXSpeed = 16;

    /// <summary>
    /// Lane centre x per lane index 0..4; see Start for how the values come out.
    /// </summary>
    private float[] middleXCoordinateTracks;
    /// <summary>
    /// Delta time cached once per Update so the movement and the snap threshold in LaneChangeAction
    /// use the same frame time.
    /// </summary>
    private float myDeltaTime;

    private Transform myTransform;
    private CharacterController myCharacterController;
    private Animator myAnimator;
    private ForrestControl forrestControl;

    private float lookBackDegrees = 0;
    private float maxLookBackDegrees = 40;
    private bool isLookingBack = false;
    /// <summary>
    /// Spine and neck bones, looked up lazily on the first AnimationMove and then reused.
    /// </summary>
    private Transform[] lookBackTransforms = null;

    /// <summary>
    /// Score of the friend this runner stands for; ProcessScore and the stopped branch of Update
    /// compare the live score against it.
    /// </summary>
    private float points;
    private bool isStopped;
    private Score scoreManager;
    private float speed;
    private int runningState;

    /// <summary>
    /// Prepares the runner for a new friend without making it move: isAlive stays as the caller
    /// sets it, and isStopped is cleared so a runner that died can be reused.
    /// </summary>
    public void Init(FBUserDAO user, float maxPoints)
    {
        this.zOffset = SceneAssembler.GetInstance().GetModuleGeneratorScript().createDistance * 0.8f;
        this.forrest = SceneAssembler.GetInstance().GetForrestTransform();
        this.isStopped = false;
        this.isJumping = false;
        this.isChangingTrack = false;
        this.actualLane = 2;
        this.previousLane = 2;
        this.points = maxPoints;
    }
	// Use this for initialization
	void Start ()
    {
        // Keeps the collider's original height and centre so StartSlide can shrink it and
        // ResetCollider can restore it.
        canFallByBorders = false;
        colliderHeight = myCharacterController.height;
        colliderCenterX = myCharacterController.center.x;
        colliderCenterY = myCharacterController.center.y;
        colliderCenterZ = myCharacterController.center.z;
        slidingDistance = slideDistance;

        middleXCoordinateTracks = new float[NUMBER_OF_TRACKS + 2];
        // Worked values: the loop gives -1.5, 1.5, 4.5, 7.5, 10.5, then the two edge entries are
        // replaced, so the final table is 0.15, 1.5, 4.5, 7.5, 8.85.
        middleXCoordinateTracks[0] = -1.5f;
        for(int i=1;i<middleXCoordinateTracks.Length;++i)
        {
            middleXCoordinateTracks[i] = middleXCoordinateTracks[i - 1] + WIDTH_TRACK;
        }
        // The first coordinate has to be the middle of the track and at the end of the path there is a more track
        middleXCoordinateTracks[0] = 0.15f;
        middleXCoordinateTracks[middleXCoordinateTracks.Length - 1] = 8.85f;
        previousLane = actualLane;

        this.scoreManager = SceneAssembler.GetInstance().GetScoreScript();
        this.myAnimator = GetComponent<Animator>();
        // State 5 is the same state Die sets, so the runner stays in it until SpawnNow switches to
        // state 0.
        this.ChangeAnimationState(5);
    }

    /// <summary>
    /// Runs before Start, so myCharacterController and forrestControl exist by the time Start and
    /// Update read them.
    /// </summary>
    void Awake()
    {
        myTransform = transform;
        forrest = SceneAssembler.GetInstance().GetForrestTransform();
        forrestControl = SceneAssembler.GetInstance().GetForrestControlScript();
        if (forrestControl != null)
        {
            // Copies the components into a new vector, so later changes to velocityVector here do
            // not alter forrestControl's vector.
            velocityVector = new Vector3(forrestControl.velocityVector.x, forrestControl.velocityVector.y, forrestControl.velocityVector.z);
        }
        myCharacterController = GetComponent<CharacterController>();
        CharacterController characterController = GetComponent<CharacterController>();
        characterController.detectCollisions = true;
        // The runner stays inactive until FacebookGuyManager.SpawnNow sets isAlive.
        this.isAlive = false;
    }

	// Update is called once per frame
	void Update ()
    {
        myDeltaTime = Time.deltaTime;
        if (isAlive && !isStopped)
        {
            // Order matters: ChangeCharacterSpeed sets velocityVector.z, then ProcessScore may
            // replace it or call Die before Move uses it this frame.
            ChangeCharacterSpeed();
            ProcessScore(this.scoreManager.ScoreValue);

            myCharacterController.Move(velocityVector * myDeltaTime);

            if (isChangingTrack)
            {
                LaneChangeAction();
            }
            if (isJumping)
            {
                JumpAction();
            }
            if (isSliding)
            {
                SlideAction();
            }

            if (forrestControl.isAlive)
            {
                if (myTransform.position.y < initialY)
                {
                    Vector3 auxVector = myTransform.position;
             
                    auxVector.Set(myTransform.position.x, initialY, myTransform.position.z);
                }
            }
            // Falling far below the track ends the run the same way as a score overtake.
            if (myTransform.position.y < -100)
            {
                Die();
            }
        }
        else if (isStopped)
        {
            // Once stopped, the runner loses all forward and sideways speed and only sinks at 4
            // units per second.
            velocityVector.x = 0;
            velocityVector.y = -4;
            velocityVector.z = 0;
            myCharacterController.Move(velocityVector * myDeltaTime);
            if (myTransform.position.y < initialY)
            {
                Vector3 auxVector = myTransform.position;

                auxVector.Set(myTransform.position.x, initialY, myTransform.position.z);
            }

            // Waits until forrest has passed the stopped runner by more than 10 units, so the
            // replacement happens out of view behind the player.
            if (forrest.position.z > myTransform.position.z + 10)
            {
                // A live score still more than 100 below points brings this same friend back
                // through Respawn; otherwise the next friend is spawned while lastSolrenia is set,
                // and the runner is removed when it is not.
                if (scoreManager.ScoreValue < points - 100)
                    FacebookGuyManager.Instance.Respawn();
                else if (FacebookGuyManager.Instance.ThereAreMoreFreds())
                    FacebookGuyManager.Instance.Spawn();
                else if (!FacebookGuyManager.Instance.ThereAreMoreFreds())
                    FacebookGuyManager.Instance.ClearCurrentSolrenia();
            }
        }
    }

    void LateUpdate()
    {
        // Runs after the animator has posed the bones, so the extra rotation is added on top of
        // the animation; it is skipped while the game is slowed below 0.9 time scale.
        if(Time.timeScale >= 0.9 && isLookingBack)
            AnimationMove();
    }

    /// <summary>
    /// Turns the spine and neck toward forrest by 2 degrees more each frame, up to 40 degrees, with
    /// the sign set by which side of the runner forrest is on; after 20 frames the angle stays at
    /// the 40 degree limit.
    /// </summary>
    void AnimationMove()
    {
        if (isLookingBack || lookBackDegrees != 0)
        {
            float speed = 2;
            float maxDegrees = isLookingBack ? maxLookBackDegrees : 0;
            float sign = 1;
            if (forrest.position.x > transform.position.x)
                sign = -1;
            lookBackDegrees += speed * sign;
            if (lookBackDegrees > maxDegrees)
                lookBackDegrees = maxDegrees;
            else if (lookBackDegrees < -maxDegrees)
                lookBackDegrees = -maxDegrees;

            if (lookBackTransforms == null)
            {
                // Bones are matched by exact name; any bone not found stays null and is skipped
                // when rotating.
                Transform[] transforms = myAnimator.GetComponentsInChildren<Transform>();
                lookBackTransforms = new Transform[3];
                for (int i = 0, l = transforms.Length; i < l; i++)
                {
                    Transform t = transforms[i];
                    string tName = t.name;
                    if (tName.Equals("Spine_Low"))
                        lookBackTransforms[0] = t;
                    else if (tName.Equals("Spine_Upper"))
                        lookBackTransforms[1] = t;
                    else if (tName.Equals("Neck_Root"))
                        lookBackTransforms[2] = t;
                }
            }

            if (lookBackTransforms != null)
            {
                Vector3 vector = new Vector3(lookBackDegrees, 0, 0);
                for (int i = 0, l = lookBackTransforms.Length; i < l; i++)
                {
                    if (lookBackTransforms[i] != null)
                        lookBackTransforms[i].Rotate(vector);
                }
            }
        }
    }

    #region Movement methodos

    /// <summary>
    /// Values used here: 0 running, 1 jump, 2 slide, 3 change to a lower lane, 4 change to a higher
    /// lane, 5 the state set by Die and Start.
    /// </summary>
    public void ChangeAnimationState(int state)
    {
        if (myAnimator != null)
            myAnimator.SetInteger("animationState", state);
    }

    /// <summary>
    /// Paces the runner against forrest by z gap. Example with forrest speed 10: past 20 units
    /// ahead it starts slowing and shows the avatar; under 5 it accelerates from at least 0.5 and
    /// looks back; under 2.5 it jumps to 1.5; past 6 while looking back it hides the avatar again.
    /// </summary>
    void ChangeCharacterSpeed()
    {
        if (!isStopped)
        {
            float forrestSpeed = forrestControl.velocityVector.z;
            float deltaZ = transform.position.z - forrest.position.z;
            speed = myAnimator.GetFloat("runningSpeed");
            float startStoppingDistance = forrestSpeed * 2;
            float startRunningDistance = forrestSpeed / 2;
            if (deltaZ > startStoppingDistance && runningState != RUNNING_STATE_STOPPING)
            {
                runningState = RUNNING_STATE_STOPPING;
                FacebookGuyManager.Instance.ShowAvatar(true);
            }
            else if (deltaZ < startRunningDistance)
            {
                runningState = RUNNING_STATE_ACCELERATING;
                if (!isLookingBack)
                    LookBack();
                if (speed < 0.5f)
                    speed = 0.5f;
                if (deltaZ < startRunningDistance / 2)
                {
                    speed = 1.5f;
                    runningState = RUNNING_STATE_RUNNING;
                }
            }
            else if (deltaZ > startRunningDistance + 1 && isLookingBack)
            {
                isLookingBack = false;
                FacebookGuyManager.Instance.ShowAvatar(false);
            }
            else if (runningState != RUNNING_STATE_STOPPING)
            {
                runningState = RUNNING_STATE_RUNNING;
            }

            if (runningState == RUNNING_STATE_STOPPING)
            {
                // Speed changes by 0.005 per frame, so a stop from 1 to 0 takes 200 frames and
                // acceleration is capped back to 0.9 once it passes 1.
                speed -= 0.005f;
                if (speed < 0)
                {
                    speed = 0;
                    runningState = RUNNING_STATE_RUNNING;
                }
            }
            else if (runningState == RUNNING_STATE_ACCELERATING)
            {
                speed += 0.005f;
                if (speed > 1)
                {
                    speed = 0.9f;
                    runningState = RUNNING_STATE_RUNNING;
                }
            }
            // The 0.1 keeps the runner moving at speed 0; with forrest at 10, speed 1.5 gives 16
            // units per second and speed 0 gives 1.
            velocityVector.z = forrestSpeed * (speed + 0.1f);
            myAnimator.SetFloat("runningSpeed", speed);
        }
        else
        {
            velocityVector.z = 0;
        }
    }

    void LookBack()
    {
        // Only the first call resets the angle, so repeated calls while already looking back do
        // not restart the turn.
        if (!isLookingBack)
        {
            isLookingBack = true;
            lookBackDegrees = 0;
        }
    }

    /// <summary>
    /// Example with points 1000: a score above 900 stops the runner, a score above 700 slows it to
    /// 0.9 of forrest's speed and sets "runningSpeed" to 0.5.
    /// </summary>
    void ProcessScore(int scoreValue)
    {
        float forrestSpeed = forrestControl.velocityVector.z;
        if (scoreValue > points - 100)
        {
            Die();
        }
        else if (scoreValue > points - 300)
        {
            velocityVector.z = forrestSpeed * 0.9f;
            myAnimator.SetFloat("runningSpeed", 0.5f);
        }
    }

    /// <summary>
    /// Records the starting height so JumpAction can raise the runner relative to it.
    /// </summary>
    public void StartJump()
    {
        if (!isStopped)
        {
            initialJumpingHeight = myTransform.position.y;

            jumpingAnimPercentage = 0;
            lastJumpingAnimPercentage = 0;
            isJumping = true;
            jumpingState = JUMPING_STATE_UP;
            ChangeAnimationState(1);
        }
    }

    /// <summary>
    /// The jump percentage rises by 0.05 per frame; while rising the runner is moved up to
    /// initialJumpingHeight + 3 * percentage, so at 0.5 it targets 1.5 above the start. After the
    /// 21st frame the stored percentage passes 1 and the next frame switches to falling.
    /// </summary>
    private void JumpAction()
    {
        if (!isStopped)
        {
            jumpingAnimPercentage += (0.05f);
            if (lastJumpingAnimPercentage > 1)
            {
                jumpingState = JUMPING_STATE_DOWN;
                velocityVector.y = -4;
                isFalling = true;
            }

            if (jumpingState == JUMPING_STATE_UP)
            {
                lastJumpingAnimPercentage = jumpingAnimPercentage;

                // y(x) = inicialPosY + jumpHeight * x
                float jumpingHeightDisplacement = (initialJumpingHeight + jumpHeight * jumpingAnimPercentage) - myTransform.position.y;

                // Only upward corrections are applied, so gravity from velocityVector is never
                // countered with a downward move here.
                if (jumpingHeightDisplacement > 0)
                    myCharacterController.Move(new Vector3(0, jumpingHeightDisplacement, 0));
            }
        }
    }

    public void StopJumping()
    {
        if (!isStopped)
        {
            isFalling = false;
            jumpingState = JUMPING_STATE_NOJUMPING;
            isJumping = false;
            ChangeAnimationState(0);
        }
        // The downward speed is reset even when stopped, undoing the -6 a slide during a jump may
        // have set.
        velocityVector.y = -4;
    }

    public void StartSlide()
    {
        if (!isStopped)
        {
            if (!isSliding)
            {
                isSliding = true;
                // The collider becomes a sphere of its own radius with the centre lowered to half
                // height, letting the runner pass under obstacles.
                myCharacterController.center = new Vector3(colliderCenterX, colliderCenterY * 0.5f, colliderCenterZ);
                myCharacterController.height = myCharacterController.radius * 2;
                ChangeAnimationState(2);

                rollingInitialZPosition = myTransform.position.z;
                // With slideDistance 2 and vZ 10 a slide lasts 3 units of z travel.
                slidingDistance = slideDistance + vZ * 0.1f;

                // Sliding in the air cancels the rise and forces a fall of at least 6 units per
                // second.
                if (isJumping)
                {
                    jumpingState = JUMPING_STATE_NOJUMPING;
                    isFalling = true;

                    if (velocityVector.y > -6)
                    {
                        velocityVector.y = -6;
                    }
                }
            }
            else
            {
                // A repeated slide measures the distance again from the current z position.
                rollingInitialZPosition = myTransform.position.z;
                slidingDistance = slideDistance + vZ * 0.1f;
            }
        }
    }

    private void SlideAction()
    {
        if (!isStopped)
        {
            // The slide ends once the runner has travelled slidingDistance in z since the last
            // StartSlide.
            if (myTransform.position.z - rollingInitialZPosition >= slidingDistance)
            {
                isSliding = false;
                ChangeAnimationState(0);

                ResetCollider();
            }
        }
    }

    public void ResetCollider()
    {
        if (myCharacterController != null)
        {
            myCharacterController.height = colliderHeight;
            myCharacterController.center = new Vector3(colliderCenterX, colliderCenterY, colliderCenterZ);
        }
    }

    public void StartLaneChange(int destinationLane)
    {
        if (!isStopped)
        {
            isChangingTrack = true;
            // Lane indices must be 0..4 to stay inside the lane table.
            XDestinationCoordInLaneChange = middleXCoordinateTracks  [destinationLane];

            // Just to check if we want the char to fall.
            if (canFallByBorders)
            {
                if (destinationLane == 0)
                {
                    XDestinationCoordInLaneChange = -1.5f;
                }
                else if (destinationLane == 4)
                {
                    // With the table from Start this target is 7.5 + 3, the x of a lane outside
                    // the five stored centres.
                    XDestinationCoordInLaneChange = middleXCoordinateTracks[3] + 3;
                }
            }

            // Just to return to the previous track
            previousLane = actualLane;

            actualLane = destinationLane;
            isSliding = false;

            // Lane changes have no intermediate target: x velocity is set to plus or minus VX and
            // LaneChangeAction snaps the runner once it is close.
            if (destinationLane < previousLane)
            {
                if (!isJumping && !isFalling)
                {
                    ChangeAnimationState(3);
                }

                velocityVector.x = -VX;
            }
            else if (destinationLane > previousLane)
            {
                if (!isJumping && !isFalling)
                {
                    ChangeAnimationState(4);
                }

                velocityVector.x = VX;
            }
            else
            {
                Debug.Log("<color=orange>It's happening something weird. It's trying to lane change to same lane.</color>");
            }
        }
    }

    private void LaneChangeAction()
    {
        if (!isStopped)
        {
            // The snap distance is one frame's travel; with VX 10 and delta 0.02 the runner snaps
            // within 0.2 units of the target.
            if (Mathf.Abs(myTransform.position.x - XDestinationCoordInLaneChange) < VX * myDeltaTime)
            {
                if (!canFallByBorders)
                {
                    // Without canFallByBorders the edge lanes 0 and 4 are not kept: reaching one
                    // sends the runner back.
                    if (actualLane == 0 || actualLane == 4)
                    {
                        ReturnToPreviousTrack();
                    }
                    else
                    {
                        velocityVector.x = 0;
                        myCharacterController.Move(new Vector3(XDestinationCoordInLaneChange - myTransform.position.x, 0, 0));

                        // The running animation is restored unless the runner is both jumping and
                        // falling.
                        if (!isJumping || !isFalling)
                        {
                            ChangeAnimationState(0);
                        }
                        isChangingTrack = false;
                    }
                }
                else
                {
                    velocityVector.x = 0;
                    myCharacterController.Move(new Vector3(XDestinationCoordInLaneChange - myTransform.position.x, 0, 0));

                    if (!isJumping || !isFalling)
                    {
                        ChangeAnimationState(0);
                    }
                    isChangingTrack = false;
                }
            }
        }
    }

    /// <summary>
    /// Sets lastHitTime to now when no hit is recorded or the last one is more than 2.5 seconds
    /// old, otherwise clears it to 0; both paths send the runner back to previousLane.
    /// </summary>
    public void ReturnToPreviousTrack()
    {
        float currentTime = Time.time;
        if (lastHitTime == 0 || currentTime - lastHitTime > MINIMUN_TIME_BETWEEN_HITS)
        {
            lastHitTime = currentTime;
            ReturnToPreviousTrackAction(previousLane);
        }
        else
        {
            lastHitTime = 0;
            ReturnToPreviousTrackAction(previousLane);
        }
    }

    private void ReturnToPreviousTrackAction(int nextTrack)
    {
        if (!isStopped)
        {
            // Lanes swap so previousLane becomes the edge lane just reached and the x velocity
            // points back toward nextTrack.
            XDestinationCoordInLaneChange = middleXCoordinateTracks[nextTrack];

            previousLane = actualLane;
            actualLane = nextTrack;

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
                Debug.Log("<color=orange>It's happening something weird in (ReturnToPreviousTrackAction). It's trying to lane change to same lane.</color>");
            }
        }
        Die();
    }

    /// <summary>
    /// Lateral speed follows vZ up to maxXSpeed and stays at the cap once reached; vZ 10 gives 10,
    /// vZ 20 gives 16 from then on.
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

    public void Die()
    {
        // Moves the collider centre to (0, 1, 0) and sets isStopped, which sends Update into its
        // stopped branch from the next frame.
        myCharacterController.center = new Vector3(0, 1, 0);
        this.isStopped = true;
        ChangeAnimationState(5);
    }

    public float GetPoints()
    {
        return points;
    }

    #endregion
}
