/*
 * Shows each mission unlocked in the last run, one every 1.5 seconds. At the same time a progress
 * bar moves mission progress from its start value to its end value, and it rolls over once if the
 * multiplier changed. The two run side by side on Invoke timers, and each sets its own finished
 * flag. Whichever finishes second schedules Continue, which asks the shared manager for the next
 * game-over panel. A static flag lets OnEnable set up the panel only once until Continue clears
 * it. continueCalled stops a second Continue from skipping a panel.
 */
using UnityEngine;

public class FillUIGameOverInfoMissions : MonoBehaviour {

	bool first;
	float actualProgress;
	UIProgressBar progressBar;
	
	bool updateProgressBarFinished;
	bool missionReportFinished;
	static bool onEnableCalled=false;
	private bool continueCalled;
	bool sound;


	void OnEnable(){
		// The flag is static, so every instance of this panel shares it; enabling again before
		// Continue runs does not restart the timers.
		if(!onEnableCalled){
			onEnableCalled=true;
			continueCalled = false;
			updateProgressBarFinished=false;
			missionReportFinished=false;
			first=true;
			InitGUI();
		}
    }

	
	public void InitGUI(){
				

		BravoMission bravoMission = SFGameOverCompleteInfoManager.Instance.GetNextMissionUnlocked();

		if (bravoMission!=null){

			string title=bravoMission.titleKey;
			string description=bravoMission.GetLocalizedDescription();
			
			FillUI.UpdateTitle(title, gameObject,false);
			FillUI.UpdateDescription(description, gameObject,false);
			// Reschedules itself so the next unlocked mission replaces this one; the chain ends
			// when the manager returns null.
			Invoke("InitGUI",1.5f);

			if(first){
				int multiplier = SFGameOverCompleteInfoManager.Instance.InitMultiplier;
				actualProgress =  SFGameOverCompleteInfoManager.Instance.InitMultiplierPercentage;
				progressBar = ObjectFinder.Find<UIProgressBar>(this.gameObject, "ProgressBar");
				
				int next=multiplier;

				// If the multiplier rose during the run, both labels get the start value 0.1 s
				// later through SetTemporalValue; otherwise the start value is written directly as
				// text, e.g. "X3".
				if(multiplier<SFGameOverCompleteInfoManager.Instance.EndMultiplier){
					Invoke("InitMultiplierMinus",0.1f);
				}
				else{
					InitMultipliers(multiplier, next,true);
				}
				
				UpdateProgressBar();
				first=false;
			
			}
		
		}else{
			missionReportFinished=true;
			if(updateProgressBarFinished){
				Invoke("Continue", 0.5f);
			}
		
		}
	}

	public void InitMultiplierMinus(){
		InitMultipliers(SFGameOverCompleteInfoManager.Instance.InitMultiplier, SFGameOverCompleteInfoManager.Instance.InitMultiplier, false);
	}
	
	public void UpdateProgressBar(){

		// Adds 1% every 0.025 s. If the multiplier changed, the bar fills to 1 (from 0.40 that is
		// about 60 ticks). It then resets to 0 with InitMultiplier raised to EndMultiplier, and
		// since the two now match it stops at EndMultiplierPercentage.
		actualProgress+=0.01f;
			
		progressBar.value = actualProgress;

		if(SFGameOverCompleteInfoManager.Instance.InitMultiplier!=SFGameOverCompleteInfoManager.Instance.EndMultiplier){
			if(actualProgress>=1){
				SFGameOverCompleteInfoManager.Instance.InitMultiplier=SFGameOverCompleteInfoManager.Instance.EndMultiplier;
				Party();
				actualProgress=0;
				InitMultipliers(SFGameOverCompleteInfoManager.Instance.InitMultiplier, SFGameOverCompleteInfoManager.Instance.InitMultiplier, false);
			}
			Invoke("UpdateProgressBar", 0.025f);
		}
		else if(actualProgress>=SFGameOverCompleteInfoManager.Instance.EndMultiplierPercentage){
			int multi=SFGameOverCompleteInfoManager.Instance.EndMultiplier;
			InitMultipliers(multi, multi, false);
			updateProgressBarFinished=true;
			if(missionReportFinished){
				Invoke("Continue", 1f);
			}
		}
		else{
			Invoke("UpdateProgressBar", 0.025f);
		}
        // The fill sound plays on every second tick.
        if (sound) NGUITools.PlaySound(SceneAssembler.GetInstance().GetSoundManagerScript().quantityFill);
        sound = !sound;
	}
	
	public void Party(){

	}

	public void InitMultipliers(int actual, int next, bool force){

		MultiplierLabelUpdate actualMultiLabel = ObjectFinder.Find<MultiplierLabelUpdate>(this.gameObject, "ActualMultiplierLabel");
		MultiplierLabelUpdate futureMultiLabel = ObjectFinder.Find<MultiplierLabelUpdate>(this.gameObject, "FutureMultiplierLabel");
		
		if(!force){
            actualMultiLabel.SetTemporalValue(actual);
			futureMultiLabel.SetTemporalValue(next);
		}
		else{
			actualMultiLabel.GetComponent<UILabel>().text = "X" + actual;	
			futureMultiLabel.GetComponent<UILabel>().text = "X" + next;
		}

	}
	
	public void Continue(){
		if(!continueCalled){
			continueCalled=true;
			onEnableCalled=false;
			SFGameOverCompleteInfoManager.Instance.ShowNextGuiInterface();
		}
	}
}
