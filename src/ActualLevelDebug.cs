/*
 * Shows the saved multiplier in a label and lets buttons raise or lower it by one, writing each
 * change back through PlayerSaveGame.
 */
using UnityEngine;

public class ActualLevelDebug : MonoBehaviour {
	
	private PlayerSaveGame mPlayerSaveGame;

	public UILabel label;

	public void Awake(){
		if(mPlayerSaveGame == null){
			mPlayerSaveGame = PlayerSaveGame.GetInstance();
		}
		
		int level = mPlayerSaveGame.GetMultiplier();
		
		label.text = level + "";
	}
	
	/// <summary>
	/// Uses the mPlayerSaveGame fetched in Awake. No upper limit is applied.
	/// </summary>
	public void IncreaseActualLevel(){
		
		int level = mPlayerSaveGame.GetMultiplier() + 1;
		
		mPlayerSaveGame.SetMultiplier(level);
		
		label.text = level + "";
	}
	
	/// <summary>
	/// Like IncreaseActualLevel but subtracts one; no lower limit is applied.
	/// </summary>
	public void DecreaseActualLevel(){
		int level = mPlayerSaveGame.GetMultiplier() - 1;
		
		mPlayerSaveGame.SetMultiplier(level);
		
		label.text = level + "";
	}
}
