/*
 * Starts a store restore and reports the result through the assigned title wrapper on this
 * gameObject.
 */
using UnityEngine;

public class RestorePurchases : MonoBehaviour
{
	public InitWidgetWrapperWasRestored initWidgetWrapperOnRestored;
	
	public void RestorePurchasesNow()
	{
		ExternalStore.GetInstance().RestorePurchases(gameObject, initWidgetWrapperOnRestored);
	}
	
}
