/*
 * Styles one helmet row widget from the saved or default data for the purchasable's FK. An
 * equipped item shows the check background in one colour and an owned item shows it in another,
 * while an unowned item hides it. The widget's own sprite then takes the purchasable's icon. Data
 * that is not an ItemSimple leaves the widget untouched.
 */
using UnityEngine;

public class InitWidgetWrapperHelmet : InitWidgetWrapperIPurchasable
{
		private const string EQUIPED_GRAPHIC = "EquipedCheckBackground";

		public InitWidgetWrapperHelmet()
		{
		}
		 
		public override void InitWidget (GameObject widget, IPurchasable purchasable)
		{
				IData data = GlobalItemManager.Instance.GetSavedOrDefaultData (purchasable.GetFK ());
				if (data is ItemSimple) {
						ItemSimple itemSimple = (ItemSimple)data;
						// Equipped is tested first, so an equipped item gets the equipped look
						// whatever its amount. The description must be non-null, or Equals throws.
						if ((itemSimple.description.Equals (Constants.STATE_EQUIPED))) {
								UpdateSelectedHelmet (widget);
						} else if (itemSimple.GetAmount () > 0) {
								UpdatePurchasedHelmet (widget);
						} else {
								UpdateNotSelectableHelmet (widget);
						}
						UISprite gui = widget.GetComponent<UISprite> ();
						gui.spriteName = purchasable.GetIcon ();
						 
				}
		}
		 
 

		public void UpdateSelectedHelmet (GameObject widget)
		{
				UISprite equiped = GetEquipedSprite (widget);
				equiped.gameObject.SetActive (true);
				equiped.color = Constants.COLORS [1];
		}

		public void UpdatePurchasedHelmet (GameObject widget)
		{
				UISprite equiped = GetEquipedSprite (widget);
				equiped.gameObject.SetActive (true);	
				equiped.color = Constants.COLORS [4];
				 
		}

		public void UpdateNotSelectableHelmet (GameObject widget)
		{
				UISprite equiped = GetEquipedSprite (widget);
				equiped.gameObject.SetActive (false);
				equiped.color = Constants.COLORS [0];
		}

		/// <summary>
		/// Finds the child sprite named by EQUIPED_GRAPHIC under the widget, and all three Update
		/// methods share this lookup.
		/// </summary>
		public UISprite GetEquipedSprite (GameObject widget)
		{
				return ObjectFinder.Find<UISprite> (widget, EQUIPED_GRAPHIC);
		}


}
