/*
 * Each time the object is enabled, picks the carnival or normal helmets sprite, depending on
 * whether the carnival is active.
 */
using UnityEngine;

public class HelmetCarnivalSpriteSelector : MonoBehaviour {
	void OnEnable(){
		if(ForrestCarnivalSetGeneratorManager.GetInstance(null).CarnivalActivated){
			GetComponent<UISprite>().spriteName = "UI_Main_Helmets";
		} else {
			GetComponent<UISprite>().spriteName = "UI_Main_Helmets_normal";
		}
	}
}
