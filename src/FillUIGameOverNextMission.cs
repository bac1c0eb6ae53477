/*
 * Shows the next mission's title and description, then moves to the next game-over panel after 2.5
 * seconds; a static flag keeps OnEnable from rebuilding it until Continue clears the flag.
 */
using UnityEngine;

public class FillUIGameOverNextMission : MonoBehaviour {
	
	private bool continueCalled;

	private static bool onEnableCalled = false;

	void OnEnable(){
		if(!onEnableCalled){
			onEnableCalled=true;
			continueCalled = false;
			InitGUI();
		}
    }
	
	public void InitGUI(){
		BravoMission bravoMission = BravoMissionManager.Instance.GetNextMission();
			
		string title=bravoMission.titleKey;
		string description=bravoMission.GetLocalizedDescription();
			
		FillUI.UpdateTitle(title, gameObject,false);
		FillUI.UpdateDescription(description, gameObject,false);
		
		Invoke("Continue",2.5f);

	}
	
	public void Continue(){

		if(!continueCalled){
			onEnableCalled=false;
			SFGameOverCompleteInfoManager.Instance.ShowNextGuiInterface();
		}
	}
}
