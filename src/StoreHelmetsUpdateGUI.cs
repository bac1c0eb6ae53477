/*
 * Drives the helmet detail panel in the store. UpdateGUI fills in the price, name and description,
 * shows the 3D model and sets which of the buy, select and equipped sprites is visible. About 0.3
 * seconds later it loads every other helmet model, hidden. Models are loaded from Resources by FK,
 * placed under helmet3DPosition and cached in a dictionary, so each one is created only once.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreHelmetsUpdateGUI : MonoBehaviour
{
				
		/// <summary>
		/// Kept between calls, so UpdateGUI(null) redraws the last helmet, and SelectHelmetButton
		/// reads the current helmet from here.
		/// </summary>
		public IPurchasableSimple purchasable;

		public UISprite helmetSelect;
		public UISprite helmetEquiped;
		public UISprite buy;
		public UIWidget helmet3DPosition;

		private Dictionary<int, GameObject> helmets = new Dictionary<int, GameObject> ();

		public void UpdateGUI (IPurchasableSimple purchasable)
		{
				if (purchasable != null) {
						this.purchasable = purchasable;
				}
				FillUI.UpdateInterface (gameObject, this.purchasable.GetPrice (), 
		                        this.purchasable.GetName (),
		                        this.purchasable.GetDescription (), 
		                        null);
				Show3DHelmet(this.purchasable);
				BuyEquipeButton(this.purchasable);
				// Invoke finds the method by its name, so renaming ChargeRestOfHelmets stops this
				// call. Every UpdateGUI schedules another pass, but later passes only hit the
				// cache.
				Invoke("ChargeRestOfHelmets",0.3f);
				 
		 
		}

		/// <summary>
		/// Hides every cached model, then loads or fetches this helmet and shows it. A helmet with
		/// no resource is logged as an error.
		/// </summary>
		public void Show3DHelmet(IPurchasableSimple purchasable){
				foreach(GameObject helmet in helmets.Values){
						helmet.SetActive(false);

				}

				GameObject actualHelmet=Charge3DHelmet (purchasable,true);
				if (actualHelmet != null) {
						actualHelmet.SetActive (true);
				} else {
					Debug.LogError ("There is no Helmet for " + this.purchasable.GetFK ());
				}
				 
				
		}

		/// <summary>
		/// Returns the cached model for the FK. On the first request it loads
		/// GameResources/Items/&lt;FK&gt;, instantiates it at the anchor, scales it and caches it,
		/// and the activate flag applies only then. A missing resource returns null without being
		/// cached, so it is retried on every call.
		/// </summary>
		public GameObject Charge3DHelmet (IPurchasableSimple purchasable, bool activateIfNotInCache)
		{
				int key = purchasable.GetFK ();
				GameObject helmetObject = null;
				if (!helmets.ContainsKey (key)) {
						helmetObject = Resources.Load<GameObject> ("GameResources/Items/" + key);
			
						if (helmetObject != null) {
								helmetObject = (GameObject)Instantiate (helmetObject, helmet3DPosition.transform.position, Quaternion.identity);
								float scale = 0.9f;
								// Some FKs get their own scale, and every other helmet uses 0.9 on
								// all axes.
								if (key == 74) {
										scale = 0.65f;
								} else if (key == 76) {
										scale = 0.6f;
								} else if (key == 73) {
										scale = 1.2f;
								} else if (key == 122) {
										scale = 0.55f;
								}
								helmetObject.transform.localScale = new Vector3 (scale, scale, scale);
								// Assigning parent keeps the world transform, so the scale set
								// above holds in world space rather than relative to the anchor.
								helmetObject.transform.parent = helmet3DPosition.transform;

								helmets.Add (purchasable.GetFK (), helmetObject);
								helmetObject.SetActive (activateIfNotInCache);
			
						} 
				} else {
						helmetObject = helmets [key];
				}
				return helmetObject;
		}

		/// <summary>
		/// Equipped takes priority over owned. An equipped helmet shows only the equipped sprite,
		/// an owned one only the select sprite and an unowned one only the buy sprite. The data
		/// must implement IDataDescription with a non-null description, or the cast and Equals
		/// throw.
		/// </summary>
		public void BuyEquipeButton(IPurchasableSimple purchasable){
				IDataSimple data = (IDataSimple)GlobalItemManager.Instance.GetSavedOrDefaultData (purchasable.GetFK ());
				if((((IDataDescription)data).GetDescription().Equals(Constants.STATE_EQUIPED))){
						buy.gameObject.SetActive(false);
						helmetEquiped.gameObject.SetActive(true);
						helmetSelect.gameObject.SetActive(false);
				}else if(data.GetAmount()>0){
						buy.gameObject.SetActive(false);
						helmetEquiped.gameObject.SetActive(false);
						helmetSelect.gameObject.SetActive(true);
				}else{
						buy.gameObject.SetActive(true);
						helmetEquiped.gameObject.SetActive(false);
						helmetSelect.gameObject.SetActive(false);
				}
		}

		/// <summary>
		/// Loads and caches every helmet of the type as inactive, and models already cached keep
		/// their current state.
		/// </summary>
		public void ChargeRestOfHelmets(){
				List<IPurchasable> helmetsInScene=GlobalPurchaseManager.Instance.LoadDefaultDataByType(GlobalItemManager.TYPE_DATA_HELMET);
				foreach(IPurchasable purchasable in helmetsInScene){
						Charge3DHelmet((IPurchasableSimple)purchasable,false);
				}
		}
}
