using System.Collections.Generic;
using System.Collections;
using System;
using System.IO;
using UnityEngine;

public class GlobalPurchaseManager : MonoBehaviour
{
	//Definiciones de la base de datos
	public const int NOT_INIT = -1; //Debería usarse "-1* en vez de NOT_INIT. No cambiar estos números porque luego no concuerdan con los datos del juego que ya van
	public const int COIN_NORMAL = 0; //Debería usarse "0" en vez de COIN_NORMAL. No cambiar estos números porque luego no concuerdan con los datos del juego que ya van
	public const int COIN_PREMIUM = 1; //Debería usarse "1" en vez de COIN_PREMIUM. No cambiar estos números porque luego no concuerdan con los datos del juego que ya van
	public const int COIN_MONEY = 2; //Debería usarse "2" en vez de COIN_MONEY. No cambiar estos números porque luego no concuerdan con los datos del juego que ya van
	
	public const int COIN_NORMAL_DB_ID = 10;
	public const int COIN_PREMIUM_DB_ID = 11;
	
    public const string PURCHASABLE_PATH = "Purchasable/"; //Path relativo para cada Purchasable

	public const int STORE_ANDROID = 0;
	public const int STORE_IOS = 1;
	
	public const string LAST_INAPP_PURCHASE_TIME_PREF = "last_inapp_purchase_time_pref";

    private PlayerSaveGame playerSaveGame;

	private static GlobalPurchaseManager instance;
	
