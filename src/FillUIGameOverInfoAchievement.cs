/*
 * Cycles through newly unlocked achievements on the game-over screen, then hands control back to
 * SFGameOverCompleteInfoManager. A static flag, shared by every instance, lets OnEnable start
 * InitGUI only once per cycle, and Continue clears it before asking the manager for the next
 * interface.
 */
using UnityEngine;

public class FillUIGameOverInfoAchievement : MonoBehaviour
{
    public GameObject contentView;
    static bool onEnableCalled;
    public float timeBetweenAchievement = 2.0f;

    void OnEnable()
    {
        if (!onEnableCalled)
        {
            Debug.Log("<color=red>FillUIGameOverInfoAchievement OnEnable</color>");
            InitGUI();
            continueCalled = false;
            onEnableCalled = true;
        }   
    }

	
    public void InitGUI()
    {
        BravoMission missionCompleted = SFGameOverCompleteInfoManager.Instance.GetNextAchievementsUnlocked();

        if (missionCompleted != null)
        {
            // Only the reward quantity is shown, carried in x with y and z left at zero.
            Vector3 price = new Vector3(missionCompleted.GetReward().quantity,0,0);
            string title = missionCompleted.titleKey;
            string description = missionCompleted.GetLocalizedDescription();

            FillUI.UpdatePrice(price, gameObject);
            FillUI.UpdateTitle(title, gameObject, false);
            FillUI.UpdateDescription(description, gameObject, false);

            // While achievements remain, InitGUI re-runs by name after the delay; with the
            // 2-second default, three achievements show at 0, 2 and 4 seconds and the empty result
            // at 6 seconds moves on.
            Invoke("InitGUI", timeBetweenAchievement);
        }
        else if (!continueCalled)
        {
            if (contentView != null)
            {
                contentView.SetActive(false);   
            }
            
            // Set before Continue so a later scheduled InitGUI that also finds nothing does not
            // continue a second time.
            continueCalled = true;
            Continue();
        }
    }

    static bool continueCalled = false;
    public void Continue() 
    {
        onEnableCalled = false;
        SFGameOverCompleteInfoManager.Instance.ShowNextGuiInterface();
    }
    
}
