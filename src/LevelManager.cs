/*
 * Runs speed and level limits each physics step. It raises speed along an acceleration curve from
 * the initial to the maximum speed, and counts level time only while the GUI is in game. It
 * reports module changes to analytics, ends the level on a time or distance limit, and handles a
 * reached map goal. Awake reads speeds and limits from config and, in map mode, from the pedestal.
 * Start finds a curve time offset so acceleration can begin at a higher starting velocity.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour 
{
    public const float startRunningOffset = 2.0f;

    public float forrestInitialSpeed = 14.0f;
    public float forrestMaxSpeed = 24.0f;
    public float maxAccelerationTime = 140.0f;
    public float startingVelocity = 14.0f;
    private float maxAccelerationTimeAdaptedToLevel;
    /// <summary>
    /// Added to velocityVariableTime before the curve lookup, so the curve starts near
    /// startingVelocity.
    /// </summary>
    private float timeOffset;
    public float velocityVariableTime = -1;
    public float currentLevelTime = -1;
    /// <summary>
    /// -1 for maxTime and maxDistance means no limit; only map mode sets them, and reaching the
    /// goal clears them again.
    /// </summary>
    private float currentLevelDistance = -1;
    private float maxDistance = -1;
    private float maxTime = -1;
    public float debugActualVelocity;

    public string actualModule = string.Empty;

    [SerializeField]
    public AnimationCurve accelerationCurve;

    public bool staticSpeed;

    /// <summary>
    /// Set when a limit ends the level or the map goal is reached; it blocks the limit checks until
    /// FinishInvoke clears it.
    /// </summary>
    private bool deathInvoked = false;

    public int helmetsInThisModule = 0;
    public int powerupsInThisModule = 0;

    public bool reachedMaxSpeed = false;

    private Transform forrestTransform;
    private ForrestControl forrestControl;
    private SceneAssembler sceneAssembler;

    void Awake()
    {
        sceneAssembler = SceneAssembler.GetInstance();
        forrestControl = sceneAssembler.GetForrestControlScript();
        forrestTransform = sceneAssembler.GetForrestTransform();

        currentLevelTime = -2f;

        if (ConfigManager.GetInstance().GameConfig != null)
        {
            forrestInitialSpeed = ConfigManager.GetInstance().GameConfig.InitialSpeed;
            forrestMaxSpeed = ConfigManager.GetInstance().GameConfig.MaxSpeed;
            maxAccelerationTime = ConfigManager.GetInstance().GameConfig.MaxAccelerationDistance;
        }

        if (MapLevelManager.Instance.modeMap)
        {
            staticSpeed = MapLevelManager.Instance.pedestal.staticSpeed;
            maxAccelerationTime = MapLevelManager.Instance.pedestal.maxAccelerationDistance;
            startingVelocity = MapLevelManager.Instance.pedestal.startingVelocity;
            currentLevelTime = -2f;
            currentLevelDistance = 0;
            maxTime = MapLevelManager.Instance.pedestal.levelTime;
            maxDistance = MapLevelManager.Instance.pedestal.levelDistance;
            deathInvoked = false;
        }

        // Static speed sets the velocity once and marks max speed reached, so FixedUpdate never
        // evaluates the acceleration curve.
        if (staticSpeed)
        {
            forrestControl.SetFutureVz(startingVelocity);
            reachedMaxSpeed = true;
            debugActualVelocity = startingVelocity;
        }
    }

    void Start()
    {
        int multiplier = PlayerSaveGame.GetInstance().GetMultiplier();
        if (multiplier > 10)
        {
            multiplier = 10;
        }

        maxAccelerationTimeAdaptedToLevel = maxAccelerationTime;
        // Only a start faster than the initial speed needs a head start on the curve; otherwise
        // timeOffset stays 0.
        if (startingVelocity > forrestInitialSpeed)
        {
            timeOffset = RecursiveOffset(startingVelocity, 0, maxAccelerationTimeAdaptedToLevel);
        }
    }

    void FixedUpdate()
    {
        string moduleName = AnalyticsManager.GetInstance().GetModuleName();

        float velocity = forrestControl.GetVz();

        // Timers advance only in the in-game GUI state, and they keep running after the map goal
        // is reached even though deathInvoked is then set.
        if ((forrestControl.isAlive && !deathInvoked) || (MapLevelManager.Instance.modeMap && MapLevelManager.Instance.CheckMaxGoalReached()))
        {
            currentLevelTime += GUIManager.GetInstance().GetStateInGame() ? Time.deltaTime : 0;
            velocityVariableTime += GUIManager.GetInstance().GetStateInGame() ? Time.deltaTime : 0;
        }
        GUIManager.GetInstance().UpdateHudDebugLabels(currentLevelTime, velocity, moduleName);

        // Empty and Unknown module names are ignored, so only a change to a real module closes the
        // previous one and resets the per-module counters.
        if (moduleName != actualModule && !string.IsNullOrEmpty(moduleName) && moduleName != "Unknown")
        {
            if (!string.IsNullOrEmpty(actualModule) && actualModule != "Unknown")
            {
                AnalyticsManager.GetInstance().ModulesFinished++;
                SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackEndModule(actualModule, powerupsInThisModule, helmetsInThisModule);
            }
            actualModule = moduleName;

            helmetsInThisModule = 0;
            powerupsInThisModule = 0;
            SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackStartModule(actualModule);
        }

        if (!reachedMaxSpeed) 
        {
            // Time maps to 0..1 over the acceleration span, passes through the curve, and maps to
            // speed. With initial 14, max 24 and span 140, time 70 gives 0.5, and a curve value of
            // 0.6 gives 14 + 0.6 * 10 = 20.
            float normalized_value = accelerationCurve.Evaluate(MapValueTo(velocityVariableTime + timeOffset, 0f, maxAccelerationTimeAdaptedToLevel, 0f, 1f));
            float mappedCurve = MapValueTo(normalized_value, 0f, 1f, forrestInitialSpeed, forrestMaxSpeed);

            // Once the mapped speed reaches the maximum the curve is no longer evaluated, so the
            // full speed effect and achievement fire on that step only.
            if (mappedCurve >= forrestMaxSpeed) 
            {
                reachedMaxSpeed = true;
                forrestTransform.GetComponentInChildren<TrailSpeedEffect>().EnableFullSpeedEffect();
                AchievementProgressManager.GetInstance().ActionReachMaxSpeed();

                debugActualVelocity = mappedCurve;
            } 
            else
            {
                debugActualVelocity = mappedCurve;
                forrestControl.SetFutureVz(mappedCurve);
            }
        }

        if (maxTime != -1 && forrestControl.isAlive && !deathInvoked)
        {
            // Countdown fraction after the first startRunningOffset seconds: with maxTime 62 and
            // 32 seconds counted, (32 - 2) / (62 - 2) = 0.5.
            float value = (currentLevelTime - startRunningOffset) / (maxTime - startRunningOffset);
            if (currentLevelTime > startRunningOffset)
            {
                GUIManager.GetInstance().UpdateCountdown(value);
            }

            // Setting deathInvoked makes this run once; FinishInvoke ends the level 1.5 seconds
            // later.
            if (currentLevelTime > maxTime && forrestControl.isAlive)
            {
                forrestControl.RemoveAllItemsAndPowerups();
                GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_TIME_OVER);
                this.Invoke("FinishInvoke", 1.5f);
                deathInvoked = true;
            }
        }

        // Change for MapLevelMode using distance
        if (maxDistance != -1 && forrestControl.isAlive && !deathInvoked)
        {
            currentLevelDistance = Mathf.FloorToInt(forrestTransform.position.z);
            float value = currentLevelDistance / maxDistance;
            if (currentLevelDistance > 0)
            {
                GUIManager.GetInstance().UpdateCountdown(value);
            }

            if (currentLevelDistance > maxDistance)
            {
                forrestControl.RemoveAllItemsAndPowerups();
                GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_TIME_OVER);
                this.Invoke("FinishInvoke", 1.5f);
                deathInvoked = true;
            }
        }


        // Reaching the map goal clears both limits and reachedMaxSpeed, so acceleration resumes
        // and the level continues without an end.
        if (MapLevelManager.Instance.modeMap && forrestControl.isAlive && !deathInvoked && MapLevelManager.Instance.CheckMaxGoalReached())
        {
            GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_WELL_DONE);
            deathInvoked = true;
            reachedMaxSpeed = false;
            maxTime = -1;
            maxDistance = -1;
            MapLevelManager.Instance.TurnLevelToInfinite();
        }
    }

    public void FinishInvoke()
    {
        MapLevelManager.Instance.FinishLevel();
        deathInvoked = false;
    }

    /// <summary>
    /// Linear remap from [from1,to1] to [from2,to2] without clamping: MapValueTo(70, 0, 140, 0, 1)
    /// is 0.5.
    /// </summary>
    public float MapValueTo(float value, float from1, float to1, float from2, float to2)
    {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }

    /// <summary>
    /// Bisects curve time between min and max for the time whose speed lies just above
    /// desiredSpeed.
    /// </summary>
    private float RecursiveOffset(float desiredSpeed, float min, float max)
    {
        if (desiredSpeed < forrestMaxSpeed)
        {
            float middle = ((max - min) / 2) + min;
            float normalized_value = accelerationCurve.Evaluate(MapValueTo(middle, 0f, maxAccelerationTimeAdaptedToLevel, 0f, 1f));
            float mappedCurve = MapValueTo(normalized_value, 0f, 1f, forrestInitialSpeed, forrestMaxSpeed);

            // Accepts a middle whose speed exceeds the target by less than 0.1. Slower points
            // search the upper half and faster ones the lower half, so this finds the point only
            // where the curve rises across the span.
            if (mappedCurve > desiredSpeed && mappedCurve - desiredSpeed < 0.1)
            {
                return middle;
            }

            if (mappedCurve < desiredSpeed)
            {
                return RecursiveOffset(desiredSpeed, middle, max);
            }

            return RecursiveOffset(desiredSpeed, min, middle);
        }

        // A target at or above the maximum speed returns max, the end of the acceleration span.
        return max;
    }
}
