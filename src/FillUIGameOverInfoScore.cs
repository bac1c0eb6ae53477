/*
 * Writes the manager's high score into LabelScore, waits two seconds, then requests the next
 * game-over interface; a static flag stops OnEnable refilling until Continue resets it.
 */
using UnityEngine;

public class FillUIGameOverInfoScore : MonoBehaviour
{
    static bool onEnableCalled = false;
    void OnEnable()
    {
        if (!onEnableCalled)
        {
            onEnableCalled = true;
            InitGUI();
        }
    }

   
    public void InitGUI()
    {
        string highScore = SFGameOverCompleteInfoManager.Instance.HightScore.ToString();
        FillUI.UpdateLocalization(gameObject, "LabelScore", highScore, false); 
        Invoke("Continue", 2.0f);
    }

    public void Continue()
    {
        onEnableCalled = false;
        SFGameOverCompleteInfoManager.Instance.ShowNextGuiInterface();
    }
}
