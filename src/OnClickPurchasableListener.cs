/*
 * Attaches a purchase click action to this object's button. SetPurchasable wraps the given
 * graphics delegate in a purchase listener and adds an action holding the purchasable and that
 * listener to onClick. When there is no button, it logs a message instead.
 */
using UnityEngine;

public class OnClickPurchasableListener : MonoBehaviour
{
	 
		// Use this for initialization
		void Start ()
		{
	 
		}
	 
		// Update is called once per frame
		void Update ()
		{
	 
		}
	
		/// <summary>
		/// Virtual, so a subclass can attach a different action. Each call adds one more action to
		/// the button without clearing the list.
		/// </summary>
		public virtual void SetPurchasable (IPurchasable purchasable, EventDelegate eventDelegateGraphics)
		{
				ZalsaVelUIButton zalsavelButton = GetComponent<ZalsaVelUIButton> ();
				if (zalsavelButton != null) {
						zalsavelButton.onClick.Add (new EventDelegateClickPurchasable (purchasable, new OnPurchasedListenerEventDelegate (
				eventDelegateGraphics
				                                           )));
				} else {
						Debug.Log ("Waring there is no button associated to the Game Object "+name);
				}
		}
	
		/// <summary>
		/// Holds the purchasable and listener that SetPurchasable passes in.
		/// </summary>
		private class EventDelegateClickPurchasable : EventDelegate
		{
		
				private IPurchasable purchasable;
				private OnPurchasedListener onPurchasedListener;
		
				public EventDelegateClickPurchasable (IPurchasable _purchasable, OnPurchasedListener onPurchasedListener)
				{
						purchasable = _purchasable;
						this.onPurchasedListener=onPurchasedListener;
				}
		
				public override bool Execute ()
				{
						return true;
				}
		}
}
