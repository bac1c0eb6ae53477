using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Manager general de los items que se acarrean durante el juego, como los hats.
/// </summary>
public class ItemsManager : InputGameObject
{
	/// <summary>
	/// The numeric values are item ids. They name the prefab under ITEMS_PATH and key the pool, and
	/// SimplifiedGetDataType classifies them by range, so renumbering changes both loading and
	/// analytics.
	/// </summary>
	public enum ItemType
	{
		football_red_helmet  = 69,
		football_ball = 70,
		shrimp_net = 1,
		hang_glider = 4,
		helix_hat = 73,
		football_yellow_helmet = 74,
		x2_traveled_distance = 2,
		rocket_hat = 76,
		lawn_mower = 0,
		tesla_hat = 78,
		football_green_helmet = 79,
		football_white_helmet = 80,
		football_black_helmet = 81,
		football_brown_helmet = 82,
		plus4_multiplier = 84,
		start_boost_canyon = 85,
		canyon_helmet = 86,
        canyon_trail = 87,

		/// <summary>
		/// Según el orden en el que aparecen los items en el memorandum es mejor ponerlo aquí
		/// </summary>
		red_hat = 88,

		///<summary>
		/// Gorro del personaje pirata.
		///</summary>
		marine_hat = 109,

		///<summary>
		/// Casco del personaje explorador
		///</summary>
		carnival_helmet = 122,

		// Casco emplumado con la bandera US de Forrest.
		independence_hat = 128

	}

	/// <summary>
	/// An item loads from this path plus its id, e.g. red_hat loads "GameResources/Items/88".
	/// </summary>
	const string ITEMS_PATH = "GameResources/Items/";

	// Consumible de casco que se gasta al equipar un casco
	const int HELMET_CONSUMABLE = 83;

	/// <summary>
	/// One instance per item id; items are hidden and reused here, never destroyed.
	/// </summary>
	Dictionary<int, GameObject> itemsPool;

	Transform hatAnchorage; // Transform del Bone_Head (pertenece al Rig)
	Transform rightHandAnchorage;
	Transform rootAnchorage;

	float		doubleTouchInterval = 0.2f;
	/// <summary>
	/// Starts far in the past so the first tap can never count as a double tap.
	/// </summary>
	float		lastTapTime = -1000f;

	public event System.Action<int> helmetEquipped;


	void Awake()
	{
		itemsPool = new Dictionary<int, GameObject>();
	}

	SceneAssembler	sceneAssembler;
	ForrestControl	forrestControl;

	[System.NonSerialized]
	public int equippedItem = -1;

	[System.NonSerialized]
	public string itemName;

	bool redHat;
	public RemovablePowerUp removablePowerUpActive = null;

	void Start()
	{
		sceneAssembler = SceneAssembler.GetInstance();

		// Decided once per scene. The red hat takes precedence over the independence hat here and
		// whenever a helmet is removed.
		redHat = sceneAssembler.GetSetGeneratorManager().CalculateObjectToInstantiateDoubleCoin() >= 1;
		if(redHat){
			EquipItem((int)ItemType.red_hat);
		} else if(CharactersManager.independenceDressed){
			EquipItem((int)ItemType.independence_hat);
		}

		forrestControl = sceneAssembler.GetForrestControlScript();

		// Overrides the 0.2 field value, so once Start has run, double taps use a 0.6 second
		// window.
		doubleTouchInterval = 0.6f;
	}
	
	public bool receiveInputs = true;

	public override void Touch (TouchInput _touchInput)
	{
		if (receiveInputs)
		{
			// No taps are handled while riding the hang glider or lawn mower, or while Forrest is
			// behind z = 0.
			if (forrestControl.hangGlider || forrestControl.lawnMower)
				return;

			Vector3 forrestPos = sceneAssembler.GetForrestTransform().position;
			if (forrestPos.z < 0)
			{
				return;
			}
			switch (_touchInput.EventType) {
			case TouchInput.TYPE.START_PRESS:
				if (GUIManager.GetInstance().OnButton())
					return;

				// Provisional: doble tap provisional para equipar el hat
				float t = Time.time;
				// A Down within the window after the last recorded tap equips a helmet.
				// lastTapTime only moves on taps that did not equip.
				if ((t - doubleTouchInterval) <= lastTapTime)
				{
					EquipItem ();
				}
				else
				{
					lastTapTime = t;
				}

				break;
			default:
				break;
			}
		}

	}

