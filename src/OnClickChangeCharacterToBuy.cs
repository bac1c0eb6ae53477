/*
 * Drives a character store carousel over the purchasables of type 2. The list and cursor index are
 * static, so every arrow on screen moves the same cursor. RefreshInterface redraws the model, buy
 * button, select button, title and description for one purchasable, and the nested click actions
 * call back into it after browsing, buying or selecting. Only a component with a positive
 * direction loads the list when enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnClickChangeCharacterToBuy : MonoBehaviour
{
		
		public GameObject characterContainer;
		public GameObject interfaceParentToSearch;
		/// <summary>
		/// The click action adds this to the shared index, so a positive value steps forward and a
		/// negative value steps back.
		/// </summary>
		public int direction;
		static int actualCharacterIndex;
		private const string COINS_BACKGROUND = "coins background";
		private const string TAP_TO_SELECT = "Tap To Select Background";
		private const string TITLE_CHARACTER = "Store Character Title";
		private const string DESC_CHARACTER = "Store Character Description";

		/// <summary>
		/// Shared by all instances. It stays null until a positive-direction component is enabled,
		/// and while it is null, arrow clicks do nothing.
		/// </summary>
		static List<IPurchasable> items;

		public void OnEnable ()
		{
				if (direction > 0) {
						items = GlobalPurchaseManager.Instance.LoadDefaultDataByType (2);	
						int characterID=PlayerSaveGame.GetInstance().GetActualCharacterID();
						if (characterContainer != null) {
								// Finding the current character also moves the shared index to it,
								// so the first arrow click steps away from the character in use.
								RefreshInterface (interfaceParentToSearch, GetPurchasableByFK (characterID));
						}
				}
		 
				ZalsaVelUIButton zalsaVelUIButton = GetComponent<ZalsaVelUIButton> ();
				// Clearing first stops repeated OnEnable calls from stacking several change
				// actions on the button.
				zalsaVelUIButton.onClick.Clear ();
				zalsaVelUIButton.onClick.Add (new EventDelegateChangeCharacterToBuy (this));
		}

		/// <summary>
		/// Linear search that returns the first purchasable with a matching FK and records its
		/// position as the shared index. With no match or no list, it returns null and leaves the
		/// index unchanged.
		/// </summary>
		public IPurchasable GetPurchasableByFK (int id)
		{
				int i = 0;
				if (items != null) {
						foreach (IPurchasable purchasable in items) {
								if (purchasable.GetFK ().Equals (id)) {
										actualCharacterIndex = i;
										return purchasable;
								}
								i++;
						}
				}
				return null;
		}

		public IPurchasable GetPurchasableByName (string name)
		{
				int i = 0;
				if (items != null) {
						foreach (IPurchasable purchasable in items) {
								if (purchasable.GetName ().Equals (name)) {
										actualCharacterIndex = i;
										return purchasable;
								}
								i++;
						}
				}
				return null;
		}
		
		/// <summary>
		/// Shows only the child of characterContainer named after the purchasable. It then redraws
		/// the buy and select buttons from the saved or default data for its FK and sets the title
		/// and description keys. The casts need an IPurchasableSimple and IDataSimple data, or they
		/// throw.
		/// </summary>
		public void RefreshInterface (GameObject parentToUpdate, IPurchasable purchasable)
		{
				EnableByName.EnableByNameAndDisable (characterContainer, 
		                                    purchasable.GetName ());
				IData item = GlobalItemManager.Instance.GetSavedOrDefaultData (purchasable.GetFK ());

				UpdatePrize (parentToUpdate, (IPurchasableSimple)purchasable, (IDataSimple)item);
				UpdateTapToPlay (parentToUpdate, purchasable, (IDataSimple)item);
				UpdateTitle (parentToUpdate, purchasable);
				UpdateDescription (parentToUpdate, purchasable);
		}

		void UpdateDescription (GameObject interfaceParentToSearch, IPurchasable purchasable)
		{
				UILocalize localizeComponent = GUIUtils.FindLocalizeByName (interfaceParentToSearch, DESC_CHARACTER);
				localizeComponent.key = purchasable.GetDescription ();
				localizeComponent.OnLocalize ();
		}

		void UpdateTitle (GameObject interfaceParentToSearch, IPurchasable purchasable)
		{
				UILocalize localizeComponent = GUIUtils.FindLocalizeByName (interfaceParentToSearch, TITLE_CHARACTER);
				string name = purchasable.GetName ();	
				localizeComponent.key =  name;
				localizeComponent.OnLocalize ();
		}
		
		/// <summary>
		/// Hidden when the character is not owned (amount 0) or is already the one in use. Example:
		/// an amount of 1 on a character that is not current shows the button with a fresh select
		/// action.
		/// </summary>
		public void UpdateTapToPlay (GameObject interfaceParentToSearch, IPurchasable purchasable, IDataSimple item)
		{
				int characterID = PlayerSaveGame.GetInstance ().GetActualCharacterID ();
				UISprite tapToSelect = GUIUtils.FindSpriteByName (interfaceParentToSearch, TAP_TO_SELECT);

				if (item.GetAmount () == 0 || characterID.Equals (purchasable.GetFK ())) {
						tapToSelect.gameObject.SetActive (false);
				} else {
						tapToSelect.gameObject.SetActive (true);
						ZalsaVelUIButton zalsaVelUIButton = tapToSelect.GetComponent<ZalsaVelUIButton> ();
						zalsaVelUIButton.onClick.Clear ();
						zalsaVelUIButton.onClick.Add (new EventDelegateTabToSelectCharacter (tapToSelect, purchasable, this));	
				}
		}
		
		/// <summary>
		/// The buy button hides once the amount reaches its maximum. With maxAmount 1, an amount of
		/// 1 hides it, while 0 shows the price and a buy action.
		/// </summary>
		public void UpdatePrize (GameObject interfaceParentToSearch, IPurchasableSimple purchasable, IDataSimple item)
		{
				UIWidget coinsBackground = GUIUtils.FindSpriteByName (interfaceParentToSearch, COINS_BACKGROUND);
				if (item.GetAmount () >= item.GetMaxAmount ()) {
						coinsBackground.gameObject.SetActive (false);	
				} else {
						coinsBackground.gameObject.SetActive (true);
						FillUI.UpdatePrice (purchasable.GetPrice (), coinsBackground.gameObject);
						ZalsaVelUIButton zalsaVelUIButton = coinsBackground.GetComponent<ZalsaVelUIButton> ();
						zalsaVelUIButton.onClick.Clear ();
						zalsaVelUIButton.onClick.Add (new EventDelegateBuyCharacter (purchasable, this));	
				}
				
		}
	
		public class EventDelegateBuyCharacter : EventDelegate
		{
				private IPurchasable purchasable;
				private OnClickChangeCharacterToBuy onClickChangecharacterToBuy;
		
				public EventDelegateBuyCharacter (
						IPurchasable _purchasable, 
						OnClickChangeCharacterToBuy _onClickChangecharacterToBuy)
				{
						purchasable = _purchasable;
						onClickChangecharacterToBuy = _onClickChangecharacterToBuy;
				}
		
				public override bool Execute ()
				{
						// Too few coins opens the sale dialog, as for the other purchases; the
						// listener redraws on success (a redraw here would replace this running
						// action with a new one, which NGUI runs in the same click, and so on).
						OnPurchasedListener listener = new OnPurchasedCharacterListener (purchasable, onClickChangecharacterToBuy);
						GlobalPurchaseManager.Instance.Buy (purchasable, new MoneyManagerGeneric (listener), false, listener);

						return true;
				}
		}
		
		/// <summary>
		/// Runs the base handling first, then redraws the carousel for the bought character, but
		/// only when the purchase went through.
		/// </summary>
		public class OnPurchasedCharacterListener : OnPurchasedListener
		{
				private OnClickChangeCharacterToBuy onClickChangecharacterToBuy;
				private IPurchasable purchasable;
				
				public OnPurchasedCharacterListener (IPurchasable purchasable, OnClickChangeCharacterToBuy onClickChangecharacterToBuy)
				{
						this.purchasable = purchasable;
						this.onClickChangecharacterToBuy = onClickChangecharacterToBuy;
				}
		
				public override void OnPurchased (bool canBuy)
				{
						base.OnPurchased (canBuy);
						if (canBuy) {
								onClickChangecharacterToBuy.RefreshInterface (
						onClickChangecharacterToBuy.interfaceParentToSearch, 
			                    purchasable);
						}
				}

				 
		}
		
		public class EventDelegateChangeCharacterToBuy : EventDelegate
		{
				private OnClickChangeCharacterToBuy onClickChangeCharacterToBuy;
		
				public EventDelegateChangeCharacterToBuy (OnClickChangeCharacterToBuy _onClickChangeCharacterToBuy)
				{ 
						onClickChangeCharacterToBuy = _onClickChangeCharacterToBuy; 
				}
		
				public override bool Execute ()
				{
						if (items != null) {
								// Wraps the cursor. With 4 items, index 3 plus 1 gives 0, and
								// index 0 minus 1 gives -1 after %, which is reset to 3. Any
								// negative remainder jumps to the last item. An empty list would
								// divide by zero.
								actualCharacterIndex += onClickChangeCharacterToBuy.direction;
								actualCharacterIndex %= items.Count;
								if (actualCharacterIndex < 0) {
										actualCharacterIndex = items.Count - 1;
								}
								IPurchasable purchasable = items [actualCharacterIndex];
								onClickChangeCharacterToBuy.RefreshInterface (onClickChangeCharacterToBuy.interfaceParentToSearch, purchasable);
						}
						return true;
				}
		}

		/// <summary>
		/// Hides the select button, saves the purchasable's FK as the current character, redraws
		/// the carousel and has the scene's character manager refresh the selected character.
		/// </summary>
		public class EventDelegateTabToSelectCharacter : EventDelegate
		{
				UISprite spriteTapToSelect;
				private IPurchasable purchasable;
				private OnClickChangeCharacterToBuy onClickChangecharacterToBuy;
		
				public EventDelegateTabToSelectCharacter (UISprite _spriteTapToSelect,
		                                          IPurchasable _purchasable, 
		                                          OnClickChangeCharacterToBuy _onClickChangecharacterToBuy)
				{ 
						spriteTapToSelect = _spriteTapToSelect;
						this.purchasable = _purchasable;
						this.onClickChangecharacterToBuy = _onClickChangecharacterToBuy;
				}
		
				public override bool Execute ()
				{
						spriteTapToSelect.gameObject.SetActive (false);
						// Saving before RefreshInterface makes the redraw see this FK as current,
						// so the select button stays hidden.
						PlayerSaveGame.GetInstance ().SetActualCharacter (purchasable.GetFK ());
						onClickChangecharacterToBuy.RefreshInterface (
								onClickChangecharacterToBuy.interfaceParentToSearch, 
			                    this.purchasable);

						SceneAssembler.GetInstance ().GetCharactersManager ().RefreshSelectedCharacter ();

						return true;
				}
		}
}
