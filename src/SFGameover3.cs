/*
 * Fills the three recommended-item slots of the game-over screen each time the screen is enabled.
 * Init refreshes the coin bar, loads the default purchasables, picks an item for each slot and
 * writes price, title and icon into the slots. A random helmet below its maximum comes first, then
 * the consumable helmet if the player has none, then whichever of the three consumables the player
 * holds strictly fewest of. The remaining slots are filled at random, from the last slot
 * backwards. The SelectRecommendedElement methods wire a slot's button to buy its item, and
 * GameoverPurchasedListener refreshes the coins and equips helmets after a purchase.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class SFGameover3 : MonoBehaviour {

	private const string COIN_CONTAINER_NAME = "CoinsContainer";
	private const string RECOMMENDED_ELEMENT_NAME = "RecommendedElement";
	private const string DEFAULT_SPRITE_ICON = "GUI_icon_coin";
	
	private List<GameoverDAO> recommendedElements;
	
	private IPurchasable plus4;
	private IPurchasable startBoost;
	private IPurchasable helmetConsumable;
	private List<IPurchasable> helmets;
	private GameObject topBarMoney;
	
	private void Init()
	{
		// Kept so that the purchase listener can later refresh this same coin bar.
		this.topBarMoney = GameObject.Find (COIN_CONTAINER_NAME);
		InitCoins();
		InitPurchasables();
		InitRecommendedElements();
		ShowRecommendedElements();
	}
	
	private void InitCoins ()
	{
		GUIManager guiManager = GUIManager.GetInstance();
		guiManager.UpdateTopBarMoney(GameObject.Find(COIN_CONTAINER_NAME));
	}
	
	private void InitPurchasables()
	{
		// Only the first default entry for each id is used.
		this.plus4 = GlobalPurchaseManager.Instance.LoadDefaultData(GlobalItemManager.DB_ID_PLUS_4)[0];
		this.startBoost = GlobalPurchaseManager.Instance.LoadDefaultData(GlobalItemManager.DB_ID_START_BOOST)[0];
		this.helmetConsumable = GlobalPurchaseManager.Instance.LoadDefaultData(GlobalItemManager.DB_ID_NUMBER_OF_HELMETS_CONSUMABLE)[0];
		this.helmets = GlobalPurchaseManager.Instance.LoadDefaultDataByType(GlobalItemManager.TYPE_DATA_HELMET);
	}
	
	private void InitRecommendedElements()
	{
		GameObject recommendedElement0 = GameObject.Find(RECOMMENDED_ELEMENT_NAME + 0);
		GameObject recommendedElement1 = GameObject.Find(RECOMMENDED_ELEMENT_NAME + 1);
		GameObject recommendedElement2 = GameObject.Find(RECOMMENDED_ELEMENT_NAME + 2);
		
		// The three slot objects are looked up by name and must exist. They are hidden while being
		// refilled and activated again at the end of this method.
		recommendedElement0.SetActive(false);
		recommendedElement1.SetActive(false);
		recommendedElement2.SetActive(false);
		
		this.recommendedElements = new List<GameoverDAO>();
		this.recommendedElements.Add (new GameoverDAO(recommendedElement0));
		this.recommendedElements.Add (new GameoverDAO(recommendedElement1));
		this.recommendedElements.Add (new GameoverDAO(recommendedElement2));
		
		IDataSimple dataStar4   = (IDataSimple)GlobalItemManager.Instance.GetSavedOrDefaultData(this.plus4.GetFK());
		IDataSimple dataBoost   = (IDataSimple)GlobalItemManager.Instance.GetSavedOrDefaultData(this.startBoost.GetFK());
		IDataSimple dataHelmets = (IDataSimple)GlobalItemManager.Instance.GetSavedOrDefaultData(this.helmetConsumable.GetFK());
		
		// filtrando os helmets que já estão em 100%
		List<IPurchasable> oldHelmets = this.helmets;
		this.helmets = new List<IPurchasable>();
		foreach(IPurchasable purchasable in oldHelmets)
		{
			var data     = (IDataSimple)GlobalItemManager.Instance.GetSavedOrDefaultData(purchasable.GetFK());
			int maxValue = data.GetMaxAmount();

			// A max of -1 means no limit, so such helmets always stay candidates. A helmet at 100
			// of a max of 100 is dropped.
			if(data.GetAmount() < maxValue || (maxValue == -1))
			{
				this.helmets.Add(purchasable);
			}
		}
		
		List<IPurchasable> sortElements = new List<IPurchasable>();
		IPurchasable purchasableMax = null;
		
		if(this.helmets.Count > 0)
		{
			// Sorteia um dos helmets possíveis
			purchasableMax = this.helmets[UnityEngine.Random.Range(0, this.helmets.Count)];			
		}
		
		sortElements.Add (this.plus4);
		sortElements.Add (this.helmetConsumable);
		sortElements.Add (this.startBoost);
		
		// Adiciona um elemento randômico entre os helmets
		if(purchasableMax != null)
		{
			sortElements.Add (purchasableMax);
		}
		
		/* Lista thumb up */
		int thumbUpPosition = 0;
		// With a helmet available and no consumable helmets owned, slot 0 gets that helmet and
		// slot 1 gets the consumable helmet.
		if(purchasableMax != null && dataHelmets.GetAmount () == 0)
		{
			this.recommendedElements[thumbUpPosition].purchasable = purchasableMax;
			thumbUpPosition++;
			sortElements.Remove(purchasableMax);
					
			this.recommendedElements[thumbUpPosition].purchasable = this.helmetConsumable;
			thumbUpPosition++;
			sortElements.Remove(this.helmetConsumable);
		}
		else if(purchasableMax != null)
		{
			this.recommendedElements[thumbUpPosition].purchasable = purchasableMax;
			thumbUpPosition++;
			sortElements.Remove(purchasableMax);
		}
			
		// Adiciona o elemento que o jogador tem em menor quantidade
		if(sortElements.Contains(this.helmetConsumable) && 
			dataHelmets.GetAmount () < dataStar4.GetAmount() &&
			dataHelmets.GetAmount () < dataBoost.GetAmount())
		{
			this.recommendedElements[thumbUpPosition].purchasable = this.helmetConsumable;
			thumbUpPosition++;
			sortElements.Remove(this.helmetConsumable);
		}
		else if(sortElements.Contains (this.plus4) &&
			dataStar4.GetAmount () < dataHelmets.GetAmount() &&
			dataStar4.GetAmount () < dataBoost.GetAmount())
		{
			this.recommendedElements[thumbUpPosition].purchasable = this.plus4;
			thumbUpPosition++;
			sortElements.Remove(this.plus4);
		}
		else if(sortElements.Contains (this.startBoost) &&
			dataBoost.GetAmount () < dataHelmets.GetAmount() &&
			dataBoost.GetAmount () < dataStar4.GetAmount())
		{
			this.recommendedElements[thumbUpPosition].purchasable = this.startBoost;
			thumbUpPosition++;
			sortElements.Remove(this.startBoost);
		}
		
		// Fills slots from the last one down to thumbUpPosition, each time taking a random
		// remaining item; with thumbUpPosition 1, slot 2 and then slot 1 are filled. Every slot
		// ends with an item, because each slot filled above also removed exactly one item from
		// sortElements.
		for(int i = this.recommendedElements.Count; i != thumbUpPosition && sortElements.Count > 0; i--)
		{
			int newPosition = UnityEngine.Random.Range(0, sortElements.Count);
			
			recommendedElements[i - 1].purchasable = sortElements[newPosition];
			sortElements.RemoveAt(newPosition);
		}
		
		// Mostrando os itens 
		for(int i = 0; i < this.recommendedElements.Count; i++)
		{
			this.recommendedElements[i].gameObject.SetActive(true);
			
			// Buttons disabled by a purchase on an earlier showing are enabled again.
			ZalsaVelUIButton zalsaVelUIButton = this.recommendedElements[i].gameObject.GetComponent<ZalsaVelUIButton>();
			if(zalsaVelUIButton != null)
			{
				zalsaVelUIButton.isEnabled = true;
			}
		}
	}
	
	private void OnEnable()
	{
		this.Init ();
	}

	private void Update ()
	{
	}
	
	private void ShowRecommendedElements()
	{
		if(this.recommendedElements != null && this.recommendedElements.Count > 0)
		{
			foreach(GameoverDAO gameover in this.recommendedElements)
			{
				// All slots were activated just before this, so this check skips only slots whose
				// parents are inactive.
				if(gameover.gameObject.activeInHierarchy == true)
				{	// colocando dados do gui offline
					FillUI.UpdatePrice(GlobalPurchaseManager.Instance.GetPrice(gameover.purchasable), gameover.gameObject);
					FillUI.UpdateTitle(gameover.purchasable.GetName(), gameover.gameObject, true);
					string icon = gameover.purchasable.GetIcon();
					// Items with no icon name fall back to the coin icon.
					if(icon == null || icon.Equals(string.Empty))
					{
						icon = DEFAULT_SPRITE_ICON;	
					}
					FillUI.UpdateIcon(icon, gameover.gameObject, 0f);
				}
			}
		}
	}
	
	public void SelectRecommendedElement0()
	{
		SelectElement(0);
	}
	
	public void SelectRecommendedElement1()
	{
		SelectElement(1);
	}
	
	public void SelectRecommendedElement2()
	{
		SelectElement(2);
	}
	
	/// <summary>
	/// Clearing first leaves exactly one purchase action on the button, for the item the slot holds
	/// now.
	/// </summary>
	private void SelectElement(int elementId)
	{
		GameoverDAO gameover = this.recommendedElements[elementId];
		if(gameover != null && gameover.purchasable != null && gameover.gameObject != null)
		{
			ZalsaVelUIButton button = gameover.gameObject.GetComponent <ZalsaVelUIButton>();
			if(button != null)
			{
				button.onClick.Clear ();
				button.onClick.Add(new EventDelegatePurchasableOnClick(gameover.purchasable, new GameoverPurchasedListener(this, gameover)));
			}
		}
	}
	
	public class GameoverPurchasedListener : OnPurchasedListener
	{
		SFGameover3 instance;
		GameoverDAO element;
		
		public GameoverPurchasedListener(SFGameover3 _instance, GameoverDAO element)
		{
			this.instance = _instance;
			this.element = element;
		}
		
		/// <summary>
		/// The base handler runs first. After a successful buy, the coin bar stored by Init is
		/// refreshed, and for data type 8 the slot's button is disabled and the item is equipped.
		/// </summary>
		public override void OnPurchased (bool canBuy)
		{
			base.OnPurchased (canBuy);
			
			if(canBuy == true && this.instance != null)
			{
				GUIManager.GetInstance().UpdateTopBarMoney(this.instance.topBarMoney);
				if(this.element != null && this.element.purchasable != null)
				{
					int dataType = this.element.purchasable.GetDataType();
					if(dataType == 8)
					{	// se for helmet, desativa o botão
						ZalsaVelUIButton button = this.element.gameObject.GetComponent <ZalsaVelUIButton>();
						if(button != null)
						{
							button.isEnabled = false;
						}
						// equipando o helmet
						DataUtils.EquipHelmet(this.element.purchasable);
					}
				}
				
			}
		}
	}
	
	/// <summary>
	/// Pairs a slot's GameObject with the item currently assigned to it. purchasable stays null
	/// until InitRecommendedElements assigns one.
	/// </summary>
	public class GameoverDAO
	{
		public GameObject gameObject;
		public IPurchasable purchasable;
		
		public GameoverDAO(GameObject _gameObject)
		{
			this.gameObject = _gameObject;
		}
	}
}