	/// <summary>
	/// Equipa el siguiente item a usar, consumiéndolo. Métodos no generales, código provisional para el Holi RC
	/// </summary>
	public void EquipItem ()
	{
		// A helmet can only be spent when nothing or just a cosmetic hat (red or independence) is
		// worn. The consumable is charged first, and the hat comes off only if that succeeds.
		if(equippedItem == -1 || equippedItem == (int)ItemType.red_hat || equippedItem == (int)ItemType.independence_hat){
			if(GlobalItemManager.Instance.ConsumeItemSimple(HELMET_CONSUMABLE, 1))
			{
				if(equippedItem == (int)ItemType.red_hat){
					DeactivateItem ((int)ItemType.red_hat);
				} else if(equippedItem == (int)ItemType.independence_hat){
					DeactivateItem ((int)ItemType.independence_hat);
				}

				equippedItem = sceneAssembler.GetActualHelmet();
				// Activar una "cáscara"

				if(equippedItem != -1){

					ActivateItem(equippedItem);
					
					float itemDuration = sceneAssembler.GetValue(equippedItem);
					
					sceneAssembler.GetPowerupCounterManager().RegisterItem(itemDuration, equippedItem);
					
					// Planifica desactivación y desgaste del item
					Invoke("UnequipItem", itemDuration);
					// The countdown sound plays 2.632 seconds before expiry, e.g. at 7.368 s for a
					// 10 s helmet.
					Invoke("PlayCountdownSound", itemDuration - 2.632f);

					// GAME_ACHIEVEMENT USE A HELMET
					AchievementProgressManager.GetInstance().ActionUseAHelmet();

				}else{
					Debug.LogError("sceneAssembler.GetActualHelmet() ha devuelto -1");
				}

				return;
			}
		}

		// Sin casco disponible: avisa de no disponer de item
		if(equippedItem == -1 || equippedItem == (int)ItemType.red_hat){
			// Shown for 2 seconds. With the independence hat worn and no consumable, nothing is
			// shown.
			GUIManager.GetInstance().ShowHelmetHUD(2f);
		}
	}

	private void PlayCountdownSound(){
		SoundManager.PlayOneShot(sceneAssembler.GetSoundManagerScript().powerupCountdown);
	}

	/// <summary>
	/// Forzar la equipación de un item específico.
	/// </summary>
	/// <param name="itemToEquip">Item to equip.</param>
	public void EquipItem (int itemToEquip)
	{
		// Only replaces nothing or a cosmetic hat; any other equipped item is kept and a warning
		// is logged.
		if(equippedItem == -1){
			equippedItem = itemToEquip;
			ActivateItem(equippedItem);

		} else if(equippedItem == (int)ItemType.red_hat){
			DeactivateItem ((int)ItemType.red_hat);
			
			equippedItem = itemToEquip;
			ActivateItem(equippedItem);

		} else if(equippedItem == (int)ItemType.independence_hat){
			DeactivateItem ((int)ItemType.independence_hat);
			
			equippedItem = itemToEquip;
			ActivateItem(equippedItem);
		} else {
			Debug.LogWarning("Posible Bug: ¿Ya hay un item equipado? Item " + equippedItem);
		}
	}
	
	/// <summary>
	/// Desactiva el item equipado.
	/// </summary>
	public void UnequipItem ()
	{
		if(equippedItem != (int)ItemType.red_hat && equippedItem != (int)ItemType.independence_hat){
			// Pending invokes mean the removal came before the timer ran out, and CancelInvoke
			// drops both the expiry and the countdown sound. Only a timed expiry is reported as
			// consumable expiry.
			if (IsInvoking ()){
				CancelInvoke();
			}else{
				// SimplifiedGetName also raises helmetEquipped for helmets, so it fires here on
				// removal too.
				string itemValue = SimplifiedGetName(equippedItem);
				if (itemValue != string.Empty){
					SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackConsumableExpire(itemValue);
				}
			}

			if (itemsPool.Count > 0 && itemsPool.ContainsKey (equippedItem)){
				itemsPool [equippedItem].GetComponent<ItemConsumable>().UnequipItem();
				itemsPool [equippedItem].SetActive (false);

				// equippedItem returns to -1 only when the item was in the pool; otherwise it
				// keeps its value.
				equippedItem = -1;
			} else {
				Debug.LogWarning ("Se está intentando desactivar un item que no se encuentra en el pool. Ítem: " + equippedItem);
			}

			// The cosmetic hat comes back after a helmet, red hat first.
			if(redHat){
				equippedItem = (int)ItemType.red_hat;
				ActivateItem(equippedItem);
			} else if(CharactersManager.independenceDressed){
				// Vuelta al gorro Independence Day
				equippedItem = (int)ItemType.independence_hat;
				ActivateItem(equippedItem);
			}
		}
		else {
			// ¿Estaba equipado el gorro independence?
			if(equippedItem == (int)ItemType.independence_hat){
				// This method never removes the red hat.
				itemsPool [equippedItem].SetActive (false);
				
				equippedItem = -1;
			}
		}
	}
	
