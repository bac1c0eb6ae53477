/*
 * Click handler asking TimerContinue to update the game-over completion info.
 */
using UnityEngine;

public class GoToGameOverInfo : MonoBehaviour
{
    public void GoToGameOverInfoOnClick()
    {
        TimerContinue.UpdateGameOverCompleteInfo(); 
    }
}
