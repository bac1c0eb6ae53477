/*
 * Checks the promo code typed into a label against the config's active promotional codes. A
 * matching code the player hasn't used yet is recorded and opens the promotion menu. Any other
 * code plays a slide tween on a feedback object and turns a label red, which ChangeColorBack
 * resets to white.
 */
using UnityEngine;
using System.Collections.Generic;

public class PromoCodeVerificator : MonoBehaviour
{
	public UILabel text;
	public TweenPosition tween;
	public UILabel label;
	public Camera camera;

	public void VerifyCode()
	{
		string code = text.text;
		
		List<ConfigManager.PromotionalCodesConfigData> dataList = new List<ConfigManager.PromotionalCodesConfigData>();
		
		dataList = ConfigManager.GetInstance().PromotionalCodesConfig.GetActiveItemsByCode(code);
		
		if((dataList.Count > 0) && (!PlayerSaveGame.GetInstance().HasUsedPromoCode(code)))
		{
			// The code is marked used before the menu opens, so a second check of the same code
			// takes the failure branch.
			PlayerSaveGame.GetInstance().UsePromoCode(code);

			GUIManager.GetInstance().ShowMenuAndDismissOther(GUIManager.GUIInterface.GUI_PROMOTION, true, gameObject.ToString());

		}else{
			
			tween.ResetToBeginning();
			tween.gameObject.SetActive(true);
			
			Vector3 posDisplace = tween.from;
			
			// The target is 4% of the screen width left of the start; on a 1280-pixel-wide camera
			// the tween moves 51.2 units.
			posDisplace.x -= camera.pixelWidth * 0.04f;
			
			tween.to = posDisplace;
		
			tween.PlayForward();
			
			label.color = new Color(0.784f, 0f, 0f, 255f);
			
			Debug.Log("Código no válido!");
		}
		
	}
	
	public void ChangeColorBack(){
		label.color= new Color(1f, 1f, 1f, 255f);
	}
}
