/*
 * When enabled during play, and only if no such boost is already active, sets the temporary score
 * multiplier to multiplierIncrease above the current value. It also shows the multiplier particles
 * and reports the achievement.
 */
using UnityEngine;

public class PlusXMultiplier : MonoBehaviour {

    public int multiplierIncrease = 4;
    void Reset()
    {
        multiplierIncrease = 4;
    }
    void OnEnable()
    {
        ForrestControl playerControl = SceneAssembler.GetInstance().GetForrestControlScript();

        // While plus4IsActive is set, further enables change nothing.
        if (GUIManager.GetInstance().GetStateInGame() && !playerControl.plus4IsActive)
        {
            playerControl.plus4IsActive = true;
            SceneAssembler.GetInstance().SetMultiplierTemporalValue(SceneAssembler.GetInstance().GetMultiplierValue(true) + multiplierIncrease);
            GUIManager.GetInstance().ShowMultiplierParticlesEffect(true);
            AchievementProgressManager.GetInstance().ActionUsePlusFour();
        }
    }
}
