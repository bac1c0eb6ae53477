/*
 * Each time the object is enabled, copies saved progress into the main menu labels.
 */
using UnityEngine;

public class InitMenuLabels : MonoBehaviour {

	public void OnEnable() {
		SceneAssembler sa = SceneAssembler.GetInstance ();
		int maxScore = sa.GetMaxScore ();
		float miles = sa.GetMiles();

		int walletMulti = sa.GetMultiplierValue(true);
		
		GUIManager.GetInstance().SetMaxScoreLabel (maxScore.ToString () + "");
		GUIManager.GetInstance().SetScoreMILabel (miles.ToString ("F1") + "");
		GUIManager.GetInstance().SetMainMenuMultiplier (walletMulti.ToString () + "");
		
		// In map mode the feathers total from PlayerSaveGame is shown; otherwise the helmet count
		// from SceneAssembler fills the main menu helmet label.
		if(MapLevelManager.Instance.modeMap){
			int totalFeathersCollected = PlayerSaveGame.GetInstance().TotalFeathersCollected();
			GUIManager.GetInstance().SetTotalFeathersCollected (totalFeathersCollected.ToString ());
		}else{
			int heltsCollect=sa.GetNumberOfHelmets();
			GUIManager.GetInstance().SetNumberOfHelmets(GUIManager.GUIInterface.GUI_MAIN_MENU,heltsCollect.ToString());
		}
	}
}