	/// <summary>
	/// Unlike UnequipItem, this cancels no invokes, sends no analytics and does not call
	/// ItemConsumable.UnequipItem, but it still restores the cosmetic hat.
	/// </summary>
	public void UnequipItemSimple(){
		if (itemsPool.Count > 0 && itemsPool.ContainsKey (equippedItem)){
			itemsPool [equippedItem].SetActive (false);
			
			equippedItem = -1;
		} else {
			Debug.LogWarning ("Se está intentando desactivar un item que no se encuentra en el pool. Ítem: " + equippedItem);
		}
		
		if(redHat){
			equippedItem = (int)ItemType.red_hat;
			ActivateItem(equippedItem);
		} else if(CharactersManager.independenceDressed){
			// Vuelta al gorro Independence Day
			equippedItem = (int)ItemType.independence_hat;
			ActivateItem(equippedItem);
		}

	}

	private void TrackItem(int itemId, string itemName, int itemType){
		bool trackAnalytics = false;
		// Cases compare raw numbers against the SimplifiedGetDataType result; -1 tracks nothing.
		switch (itemType) {
		case 0:
			// Among power-ups, only these two are also sent to the consumable tracker; helmets
			// always are.
			if (itemId == (int)ItemType.plus4_multiplier || itemId == (int)ItemType.start_boost_canyon) {
				trackAnalytics = true;
			}
			AnalyticsManager.GetInstance().Powerups++;
			AnalyticsManager.GetInstance().TrackEvent("PowerUp", AnalyticsManager.GetInstance().ParamsFactory.Powerup(itemName), false);
			break;

		case 8:
			trackAnalytics = true;
			sceneAssembler.GetLevelManagerScript().helmetsInThisModule++;
			AnalyticsManager.GetInstance().Helmets++;
			AnalyticsManager.GetInstance().TrackEvent("Helmet", AnalyticsManager.GetInstance().ParamsFactory.Helmet(itemName), false);
			break;
		default:
			break;
		}

		if (trackAnalytics) {
			SFGameAnalyticsManager.Instance.ForrestEventTracker.TrackConsumableUse(itemName);
		}
	}

	/// <summary>
	/// Returns a title key for helmets and an empty string for anything else, such as the cosmetic
	/// hats and power-ups. Every helmet lookup raises helmetEquipped(1).
	/// </summary>
	private string SimplifiedGetName(int item){
		string itemValue = string.Empty;
		bool playSoundEvent = true;
		
		switch (item) {
			// Generales (Holi)
		case (int)ItemType.football_red_helmet:
			itemValue = "title_football_red_helmet";
			break;
		case (int)ItemType.helix_hat:
			itemValue = "title_gorro_jump_increase";
			break;
		case (int)ItemType.football_yellow_helmet:
			itemValue = "title_gorro_big";
			break;
		case (int)ItemType.rocket_hat:
			itemValue = "title_rocket_hat";
			break;
		case (int)ItemType.tesla_hat:
			itemValue = "title_tesla_hat";
			break;
		case (int)ItemType.football_green_helmet:
			itemValue = "title_football_green_helmet";
			break;
		case (int)ItemType.football_white_helmet:
			itemValue = "title_football_white_helmet";
			break;
		case (int)ItemType.football_black_helmet:
			itemValue = "title_football_black_helmet";
			break;
		case (int)ItemType.football_brown_helmet:
			itemValue = "title_football_brown_helmet";
			break;
		case (int)ItemType.marine_hat:
			itemValue = "title_vietnam_helmet";
			break;
		case (int)ItemType.carnival_helmet:
			itemValue = "title_carnival_helmet";
			break;
		default:
			playSoundEvent = false;
			break;
		}

		if(playSoundEvent){
			if(helmetEquipped != null){
				helmetEquipped(1);
			}
		}
		
		return itemValue;
	}

