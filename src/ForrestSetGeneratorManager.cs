/*
 * Places level sets at filter points. Filters enqueue through AddInstanciateSet, and Update drains
 * them a few per frame, or all of them for roads. Filter checks each one against speed and level
 * bounds and a frame-rate gate. It then tries, in order: carnival, independence, mustBe choice,
 * reuse from the pool, and a fresh instance of a matching template. Every placed instance is kept
 * in setsPool by set ID, and ForrestKarma.ItInUse marks which ones are taken. Karma counters are
 * also adjusted during searches, and ForrestReset restores the sets that are in use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameAnalyticsSDK;

public class ForrestSetGeneratorManager
	: MonoBehaviour, IReset
{
	public List<ForrestSetFilter> setsToInstanciate;

	/// <summary>
	/// Snapshot of the setsPool keys, rebuilt whenever a new ID is added, so that
	/// FilterObjectInPool can index the keys at random.
	/// </summary>
	private int[]                   							subSetKeys;
    /// <summary>
    /// Pools hold at least one entry per key, because a key is only created together with its first
    /// set.
    /// </summary>
    private Dictionary<int, List<ForrestSetFilter>> 			setsPool = new Dictionary<int, List<ForrestSetFilter>>();
	private Transform 												mSetParent;
	private string 													SET_PARENT_NAME = "SetParent";
	/// <summary>
	/// BadKarma reports true once karma drops below this value.
	/// </summary>
	private int			 											minKarma = -2;
	private int														level;
    private List<ForrestSetFilter> 									forrestSetFiltersToInstanciate = new List<ForrestSetFilter>();
    private List<ForrestSetFilter> 									forrestSetFiltersToInstanciateRoads = new List<ForrestSetFilter>();
    private float 													actualVelocity;
    private IPlayerControl 											playerControl;
    [System.NonSerialized]
    public bool 													carnivalHelmet;
    private float 													lastInstantiatedMysteryBox;

    /// <summary>
    /// A value of -1 means the double-coin amount has not been read yet. It is cached after the
    /// first read.
    /// </summary>
    public int amountDoubleCoin = -1;

	public bool improvingPerformanceFPS = true;
	/// <summary>
	/// The largest number of non-road filters handled per Update.
	/// </summary>
	private int numberOfInstancesPerUpdate = 2;

	public static bool okFps = true;

  
    void Awake() {
        playerControl = SceneAssembler.GetInstance().GetPlayerControl();
		if(setsToInstanciate == null||setsToInstanciate.Count==0){
			setsToInstanciate = LoadModulesAndSetsManager.GetInstance().GetForrestSetToInstantiate();
		}
    }


	/// <summary>
	/// Non-road filters are taken from the end of the list, while AddInstanciateSet inserts them at
	/// the front, so the oldest are served first. For example, with 5 queued the limit is 3 and
	/// indices 4 and 3 are handled. The level and speed used by the bound checks are refreshed only
	/// here.
	/// </summary>
	public void Update(){
        int forrestSetFiltersToInstanciateCount = forrestSetFiltersToInstanciate.Count;
        if (forrestSetFiltersToInstanciateCount>0) {
            int toLimitInstanciate = forrestSetFiltersToInstanciateCount-numberOfInstancesPerUpdate;
            if (toLimitInstanciate<0) toLimitInstanciate=0;
            level = SceneAssembler.GetInstance().GetMultiplierValue(true);
            actualVelocity = playerControl.GetVz();
            for (int i=forrestSetFiltersToInstanciateCount-1; i>=toLimitInstanciate; i--) {
                ForrestSetFilter _forrestSetFilter = forrestSetFiltersToInstanciate[i];
                forrestSetFiltersToInstanciate.RemoveAt(i);
                Filter(_forrestSetFilter);
            }
        }
		// Road filters are all handled in the same frame, using the level and speed last read
		// above.
		forrestSetFiltersToInstanciateCount = forrestSetFiltersToInstanciateRoads.Count; 
        if (forrestSetFiltersToInstanciateCount>0) {
            foreach (ForrestSetFilter _forrestSetFilter in forrestSetFiltersToInstanciateRoads) {
                Filter(_forrestSetFilter);
            }
			forrestSetFiltersToInstanciateRoads.Clear();
        }
	}

	public void OnDisable(){
		ForrestCarnivalSetGeneratorManager.GetInstance(this).ForrestHide();
	}
	
	/// <summary>
	/// The strategies are chained with short-circuit &amp;&amp; in order. The first one that
	/// returns true handles the filter. FilterAllSets runs only if none of them did.
	/// </summary>
	private void Filter(ForrestSetFilter forrestSetFilter){ 
		if(CheckVelocityFilterAssert(forrestSetFilter) && CheckLevelFilterAssert(forrestSetFilter)){
            // Filters with insideRoad 1, or with performance mode off, skip the frame-rate gate.
            // Others are dropped while the frame rate is below 55.
            if (forrestSetFilter.insideRoad==1||!improvingPerformanceFPS||OkFps(55)) { // FPS
                if (
                    !FilterCarnival(forrestSetFilter) &&
                    !FilterIndependence(forrestSetFilter)
                    && !CheckMustChargeList(forrestSetFilter)
                    && !FilterObjectInPool(forrestSetFilter)) {
                    FilterAllSets(forrestSetFilter);
                }
            }
        }
	}
	
	public bool FilterCarnival(ForrestSetFilter forrestSetFilter){
		bool returnOfAction = false;
        // Delegates only while the carnival helmet is active.
        if (carnivalHelmet) {
            returnOfAction = ForrestCarnivalSetGeneratorManager.GetInstance(this).FilterCarnival(forrestSetFilter);
        }
		return returnOfAction;
	}

    public bool FilterIndependence(ForrestSetFilter forrestSetFilter){
        bool returnOfAction = false;
        if(CharactersManager.independenceDressed){
			if(ForrestSceneryManager.GetInstance().GetActualScenery(false) == 2 ||
			   ForrestSceneryManager.GetInstance().GetActualScenery(false) == -2){
				// Roads get a decoration that is destroyed after 30 seconds, and return false so
				// that the road still continues down the chain.
				if(forrestSetFilter.road==1){ // Si el set es un camino
					Destroy( 
						(GameObject) 
						GameObject.Instantiate(Resources.Load("GameResources/PrefabsSets/Independence/Banderolas_4jul"), forrestSetFilter.transform.position, Quaternion.identity),
						30 );
				} else {
					returnOfAction = ForrestIndependenceSetGeneratorManager.GetInstance(this).FilterIndependence(forrestSetFilter);
				}
			}
		}
		return returnOfAction;
	}

	/// <summary>
	/// Returns true whenever mustBe is non-empty, even if the power-up check rejects the choice and
	/// nothing is placed, so the filter is consumed either way.
	/// </summary>
	public bool CheckMustChargeList(ForrestSetFilter _forrestSetFilter){
		bool _returnOfAction = false;
		if(_forrestSetFilter.mustBe != null){
			int mustBeCount = _forrestSetFilter.mustBe.Count;
			if(mustBeCount>0){
				_returnOfAction = true;
                int randomObject = this.CalculateObjectToInstantiateIndex(mustBeCount, _forrestSetFilter.coin==1);
                ForrestSetFilter forrestForMustBeSetInUse = _forrestSetFilter.mustBe[randomObject];
				if(CheckUnitaryAssertPowerUp(_forrestSetFilter, forrestForMustBeSetInUse)){
					ForrestSetFilter instantiateAndCacheSet = null; // Ver si ya está instanciado
                    // A free pooled copy with the same ID is reused first. Otherwise a new
                    // instance is made at the filter.
                    if(forrestForMustBeSetInUse){ // Esto no debería de pasar nunca.
						instantiateAndCacheSet = FindMustBeInCache(forrestForMustBeSetInUse);
					}
					if(instantiateAndCacheSet!=null){	// Ya está instanciado
                        Reset(_forrestSetFilter, instantiateAndCacheSet);
					} else{	// No está instanciado
						InstantiateAndCacheObject(_forrestSetFilter, forrestForMustBeSetInUse.gameObject, _forrestSetFilter.transform.position, _forrestSetFilter.transform.rotation);
					}
				}
			}
		}
		return _returnOfAction;
	}

    /// <summary>
    /// Non-coin choices are uniform over the list. Coin choices use index 0 or 1, depending on
    /// whether the player owns double coins.
    /// </summary>
    public int CalculateObjectToInstantiateIndex(int count, bool isCoin) {

        if (!isCoin)
        {
            return (count == 1) ? 0 : UnityEngine.Random.Range(0, count);
        }
        else
        {
            if (count == 1)
                return 0;

            return CalculateObjectToInstantiateDoubleCoin();
        }
      
    }


    /// <summary>
    /// Returns 1 when the cached amount is at least 1, otherwise 0. The saved data is read only
    /// while amountDoubleCoin is still -1.
    /// </summary>
    public int CalculateObjectToInstantiateDoubleCoin() {

        if(amountDoubleCoin == -1)
        {
            IData doubleCoinData = GlobalItemManager.Instance.GetSavedOrDefaultData(GlobalItemManager.DB_ID_DOUBLE_COINS);
            amountDoubleCoin = GlobalItemManager.Instance.GetAmountData(doubleCoinData);
        }

        if (amountDoubleCoin >= 1)
        {
            return 1;
        }
        else
        {
            return 0;
        }
		
	}

    /// <summary>
    /// Returns the first pooled entry with the same ID whose ForrestKarma is not in use, or null.
    /// Entries without ForrestKarma are logged and skipped.
    /// </summary>
    public ForrestSetFilter FindMustBeInCache( ForrestSetFilter _forrestSetFilterInList ){
		ForrestSetFilter instantiateAndCacheSet = null;
        int setID=0;
        if (_forrestSetFilterInList)
            setID=_forrestSetFilterInList.GetID();
        else {
            Debug.LogError(
                "_forrestSetFilterInList is null. Name: "+_forrestSetFilterInList.name
                );
            return null;
        }
		if(setsPool.ContainsKey(setID)){
            List<ForrestSetFilter> forrestSetFilterPool = setsPool[_forrestSetFilterInList.GetID()];
			foreach(ForrestSetFilter forrestSetFilterInPool in forrestSetFilterPool){
                ForrestKarma forrestKarma = forrestSetFilterInPool.GetComponent<ForrestKarma>();
                if(forrestKarma==null) 
                    Debug.Log("<color=yellow>El set "+forrestSetFilterInPool.name+" no tiene karma.</color>");
                else if (_forrestSetFilterInList==null || forrestSetFilterInPool == null) {
                    if (_forrestSetFilterInList==null) 
                        Debug.Log("<color=yellow>Hay un filtro con mustBe nulos.</color>");

                    if (forrestSetFilterInPool == null) 
                        Debug.Log("<color=yellow>forrestSetFilterInPool es null.</color>"); 

                } else if (_forrestSetFilterInList.GetID() == forrestSetFilterInPool.GetID()
							&& 
                        !forrestKarma.ItInUse  
						){
					instantiateAndCacheSet = forrestSetFilterInPool;
					break;
				}
			}
		}
		return instantiateAndCacheSet;
	}
	
	/// <summary>
	/// The new instance is parented under GetRoot, marked in use, added to the pool, and then
	/// linked to the filter. That link sets the instance's parent filter.
	/// </summary>
	private void InstantiateAndCacheObject(ForrestSetFilter _forrestSetFilter, GameObject _gameObjectToInstantiate, Vector3 _position, Quaternion _rotation){
		GameObject set = (GameObject)
			GameObject.Instantiate(_gameObjectToInstantiate);
		if(set != null){
			PositionObject(set.transform, _position, _rotation);
		}
		ForrestKarma forrestKarma = set.GetComponent<ForrestKarma>();
		if(forrestKarma != null) {
			forrestKarma.ItInUse = true;
		} else {
			Debug.Log("Error "+set.name+ " has no Karma script attached.");
		}
        ForrestSetFilter forrestSetFilter = set.GetComponent<ForrestSetFilter>();
        AddForrestSetToDictionaryPool(forrestSetFilter);

        ForrestSetFilter instantiatedForrestSetFilter = set.GetComponent<ForrestSetFilter>();
        _forrestSetFilter.InitInstantated(instantiatedForrestSetFilter);
	}

	public void PositionObject(Transform set, Vector3 position, Quaternion rotation){
		set.parent 		= GetRoot();
		set.position 	= position;
		set.rotation 	= rotation;
	}

	/// <summary>
	/// Adding to an existing ID leaves the keys unchanged. A new ID rebuilds subSetKeys.
	/// </summary>
	public void AddForrestSetToDictionaryPool(ForrestSetFilter forrestSet) {
        int setId = forrestSet.GetID();
		if(setsPool.ContainsKey(setId)){
            List<ForrestSetFilter> forrestSetFilterPool = setsPool[setId];
			forrestSetFilterPool.Add(forrestSet);
		} else {
            List<ForrestSetFilter> forrestSetFilterPool = new List<ForrestSetFilter>();
			forrestSetFilterPool.Add(forrestSet);
			setsPool.Add(setId, forrestSetFilterPool);
			Dictionary<int, List<ForrestSetFilter>>.KeyCollection aux = setsPool.Keys;
			subSetKeys = new int[aux.Count];
			aux.CopyTo(subSetKeys, 0);
		}
	}
	
	/// <summary>
	/// Adds an unplaced, not-in-use copy to the pool so that later searches can reuse it.
	/// </summary>
	public void PrecacheForrestSet(ForrestSetFilter instantiateAndCacheSet){
		if(instantiateAndCacheSet != null){
			GameObject set = (GameObject)
				GameObject.Instantiate(instantiateAndCacheSet.gameObject);
			ForrestKarma forrestKarma = set.GetComponent<ForrestKarma>();
			if(forrestKarma == null){
				Debug.LogWarning("Warning "+instantiateAndCacheSet.name+ " have no Karma asociated.");
			}
			ForrestSetFilter forrestSetFilter = set.GetComponent<ForrestSetFilter>();
			AddForrestSetToDictionaryPool(forrestSetFilter);
		}
	}

	/// <summary>
	/// Starts at a random key and visits each key once, wrapping around. Each pool is tested
	/// through its first entry only, with karma ignored. On a pass, the first free entry in that
	/// pool is placed. If all entries there are taken, the search moves on. On a fail, BadKarma
	/// lowers that entry's karma.
	/// </summary>
	public bool FilterObjectInPool(ForrestSetFilter _forrestSetFilter){
		bool returnOfAction = false;
		if(subSetKeys != null){
			int subSetKeysCount = subSetKeys.Length;
			if(subSetKeysCount>0){
				int subSetIndex = UnityEngine.Random.Range(0, subSetKeysCount);
				int firstSubSetIndex = subSetIndex;
				bool firstCheckLoopIndex = true;
				// 20150610: Para verificar si un set está MUY fuera de los límites y hay que 
				// quitarlo de la lista. Así se optimiza la aparición de sets que se limita ligeramente
				// por el segundo filtro de outsideLimit
				int outsideLimit = -1;
				while(!returnOfAction && (firstCheckLoopIndex || (subSetIndex!=firstSubSetIndex))){
					int subSetKey = subSetKeys[subSetIndex];
					List<ForrestSetFilter> forrestSetFilterPool = setsPool[subSetKey];
                    ForrestSetFilter keyForrestSetFilter = forrestSetFilterPool[0];
                    if(PassFilter(_forrestSetFilter, keyForrestSetFilter, false)){
						foreach(ForrestSetFilter forrestSetFiltering in forrestSetFilterPool){
							if(KarmaUsageOK(forrestSetFiltering)){
								Reset(_forrestSetFilter, forrestSetFiltering);
								returnOfAction = true;
								break;
							}
						}
                    } else // El filtro rectangular está muy fuera
						if(BadKarma(keyForrestSetFilter)){
							outsideLimit = subSetIndex;
						}
					subSetIndex++;
					if(subSetIndex>=subSetKeysCount) {
						subSetIndex = 0;
					}
					firstCheckLoopIndex = false;
				}
			}
		}
		return returnOfAction;
	}
	
	/// <summary>
	/// Passes the filter.
	/// Use FilterObjectInPool before
	/// </summary>
	public bool PassFilter(ForrestSetFilter _forrestSetFilter, ForrestSetFilter _forrestSetFiltering, bool _checkKarma){
		// The checks run in this order: optional free-instance check, range bounds, flag fields,
		// scenery overlap, cantBe IDs, and last the power-up rule. The power-up rule can write the
		// mystery-box time, so it only runs once everything else has passed.
		bool returnOfAction = true;
		// Mirar karma si en FilterForrestSet se actualiza slot usado.
		if(_checkKarma && !KarmaUsageOK(_forrestSetFiltering)){
			returnOfAction = false;
		}
		if(returnOfAction){
            // Range example: a filter with minX 2 and maxX 10 accepts a candidate with 3 and 8,
            // but rejects one with maxX 12.
            if(!CheckMinAssert(_forrestSetFilter.minXExtension, _forrestSetFiltering.minXExtension)||
               !CheckMinAssert(_forrestSetFilter.minZExtension, _forrestSetFiltering.minZExtension)||
               !CheckMinAssert(_forrestSetFilter.minHeight, _forrestSetFiltering.minHeight)||
               !CheckMinAssert(_forrestSetFilter.minVelocity, _forrestSetFiltering.minVelocity)||
               !CheckMaxAssert(_forrestSetFilter.maxXExtension, _forrestSetFiltering.maxXExtension)||
               !CheckMaxAssert(_forrestSetFilter.maxZExtension, _forrestSetFiltering.maxZExtension)||
               !CheckMaxAssert(_forrestSetFilter.maxHeight, _forrestSetFiltering.maxHeight)||
               !CheckMaxAssert(_forrestSetFilter.maxVelocity, _forrestSetFiltering.maxVelocity) ){
				returnOfAction = false;
			}
		}
		if(returnOfAction){
            // Flag example: a filter with coin 1 rejects a candidate with coin 0, but accepts a
            // candidate with coin 2.
            if(!CheckUnitaryAssert(_forrestSetFilter.insideRoad, _forrestSetFiltering.insideRoad)||
               !CheckUnitaryAssert(_forrestSetFilter.ramp, _forrestSetFiltering.ramp)||
               !CheckUnitaryAssert(_forrestSetFilter.passDown, _forrestSetFiltering.passDown)||
               !CheckUnitaryAssert(_forrestSetFilter.passNormal, _forrestSetFiltering.passNormal)||
               !CheckUnitaryAssert(_forrestSetFilter.passUp, _forrestSetFiltering.passUp)||
               !CheckUnitaryAssert(_forrestSetFilter.coin, _forrestSetFiltering.coin)||
               !CheckUnitaryAssert(_forrestSetFilter.road, _forrestSetFiltering.road)||
               !CheckUnitaryAssert(_forrestSetFilter.dailyChallenge, _forrestSetFiltering.dailyChallenge)||
               !CheckUnitaryAssert(_forrestSetFilter.canMove, _forrestSetFiltering.canMove)){
				returnOfAction = false;
			}
		}
        if (returnOfAction) {
            if(!CheckArrayAssert(_forrestSetFilter.scenery, _forrestSetFiltering.scenery, false)){
				returnOfAction = false;
			}
		}
        if (returnOfAction) {
			if(_forrestSetFilter.cantBe != null){
                foreach(ForrestSetFilter forrestSetFilterCantBe in _forrestSetFilter.cantBe) {
                    if(forrestSetFilterCantBe.GetID() == _forrestSetFiltering.GetID()) {
						returnOfAction = false;
						break;
					}
				}
			}
		}
		if(returnOfAction){
			// 20140701: Sobre el tema del powerUp. Primero se filtra el set y el set que filtra. Si es un powerUp, el set que filtra será el filtro del MustBe.
			returnOfAction = CheckUnitaryAssertPowerUp(_forrestSetFilter, _forrestSetFiltering);
		}
		return returnOfAction;
	}
	
	/// <summary>
	/// Returns true on the first negative element, and false for an empty array.
	/// </summary>
	public bool ArrayLessThanZero(int[] array){
		bool returnOfAction = false;
		for(int i=0; i<array.Length; i++){
			if(array[i] < 0) {
				returnOfAction = true;
				break;
			}
		}
		return returnOfAction;
	}
	
	/// <summary>
	/// The filter's own velocity bounds are compared with the player's current speed.
	/// </summary>
	private bool CheckVelocityFilterAssert(ForrestSetFilter filter){
		bool returnOfAction = CheckMaxAssert(filter.maxVelocity, actualVelocity);
		if(returnOfAction){
			returnOfAction = CheckMinAssert(filter.minVelocity, actualVelocity);
		}
		return returnOfAction;
	}
	
	/// <summary>
	/// The filter's own level bounds are compared with the current multiplier level.
	/// </summary>
	private bool CheckLevelFilterAssert(ForrestSetFilter filter){
		bool returnOfAction = CheckMinAssert(filter.minLevel, level);
		if(returnOfAction){
			returnOfAction = CheckMaxAssert(filter.maxLevel, level);
		}
		return returnOfAction;
	}
	
	/// <summary>
	/// A min of NO_VALUE always passes. Otherwise the min must be less than or equal to the checked
	/// value.
	/// </summary>
	private bool CheckMinAssert(float _minValue, float _checkMinValue){
		bool returnOfAction = (_minValue == ForrestSetFilter.NO_VALUE);
		if(!returnOfAction){
			returnOfAction = (_minValue <= _checkMinValue);
		}
		return returnOfAction;
	}
	
	/// <summary>
	/// A max of NO_VALUE always passes. Otherwise the max must be greater than or equal to the
	/// checked value.
	/// </summary>
	private bool CheckMaxAssert(float _maxValue, float _checkMaxValue){
		bool returnOfAction = (_maxValue == ForrestSetFilter.NO_VALUE);
		if(!returnOfAction){
			returnOfAction = (_maxValue >= _checkMaxValue);
		}
		return returnOfAction;
	}
	
	/// <summary>
	/// Passes when the filter's value is NO_VALUE or MIGHT_BE, or the candidate's value is
	/// MIGHT_BE. Otherwise the two values must be equal.
	/// </summary>
	private bool CheckUnitaryAssert(int _value, int _valueToFilter){
		bool returnOfAction = (_value == ForrestSetFilter.NO_VALUE) || (_value == ForrestSetFilter.MIGHT_BE) || (_valueToFilter == ForrestSetFilter.MIGHT_BE);
		if(!returnOfAction){
			returnOfAction = (_value == _valueToFilter);
		}
		return returnOfAction;
	}

	// 20140701: Sobre el tema del powerUp. Primero se filtra el set y el set que filtra. Si es un powerUp, el set que filtra será el filtro del MustBe.
	private bool CheckUnitaryAssertPowerUp(ForrestSetFilter filter, ForrestSetFilter filterSet){
		bool returnOfAction = true;
        // Any powerUp other than 0, including NO_VALUE, enters this check.
        if (filter.powerUp != 0){
            if (filterSet != null) {
				returnOfAction = CheckUnitaryAssert(filter.powerUp, filterSet.powerUp);
			}
            // In map mode, a power-up whose item level is 0 or less is rejected.
            if (returnOfAction && MapLevelManager.Instance.modeMap && GetLevelPowerUp(filter) <= 0) {
				returnOfAction = false;
			}
			// MYSTERY BOX ONLY ONCE A DAY
			if( returnOfAction
			   && filterSet != null
			   && filterSet.GetID() == Constants.ID_SET_POWER_UP_MISTERY_BOX ) {	// 184 Es el ID del filterSet de MysteryBox en el ForrestMode_Free!!!!
				returnOfAction = ShowMysteryBox( filterSet );
			}
		}
		return returnOfAction;
	}
	
	/// <summary>
	/// Example: with the last time at 1000, a time now of 87000 is refused, because 87400 is not
	/// less than 87000. A time now of 87401 is allowed and saved.
	/// </summary>
	public bool ShowMysteryBox(ForrestSetFilter forrestSetFiltering){
		bool returnOfAction = true;
		// The saved time is read from PlayerPrefs only while the in-memory value is still unset.
		if(lastInstantiatedMysteryBox<=0){
            lastInstantiatedMysteryBox = PlayerPrefs.GetFloat("MysteryBoxSetTime", 0);
		}
        float now = (float)DateUtils.GetUtcNowInSeconds();	// We get UTC Time
        // Allowed once 86400 seconds, one day, have passed since the last shown box. The time is
        // saved only when the box is allowed.
        returnOfAction = (lastInstantiatedMysteryBox + 86400f) < now;
        if (returnOfAction) {
            lastInstantiatedMysteryBox = now; 
            PlayerPrefs.SetFloat("MysteryBoxSetTime", lastInstantiatedMysteryBox);
        }
		return returnOfAction;
	}
	
	/// <summary>
	/// Defaults to 1. For filters with mustBe entries, it returns the level of the item activated
	/// by the first entry.
	/// </summary>
	public int GetLevelPowerUp(ForrestSetFilter powerUpFilter){
        int returnOfAction = 1;
		if(powerUpFilter.filter){
			if(powerUpFilter.mustBe.Count>0){
                ForrestSetFilter forrestSetFilterMustBe = powerUpFilter.mustBe[0];
                ActivateItemPowerUp activator = forrestSetFilterMustBe.GetComponent<ActivateItemPowerUp>();
                if (activator != null) {
                    int itemToConsume = (int)activator.itemToActivate;
                    returnOfAction = GlobalItemManager.Instance.GetLevel(itemToConsume);
                }
			}
		}
		return returnOfAction;
	}
	
	public void OnPowerUp(IPowerUp powerUp){
	}
	
	/// <summary>
	/// When haveToBe is false, an empty or null list on either side passes. Otherwise the result is
	/// true only when some value appears in both lists.
	/// </summary>
	private bool CheckArrayAssert(int[] _values, int[] _valuesToFilter, bool haveToBe){
        if (_values != null && _values.Length > 0) {
            foreach(int value in _values) {
                if(_valuesToFilter == null || _valuesToFilter.Length==0){
                    return !haveToBe;
                }
                foreach(int valueToFilter in _valuesToFilter){
                    if(value == valueToFilter){
                        return true;
                    }
                }
			}
		} else {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Expects a ForrestKarma component on the candidate. Returns true when that component is not
	/// in use.
	/// </summary>
	private bool KarmaUsageOK(ForrestSetFilter _forrestSetFiltering){
		bool returnOfAction = false;
		ForrestKarma forrestKarma = _forrestSetFiltering.GetComponent<ForrestKarma>();
		if(!forrestKarma.ItInUse){
			returnOfAction = true;
		}
		return returnOfAction;
	}

/// <summary>
/// Restart the set, move it to the filter's transform and link it to the filter.
/// </summary>
    public void Reset(ForrestSetFilter _filter, ForrestSetFilter forrestSet) {
		// The set is reset first because that reactivates its GameObject before it is moved.
		// Reposition runs last, so that subclass hooks see the final position.
		forrestSet.ForrestReset();
		forrestSet.transform.position = _filter.transform.position;
		forrestSet.transform.rotation = _filter.transform.rotation;
		UpdateKarmaUsed(_filter, forrestSet);

        // sin haber reiniciado el set no rula !!!
        _filter.InitInstantated(forrestSet);
        forrestSet.Reposition();
	}

	
/// <summary>
/// Filters all sets. 
/// Use FilterObjectInPool before!!!!!
/// </summary>
      public bool FilterAllSets(ForrestSetFilter _forrestSetFilter){
		// Starts at a random template and visits each one once. For example, with 4 templates and
		// a start at 2, the order is 2, 3, 0, 1. The loop ends once it wraps back to the start.
		// The first template that passes is instantiated.
		bool returnOfAction = false;
		int setsCount = setsToInstanciate.Count;
        int index = UnityEngine.Random.Range(0, setsCount);
		int firstIndex = index;
		bool firstCheckLoopIndex = true;
		while(firstCheckLoopIndex || index!=firstIndex){
			ForrestSetFilter forrestSetFiltering = setsToInstanciate[index];
            if(forrestSetFiltering!=null && PassFilter(_forrestSetFilter, forrestSetFiltering, false)){
				returnOfAction = true;
                InstantiateAndCacheObject(_forrestSetFilter, forrestSetFiltering.gameObject, _forrestSetFilter.transform.position, _forrestSetFilter.transform.rotation);
				break;
			}
			index++;
			if(index>=setsCount){
				index = 0;
				firstCheckLoopIndex = false;
			}
		}
		
		if(!returnOfAction){
            Debug.Log(_forrestSetFilter.name+" --> THERE IS NO ''SET'' FOR THE FORREST SET FILTER "+_forrestSetFilter.GetID()+" THAT IS IN "+_forrestSetFilter.transform.position);
		}
        return returnOfAction;
	}

	/// <summary>
	/// Marks the set as taken and adds 1 to its usage karma.
	/// </summary>
	public void UpdateKarmaUsed(ForrestSetFilter _forrestSetFilter, ForrestSetFilter _useCachedObject){
		ForrestKarma forrestKarma   = _useCachedObject.GetComponent<ForrestKarma>();
		forrestKarma.ItInUse 		= true;
		forrestKarma.IncreaseUsageKarma(1);
	}
	
	/// <summary>
	/// Free sets lose 1 karma for each failed match, while sets in use are reset to 0. Example: a
	/// free set at 0 that fails three times goes to -1, -2 and then -3, and -3 is the first value
	/// that returns true.
	/// </summary>
	public bool BadKarma(ForrestSetFilter _forrestSetFiltering){
		bool returnOfAction = false;
		ForrestKarma forrestKarma = _forrestSetFiltering.GetComponent<ForrestKarma>();
		if(forrestKarma != null){
			if(!forrestKarma.ItInUse){
				forrestKarma.IncreaseKarma(-1);			// 20140108 - Si está inUse no quito karma, así hay prioridad por el inUse una vez usado.
			} else {
				forrestKarma.Karma = 0;
			}
			returnOfAction = forrestKarma.Karma < minKarma;
		} else if(_forrestSetFiltering != null){
            Debug.LogError("BAD KARMA NULL _forrestSetFiltering "+_forrestSetFiltering.name);
		}
		return returnOfAction;
	}

    /// <summary>
    /// Road filters go to a list that is fully drained in the next Update. Others are inserted at
    /// the front of the throttled queue.
    /// </summary>
    public void AddInstanciateSet(ForrestSetFilter _forrestSetFilter) {
        if (_forrestSetFilter.road == 1) {
            forrestSetFiltersToInstanciateRoads.Add(_forrestSetFilter);
        } else {
            forrestSetFiltersToInstanciate.Insert(0, _forrestSetFilter);
        }
    }
	
	/// <summary>
	/// The SetParent prefab is loaded and instantiated once, on first use.
	/// </summary>
	public Transform GetRoot(){
		if(mSetParent == null){
			GameObject gameObjectForrestSetParent = (GameObject)
                Resources.Load(SET_PARENT_NAME, typeof(GameObject));
			mSetParent = ((GameObject)(GameObject.Instantiate(gameObjectForrestSetParent))).transform;
		}
		return mSetParent;
	}
	
	#region IReset implementation
	public void ForrestHide(){
        // USAMOS EL FHIDE DE CADA SET 
	}

	// Restaura los sets que están en uso
	public void ForrestReset(){
		// Each pooled set in use gets Respawn, which reaches its parent filter, before its own
		// reset.
		Dictionary<int, List<ForrestSetFilter>>.KeyCollection keys = setsPool.Keys;
		foreach(int key in keys){
			List<ForrestSetFilter> forrestSetFilterPool = setsPool[key];
			foreach(ForrestSetFilter forrestSetFilter in forrestSetFilterPool){
				ForrestKarma forrestKarma = forrestSetFilter.GetComponent<ForrestKarma>();
				if(forrestKarma != null){
					if(forrestKarma.ItInUse){
						forrestSetFilter.Respawn();
						forrestSetFilter.ForrestReset();
					}
				} else {
					Debug.Log("error "+forrestSetFilter.name+" karma null");
				}
			}
		}
		ForrestCarnivalSetGeneratorManager.GetInstance(this).ForrestReset();
	}
	#endregion
	
	/// <summary>
	/// Converts the last frame time to a rate and stores the result in the static okFps. For
	/// example, a deltaTime of 0.02 gives 50, which fails a threshold of 55.
	/// </summary>
	public bool OkFps(float maxFPS){
		float fps = Time.deltaTime; 
		float frameFPS = 1f/fps; 
		okFps = frameFPS>=maxFPS;
		return okFps;
	}
}
