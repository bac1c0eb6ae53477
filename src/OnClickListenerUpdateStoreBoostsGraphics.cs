/*
 * Hooks a store boost row's click to a delegate that looks up the saved or default data for the
 * row's purchasable.
 */
using UnityEngine;

public class OnClickListenerUpdateStoreBoostsGraphics : OnClickPurchasableListener {


	private IPurchasable purchasable;

	
	public override void SetPurchasable (IPurchasable purchasable, EventDelegate eventDelegateGraphics)
	{
		// The graphics delegate passed in is replaced by a new
		// EventDelegateUpdateStoreBoostsGraphics, and a second instance is also added to the
		// ZalsaVelUIButton's onClick list when the object has one.
		base.SetPurchasable (purchasable, new EventDelegateUpdateStoreBoostsGraphics (purchasable, gameObject));

		ZalsaVelUIButton zalsaVelButton = GetComponent<ZalsaVelUIButton> ();
		if (zalsaVelButton != null) {
			zalsaVelButton.onClick.Add (new EventDelegateUpdateStoreBoostsGraphics (purchasable, gameObject));
		} else {
			Debug.Log("Waring there is no button associated to the Game Object "+ name);
		}

	}
	

	private class EventDelegateUpdateStoreBoostsGraphics : EventDelegate
	{
		private IPurchasable purchasable;
		private GameObject gameObject;

		
		public EventDelegateUpdateStoreBoostsGraphics (IPurchasable _purchasable, GameObject _gameObject):base()
		{
			this.purchasable = _purchasable;
			this.gameObject = _gameObject;
		}

		public override bool Execute()
		{
			IData dataPowerUp = GlobalItemManager.Instance.GetSavedOrDefaultData (purchasable.GetFK());
			return true;
		}
	}
}