	/// <summary>
	/// Loaded lazily from the prefab in Resources. Nothing is instantiated; the instance is the
	/// component on the loaded prefab. If loading fails it returns null and logs again on every
	/// access.
	/// </summary>
	public static GlobalPurchaseManager Instance
	{
		get
		{
			if (instance == null) 
			{
					//Esto solo funcionará si hay un prefab llamado ZalsaVelGlobalPurchaseManager
					//en la carpeta Resources
					//y que ese prefab contenga este script
					//y que haya una variable estática en este singleton
					
					object obj = Resources.Load("ZalsaVelGlobalPurchaseManager");
					
					if (obj == null) {
						Debug.LogError("[ERROR] ZalsaVelGlobalPurchaseManager must exist in a Resources folder");
					} else {
						GameObject g = (GameObject) obj;
						instance = g.GetComponent<GlobalPurchaseManager>();
						
						if (instance == null) {
							Debug.LogError("[ERROR] ZalsaVelGlobalPurchaseManager script must exist in GlobalItemManager Prefab");
						}
					}
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Obtienes los datos primitivos de el purchable que querrías comprar. Es decir, suponemos que si quieres comprar es porque no has comprado aún.
	/// </summary>
    public List<IPurchasable> LoadDefaultData(IData data)
	{
		return LoadDefaultData (data.GetID());
	}
	
	public Dictionary<int, List<IPurchasable>> purchasableByID = new Dictionary<int, List<IPurchasable>>();
	
	public Dictionary<int, List<IPurchasable>> purchasableByType = new Dictionary<int, List<IPurchasable>>();
	
	/// <summary>
	/// Obtienes los datos primitivos de el purchable que querrías comprar. Es decir, suponemos que si quieres comprar es porque no has comprado aún.
	/// </summary>
	/// <param name="_parentID">Parent I.</param>
	public List<IPurchasable> LoadDefaultData(int _parentID)
	{
		List<IPurchasable> list = null;
		if(purchasableByID.ContainsKey(_parentID))
		{
			list = purchasableByID[_parentID];
		}
		if(list == null || list.Count == 0)
		{
			if(list == null)
			{
				list = new List<IPurchasable>();
				purchasableByID.Add(_parentID, list);
			}
			string path = "StoreItem/" + PURCHASABLE_PATH + _parentID.ToString();
			UnityEngine.Object[] storeItemDataBase = Resources.LoadAll(path);
			if(storeItemDataBase != null && storeItemDataBase.Length > 0)
			{										
				foreach ( object o in storeItemDataBase)
				{
					list.Add((IPurchasable) o);
				}
			}			
		}
		return list;
	}
	
	/// <summary>
	/// Obtienes los datos primitivos de el purchable que querrías comprar. Es decir, suponemos que si quieres comprar es porque no has comprado aún.
	/// </summary>
	public List<IPurchasable> LoadDefaultDataByType(int type)
	{
		List<IPurchasable> list = null;
		if(purchasableByType.ContainsKey(type))
		{
			list = purchasableByType[type];
		} else if (list == null || list.Count == 0) 
		{
			List<IData> allProductsList = GlobalItemManager.Instance.LoadDefaultDataClone();

			foreach(IData item in allProductsList)
			{
                if(item.GetDataType() == type)
				{
					List<IPurchasable> l = LoadDefaultData(item);
					if(l != null)
					{
						if(list == null)
						{
							list = new List<IPurchasable>();
						}
						foreach( IPurchasable itemPurchasable in l)
						{
                            // Aquí está la comprobación de la query
                            // Si encuentra el consumible con el tipo igual al type solicitado
							if(itemPurchasable.GetDataType() == type)
							{
								list.Add(itemPurchasable);
							}
						}
					}
				}
			}
			purchasableByType.Add(type, list);	
		}

		return list;
	}

	/// <summary>
	/// x is the FK and y is the ID; both are truncated to int.
	/// </summary>
	public IPurchasable GetPurchasable(Vector2 purchasableData)
	{
		return GetPurchasable((int)purchasableData.x, (int)purchasableData.y);
	}
		
	/// <summary>
	/// Searches the default purchasables of the item, not the saved ones. Returns null when no ID
	/// matches.
	/// </summary>
	public IPurchasable GetPurchasable(int fk, int id) 
	{
		//Buscamos la instancia donde FK = item.id
		IData dataToBuy = GlobalItemManager.Instance.GetSavedOrDefaultData(fk);
		List<IPurchasable> List = Instance.LoadDefaultData(dataToBuy);//Nos traemos la información del item, no la de player save game
		foreach(IPurchasable item in List)
		{
			if(item.GetID() == id)
			{
				return item;			
			}
		}
		return null;
	}

	/// <summary>
	/// onPurchasedListener must not be null, since it is called on both paths.
	/// </summary>
	public bool Buy(Vector3 price, OnPurchasedListener onPurchasedListener, string trackParameter)
	{
		bool canBuy = false;
		if(CheckMoney(price))
		{
			canBuy = true;
			Pay(price, onPurchasedListener, canBuy, trackParameter);
			AnalyticsManager.GetInstance().TrackEventSpendCredits(price, trackParameter);
		}
		else
		{
			onPurchasedListener.OnPurchased(false);
		}
		return canBuy;
	}

	/// <summary>
	/// Compra el purchasable. Si no hay dinero suficiente avisa al IMoneyManager.
	/// </summary>
	/// <param name="_purchasableItem">Purchasable a comprar.</param>
	/// <param name="_free">If set to <c>true</c> free.</param>
	/// <param name="onPurchasedListener">On purchased listener.</param>
	public IData Buy(IPurchasable _purchasableItem, IMoneyManager _moneyManager, bool _free, OnPurchasedListener onPurchasedListener) 
	{
		if (onPurchasedListener != null) 
		{
			onPurchasedListener.SetPurchasableItem (_purchasableItem);
		}
		
		IData itemSaved = null;
		
		if (_free || CheckMoney(_purchasableItem)) 
		{
			itemSaved = GlobalItemManager.Instance.GetSavedOrDefaultData(_purchasableItem.GetFK());
			if(Instance.CanBuyItem(itemSaved))
			{
				onPurchasedListener.SetItemSaved (itemSaved);
				if(!_free)
				{
					Pay (itemSaved, _purchasableItem, onPurchasedListener);
				} 
				else 
				{	
					onPurchasedListener.OnPurchased (true);
				}
				
			}
			else
			{
				onPurchasedListener.OnPurchased (false);
			}
			
		} 
		else if (_moneyManager != null) 
		{
			itemSaved = GlobalItemManager.Instance.GetSavedOrDefaultData(_purchasableItem.GetFK());
			onPurchasedListener.SetItemSaved (itemSaved);
			_moneyManager.HaveNoMoney (_purchasableItem);
		}
		
		return itemSaved;
	}

	/// <summary>
	/// Comprueba si a partir del purchable puedes comprar. Si el item salvado está al máximo es que no puede comprar.
	/// </summary>
	public bool CanBuyPurchasable(IPurchasable purchasable)
	{
        // Purchasables with the premium coin data type are checked as maps, not against their
        // saved maximum.
        if (purchasable.GetDataType() == COIN_PREMIUM_DB_ID)
		{
			return CanBuyMap(purchasable);
		}
		IData item = GlobalItemManager.Instance.GetSavedOrDefaultData(purchasable.GetFK());
		return CanBuyItem(item);
	}
		
	/// <summary>
	/// Comprueba si puedes comprar el item. Si el item salvado está al máximo es que no puede comprar.
	/// </summary>
	public bool CanBuyItem(int idItem)
	{
		IData item = GlobalItemManager.Instance.GetSavedOrDefaultData(idItem);
		return CanBuyItem(item);
	}

    /// <summary>
    /// Comprueba si puedes comprar el item. Si el item salvado está al máximo es que no puede comprar.
    /// </summary>
	public bool CanBuyItem(IData item)
	{
		int amount = 0;
		int maxAmount = 0;
        if(item is IDataSimple)
		{
			IDataSimple simpleData = (IDataSimple) item;
			amount = simpleData.GetAmount();
			maxAmount = simpleData.GetMaxAmount();
		}
		else if(item is IDataUpgradable)
		{
			IDataUpgradable upgradableData = (IDataUpgradable) item;
			amount = upgradableData.GetLevel();
			maxAmount = upgradableData.GetMaxLevel();
		}
		
		// A maximum of -1 means unlimited. Data that is neither simple nor upgradable has amount
		// and maximum 0, so it returns false.
		if(amount < maxAmount || maxAmount == -1)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Comprueba si puedes comprar el mapa guardado en el playersavegame que es map1, el único gratuito y no puedes comprar otro que no es el gratuito, esto puede irse modificando.
	/// Estoy asumiendo que vas a estar comprando desde la tienda o como premio, no desde cualquier parte del código.
	/// </summary>
	public bool CanBuyMap(IPurchasable purchasable)
	{
		IData item = GlobalItemManager.Instance.GetSavedOrDefaultData(purchasable.GetFK());
		if(item is IDataSimple)
		{
			IDataSimple simpleData = (IDataSimple) item;
			int amount = simpleData.GetAmount();
			if(amount == 0 && purchasable is ItemPurchasableSimple)
			{
				ItemPurchasableSimple itemPurchasable = (ItemPurchasableSimple) purchasable;
				float value = itemPurchasable.GetItemValue();
				if(value == 0)
				{
					return true;
				}
			}
		}
		return false;
	}
	
    /// <summary>
    /// Comprueba si tienes dinero para comprar ese purchable.
    /// </summary>
	public bool CheckMoney(IPurchasable _item)
	{
		bool b = false;
		
		if(!b)
		{
			if(_item is IPurchasableUpgradable)
			{
				b = CheckMoneyUpgradable((IPurchasableUpgradable) _item);
			} 
			else 
			{
				b = CheckMoneySimple((IPurchasableSimple) _item);
			}
		}		
		
		return b;
	}
	
	/// <summary>
	/// Comprueba si tienes dinero para comprar ese purchable.
	/// </summary>
	public bool CheckMoneySimple(IPurchasableSimple _item)
	{
		Vector3 price = _item.GetPrice();
		bool result = CheckMoney(price);		
		
		return result;
	}

    /// <summary>
    /// Only the normal and premium slots are checked. The money slot never blocks a purchase.
    /// Example: coins (100, 5, 0) and price (80, 6, 0) give false, because 5 - 6 &lt; 0.
    /// </summary>
    public bool CheckMoney(Vector3 price)
    {
        Vector3 coins = PlayerSaveGame.GetInstance().GetCoins();
		
		bool hasMoney = true;
		for(int i=COIN_NORMAL; i<=COIN_PREMIUM; i++)
		{
			if(coins[i] - price[i] < 0) 
			{
				hasMoney = false;
				break;
			}
		}
        return hasMoney;
    }

    /// <summary>
    /// Actualizas un IData con el purchasable??
    /// </summary>
	public bool UpdateDataObject(IData dataSaved, IPurchasable _item)
	{
		bool isSimple = _item is IPurchasableSimple;
		bool isSimpleUpgradable = _item is IPurchasableUpgradable;
		if(isSimple && isSimpleUpgradable)
		{
			if(!UpdateSaveDataObjectSimpleUpgradable((ItemSimpleUpgradable) dataSaved, _item))
			{
				dataSaved = null;
			}
		}
		else if(isSimple)
		{	//Actualizar el valor del Item (Guardado) mas el objeto
			if(!UpdateSaveDataObjectSimple((IDataSimple) dataSaved, (IPurchasableSimple) _item))
			{
				dataSaved = null;
			}
		}
		else if(isSimpleUpgradable)
		{	//Actualizar el valor del Item (Guardado) mas el objeto
			if(!UpdateSaveDataObjectUpgradable((IDataUpgradable) dataSaved, (IPurchasableUpgradable) _item, true))
			{
				dataSaved = null;
			}
		}
		return dataSaved != null;
	}
	
	/// <summary>
	/// Actualizas la información del save aumentando el valor.
	/// </summary>
	public bool UpdateSaveDataObjectSimple(IDataSimple result, IPurchasableSimple _item)
	{
		bool canIncreaseAmount = true;
		int resultAmount = result.GetAmount();
		int resultMaxAmount = result.GetMaxAmount();
		
		//Asegurate de que no te pasas del máximo
		if(resultMaxAmount < 0 || resultAmount < resultMaxAmount)//Si el maximo es NEGATIVO o el increasingAmount es MENOR como el máximo
		{
			resultAmount += _item.GetAmount();
			if(resultMaxAmount > 0 && resultAmount>resultMaxAmount)
			{
				resultAmount = resultMaxAmount;
			}
			result.SetAmount(resultAmount);
		}
		else//Se pasan de construir mas paradas que el máximo
		{
			canIncreaseAmount = false;
		}
		return canIncreaseAmount;
	}

	/// <summary>
	/// With _update false this only checks and leaves the save as it is. A level requirement other
	/// than -1 needs the saved level to be at least that value. Example: saved level 3, maximum 5
	/// stores 4 and returns true. At level 5 it returns false.
	/// </summary>
	public bool UpdateSaveDataObjectUpgradable(IDataUpgradable _result, IPurchasableUpgradable _item, bool _update)
	{
		int addition = 1;
		int levelName = _item.GetLevel();
		bool isUpgradable = true;
		
		int resultLevel = _result.GetLevel();//El nivel que tendrias si compraras
        int resultMaxLevel = _result.GetMaxLevel();//El maximo que puedes comprar
		
		//Propiedad de Nombre de Requisito de level <- Nivel que quieres comprar
		if(levelName != -1)
		{
			if(resultLevel < levelName)
			{
				isUpgradable = false;
			}
		}
		
		//Si has llegado al nivel máximo entonces no puedes seguir mejorando, a no ser que dectifiquemos los datos y así no tengamos que comprobar a cada momento el nivel máximo como ahora
		if(resultLevel >= resultMaxLevel)
		{
			isUpgradable = false;
		}
		
		//si se supone que es upgradable y quieres actualizar el dataguardado, entonces actualiza
		if(_update && isUpgradable)
		{
			resultLevel+= addition;//Subes al siguiente nivel
			if(resultLevel > resultMaxLevel)
			{
				resultLevel = resultMaxLevel;
				isUpgradable = false;
			}
			_result.SetLevel(resultLevel);
		}
		
		return isUpgradable;//Devuelve si se puede seguir upgradeando o no, tiene que ser igual tanto si se actualiza o no.
	}

	/// <summary>
	/// Primero comprueba si se puede actualizar el upgradable SAVED pero sin actualizarlo en verdad, luego si se actualizado 
	/// entonces actualiza el simple, devolviendo falso si ninguno de los 2 se ha podido actualizar.
	/// Esto es sólo para las torretas
	/// </summary>
	public bool UpdateSaveDataObjectSimpleUpgradable(IData _resultSimpleUpgradable, IPurchasable _item)
	{
		bool canIncreaseAmount = true;
		if(_item is IPurchasableUpgradable)
		{
			canIncreaseAmount = UpdateSaveDataObjectUpgradable((IDataUpgradable) _resultSimpleUpgradable, (IPurchasableUpgradable) _item, true);
		}
		if(canIncreaseAmount && _item is IPurchasableSimple)
		{
			canIncreaseAmount = UpdateSaveDataObjectSimple((IDataSimple) _resultSimpleUpgradable, (IPurchasableSimple) _item);
		}
		return canIncreaseAmount;
	}
	
	public bool CheckMoneyUpgradable(IPurchasableUpgradable _item)
	{
		Vector3 price = GetPrice(_item);
		bool result = CheckMoney(price);
		
		return result;
	}
	
    /// <summary>
    /// Editor-side path for the same folder LoadDefaultData reads through Resources. Missing
    /// folders are created. Example: parentID 7 and name "x" give
    /// "Assets/Data/Resources/StoreItem/Purchasable/7/x.asset".
    /// </summary>
    public string GetAssetPath(int parentID, string name)
    {
        string path = "Assets/Data/Resources/StoreItem/";
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        path += GlobalPurchaseManager.PURCHASABLE_PATH;
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        path += parentID.ToString();
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        return path + "/" + name + ".asset";
    }

	/// <summary>
	/// No balance check is done here, so the caller must check first. Example: coins (300, 10, 0)
	/// minus price (120, 0, 0) stores (180, 10, 0).
	/// </summary>
	public void Pay(Vector3 price, OnPurchasedListener onPurchasedListener, bool canBuy, string trackParameter)
	{
		PlayerSaveGame saveGame = PlayerSaveGame.GetInstance();
		Vector3 coins = saveGame.GetCoins();
		coins -= price;
		saveGame.SetCoins(coins);
		onPurchasedListener.OnPurchased(canBuy);
	}

    /// <summary>
    /// Realiza el pago con el OnPurchaseListener
    /// </summary>
	public void Pay(IData itemSaved, IPurchasable purchasableItem, OnPurchasedListener onPurchasedListener)
	{
		Vector3 coins = PlayerSaveGame.GetInstance().GetCoins();
		Vector3 coinsToPay = GetPrice(purchasableItem); //Cuanto vas a pagar de cada moneda
		coins -= coinsToPay;
		PlayerSaveGame.GetInstance().SetCoins(coins);
		if (!ExternalStore.GetInstance().ExternalPayment(coinsToPay, purchasableItem, onPurchasedListener))
		{
			onPurchasedListener.OnPurchased(true);
			try
			{
				AnalyticsManager.GetInstance().TrackEventSpendCredits(purchasableItem);
			}
			catch (Exception e)
			{
				Debug.Log(e.ToString());
			}
		}
		else if (ExternalStore.GetInstance().connectionProblem)
		{
			GUIManager.GetInstance().ShowMenu(GUIManager.GUIInterface.GUI_CONNECTION_PROBLEM);
		}
	}

    /// <summary>
    /// The price is read before UpdateDataObject raises the level, so analytics record the price of
    /// the level being bought.
    /// </summary>
    public void Paid(IData itemSaved, IPurchasable purchasableItem, bool addDefault)
    {
        Vector3 coinsToPay = Instance.GetPrice(purchasableItem);
        AnalyticsManager.GetInstance().TrackEvent("Buy", AnalyticsManager.GetInstance().ParamsFactory.Buy(purchasableItem.GetName(),coinsToPay), false);
		AnalyticsManager.GetInstance().TrackEventBuyPurchasable(purchasableItem);
        if(itemSaved.GetDataType() == 2)
        {
            SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackLoseCoins(SFGameAnalyticsManager.CoinTransaction.Character, purchasableItem.GetName(), Instance.GetPrice(purchasableItem));
        }
        else if(itemSaved.GetDataType() == 10)
        {
            SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackLoseCoins(SFGameAnalyticsManager.CoinTransaction.Consumable, purchasableItem.GetName(), Instance.GetPrice(purchasableItem));
            SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackConsumableAdd(purchasableItem.GetName(), "compra");
        }
        else if (itemSaved.GetDataType() == 0)
        {
            SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackLoseCoins(SFGameAnalyticsManager.CoinTransaction.Upgrade, purchasableItem.GetName(), Instance.GetPrice(purchasableItem));
        }
        else if (itemSaved.GetDataType() == 8)
        {
            SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackLoseCoins(SFGameAnalyticsManager.CoinTransaction.Helmet, purchasableItem.GetName(), Instance.GetPrice(purchasableItem));
        }
        UpdateDataObject(itemSaved, purchasableItem);
        PlayerSaveGame.GetInstance().UpdatePurchased(itemSaved, addDefault);
    }
	
	/// <summary>
	/// For upgradables the price depends on the current saved level. It changes after each level
	/// bought.
	/// </summary>
	public Vector3 GetPrice(IPurchasable purchasableItem)
	{
		Vector3 price = Vector3.zero;
		if(purchasableItem is IPurchasableUpgradable) 
		{
			IData dataToBuy = GlobalItemManager.Instance.GetSavedOrDefaultData(purchasableItem.GetFK());
			price = ((IPurchasableUpgradable)purchasableItem).GetPrice(((IDataUpgradable)dataToBuy).GetLevel());
		} 
		else
		{
			price = ((IPurchasableSimple)purchasableItem).GetPrice();
		}
		return price;
	}

	public void SetPrice(IPurchasable purchasableItem, Vector3 price)
	{
		if(purchasableItem is IPurchasableUpgradable) 
		{
			IData dataToBuy = GlobalItemManager.Instance.GetSavedOrDefaultData(purchasableItem.GetFK());
			((IPurchasableUpgradable)purchasableItem).SetPrice(((IDataUpgradable)dataToBuy).GetLevel(), price);
		} 
		else
		{
			((IPurchasableSimple)purchasableItem).SetPrice(price);
		}
	}

	/// <summary>
	/// Only simple purchasables with at least one store ID are listed. Upgradables are skipped with
	/// a warning.
	/// </summary>
	public List<IPurchasable> GetExternalStorePurchasables()
	{
		List<IPurchasable> list = new List<IPurchasable>();
		List<IData> l = GlobalItemManager.Instance.LoadDefaultData();
		foreach( IData item in l)
		{
			List<IPurchasable> l2 = Instance.LoadDefaultData(item);
			foreach( IPurchasable itemPurchasable in l2)
			{
				if(itemPurchasable is IPurchasableUpgradable) 
				{
					Debug.LogWarning("money payment not implemented for Upgradable. If you want to implement it only add a String array in the IPurchasableUpgradable class");
				} 
				else
				{
					string[] signature = ((IPurchasableSimple)itemPurchasable).GetStoreIDs();
					if(signature != null && signature.Length > 0)
					{
						list.Add(itemPurchasable);
					}
				}
			}
		}
		return list;
	}
	
	/// <summary>
	/// Always returns the Android entry (index 0) of the store IDs.
	/// </summary>
	public string GetIDExternalStore(IPurchasable purchasableItem)
	{
		string err = "Purchase not supported for: " + purchasableItem.GetName();
		err = GetIDExternalStore(purchasableItem, STORE_ANDROID);
		return err;
	}
	
	private string GetIDExternalStore(IPurchasable purchasableItem, int externalStoreIndex){
		string[] ids = GetIDsExternalStore(purchasableItem);
		return ids[externalStoreIndex];
	}
	public string[] GetIDsExternalStore(IPurchasable purchasableItem)
	{
		string[] ret = null;
		if(purchasableItem is IPurchasableUpgradable) 
		{
			Debug.LogWarning("Does not matter but: money payment not implemented for Upgradable. If you want to implement it only add a String array in the IPurchasableUpgradable class");				
		} 
		else
		{
			ret = ((IPurchasableSimple)purchasableItem).GetStoreIDs();
		}
		return ret;
	}
	
	/// <summary>
	/// A maximum amount of 1 marks a one-time item. Upgradables always report true.
	/// </summary>
	public bool IsConsumable(IPurchasable purchasableItem)
	{
		bool isConsumable = true;
		if(purchasableItem is IPurchasableUpgradable) 
		{
			Debug.LogWarning("money payment not implemented for Upgradable. If you want to implement it only add a String array in the IPurchasableUpgradable class");				
		} 
		else
		{
			IPurchasableSimple simple = (IPurchasableSimple) purchasableItem;
			if(simple.GetMaxAmount() == 1)
			{
				isConsumable = false;
			}			
		}
		return isConsumable;
	}
	
	public int GetItemAmountByPurchasable(IPurchasable purchasableItem)
	{
		IData dataToBuy = GlobalItemManager.Instance.GetSavedOrDefaultData(purchasableItem.GetFK());
		return GlobalItemManager.Instance.GetAmountData(dataToBuy);
	}
	
	public bool IsAnExternalStorePaiment(IPurchasable purchasableItem)
	{
		string[] signature = GetIDsExternalStore(purchasableItem);
		return (signature != null && signature.Length > 0);
	}
	
	/// <summary>
	/// Any index other than COIN_NORMAL maps to the premium ID. Example: 0 gives 10, and both 1 and
	/// 2 give 11.
	/// </summary>
	public static int TransformCoinIndexToID(int coinIndex) {
        return (coinIndex == COIN_NORMAL) ? COIN_NORMAL_DB_ID : COIN_PREMIUM_DB_ID;		
	}
	
	public IPurchasable GetCoinsToPay(IPurchasable purchasableYouWantToBuy)
	{
		Vector3 priceThatYouWantToPay = Instance.GetPrice(purchasableYouWantToBuy);
		
		IPurchasable itemPurchasable = GetCoinsToPay(priceThatYouWantToPay);
		
		return itemPurchasable;
	}
		
	/// <summary>
	/// Picks a coin pack to suggest when the player is short. Only the normal coin price is
	/// considered when both normal and premium are above zero. The shortfall is price minus coins
	/// owned. The smallest pack whose amount is strictly greater than the shortfall wins. Until
	/// such a pack is found, each smaller pack replaces the previous one, and once one is found
	/// smaller packs are ignored. Example: price 500, owned 200, shortfall 300, packs 100, 400 and
	/// 1000 give the 400 pack. A pack of exactly 300 counts as smaller.
	/// </summary>
	public IPurchasable GetCoinsToPay(Vector3 priceThatYouWantToPay)
	{
		IPurchasable itemPurchasable = null;
		List<IPurchasable> list;
		
		//Precio tienes
		Vector3 playerCoins = PlayerSaveGame.GetInstance().GetCoins();
		float result = 0;
		float priceCoins = 0;
		if(priceThatYouWantToPay[COIN_NORMAL] > 0)
		{
			//Traes lista de monedas grises
			list = Instance.LoadDefaultDataByType(4);
	        priceCoins = priceThatYouWantToPay[COIN_NORMAL];
			result = playerCoins[COIN_NORMAL];
		} 
		else if(priceThatYouWantToPay[COIN_PREMIUM] > 0)
		{
			//Traes lista de monedas doradas
			list = Instance.LoadDefaultDataByType(5);
	        priceCoins = priceThatYouWantToPay[COIN_PREMIUM];
			result = playerCoins[COIN_PREMIUM];
		} 
		else
		{
			return null;
		}
		
		//precio - precio que tienes = valor de las monedas
		float coinsToPay = priceCoins - result;
		
		//Este sería el valor más bajo de las monedas
		float minValue = -1;
		//Si estaría por debajo del precio que quieres pagar
		bool lowerPrice = false;
		
		int itemPrice;
		
		//For each purchasable coin, bucleas cuales puedes comprar, es decir tienes dos listas de monedas una de cada posible que pueda comprar
		foreach(IPurchasable itemPur in list)
		{
			//Obtienes el precio de ese Purchasable
			itemPrice = ((IPurchasableSimple)itemPur).GetAmount();
			
			//Si el valor de este purchasable que estás mirando, es mayor que el coin to pay = valor de las monedas
			if(itemPrice >coinsToPay)
			{
				//Si este purchasable es mayor que el valor que tienes en monedas y el valor elegido es mayor que el precio del Purchasable o bien no hay valor es que no hay nada elegido
				if(minValue > itemPrice || minValue == -1)
				{
					lowerPrice = true;
					minValue = itemPrice;
					itemPurchasable = itemPur;
				}
			} else if(!lowerPrice) //Significa que estaria por debajo de su valor //A first lower then value
			{
				//Mira si es el mínimo
				if(itemPurchasable == null || minValue < itemPrice)
				{
					itemPurchasable = itemPur;
				}
			}
		}
		
		return itemPurchasable;
	}
	
    /// <summary>
    /// Item values are truncated to int before comparing. Pairs that are not both IItem compare as
    /// equal.
    /// </summary>
    public class ComparerPurchasableByValue : IComparer<IPurchasable>
    {
        public int Compare(IPurchasable x, IPurchasable y)
        {
            int result = 0;
            if(x is IItem && y is IItem)
            {
               result = CompareItems((IItem) x, (IItem) y);
            }
            return result;
        }
		
        public int CompareItems(IItem x, IItem y)
        {
            int valueX = (int)x.GetItemValue();
            int valueY = (int)y.GetItemValue();
            return valueX - valueY;
        }
    }

    public int GetLevel(IPurchasableUpgradable data)
    {
        IData dataSave = GlobalItemManager.Instance.GetSavedOrDefaultData(data.GetFK());
        int level = ((IDataUpgradable) dataSave).GetLevel();
        return level;
    }
	
	public void IncrementAmount(int idData, int increment)
	{
		IDataSimple data = (IDataSimple) GlobalItemManager.Instance.GetSavedOrDefaultData(idData);
		IncrementAmount(data, increment);
	}
	
	/// <summary>
	/// No maximum is enforced here. The change is saved at once through UpdatePurchased.
	/// </summary>
	public void IncrementAmount(IDataSimple data, int increment)
	{
		data.SetAmount(data.GetAmount() + increment);
		PlayerSaveGame.GetInstance().UpdatePurchased(data, false);
	}
	
	public void StarterPack()
	{
		Instance.IncrementAmount(GlobalItemManager.DB_ID_NUMBER_OF_HELMETS_CONSUMABLE, 2);
		Instance.IncrementAmount(GlobalItemManager.DB_ID_PLUS_4, 2);
		Instance.IncrementAmount(GlobalItemManager.DB_ID_START_BOOST, 2);
		SceneAssembler.GetInstance().AddCoin(0, 5000);
		SceneAssembler.GetInstance().AddCoin(1, COIN_NORMAL_DB_ID);
	}
	
	public IPurchasable recommendedOfferPurchasable;
	
	public void SetRecommendedOffer(Vector2 purchasable)
	{
		recommendedOfferPurchasable = GetPurchasable((int)purchasable.x, (int)purchasable.y);
	}
	
	public void SetRecommendedOffer(int fk, int id)
	{
		recommendedOfferPurchasable = GetPurchasable(fk, id);
	}
	
	public void RemoveRecommendedOffer()
	{
		recommendedOfferPurchasable = null;
	}
}
