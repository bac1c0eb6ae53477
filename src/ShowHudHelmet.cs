/*
 * Keeps the HUD helmet icon in step with the equipped helmet each frame, showing a cross when no
 * consumable helmets remain. If the tutorial pref equals 23 at enable, its own TweenTransforms and
 * those of the sibling container are disabled. Update re-enables them once the pref changes.
 */
using UnityEngine;

public class ShowHudHelmet : MonoBehaviour {
	public UISprite sprite;
	public GameObject cross;

	public GameObject otherBoostsContainer;
	TweenTransform [] helmetTweens = new TweenTransform[0];
	TweenTransform [] otherTweens = new TweenTransform[0];
	bool tweensActivated = true;

	public void OnEnable () {
		SetHelmetIcon ();
		helmetTweens = GetComponents<TweenTransform> ();
		if(otherBoostsContainer != null){
			otherTweens = otherBoostsContainer.GetComponents<TweenTransform> ();
		}
		if (PlayerPrefs.GetInt ("UserHasEndTutorial", 0) == 23) { // tutorial end
			tweensActivated = false;
			foreach(TweenTransform tween in helmetTweens){
				tween.enabled = false;
			}
			foreach(TweenTransform tween in otherTweens){
				tween.enabled = false;
			}
		}
	}
	void Update(){
		SetHelmetIcon ();
		if (!tweensActivated && PlayerPrefs.GetInt ("UserHasEndTutorial", 0) != 23) { // tutorial end
			foreach(TweenTransform tween in helmetTweens){
				tween.enabled = true;
			}
			foreach(TweenTransform tween in otherTweens){
				tween.enabled = true;
			}
		}
	}
	
	void SetHelmetIcon () {

		var totalHelmets = (IDataSimple)GlobalItemManager.Instance.GetSavedOrDefaultData (GlobalItemManager.DB_ID_NUMBER_OF_HELMETS_CONSUMABLE);
		var helmet = (IDataSimple)GlobalItemManager.Instance.GetSavedOrDefaultData (SceneAssembler.GetInstance ().GetActualHelmet ());
		// The icon comes from the first default entry loaded for the equipped helmet.
		var helmetInfo = GlobalPurchaseManager.Instance.LoadDefaultData (helmet)[0];
		sprite.spriteName = helmetInfo.GetIcon();

		// An amount of zero or less shows the cross.
		if(totalHelmets.GetAmount () > 0){
			cross.SetActive(false);
		} else {
			cross.SetActive(true);
		}
	}
}
