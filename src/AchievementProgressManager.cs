/*
 * Turns gameplay events into progress for missions and achievements. Each public Action or Achieve
 * method reports an increment to the mission manager through IncreaseValue under a fixed key, and
 * stores the returned bool in that key's flag; once a flag turns false the key is skipped from
 * then on. Achievements also mirror progress to the social platform, either by one unlock on the
 * call that turns the flag false, or by batched increments that are topped up to the full step
 * count on completion. Both collaborators are static and are fetched only inside GetInstance, so
 * they stay null until it has run. SetMissionsFlagsToTrue re-arms the mission flags between runs,
 * while achievement flags, batching counters and the five-action record last as long as the
 * singleton.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

//Most of the methods of this class are invoked every time a player performs a certain action. In these
//methods are the part that control the progress of the missions and achievements -
//comparing the actions of the player with the requirements of the missions and achievements, and increasing the progress.
public class AchievementProgressManager
{
    public const int DISTANCE_ACHIEVEMENT_UPDATE_SPEED = 46;//Increases the progress of an achievement every 46 meters
    /// <summary>
    /// Used both as the amount passed to IncreaseValue for every score key and as the step added to
    /// scoreToIncreaseAchievement. ActionGetScore compares that counter with 2000 using ==, so 2000
    /// must stay a multiple of this value: 100 reaches 2000 after 20 calls, but 300 would jump from
    /// 1800 to 2100 and never match.
    /// </summary>
    public const int SCORE_ACHIEVEMENT_UPDATE_SPEED = 100;//Increases the progress of an achievement every time 100 point are accomplished
    /// <summary>
    /// Captured only on the first GetInstance call, so if the integration manager later exposes a
    /// different platform object, this class keeps using the first one.
    /// </summary>
    private static SFSocialPlatform socialPlatform;//Every time we have a new milestone in an achievement, we need to talk to the social platform
    private static BravoMissionManager missionManager;
    /// <summary>
    /// Created lazily by GetInstance; all tracking state lives on this one object, so the flags and
    /// counters persist across runs until the process ends.
    /// </summary>
    private static AchievementProgressManager instance;
    /// <summary>
    /// Batching counters, one per achievement. Each counts events since the last step pushed to the
    /// platform and goes back to zero after a push, so the platform gets one step per batch rather
    /// than one per event. SetMissionsFlagsToTrue does not clear them, so a partial batch carries
    /// over into the next run.
    /// </summary>
    private int stepsToIncreaseLaneChangesAchievement;
    private int stepsToIncreaseJumpAchievement;
    private int stepsToIncreaseRollAchievement;
    private int stepsToIncreaseSlideAchievement;
    /// <summary>
    /// Counts ActionTravelDistance calls, not distance; each call is worth 50 to the mission
    /// manager, so 10 calls stand for 500 units.
    /// </summary>
    private int stepsToIncreaseRunner;
    /// <summary>
    /// Unlike the other counters, this one accumulates score points, 100 per call, not the number
    /// of calls.
    /// </summary>
    private int scoreToIncreaseAchievement;
    /// <summary>
    /// Counts single coins; 250 of them make one platform step.
    /// </summary>
    private int coinsToIncreaseFruitSea;

    //Each Achievement has a boolean variable to tell if this achievement needs to be tracked anymore.
    // For instance, if you already know that you won't be able to die in X first meters, there is no need to do that anymore,
    //because there is no way you can accomplish that anymore in the current game
    //  missions always true: we want to give the appropriated mission to the player in the end of a game as the rewards
    //Note: isCompleted - inside each initial version of Mission_Info.txt, this boolean variable is TRUE
    //when a mission is accomplished
    private bool achievementDieInXFirstMeters = true;
    /// <summary>
    /// Like every flag in this block, it holds the last bool that IncreaseValue (or a completion
    /// call) returned for its key. Starting at true means the first event is always forwarded.
    /// Mission flags become true again only through SetMissionsFlagsToTrue. Achievement flags are
    /// never set back to true in this class, so a false one stays false for the singleton's
    /// lifetime.
    /// </summary>
    private bool missionImmortal1 = true;
    private bool missionImmortal2 = true;
    private bool missionImmortal3 = true;
    private bool missionLaneChangesXTimes = true;
    private bool missionLaneChangesXTimes1 = true;
    private bool missionLaneChangesXTimes2 = true;
    private bool missionAirLaneChangesInAGame = true;
    private bool missionAirLaneChangesInAGame2 = true;
    private bool achievementLaneChangesXTimes = true;
    private bool missionJumpXTimes = true;
    private bool missionJumpXTimes2 = true;
    private bool missionJumpXTimes3 = true;
    private bool missionJumpCars = true;
    private bool missionJumpPoliceCars = true;
    private bool missionJumpPoliceCars2 = true;
    private bool missionJumpPoliceCarsInAGame = true;
    private bool missionJumpFootballPlayers = true;
    private bool missionJumpFootballPlayersInAGame = true;
    private bool missionJumpFootballBlueTackling = true;
    private bool missionJumpBlueCars = true;
    private bool achievementJumpXTimes = true;
    private bool missionRollXTimes = true;
    private bool missionRollXTimes2 = true;
    private bool missionRollXTimes3 = true;
    private bool missionSlideXTimes = true;
    private bool missionSlideXTimes2 = true;
    private bool missionSlideXTimes3 = true;
    private bool missionSlideUnderFences = true;
    private bool missionSlideUnderVietnamFencesInAGame = true;
    private bool missionRollUnderVietnamFences = true;
    private bool missionSlideUnderFences2 = true;
    private bool missionSlideUnderTrees = true;
    private bool missionSlideUnderReferees = true;
    private bool missionSlideUnderRedTacklings = true;
    private bool missionRollUnderRedTacklings = true;
    private bool missionSlideUnderRefereesInAGame = true;
    private bool missionSlideUnderObstacles = true;
    private bool missionSlideUnderObstacles2 = true;
    private bool achievementRollXTimes = true;
    private bool achievementSlideXTimes = true;
    private bool missionRunner = true;
    private bool missionRunner2 = true;
    private bool missionRunner3 = true;
    private bool achievementRunner = true;
    private bool missionGetXScore = true;
    private bool missionGetXScoreInAGame = true;
    private bool missionGetXScoreInLawnMower = true;
    private bool missionGetXScore2 = true;
    private bool missionGetXScore3 = true;
    private bool missionGetXScoreWithoutJump = true;
    private bool achievementGetXScore = true;
    private bool achievementGetXScoreInASingleRun = true;
    private bool missionGetXCoins = true;
    private bool missionGetXCoinsInAGame = true;
    private bool missionGetXCoinsInAGame2 = true;
    private bool missionGetXCoins2 = true;
    private bool missionGetXCoins3 = true;
    private bool missionGetXCoinsJumping = true;
    private bool missionGetXCoinsWithoutJumping = true;
    private bool missionGetXHangGliderCoins = true;
    private bool achievementGetXCoins = true;
    private bool achievementReachedMaxSpeed = true;
    private bool achievementGetAPowerUp = true;
    private bool missionGetAPowerUp = true;
    private bool missionGetAPowerUpInAGame = true;
    private bool missionUseAHelmet = true;
    private bool missionUseAHelmet2 = true;
    private bool missionUseStarBoost = true;
    private bool missionGetXShrimpNets = true;
    private bool missionGetXShrimpNetsInAGame = true;
    private bool missionGetXX2InAGame = true;
    private bool missionGetXHangGlidersInAGame = true;
    private bool achievementUseAHelmet = true;
    private bool achievementUseStarBoost = true;
    private bool achievementUsePlusFour = true;
    private bool achievementGetLevelX = true;
    private bool achievementGetLevel2X = true;
    private bool achievementPlayHomelessForrest = true;
    private bool achievementPlayFootballForrest = true;
    private bool achievementKickTheBalls = true;
    private bool missionKickTrafficCones = true;
    private bool achievementDestroyAlabamaPickUp = true;

    /// <summary>
    /// Set only by AchieveDoAllActions and never cleared in this class, so the five actions can be
    /// collected across several runs for as long as the singleton lives.
    /// </summary>
    private bool haveDoneAJump; //Used for Achievement_AllActions
    private bool haveDoneASlide;
    private bool haveDoneARoll;
    private bool haveDoneARightChangeLane;
    private bool haveDoneALeftChangeLane;

    /// <summary>
    /// Left and right lane changes are separate members, so there are five distinct actions,
    /// matching the five platform steps that AchieveDoAllActions counts toward.
    /// </summary>
    public enum Actions
    {
        Jump, Slide, Roll, RightChangeLane, LeftChangeLane
    }

    /// <summary>
    ///     AchievementProgressManager is a singleton - there is conflicts of input if different AchievementProgressManager
    /// share the same game - if one of them for instance, takes away the Achievement_DieInX, it is taken away
    /// form the other object as well. So there is no need to use multiple AchievementProgressManager
    /// </summary>
    /// <returns></returns>
    public static AchievementProgressManager GetInstance()
    {
        // The first call creates the instance and reads both collaborators. Later calls return the
        // same object and do not read them again.
        if (instance == null)
        {
            instance = new AchievementProgressManager();
            missionManager = BravoMissionManager.Instance;
            socialPlatform = SocialIntegrationManager.Instance.SocialPlatform;
        }
        return instance;
    }

    /// <summary>
    /// Make the achievements/missions flags true so that the player can achieve the missions in the next run
    /// </summary>
    public void SetMissionsFlagsToTrue()
    {
        // Re-arms only the mission flags, so per-run missions can take increments again.
        // Achievement flags, batching counters and haveDone flags keep their values. A new mission
        // flag must be added to this list as well, or it will stay false forever after its first
        // false result.
        missionLaneChangesXTimes = true;
        missionJumpXTimes = true;
        missionRollXTimes = true;
        missionRunner = true;
        missionGetXScore = true;
        missionGetXScoreInAGame = true;
        missionGetXCoins = true;
        missionGetXCoinsInAGame = true;
        missionGetXCoinsInAGame2 = true;
        missionImmortal1 = true;
        missionSlideXTimes = true;
        missionAirLaneChangesInAGame = true;
        missionAirLaneChangesInAGame2 = true;
        missionGetXHangGlidersInAGame = true;
        missionGetAPowerUp = true;
        missionGetAPowerUpInAGame = true;
        missionImmortal2 = true;
        missionJumpXTimes2 = true;
        missionJumpCars = true;
        missionJumpPoliceCars = true;
        missionJumpPoliceCarsInAGame = true;
        missionRollXTimes2 = true;
        missionRunner2 = true;
        missionGetXScore2 = true;
        missionGetXCoins2 = true;
        missionGetXCoinsJumping = true;
        missionLaneChangesXTimes1 = true;
        missionSlideXTimes2 = true;
        missionSlideUnderFences = true;
        missionSlideUnderFences2 = true;
        missionSlideUnderVietnamFencesInAGame = true;
        missionRollUnderVietnamFences = true;
        missionSlideUnderTrees = true;
        missionSlideUnderReferees = true;
        missionSlideUnderRedTacklings = true;
        missionRollUnderRedTacklings = true;
        missionSlideUnderRefereesInAGame = true;
        missionUseAHelmet = true;
        missionUseAHelmet2 = true;
        missionKickTrafficCones = true;
        missionUseStarBoost = true;
        missionGetXShrimpNets = true;
        missionGetXShrimpNetsInAGame = true;
        missionGetXCoinsWithoutJumping = true;
        missionJumpFootballPlayers = true;
        missionJumpFootballPlayersInAGame = true;
        missionGetXHangGliderCoins = true;
        missionGetXScore3 = true;
        missionJumpXTimes3 = true;
        missionRollXTimes3 = true;
        missionGetXCoins3 = true;
        missionImmortal3 = true;
        missionLaneChangesXTimes2 = true;
        missionRunner3 = true;
        missionSlideXTimes3 = true;
        missionJumpFootballBlueTackling = true;
        missionGetXX2InAGame = true;
        missionGetXScoreWithoutJump = true;
        missionGetXScoreInLawnMower = true;
        missionJumpPoliceCars2 = true;
        missionJumpBlueCars = true;
        missionSlideUnderObstacles = true;
        missionSlideUnderObstacles2 = true;
    }



    public void ActionDie()
    {
        // The flag only turns false inside this block, so once the achievement is completed or
        // re-synced, every later death is ignored.
        if (achievementDieInXFirstMeters)
        {
            // targetQuantities[0] serves as the distance threshold compared with the character's z
            // position, so the stored target must have at least one entry.
            var target =
                missionManager.Get("Achievement_DieInXFirstMeters");
            // The flag is re-derived from the stored completion state. An achievement already
            // completed in saved data then takes the else branch instead of being counted again.
            achievementDieInXFirstMeters = !target.IsCompleted();
            if (achievementDieInXFirstMeters)
            {
                // Dying at or before the threshold counts. With a threshold of 100, z = 80
                // qualifies, while z = 100.5 does not, and the flag stays true so a later death
                // can still try.
                if (SceneAssembler.GetInstance().GetForrestTransform().position.z <=
                    target.targetQuantities[0])
                {
                    // The threshold itself is passed as the increment, not 1. A false result is
                    // treated as completion and triggers the platform unlock.
                    achievementDieInXFirstMeters =
                        missionManager.IncreaseValue("Achievement_DieInXFirstMeters", target.targetQuantities[0]);
                    if (!achievementDieInXFirstMeters)
                    {
                        socialPlatform.UnlockAchievement(Constants.ACH_IT_HAPPENS,
                            "achievementDieInXFirstMeters");
                    }
                }
            }
            else
            {
                // Completed in saved data: a qualifying death still calls UnlockAchievement so the
                // platform matches the stored state. The flag is already false, so this can happen
                // at most once per singleton.
                if (SceneAssembler.GetInstance().GetForrestTransform().position.z <=
                    target.targetQuantities[0])
                {
                    socialPlatform.UnlockAchievement(Constants.ACH_IT_HAPPENS,
                        "achievementDieInXFirstMeters");
                }
            }
          
        }
    }

    public void ActionContinue()
    {
        // Each continue adds one to all three immortal keys independently. A key whose flag has
        // turned false stops receiving increments but does not block the other two.
        if (missionImmortal1)
        {
            missionImmortal1 = missionManager.IncreaseValue("Mission_Immortal", 1);
        }
        if (missionImmortal2)
        {
            missionImmortal2 = missionManager.IncreaseValue("Mission_Immortal2", 1);
        }
        if (missionImmortal3)
        {
            missionImmortal3 = missionManager.IncreaseValue("Mission_Immortal3", 1);
        }
    }

    public void ActionLaneChanges(bool side)
    {
        // The three lane-change missions are counted independently; each stops only when its own
        // IncreaseValue returns false.
        if (missionLaneChangesXTimes)
        {
            missionLaneChangesXTimes = missionManager.IncreaseValue("Mission_LaneChangesXTimes", 1);
        }

        if (missionLaneChangesXTimes1)
        {
            missionLaneChangesXTimes1 = missionManager.IncreaseValue("Mission_LaneChangesXTimes1", 1);
        }

        if (missionLaneChangesXTimes2)
        {
            missionLaneChangesXTimes2 = missionManager.IncreaseValue("Mission_LaneChangesXTimes2", 1);
        }

        if (achievementLaneChangesXTimes)
        {
            // Every lane change is counted on the mission side, but the platform hears about it
            // only in batches of 10.
            achievementLaneChangesXTimes = missionManager.IncreaseValue("Achievement_LaneChangesXTimes", 1);
            if (achievementLaneChangesXTimes)
            {
                // The 10th change while open sends 1 step of 20 and resets the counter. It takes
                // 10 changes per platform step, and the counter survives between runs.
                stepsToIncreaseLaneChangesAchievement++;
                if (stepsToIncreaseLaneChangesAchievement == 10)
                {
                    socialPlatform.IncrementAchievement(Constants.ACH_PING_PONG_CHAMPION, 1, 20,
                        "achievementLaneChangesXTimes");
                    stepsToIncreaseLaneChangesAchievement = 0;
                }
            }
            else
            {
                // On completion the remainder is pushed so the platform reaches exactly 20. With
                // 17 steps already reported, the increment is 20 - 17 = 3, which covers any
                // partial batch that was never sent.
                socialPlatform.IncrementAchievement(Constants.ACH_PING_PONG_CHAMPION,
                    20 - socialPlatform.GetCurrentAchievementSteps("achievementLaneChangesXTimes"), 20,
                    "achievementLaneChangesXTimes");
            }
        }

        //This code is for achievement_DoAll
        //Used for Achievement_AllActions = change lane
        if (!side)
        {
            // A false side is recorded as a left change. The guard means AchieveDoAllActions runs
            // at most once for this direction.
            if (!haveDoneALeftChangeLane)
                AchieveDoAllActions(Actions.LeftChangeLane);
        }
        else
        {
            // A true side is recorded as a right change, again at most once per singleton.
            if (!haveDoneARightChangeLane)
                AchieveDoAllActions(Actions.RightChangeLane);
        }
    }
    public void ActionAirLaneChanges()
    {
        // A single air lane change advances both keys, each gated by its own flag.
        if (missionAirLaneChangesInAGame)
        {
            missionAirLaneChangesInAGame = missionManager.IncreaseValue("Mission_AirLaneChangesInAGame", 1);
        }
        if (missionAirLaneChangesInAGame2)
        {
            missionAirLaneChangesInAGame2 = missionManager.IncreaseValue("Mission_AirLaneChangesInAGame2",1);
        }
    }

    public void ActionJump()
    {
        // Same pattern as lane changes: three jump missions counted independently, then the
        // batched achievement.
        if (missionJumpXTimes)
        {
            missionJumpXTimes = missionManager.IncreaseValue("Mission_JumpXTimes", 1);
        }

        if (missionJumpXTimes2)
        {
            missionJumpXTimes2 = missionManager.IncreaseValue("Mission_JumpXTimes2", 1);
        }

        if (missionJumpXTimes3)
        {
            missionJumpXTimes3 = missionManager.IncreaseValue("Mission_JumpXTimes3", 1);
        }

        if (achievementJumpXTimes)
        {
            achievementJumpXTimes = missionManager.IncreaseValue("Achievement_JumpXTimes", 1);
            if (achievementJumpXTimes)
            {
                // 10 jumps per platform step and 10 steps in total. After the 30th counted jump,
                // for example, the platform holds 3 steps.
                stepsToIncreaseJumpAchievement++;
                if (stepsToIncreaseJumpAchievement == 10)
                {
                    socialPlatform.IncrementAchievement(Constants.ACH_LIKE_A_FEATHER_IN_THE_WIND, 1, 10,
                        "achievementJumpXTimes");
                    stepsToIncreaseJumpAchievement = 0;
                }
            }
            else
            {
                // Tops the platform up to 10. With 6 steps reported, the increment is 10 - 6 = 4.
                socialPlatform.IncrementAchievement(Constants.ACH_LIKE_A_FEATHER_IN_THE_WIND,
                    10 - socialPlatform.GetCurrentAchievementSteps("achievementJumpXTimes"), 10,
                    "achievementJumpXTimes");
            }
        }

        //This code is for achievement_DoAll
        //Used for Achievement_AllActions = jump
        if (!haveDoneAJump)
            AchieveDoAllActions(Actions.Jump);
    }

    public void ActionJumpCars()
    {
        if (missionJumpCars)
        {
            // One key per event; once IncreaseValue returns false, later car jumps in this run are
            // not reported.
            missionJumpCars = missionManager.IncreaseValue("Mission_JumpCars", 1);
        }
    }

    public void ActionJumpBlueCars()
    {
        if (missionJumpBlueCars)
        {
            missionJumpBlueCars = missionManager.IncreaseValue("Mission_JumpBlueCars", 1);
        }
    }

    public void ActionJumpPoliceCars()
    {
        // One police car jump advances up to three keys, each stopping on its own false result.
        if (missionJumpPoliceCars)
        {
            missionJumpPoliceCars = missionManager.IncreaseValue("Mission_JumpPoliceCars", 1);
        }

        if (missionJumpPoliceCars2)
        {
            missionJumpPoliceCars2 = missionManager.IncreaseValue("Mission_JumpPoliceCars2", 1);
        }

        if (missionJumpPoliceCarsInAGame)
        {
            missionJumpPoliceCarsInAGame = missionManager.IncreaseValue("Mission_JumpPoliceCarsInAGame", 1);
        }
    }

    public void ActionJumpFootballPlayers()
    {
        // The same event feeds both the lifetime key and the in-a-game key.
        if (missionJumpFootballPlayers)
        {
            missionJumpFootballPlayers = missionManager.IncreaseValue("Mission_JumpFootballPlayers", 1);
        }
        if (missionJumpFootballPlayersInAGame)
        {
            missionJumpFootballPlayersInAGame = missionManager.IncreaseValue("Mission_JumpFootballPlayersInAGame", 1);
        }

    }

    public void ActionJumpFootballBlueTackling()
    {
        if (missionJumpFootballBlueTackling)
        {
            missionJumpFootballBlueTackling = missionManager.IncreaseValue("Mission_JumpBlueTackling",1);
        }
    }

    public void ActionRoll()
    {
        // Three roll missions are counted independently before the batched roll achievement.
        if (missionRollXTimes)
        {
            missionRollXTimes = missionManager.IncreaseValue("Mission_RollXTimes", 1);
        }

        if (missionRollXTimes2)
        {
            missionRollXTimes2 = missionManager.IncreaseValue("Mission_RollXTimes2", 1);
        }
        if (missionRollXTimes3)
        {
            missionRollXTimes3 = missionManager.IncreaseValue("Mission_RollXTimes3", 1);
        }

        if (achievementRollXTimes)
        {
            achievementRollXTimes = missionManager.IncreaseValue("Achievement_RollXTimes", 1);
            if (achievementRollXTimes)
            {
                // 10 rolls per platform step and 10 steps in total; the counter goes back to 0
                // after each push.
                stepsToIncreaseRollAchievement++;
                if (stepsToIncreaseRollAchievement == 10)
                {
                    socialPlatform.IncrementAchievement(Constants.ACH_STUPID_IS_AS_STUPID_DOES, 1, 10,
                        "achievementRollXTimes");
                    stepsToIncreaseRollAchievement = 0;
                }
            }
            else
            {
                // Completion tops the platform up to 10, for example 10 - 8 = 2 when 8 steps were
                // reported.
                socialPlatform.IncrementAchievement(Constants.ACH_STUPID_IS_AS_STUPID_DOES,
                    10 - socialPlatform.GetCurrentAchievementSteps("achievementRollXTimes"), 10,
                    "achievementRollXTimes");
            }
        }

        //This code is for achievement_DoAll
        //Used for Achievement_AllActions = roll
        if (!haveDoneARoll)
            AchieveDoAllActions(Actions.Roll);
    }

    public void ActionSlide()
    {
        // Three slide missions are counted independently before the batched slide achievement.
        if (missionSlideXTimes)
        {
            missionSlideXTimes = missionManager.IncreaseValue("Mission_SlideXTimes", 1);
        }

        if (missionSlideXTimes2)
        {
            missionSlideXTimes2 = missionManager.IncreaseValue("Mission_SlideXTimes2", 1);
        }

        if (missionSlideXTimes3)
        {
            missionSlideXTimes3 = missionManager.IncreaseValue("Mission_SlideXTimes3", 1);
        }

        if (achievementSlideXTimes)
        {
            achievementSlideXTimes = missionManager.IncreaseValue("Achievement_SlideXTimes", 1);
            if (achievementSlideXTimes)
            {
                // 10 slides per platform step and 10 steps in total, the same batching as jumps
                // and rolls.
                stepsToIncreaseSlideAchievement++;
                if (stepsToIncreaseSlideAchievement == 10)
                {
                    socialPlatform.IncrementAchievement(Constants.ACH_AND_JUST_LIKE_THAT, 1, 10,
                        "achievementSlideXTimes");
                    stepsToIncreaseSlideAchievement = 0;
                }
            }
            else
            {
                // Completion pushes 10 minus the steps already reported, so the platform always
                // ends at exactly 10.
                socialPlatform.IncrementAchievement(Constants.ACH_AND_JUST_LIKE_THAT,
                    10 - socialPlatform.GetCurrentAchievementSteps("achievementSlideXTimes"), 10,
                    "achievementSlideXTimes");
            }
        }

        //This code is for achievement_DoAll
        //Used for Achievement_AllActions = Slide
        if (!haveDoneASlide)
            AchieveDoAllActions(Actions.Slide);
    }

    public void ActionSlideUnderFence()
    {
        // One fence slide advances both fence keys; each stops independently.
        if (missionSlideUnderFences)
        {
            missionSlideUnderFences = missionManager.IncreaseValue("Mission_SlideUnderFences", 1);
        }

        if (missionSlideUnderFences2)
        {
            missionSlideUnderFences2 = missionManager.IncreaseValue("Mission_SlideUnderFences2", 1);
        }
    }
    public void ActionSlideUnderObstacles()
    {
        // Both obstacle keys take one per event and are re-armed per run by
        // SetMissionsFlagsToTrue.
        if (missionSlideUnderObstacles)
        {
            missionSlideUnderObstacles = missionManager.IncreaseValue("Mission_SlideUnderObstacles",1);
        }
        if (missionSlideUnderObstacles2)
        {
            missionSlideUnderObstacles2 = missionManager.IncreaseValue("Mission_SlideUnderObstacles2",1);
        }
    }

    public void ActionSlideUnderVietnamFence()
    {
        if (missionSlideUnderVietnamFencesInAGame)
        {
            // A single key for this fence type, gated by its own flag.
            missionSlideUnderVietnamFencesInAGame = missionManager.IncreaseValue("Mission_SlideUnderVietnamFencesInAGame", 1);
        }
    }

    public void ActionRollUnderVietnamFence()
    {
        if (missionRollUnderVietnamFences)
        {
            // Rolls under this fence type go to their own key, separate from slides under the same
            // fence.
            missionRollUnderVietnamFences = missionManager.IncreaseValue("Mission_RollUnderVietnamFences", 1);
        }
    }

    public void ActionSlideUnderTrees()
    {
        if (missionSlideUnderTrees)
        {
            // A single key; once it returns false, later tree slides in the run are not reported.
            missionSlideUnderTrees = missionManager.IncreaseValue("Mission_SlideUnderTrees", 1);
        }
    }

    public void ActionSlideUnderReferees()
    {
        // The lifetime key and the in-a-game key both take one per referee slide.
        if (missionSlideUnderReferees)
        {
            missionSlideUnderReferees = missionManager.IncreaseValue("Mission_SlideUnderReferees", 1);
        }
        if (missionSlideUnderRefereesInAGame)
        {
            missionSlideUnderRefereesInAGame = missionManager.IncreaseValue("Mission_SlideUnderRefereesInAGame",1);
        }
    }

    public void ActionSlideUnderRedTacklings()
    {
        if (missionSlideUnderRedTacklings)
        {
            // A single key for slides under these tacklers.
            missionSlideUnderRedTacklings = missionManager.IncreaseValue("Mission_SlideUnderRedTackling", 1);
        }
    }

    public void ActionRollUnderRedTacklings()
    {
        if (missionRollUnderRedTacklings)
        {
            // Rolls under the same tacklers feed a different key from the slide version.
            missionRollUnderRedTacklings = missionManager.IncreaseValue("Mission_RollRedTackling", 1);
        }
    }

    public void ActionTravelDistance()
    {
        // Each call reports a fixed 50 to every open runner key, whatever distance was actually
        // covered since the last call. How often the caller invokes this method therefore sets the
        // distance each call stands for.
        if (missionRunner)
        {
            missionRunner = missionManager.IncreaseValue("Mission_Runner", 50);
        }

        if (missionRunner2)
        {
            missionRunner2 = missionManager.IncreaseValue("Mission_Runner2", 50);
        }

        if (missionRunner3)
        {
            missionRunner3 = missionManager.IncreaseValue("Mission_Runner3", 50);
        }

        if (achievementRunner)
        {
            achievementRunner = missionManager.IncreaseValue("Achievement_Runner", 50);
            if (achievementRunner)
            {
                // 10 calls (500 reported units) per platform step and 20 steps in total.
                stepsToIncreaseRunner++;
                if (stepsToIncreaseRunner == 10)
                {
                    socialPlatform.IncrementAchievement(Constants.ACH_RUN_FORREST_RUN, 1, 20,
                        "achievementRunForrestRun");
                    stepsToIncreaseRunner = 0;
                }
            }
            else
            {
                // Completion tops the platform up to 20. With 19 steps reported, it sends 1.
                socialPlatform.IncrementAchievement(Constants.ACH_RUN_FORREST_RUN,
                    20 - socialPlatform.GetCurrentAchievementSteps("achievementRunForrestRun"), 20,
                    "achievementRunForrestRun");
            }
        }
    }

    public void ActionGetScore()
    {
        if (missionGetXScore)
        {
            // Each call stands for one 100-point chunk, reported to every open score key.
            missionGetXScore = missionManager.IncreaseValue("Mission_GetXScore", SCORE_ACHIEVEMENT_UPDATE_SPEED);
        }
        if (missionGetXScoreInAGame)
        {
            missionGetXScoreInAGame =
                missionManager.IncreaseValue("Mission_GetXScoreInAGame", SCORE_ACHIEVEMENT_UPDATE_SPEED);
        }
        if (missionGetXScore2)
        {
            missionGetXScore2 = missionManager.IncreaseValue("Mission_GetXScore2",SCORE_ACHIEVEMENT_UPDATE_SPEED);
        }
        if (missionGetXScore3)
        {
            missionGetXScore3 = missionManager.IncreaseValue("Mission_GetXScore3", SCORE_ACHIEVEMENT_UPDATE_SPEED);
        }
    

        if (achievementGetXScore)
        {
            achievementGetXScore = missionManager.IncreaseValue("Achievement_GetXScore", SCORE_ACHIEVEMENT_UPDATE_SPEED);
            if (achievementGetXScore)
            {
                // 20 calls bring the counter to 2000, which sends 1 of 25 steps and resets it.
                // Each platform step therefore equals 2000 reported points.
                scoreToIncreaseAchievement += SCORE_ACHIEVEMENT_UPDATE_SPEED;
                if (scoreToIncreaseAchievement == 2000)
                {
                    socialPlatform.IncrementAchievement(Constants.ACH_MY_FEET_HURT, 1, 25,
                        "achievementGetXScore");
                    scoreToIncreaseAchievement = 0;
                }
            }
            else
            {
                // Tops the platform up to 25, so 25 - 22 = 3 when 22 steps were reported.
                socialPlatform.IncrementAchievement(Constants.ACH_MY_FEET_HURT,
                    25 - socialPlatform.GetCurrentAchievementSteps("achievementGetXScore"), 25, "achievementGetXScore");
            }
        }

        //Achievement to accomplish X score in a run -- reset the achievement after the player lost
        if (achievementGetXScoreInASingleRun)
        {
            // On the false result, UpdateSavedValue is called for this key before the unlock. This
            // flag is not re-armed by SetMissionsFlagsToTrue, so the unlock happens once per
            // singleton.
            achievementGetXScoreInASingleRun = missionManager.IncreaseValue("Achievement_GetXPointsInASingleRun",SCORE_ACHIEVEMENT_UPDATE_SPEED);
            if (!achievementGetXScoreInASingleRun)
            {
                missionManager.UpdateSavedValue("Achievement_GetXPointsInASingleRun");
                socialPlatform.UnlockAchievement(Constants.ACH_3_YEARS_2_MONTHS_14_DAYS,
                    "achievementGetXScoreInASingleRun");
            }
        }
    }

    public void ActionGetScoreWithoutJump()
    {
        if (missionGetXScoreWithoutJump)
        {
            // Counts 100-point chunks toward the no-jump key; ResetActionGetScoreWithoutJump
            // clears it.
            missionGetXScoreWithoutJump = missionManager.IncreaseValue("Mission_GetXScoreNOJump",SCORE_ACHIEVEMENT_UPDATE_SPEED);
        }
    }

    public void ResetActionGetScoreWithoutJump()
    {
        // Only the stored value for the key is reset; missionGetXScoreWithoutJump is left as it
        // is. A key that has already returned false stays skipped until SetMissionsFlagsToTrue.
        missionManager.ResetValue("Mission_GetXScoreNOJump");
    }

    public void ActionGetScoreInLawnMower()
    {
        if (missionGetXScoreInLawnMower)
        {
            // Same 100-point chunk as the other score keys, but for a separate key.
            missionGetXScoreInLawnMower = missionManager.IncreaseValue("Mission_GetXScoreInLawnMower",SCORE_ACHIEVEMENT_UPDATE_SPEED);
        }
    }

    public void ActionGetCoins()
    {
        if (missionGetXCoins)
        {
            // Each coin adds one to every open coin mission independently, then feeds the batched
            // coin achievement.
            missionGetXCoins = missionManager.IncreaseValue("Mission_GetXCoins", 1);
        }

        if (missionGetXCoinsInAGame)
        {
            missionGetXCoinsInAGame = missionManager.IncreaseValue("Mission_GetXCoinsInAGame", 1);
        }

        if (missionGetXCoinsInAGame2)
        {
            missionGetXCoinsInAGame2 = missionManager.IncreaseValue("Mission_GetXCoinsInAGame2", 1);
        }

        if (missionGetXCoins2)
        {
            missionGetXCoins2 = missionManager.IncreaseValue("Mission_GetXCoins2", 1);
        }

        if (missionGetXCoins3)
        {
            missionGetXCoins3 = missionManager.IncreaseValue("Mission_GetXCoins3", 1);
        }
        if (achievementGetXCoins)
        {
            achievementGetXCoins = missionManager.IncreaseValue("Achievement_GetXCoins", 1);
            if (achievementGetXCoins)
            {
                // 250 counted coins per platform step and 20 steps in total. The 500th counted
                // coin, for example, pushes the second step.
                coinsToIncreaseFruitSea++;
                if (coinsToIncreaseFruitSea == 250)
                {
                    socialPlatform.IncrementAchievement(Constants.ACH_FRUIT_OF_THE_SEA, 1, 20,
                        "achievementFruitOfTheSea");
                    coinsToIncreaseFruitSea = 0;
                }
            }
            else
            {
                // Completion pushes 20 minus the reported steps, so the platform ends at exactly
                // 20.
                socialPlatform.IncrementAchievement(Constants.ACH_FRUIT_OF_THE_SEA,
                    20 - socialPlatform.GetCurrentAchievementSteps("achievementFruitOfTheSea"), 20,
                    "achievementFruitOfTheSea");
            }
        }
    }

    public void ActionGetCoinsJumping()
    {
        if (missionGetXCoinsJumping)
        {
            // A single key per coin collected this way.
            missionGetXCoinsJumping = missionManager.IncreaseValue("Mission_GetXCoinsJumping", 1);
        }
    }

    public void ActionGetCoinsWithoutJump()
    {
        if (missionGetXCoinsWithoutJumping)
        {
            // Accumulates until ResetActionGetCoinsWithoutJump clears the stored value.
            missionGetXCoinsWithoutJumping = missionManager.IncreaseValue("Mission_GetXCoinsWithoutJump", 1);
        }
    }

    public void ResetActionGetCoinsWithoutJump()
    {
        // Resets the stored value only; the flag keeps its current state, so a finished key stays
        // skipped until the flags are re-armed.
        missionManager.ResetValue("Mission_GetXCoinsWithoutJump");
    }

    public void ActionGetHangGliderCoins()
    {
        if (missionGetXHangGliderCoins)
        {
            // A single key, one per coin.
            missionGetXHangGliderCoins = missionManager.IncreaseValue("Mission_GetXHangGliderCoins",1);
        }
    }


    // For instance, if you already know that you won't be able to reach the max speed anymore, there is no need to do that anymore,
    //because there is no way you can accomplish that anymore.
    public void ActionReachMaxSpeed()
    {
        if (achievementReachedMaxSpeed)
        {
            // One-shot pattern: the platform is told only on the call where IncreaseValue first
            // returns false. Before that, nothing is sent, and afterwards the block is skipped.
            achievementReachedMaxSpeed = missionManager.IncreaseValue("Achievement_ReachMaxSpeed", 1);
            if (!achievementReachedMaxSpeed)
            {
                socialPlatform.UnlockAchievement(Constants.ACH_NO_DIFFERENT_TO_ANYONE_ELSE,
                    "achievementNoDifferenttoAnyoneElse");
            }
        }
    }

    public void ActionGetAPowerUp()
    {
        if (missionGetAPowerUp)
        {
            // One power-up feeds the lifetime key, the per-game key and the one-shot achievement,
            // each gated separately.
            missionGetAPowerUp = missionManager.IncreaseValue("Mission_GetXPowerUps", 1);
        }

        //Mission get a power up in a single game
        if (missionGetAPowerUpInAGame)
        {
            missionGetAPowerUpInAGame = missionManager.IncreaseValue("Mission_GetXPowerUpsInAGame", 1);
        }

        if (achievementGetAPowerUp)
        {
            // Unlocks on the call that first returns false; this flag is never re-armed.
            achievementGetAPowerUp = missionManager.IncreaseValue("Achievement_GetAPowerUp", 1);
            if (!achievementGetAPowerUp)
            {
                socialPlatform.UnlockAchievement(Constants.ACH_CAN_I_HAVE_A_RIDE, "achievementGetAPowerUp");
            }
        }
    }
    public void ActionGetAShrimpNet()
    {
        if (missionGetXShrimpNets)
        {
            // The shrimp net event feeds its lifetime key and its in-a-game key independently.
            missionGetXShrimpNets = missionManager.IncreaseValue("Mission_GetXShrimpNet", 1);
        }

        //Mission get a power up in a single game
        if (missionGetXShrimpNetsInAGame)
        {
            missionGetXShrimpNetsInAGame = missionManager.IncreaseValue("Mission_GetXShrimpNetInAGame", 1);
        }
    }
    public void ActionGetAX2()
    {
        //Mission get a power up in a single game
        if (missionGetXX2InAGame)
        {
            // A single per-game key, re-armed by SetMissionsFlagsToTrue.
            missionGetXX2InAGame = missionManager.IncreaseValue("Mission_GetXX2InAGame", 1);
        }
    }
    public void ActionGetAHanGlider()
    {
        //Mission get a power up in a single game
        if (missionGetXHangGlidersInAGame)
        {
            // A single per-game key, one per pickup.
            missionGetXHangGlidersInAGame = missionManager.IncreaseValue("Mission_GetXHangGliderInAGame", 1);
        }
    }

    public void ActionUseAHelmet()
    {
        if (missionUseAHelmet)
        {
            // Both helmet missions take one per use, each with its own flag.
            missionUseAHelmet = missionManager.IncreaseValue("Mission_UseAHelmet", 1);
        }

        if (missionUseAHelmet2)
        {
            missionUseAHelmet2 = missionManager.IncreaseValue("Mission_UseAHelmet2", 1);
        }

        //the event of getting a helmet = getting a power up, so this achievement depends on the event as well.
        if (achievementUseAHelmet)
        {
            // A one-shot unlock on the first false result.
            achievementUseAHelmet = missionManager.IncreaseValue("Achievement_UseAHelmet", 1);
            if (!achievementUseAHelmet)
            {
                socialPlatform.UnlockAchievement(Constants.ACH_USE_PROTECTION, "achievementUseAHelmet");
            }
        }
    }

    public void ActionUseStarBoost()
    {
        if (missionUseStarBoost)
        {
            // The mission and achievement keys advance on the same event but stop independently.
            missionUseStarBoost = missionManager.IncreaseValue("Mission_UseStartBoost", 1);
        }

        if (achievementUseStarBoost)
        {
            achievementUseStarBoost = missionManager.IncreaseValue("Achievement_Cannyon", 1);
            if (!achievementUseStarBoost)
            {
                socialPlatform.UnlockAchievement(Constants.ACH_CANNONBALL, "achievementUseStarBoost");
            }
        }
    }

    //When Forrest is about to die (without having got the star boost / helmet) and gets millenium falcon for 4 times 
    public void ActionUsePlusFour()
    {
        if (achievementUsePlusFour)
        {
            // A one-shot unlock on the first false result from this key.
            achievementUsePlusFour = missionManager.IncreaseValue("Achievement_PlusFour", 1);
            if (!achievementUsePlusFour)
            {
                socialPlatform.UnlockAchievement(Constants.ACH_WELL_NOW_WE_AINT_STRANGERS_ANYMORE, "achievementUsePlusFour");
            }
        }
    }

    public void ActionLevelUp()
    {
        // The multiplier is read once and drives both level achievements.
        int multiplier = SceneAssembler.GetInstance().GetMultiplierValue(true);
        if (achievementGetLevelX)
        {
            // Below 10, the mission manager gets +1, and the platform is moved to the multiplier
            // value instead of by 1. With multiplier 7 and 5 steps reported, it sends 2; with
            // multiplier equal to the reported steps, it sends 0.
            if (multiplier < 10)
            {
                achievementGetLevelX = missionManager.IncreaseValue("Achievement_GetLevelX", 1);
                //We need to update the actual level, otherwise there is no way we will reach level 10
                socialPlatform.IncrementAchievement(Constants.ACH_LIKE_A_MASTER,
                    multiplier - socialPlatform.GetCurrentAchievementSteps("achievementGetLevelX") , 10,
                    "achievementGetLevelX");
            }
            else
            {
                // At 10 or more, the mission is finished directly through
                // CompleteMissionActualDifficulty, and that result becomes the flag. The platform
                // is topped up to 10, for example 10 - 8 = 2.
                achievementGetLevelX = missionManager.CompleteMissionActualDifficulty(
                    missionManager.Get("Achievement_GetLevelX"));
                socialPlatform.IncrementAchievement(Constants.ACH_LIKE_A_MASTER,
                    10-socialPlatform.GetCurrentAchievementSteps("achievementGetLevelX"), 10,
                    "achievementGetLevelX");
            }
        }

        // Checked independently of the block above. A multiplier of 12 completes the level-10
        // achievement, while this one still takes the below-20 path and moves its platform steps
        // to 12.
        if (achievementGetLevel2X)
        {
            if (multiplier < 20)
            {
                achievementGetLevel2X = missionManager.IncreaseValue("Achievement_GetLevel2X", 1);
                //We need to update the actual level, otherwise there is no way we will reach level 20
                socialPlatform.IncrementAchievement(Constants.ACH_WINNER,
                    multiplier - socialPlatform.GetCurrentAchievementSteps("achievementGetLevel2X"), 20,
                    "achievementGetLevel2X");
            }
            else
            {
                achievementGetLevel2X = missionManager.CompleteMissionActualDifficulty(
                    missionManager.Get("Achievement_GetLevel2X"));
                // At 20 or more, the mission is completed directly and the platform is topped up
                // to 20.
                socialPlatform.IncrementAchievement(Constants.ACH_WINNER,
                    20-socialPlatform.GetCurrentAchievementSteps("achievementGetLevel2X"), 20,
                    "achievementGetLevel2X");
            }
        }
    }

    /// <summary>
    /// Increase AllActions achievement step by passing which action has been performed for the first time
    /// </summary>
    /// <param name="action"></param>
    public void AchieveDoAllActions(Actions action)
    {
        // Records the action. There is no default case, so a value outside the enum records
        // nothing, but the steps below still run.
        switch (action)
        {
            case Actions.Jump:
                haveDoneAJump = true;
                break;
            case Actions.Slide:
                haveDoneASlide = true;
                break;
            case Actions.Roll:
                haveDoneARoll = true;
                break;
            case Actions.RightChangeLane:
                haveDoneARightChangeLane = true;
                break;
            case Actions.LeftChangeLane:
                haveDoneALeftChangeLane = true;
                break;
        }

        // The return value is ignored and there is no flag gate, so every call adds one to this
        // key.
        missionManager.IncreaseValue("Achievement_DoAllActions", 1);

        // Until all five actions are recorded, each call sends 1 of 5 steps. The call that records
        // the last missing action tops up instead: after four distinct actions, the fifth sends 5
        // - 4 = 1. Callers guard with the haveDone flags, so calling this directly for an already
        // recorded action would still add a step.
        if (!haveDoneAJump || !haveDoneALeftChangeLane || !haveDoneARightChangeLane || !haveDoneARoll || !haveDoneASlide)
        {
            socialPlatform.IncrementAchievement(Constants.ACH_LIKE_A_BOX_OF_CHOCOLATES, 1, 5, "achievementAllActions");
        }
        else
        {
            socialPlatform.IncrementAchievement(Constants.ACH_LIKE_A_BOX_OF_CHOCOLATES,
                5 - socialPlatform.GetCurrentAchievementSteps("achievementAllActions"),
                5, "achievementAllActions");
        }
    }

    public void AchievePlayHomelessForrest()
    {
        if (achievementPlayHomelessForrest)
        {
            // A one-shot unlock when the key first returns false.
            achievementPlayHomelessForrest = missionManager.IncreaseValue("Achievement_Homeless", 1);
            if (!achievementPlayHomelessForrest)
            {
                socialPlatform.UnlockAchievement(Constants.ACH_DO_YOU_EVER_DREAM_FORREST_ABOUT_WHO_YOURE_GONNA_BE, "achievementHomelessForrest");
            }
        }
    }

    public void AchievePlayFootballForrest()
    {
        if (achievementPlayFootballForrest)
        {
            // A one-shot unlock on the first false result.
            achievementPlayFootballForrest = missionManager.IncreaseValue("Achievement_PlayFootball", 1);
            if (!achievementPlayFootballForrest)
            {
                socialPlatform.UnlockAchievement(Constants.ACH_ALLAMERICAN_RUNNING_BACK,
                    "achievementFootballForrest");
            }
        }
    }

    public void AchieveKickTheBalls()
    {
        if (achievementKickTheBalls)
        {
            // Unlike the other one-shot achievements, each open call sends 1 of 3 platform steps.
            // On the false result, it pushes the remainder, for example 3 - 2 = 1.
            achievementKickTheBalls = missionManager.IncreaseValue("Achievement_KickTheBalls", 1);
            if (achievementKickTheBalls)
            {
                socialPlatform.IncrementAchievement(Constants.ACH_TOUCHDOWN_HERO, 1, 3,
                    "achievementKickTheBalls");
            }
            else
            {
                socialPlatform.IncrementAchievement(Constants.ACH_TOUCHDOWN_HERO,
                    3 - socialPlatform.GetCurrentAchievementSteps("achievementKickTheBalls"), 3,
                    "achievementKickTheBalls");
            }
        }
    }

    public void ActionKickCones()
    {
        if (missionKickTrafficCones)
        {
            // A single mission key, re-armed per run.
            missionKickTrafficCones = missionManager.IncreaseValue("Mission_KickTrafficCones", 1);
        }
    }


    public void AchieveDestroyAlabamaPickUp()
    {
        if (achievementDestroyAlabamaPickUp)
        {
            // A one-shot unlock on the first false result; the flag is never re-armed.
            achievementDestroyAlabamaPickUp = missionManager.IncreaseValue("Achievement_AlabamaFinalBoss", 1);
            if (!achievementDestroyAlabamaPickUp)
            {
                socialPlatform.UnlockAchievement(Constants.ACH_YES_DRILL_SERGEANT,
                    "achievementDestroyAlabamaPickUp");
            }
        }
    }
}
