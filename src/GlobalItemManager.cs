/*
 * Resolves store items by numeric ID or type code. It prefers entries in the player's save list
 * and falls back to defaults loaded from assets under a Resources folder. Defaults are loaded once
 * into dataList and then copied once into dataListClone through Create and Copy, so the default
 * lookups hand out these runtime copies. The Copy family transfers each facet (simple amount,
 * upgradable levels, description, item value) only when both source and target implement it.
 * Consumption edits the resolved item and passes it back to the save system.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalItemManager : MonoBehaviour
{
    /// <summary>
    /// Type codes matched against IData.GetDataType() by the ByType lookups; the values skip 7 and
    /// TYPE_DATA_DOUBLE_COIN sits apart at 69, so they cannot be treated as a contiguous range or
    /// array index.
    /// </summary>
    public const int TYPE_DATA_DEFAULT = -1;
    public const int TYPE_DATA_POWER_UP = 0;
    public const int TYPE_DATA_POWER_UP_SCORABLE = 1;
    public const int TYPE_DATA_CHARACTER = 2;
    public const int TYPE_DATA_CHARACTER_ITEM = 3;
    public const int TYPE_DATA_NORMAL_COIN = 4;
    public const int TYPE_DATA_PREMIUM_COIN = 5;
    public const int TYPE_DATA_DAILY_CHALLENGE_PHRASE = 6;
    public const int TYPE_DATA_HELMET = 8;
    public const int TYPE_DATA_HAND = 9;
    public const int TYPE_DATA_CONSUMABLE = 10;
    public const int TYPE_DATA_ZONE = 11;
    public const int TYPE_DATA_DAILYREWARD = 12;
    public const int TYPE_DATA_FACEBOOK_CONNECT = 13;
    public const int TYPE_DATA_REWARD = 14;
    public const int TYPE_DATA_DAILYFACEBOOKCHALLENGES = 15;
    public const int TYPE_DATA_MYSTERYBOX = 16;
    public const int TYPE_DATA_MYSTERYBOX_PRIZE = 17;
    public const int TYPE_DATA_SUPERMYSTERYBOX_PRIZE = 18;

    public const int TYPE_DATA_DOUBLE_COIN = 69;

    /// <summary>
    /// Resources.LoadAll takes a path relative to a Resources folder, so only RESOURCE_FOLDER_ITEMS
    /// ("StoreItem/Items/") feeds the loader; PATH and PATH_ITEMS spell the same folder as a
    /// project asset path.
    /// </summary>
    public const string RESOURCE_FOLDER = "StoreItem/";
    public const string PATH = "Assets/Data/Resources/StoreItem/";

    public const string FOLDER_ITEMS = "Items/";
    public const string RESOURCE_FOLDER_ITEMS = RESOURCE_FOLDER + FOLDER_ITEMS;
    public const string PATH_ITEMS = PATH + FOLDER_ITEMS;

    /// <summary>
    /// Fixed item IDs for lookups such as GetSavedOrDefaultData, compared with IData.GetID().
    /// </summary>
    public const int DB_ID_MISTERY_BOX = 126;
    public const int DB_ID_SUPER_MISTERY_BOX = 5;
    public const int DB_ID_NORMAL_COIN = 10;
    public const int DB_ID_BONBON = 11;
    public const int DB_ID_NUMBER_OF_HELMETS_CONSUMABLE = 83;
    public const int DB_ID_PLUS_4 = 84;
    public const int DB_ID_START_BOOST = 85;
    public const int DB_ID_DOUBLE_COINS = 88;
	public const int DB_ID_CHOCOLATE_TIMER = 96;
   	public const int DB_ID_STARTER_PACK = 106;
    public const int DB_ID_SHOWAD_REWARD = 100;
    public const int DB_ID_SHOWAD_REWARD_TIMER = 107;
    public const int DB_ID_DAILY_VIDEO_REWARD = 112;
    /// <summary>
    /// Loaded default assets, filled on the first LoadDefaultData call; once non-null the list is
    /// never reloaded, so assets added later are not seen.
    /// </summary>
    public List<IData> dataList;
    /// <summary>
    /// Runtime copies of dataList, built once by LoadDefaultDataClone; default lookups return these
    /// shared objects, so a change a caller makes to one persists for every later default lookup.
    /// </summary>
    public List<IData> dataListClone;

    static GlobalItemManager instance = null;
    public static GlobalItemManager Instance
    {
        get
        {
            // Lazily binds to the GlobalItemManager component on the prefab loaded from Resources;
            // the prefab is not instantiated, so the component and its caches live on the loaded
            // object. On either failure an error is logged, instance stays null and the next
            // access retries the load.
            if (instance == null)
            {
                Object obj = Resources.Load("ZalsaVelGlobalItemManager");
                if (obj != null)
                {
                    GameObject prefab = (GameObject)obj;
                    instance = prefab.GetComponent<GlobalItemManager>();
                    if (instance == null)
                    {
                        Debug.LogError("[ERROR] GlobalItemManager script must exist in GlobalItemManager Prefab");
                    }
                }
                else
                {
                    Debug.LogError("[ERROR] GlobalItemManager must exist in a Resources folder");
                }
            }
            return instance;
        }
    }


    /// <summary>
    /// Return the saved data from the player file.If it doesnt exist then return de default data 
    /// </summary>
    /// <param name="dataID"></param>
    /// <returns></returns>
    public IData GetSavedOrDefaultData(int _dataID)
    {
        // Saved data wins; the default copy is used only when no saved item has this ID, and null
        // comes back when neither has it.
        IData data = GetItemSaved(_dataID);
        if (data == null)
        {
            data = GetDefaultData(_dataID);
        }
        return data;
    }

    /// <summary>
    /// Every saved item of the type is kept and a default is appended only when no saved item
    /// shares its ID; e.g. saved IDs {10} and default IDs {10, 11} give the saved 10 plus the
    /// default 11. The returned list is new, so adding to it leaves the save list untouched, but
    /// its default entries are the shared cached copies.
    /// </summary>
    public List<IData> GetSavedOrDefaultDataByType(int dataType)
    {
        List<IData> retorno = GetItemSavedByType(dataType);
        List<IData> defaults = GetDefaultDataByType(dataType);

        foreach (IData defaultData in defaults)
        {
            bool add = true;
            foreach (IData newData in retorno)
            {
                if (defaultData.GetID().Equals(newData.GetID()))
                {
                    add = false;
                }
            }
            if (add)
            {
                retorno.Add(defaultData);
            }
        }

        return retorno;
    }


    private List<IData> GetItemSavedByType(int dataType)
    {
        List<IData> retorno = new List<IData>();

        // The save list is read fresh on each call and matches are collected into a new list.
        List<IData> savedItems = PlayerSaveGame.GetInstance().GetItemsList();

        foreach (IData data in savedItems)
        {
            if (data.GetDataType().Equals(dataType))
            {
                retorno.Add(data);
            }
        }
        return retorno;
    }

    private List<IData> GetDefaultDataByType(int dataType)
    {
        List<IData> retorno = new List<IData>();

        List<IData> defaultItems = LoadDefaultDataClone();

        foreach (IData data in defaultItems)
        {
            if (data.GetDataType().Equals(dataType))
            {
                retorno.Add(data);
            }
        }
        return retorno;
    }


    private IData GetItemSaved(int _dataId)
    {
        List<IData> retorno = PlayerSaveGame.GetInstance().GetItemsList();
        foreach (IData data in retorno)
        {
            int dataID = data.GetID();
            if (dataID.Equals(_dataId))
            {
                return data;
            }
        }
        return null;
    }

    ///<summary>   
    /// Get the IData from the default data.
    /// <param Name="dataID">the dataID</param>
    ///<returns> 
    /// the default IData
    ///</returns>
    private IData GetDefaultData(int dataID)
    {
        IData retorno = null;
        // Searches the cached runtime copies, not the loaded assets, so repeated calls for one ID
        // return the same shared object.
        List<IData> itemList = LoadDefaultDataClone();


        retorno = FindData(itemList.ToArray(), dataID);

        return retorno;
    }

    public IData GetDefaultData(IData _item)
    {
        return GetDefaultData(_item.GetID());
    }



    /// <summary>
    /// Linear scan that returns the first element whose ID equals dataID, or null when none matches
    /// or the array is empty.
    /// </summary>
    public IData FindData(IData[] _dataToFind, int dataID)
    {
        IData retorno = null;
        foreach (IData data in _dataToFind)
        {
            if (dataID == data.GetID())
            {
                retorno = data;
                break;
            }
        }
        return retorno;
    }



    /// <summary>
    /// Loads every asset under RESOURCE_FOLDER_ITEMS once and casts each to IData; the cast throws
    /// if the folder holds an asset that does not implement IData. An empty folder is logged and
    /// cached as an empty list.
    /// </summary>
    public List<IData> LoadDefaultData()
    {
        if (dataList == null)
        {
            Object[] objects = Resources.LoadAll(RESOURCE_FOLDER_ITEMS);
            dataList = new List<IData>();
            if (objects == null || objects.Length == 0)
            {
                Debug.Log("[ERROR] There is no Items in " + RESOURCE_FOLDER_ITEMS + " --> " + objects);
            }

            foreach (Object obj in objects)
            {
                dataList.Add((IData)obj);
            }// end foreach (Object obj in objects) 
        }
        return dataList;
    }

    /// <summary>
    /// Builds one runtime copy per loaded asset: Create picks the concrete class from the asset's
    /// runtime type, passing false for isScriptableObject, and Copy then overwrites the ID that
    /// Create generated with the asset's own ID.
    /// </summary>
    public List<IData> LoadDefaultDataClone()
    {
        if (dataListClone == null)
        {
            List<IData> itemList = LoadDefaultData();
            dataListClone = new List<IData>();
            foreach (IData data in itemList)
            {
                // Data that is neither ItemSimple nor ItemUpgradable falls into Create's last
                // branch and is copied into an ItemUpgradable.
                IData clone = Create(data is ItemSimple, data is ItemUpgradable, false);
                Copy(data, clone);
                dataListClone.Add(clone);
            }
        }
        return dataListClone;
    }

    /// <summary>
    /// The level is 1 unless the resolved item is upgradable; an unknown ID also yields 1 because
    /// null fails the type test.
    /// </summary>
    public int GetLevel(int idData)
    {
        int level = 1;
        IData data = GetSavedOrDefaultData(idData);
        if (data is IDataUpgradable)
        {
            level = ((IDataUpgradable)data).GetLevel();
        }
        return level;
    }

    /// <summary>
    /// ID, type and subtype always copy; each further facet copies only when both objects implement
    /// its interface, so copying into a narrower type drops the remaining fields without error.
    /// </summary>
    public void Copy(IData data, IData copy)
    {
        bool isSimple = data is IDataSimple;
        bool isUpgradable = data is IDataUpgradable;
        bool isShowable = data is IDataDescription;
        bool isItem = data is IItem;

        bool copyIsSimple = copy is IDataSimple;
        bool copyIsUpgradable = copy is IDataUpgradable;
        bool copyIsShowable = copy is IDataDescription;
        bool copyIsItem = copy is IItem;

        copy.SetID(data.GetID());
        copy.SetDataType(data.GetDataType());
        copy.SetDataSubtype(data.GetDataSubtype());

        if (isSimple && copyIsSimple)
        {
            CopySimple((IDataSimple)data, (IDataSimple)copy);
        }

        if (isUpgradable && copyIsUpgradable)
        {
            CopyUpgradable((IDataUpgradable)data, (IDataUpgradable)copy);
        }

        if (isShowable && copyIsShowable)
        {
            CopyDescription((IDataDescription)data, (IDataDescription)copy);
        }

        if (isItem && copyIsItem)
        {
            CopyItem((IItem)data, (IItem)copy);
        }
    }

    public void CopySimple(IDataSimple data, IDataSimple copy)
    {
        copy.SetAmount(data.GetAmount());
        copy.SetMaxAmount(data.GetMaxAmount());
    }

    public void CopyUpgradable(IDataUpgradable data, IDataUpgradable copy)
    {
        copy.SetLevel(data.GetLevel());
        copy.SetMaxLevel(data.GetMaxLevel());
        // The loop bound reads the max level just copied from the source, so the copy receives one
        // value per level index from 0 to maxLevel - 1.
        for (int i = 0; i < copy.GetMaxLevel(); i++)
        {
            copy.SetItemValue(i, data.GetItemValue(i));
        }
    }

    public void CopyDescription(IDataDescription data, IDataDescription copy)
    {
        copy.SetDescription(data.GetDescription());
        copy.SetName(data.GetName());
        copy.SetIcon(data.GetIcon());
    }

    public void CopyItem(IItem data, IItem copy)
    {
        copy.SetItemValue(data.GetItemValue());
    }

    /// <summary>
    /// Creates the specified (_mustBeSimple, _mustBeUpgradable).
    /// </summary>
    /// <param name="_mustBeSimple">If set to <c>true</c> _must be simple.</param>
    /// <param name="_mustBeUpgradable">If set to <c>true</c> _must be upgradable.</param>
    /// <returns></returns>
    public IData Create(bool _mustBeSimple, bool _mustBeUpgradable, bool isScriptableObject)
    {
        // Simple wins over upgradable unless both flags are set; with neither flag set the last
        // branch still returns an upgradable item.
        IData data = null;
        if (_mustBeSimple && _mustBeUpgradable)
        {
            data = CreateSimpleUpgradable(isScriptableObject);
        }
        else if (_mustBeSimple)
        {
            data = CreateSimple(isScriptableObject);
        }
        else
        {
            data = CreateUpgradable(isScriptableObject);
        }
        return data;
    }

    /// <summary>
    /// Creates the simple.
    /// </summary>
    /// <returns></returns>
    public IData CreateSimple(bool isScriptableObject)
    {
        ItemSimple item = ItemSimple._Constructor(GenerateID(), isScriptableObject); ;
        return item;
    }

    /// <summary>
    /// Creates the upgradable.
    /// </summary>
    /// <returns></returns>
    public IData CreateUpgradable(bool isScriptableObject)
    {
        ItemUpgradable item = ItemUpgradable._Constructor(GenerateID(), isScriptableObject);
        return item;
    }

    /// <summary>
    /// Creates the simple upgradable.
    /// </summary>
    /// <returns></returns>
    public IData CreateSimpleUpgradable(bool isScriptableObject)
    {
        ItemSimpleUpgradable item = ItemSimpleUpgradable._Constructor(GenerateID(), isScriptableObject);
        return item;
    }

    /// <summary>
    /// Returns one more than the highest default ID, or 0 when there are no defaults; e.g. default
    /// IDs 5, 10 and 126 give 127. Only the loaded defaults are scanned, so repeated calls return
    /// the same value.
    /// </summary>
    private int GenerateID()
    {
        List<IData> itemList = LoadDefaultData();
        int randomNumber = 0;

        foreach (IData data in itemList)
        {
            int defID = data.GetID();
            if (randomNumber <= defID)
            {
                randomNumber = defID + 1;
            }
        }
        return randomNumber;
    }


    /// <summary>
    /// Gets the amount data.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <returns></returns>
    public int GetAmountData(IData data)
    {
        // Yields 0 with a logged error for data that has no amount, including null.
        int result = 0;
        if (data is IDataSimple)
        {
            result = ((IDataSimple)data).GetAmount();
        }
        else
        {
            Debug.LogError("IData is not a IDataSimple so have no amount");
        }
        return result;
    }

    /// <summary>
    /// Sets the amount data.
    /// </summary>
    /// <param Name="data">The data.</param>
    /// <param Name="amount">The amount.</param>
    public void SetAmountData(IData data, int amount)
    {
        if (data is IDataSimple)
        {
            ((IDataSimple)data).SetAmount((amount));
        }
        else
        {
            // Non-simple data is left unchanged apart from the error log.
            Debug.LogError("IData is not a IDataSimple so have no amount");
        }
    }

    /// <summary>
    /// Consumes the item simple.
    /// </summary>
    /// <param Name="idData">The identifier data.</param>
    /// <param Name="amountToDecrement">The amount to decrement.</param>
    /// <returns></returns>

    public bool ConsumeItemSimple(int idData, int amountToDecrement)
    {
        // Subtracts from the saved or default amount and clamps at 0: amount 3 minus 5 stores 0
        // and returns false, while amount 5 minus 3 stores 2 and returns true. The item is written
        // back through UpdatePurchased even when the request could not be covered.
        bool result = true;
        // The ID must resolve to an IDataSimple; the cast throws otherwise.
        IDataSimple data = (IDataSimple)GetSavedOrDefaultData(idData);

        int actualAmount = data.GetAmount();
        int newValue = actualAmount - amountToDecrement;
        if (newValue < 0)
        {
            newValue = 0;
            result = false;
        }

        data.SetAmount(newValue);

        PlayerSaveGame.GetInstance().UpdatePurchased(data, false);
        return result;
    }
}