	private int SimplifiedGetDataType(int item){
		int itemType = -1;
		
		// Relies on enum values. Any id up to 4, negatives included, is a power-up, and any id
		// from 73 to 82, unnamed ones included, is a helmet.
		if (item <= (int)ItemType.hang_glider || item == (int)ItemType.plus4_multiplier || item == (int)ItemType.start_boost_canyon) {
			itemType = GlobalItemManager.TYPE_DATA_POWER_UP;
		}
		else if (item == (int)ItemType.football_red_helmet ||
		         (item >= (int)ItemType.helix_hat &&
				 item <= (int)ItemType.football_brown_helmet) ||
		         	item == (int)ItemType.marine_hat ||
					item == (int)ItemType.carnival_helmet)
		{
			itemType = GlobalItemManager.TYPE_DATA_HELMET;
		}
		
		return itemType;
	}
	
	/// <summary>
	/// Activa un ítem. Intencionadamente se deja pública para usarse en modos de juego secundarios.
	/// </summary>
	/// <param name="idItem">Identificador del ítem que se ha de equipar</param>
	public void ActivateItem(int idItem)
	{
		ActivateItem (idItem, Vector3.zero, Vector3.zero);
	}
	
	/// <summary>
	/// Activa un ítem. Intencionadamente se deja pública para usarse en modos de juego secundarios.
	/// </summary>
	/// <param name="idItem">Identificador del ítem que se ha de equipar</param>
	/// <param name="newLocalPosition">Posición local del objeto</param>
	/// <param name="newLocalRotation">Rotación local del objeto</param>
	public void ActivateItem(int idItem, Vector3 newLocalPosition, Vector3 newLocalRotation)
	{		
		// Comprueba si existe el ítem ya activado
		if (itemsPool.Count > 0 && itemsPool.ContainsKey(idItem))
		{
			// Reactivating a pooled item keeps its earlier position and rotation; the arguments
			// only apply on first load.
			if (!itemsPool[idItem].activeSelf){
				itemsPool [idItem].SetActive (true);
			}
			else {
				Debug.LogWarning ("Se esta intentando activar un item ya activo. Item: " + idItem);
			}
		}
		else
		{
			// Instancia el ítem de forma dinámica
			LoadANewItem(idItem, newLocalPosition, newLocalRotation);
		}
		
		// Analytics are sent on every activation, including reactivations and the already-active
		// case.
		itemName = SimplifiedGetName(idItem);
		if (!string.IsNullOrEmpty(itemName))
			TrackItem(idItem, itemName, SimplifiedGetDataType(idItem));
	}
	
	/// <summary>
	/// Existe este método para cargar desde resources los items y asignarlos.
	/// Tuve que sacarlo porque bugueaba mucho el código.
	/// </summary>
	/// <param name="itemToLoad">
	/// A <see cref="System.Int32"/>. Se carga el item conociendo su ID en el juego y su ruta definida en las constantes
	/// </param>
	private void LoadANewItem (int itemToLoad, Vector3 newLocalPosition, Vector3 newLocalRotation)
	{		
		// Carga el nuevo ítem pasado por parámetros y lo instancia, añadiendo su id al pool para poder reutilizar el mismo ítem posteriormente de ser necesario.
		Object newItemResource = Resources.Load (ITEMS_PATH + itemToLoad);
		
		// A missing prefab leaves the pool unchanged, so later deactivation of this id only logs
		// an error.
		if (newItemResource == null)
		{
			Debug.LogError ("CharacterItemsManager: no se ha encontrado el item de id " + itemToLoad + " en la ruta: GameResources/Items/");
			return;
		}
		else
		{
			// Instancia el objeto, establece su padre y lo añade al pool
			itemsPool.Add (itemToLoad, Instantiate(newItemResource) as GameObject);
			Transform itemTr = itemsPool [itemToLoad].transform;
			
			// Recupera el subtipo del ítem para determinar su padre
			int dataSubtype = sceneAssembler.GetDataSubtype (itemToLoad);
			
			// Lanza el subtipo del ítem y en base a él, asigna el padre pertinente.
			if(itemToLoad == (int)ItemType.red_hat){
				// The red hat always hangs from the hat anchor, whatever its data subtype.
				dataSubtype = (int)ItemDataSubType.CHARACTER_HAT;
			}

			switch (dataSubtype)
			{
				case (int) ItemDataSubType.CHARACTER_HAT :
				// Anchors are cached on first use; SetItemsToSelectedCharacter replaces them.
				if (hatAnchorage == null){
					hatAnchorage = sceneAssembler.GetAnchoragesManager (false).hat;
				}
				itemTr.parent = hatAnchorage;
				break;
				
				case (int) ItemDataSubType.CHARACTER_ITEM:
				if (rightHandAnchorage == null){
					rightHandAnchorage = sceneAssembler.GetAnchoragesManager (false).rightHand;
				}
				itemTr.parent = rightHandAnchorage;
				break;

				case (int) ItemDataSubType.CHARACTER_ANCHOR:
				if (rootAnchorage == null){
					rootAnchorage = sceneAssembler.GetAnchoragesManager (false).root;
				}
				itemTr.parent = rootAnchorage;
				break;

				default :
				itemTr.parent = sceneAssembler.GetForrestTransform();
				break;
			}
			
			// Modifica la posición y la rotación local del ítem instanciado
			itemTr.localPosition = newLocalPosition;
			itemTr.localEulerAngles = newLocalRotation;
		}
	}

