/*
 * Shows LevelManager's forrestInitialSpeed in a label and changes it by one per call. The
 * LevelManager is fetched again through SceneAssembler on every call, and the label is refreshed
 * on enable and after each change.
 */
using UnityEngine;

public class IncreaseMinVelocity : MonoBehaviour {
	
	public UILabel uiLabel;

	public void OnEnable(){

		LevelManager levelManager = SceneAssembler.GetInstance().GetLevelManagerScript();

		uiLabel.text = string.Empty + levelManager.forrestInitialSpeed;
	}

	public void IncreaseMin(){

		LevelManager levelManager = SceneAssembler.GetInstance().GetLevelManagerScript();

		levelManager.forrestInitialSpeed++;

		uiLabel.text = string.Empty + levelManager.forrestInitialSpeed;
	}

	public void DecreaseMin(){

		LevelManager levelManager = SceneAssembler.GetInstance().GetLevelManagerScript();
		
		levelManager.forrestInitialSpeed--;
		
		uiLabel.text = string.Empty + levelManager.forrestInitialSpeed;
	}
}
