/*
 * Rate button records that the player rated, then shows the next game-over panel.
 */
using UnityEngine;

public class GuiGameOverInfoRateContinue : FillUIGameOverInfoGenericContinue {
	
	public void UserRates(){
		PlayerSaveGame.GetInstance().SetRated(true);
		Continue();
	}
}