	/// <summary>
	/// Elimina el power up activo por ahora en el juego.
	/// </summary>
	public void DeactivateRemovablePowerUp(){
		if (removablePowerUpActive != null) {
			removablePowerUpActive.UnplannedRemoveItem();
		}
	}

	/// <summary>
	/// Desactiva un ítem del modelo del personaje
	/// </summary>
	/// <param name="idItem">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void DeactivateItem(int idItem)
	{
		// Comprueba si existe el ítem ya activado
		if (itemsPool.Count > 0 && itemsPool.ContainsKey(idItem))
		{
			// Desactiva el ítem si está activo
			if (itemsPool[idItem].activeSelf){
				itemsPool [idItem].SetActive (false);
			}
		}
		else
		{
			// ERROR: se está intentando desctivar un objeto que no se encuentra cargado en el personaje
			Debug.LogError ("CharacterItemsManager: se está intentando desactivar un objeto con ID " + idItem + "que no se encuentra cargado.");
		}
	}
	
	/// <summary>
	/// Borra una entrada del pool de objetos
	/// </summary>
	/// <param name="idItem">
	/// A <see cref="System.Int32"/> que representa el ID del item que se ha de desactivar.
	/// </param>
	public void RemoveItemsPoolEntry(int idItem)
	{
		// The GameObject is not destroyed; the next activation of this id loads a new instance.
		if (itemsPool.ContainsKey(idItem)){
			itemsPool.Remove(idItem);
		}
	}

	public void SetItemsToSelectedCharacter()
	{
		// Only the hat anchor is requested with true. Only the red hat is moved to the new
		// anchors; other pooled items keep their old parents. The red hat must already be pooled
		// when redHat is set, or the lookup throws.
		hatAnchorage = sceneAssembler.GetAnchoragesManager (true).hat;
		rightHandAnchorage = sceneAssembler.GetAnchoragesManager (false).rightHand;
		rootAnchorage = sceneAssembler.GetAnchoragesManager (false).root;

		if(redHat){
			Transform itemTr = itemsPool [(int)ItemType.red_hat].transform;
			itemTr.parent = hatAnchorage;
			itemTr.localPosition = Vector3.zero;
			itemTr.localEulerAngles = Vector3.zero;
			itemsPool [(int)ItemType.red_hat].SetActive(true);
		}
	}

	public void CheckIndependenceDress(){
		if(CharactersManager.independenceDressed){
			// The independence hat never replaces the red hat. When the dress is off, only a worn
			// independence hat is removed.
			if(equippedItem != (int)ItemType.red_hat){
				equippedItem = (int)ItemType.independence_hat;
				ActivateItem(equippedItem);
			}
		} else {
			if(equippedItem == (int)ItemType.independence_hat){
				UnequipItem();
			}
		}
	}

	public void SetRedHatTrue(){
		// Set before equipping so that later helmet removals restore the red hat.
		redHat = true;
		EquipItem((int)ItemType.red_hat);
	}

}
