using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton holding the session's play counters, accumulated play times, purchases and last ad
/// times. Every value starts from zero or empty when the instance is built.
/// </summary>
public class TrackingManager {
	
	private static TrackingManager instance;
	
	private TrackingDAO data;                //DAO de los datos que se almacenan en el sistema

	#region Inicializacion
	
	/// <summary>
	/// Constructor
	/// </summary>
	private TrackingManager() {
		Init();		
	}

	/// <summary>
	/// Retorna la instancia unica de TrackingManager
	/// </summary>
	/// <returns>La instancia de TrackingManager</returns>
	public static TrackingManager GetInstance() {
		// The instance is built on the first call, and later calls return that same object.
		if(instance == null) {
			instance = new TrackingManager();
		}
		return instance;
	}
	
	/// <summary>
	/// Inicializa los valores de TrackingManager
	/// </summary>
	private void Init() {
		data = new TrackingDAO();
		LoadData(); 
		
	}
	#endregion

	#region Tiempo jugado
	
	/// <summary>
	/// Se ejecuta cuando comienza una partida
	/// </summary>
	public void GameStart() {
		
		DateTime now = DateTime.Now;
		
		data.GamesPlayed++;	//Incrementamos el numero de partidas jugadas
		// If the previous game was never finished, its time is credited before the start mark
		// moves. For example, a start at 10:00:00 followed by another at 10:02:30 adds 150
		// seconds.
		if(data.Runtime.GameStart != DateNullValue) {
			UpdateGameTimePlayed(now);	
		}
		data.Runtime.GameStart = now;
	}

	/// <summary>
	/// Se ejecuta cuando se pausa la aplicacion (deja de contarse el tiempo de juego)
	/// </summary>
	public void GamePause() {
		// Credits the time since the last start or resume, then moves the mark to now so the same
		// seconds are not counted twice.
		DateTime now = DateTime.Now;
		UpdateGameTimePlayed(now);
		data.Runtime.GameStart = now;
	}

	/// <summary>
	/// Se ejecuta cuando se vuelve a la aplicacion habiendo pausado el juego
	/// </summary>
	public void GameContinue() {
		// Moving the mark to now means the time spent paused is never counted.
		data.Runtime.GameStart = DateTime.Now;
	}

	/// <summary>
	/// Se ejecuta cuando finaliza la partida
	/// </summary>
	public void GameFinish() {
		
		// Time must be credited before the mark is cleared, because UpdateGameTimePlayed adds
		// nothing once the mark is DateNullValue.
		UpdateGameTimePlayed(DateTime.Now);	
		data.Runtime.GameStart = DateNullValue;	//Nada tiene que ver con el tiempo de juego contabilizado
	}
	
	/// <summary>
	/// Actualiza el tiempo jugado
	/// </summary>
	/// <param name="now">El valor de ahora</param>
	public void UpdateGameTimePlayed(DateTime now) {
		// Nothing is added unless both ends are real times. DateNullValue on either side means
		// "not timing".
		if(now != DateNullValue && data.Runtime.GameStart != DateNullValue) {
			// Elapsed seconds accumulate as a float, so 1 min 30 s adds 90.
			data.GameTimePlayed += (float) (now - data.Runtime.GameStart).TotalSeconds;
			SaveData();
		}
	}
	
	#endregion
	
	#region Tiempo jugado en una carrera
	
	/// <summary>
	/// Se ejecuta cuando comienza una carrera
	/// </summary>
	public void RaceStart() {
		
		DateTime now = DateTime.Now;
		
		data.RacesPlayed++;	//Incrementamos el numero de carreras jugadas
		// The per-race timer follows the same rules as the per-game timer: an unfinished race is
		// credited first.
		if(data.Runtime.RaceStart != DateNullValue) {
			UpdateRaceTimePlayed(now);	
		}
		data.Runtime.RaceStart= now;
	}

	/// <summary>
	/// Se ejecuta cuando se pausa la aplicacion (deja de contarse el tiempo de juego por carrera)
	/// </summary>
	public void RacePause() {
		DateTime now = DateTime.Now;
		UpdateRaceTimePlayed(now);
		data.Runtime.RaceStart = now;
	}

	/// <summary>
	/// Se ejecuta cuando se vuelve a la aplicacion habiendo pausado una carrera
	/// </summary>
	public void RaceContinue() {
		data.Runtime.RaceStart = DateTime.Now;
	}
	
	/// <summary>
	/// Se ejecuta cuando finaliza una carrera
	/// </summary>
	public void RaceFinish() {
		UpdateRaceTimePlayed(DateTime.Now);	
		data.Runtime.RaceStart = DateNullValue;	//Nada tiene que ver con el tiempo de carrera mcontabilizado
	}

	/// <summary>
	/// Actualiza el tiempo de carrera
	/// </summary>
	/// <param name="now">El valor de ahora</param>
	private void UpdateRaceTimePlayed(DateTime now) {
		// Both ends must be real times, as in UpdateGameTimePlayed.
		if(now != DateNullValue && data.Runtime.RaceStart != DateNullValue) {
			data.RaceTimePlayed += (float) (now - data.Runtime.RaceStart).TotalSeconds;
			SaveData();
		}
	}
	#endregion
	
	#region Compras
	/// <summary>
	/// Se ejecuta cuando el jugador compra un item
	/// </summary>
	/// <param name="purchasable">El item comprado</param>
	/// <param name="price">El precio pagado</param>
	public void BuyItem(IPurchasable purchasable, Vector3 price) {
		// A null item is not recorded, but its price is still added to the total spent.
		if(purchasable != null) {
			data.PurchasedItems.Add(purchasable);
		}
		// Prices add up component by component, so (1,0,0) plus (0,2,0) gives (1,2,0).
		data.MoneySpent += price;
		SaveData();
	}
	#endregion
	
	#region Anuncios
	public void InterstitialShowed() {
		data.Runtime.LastInterstitialTime = DateTime.Now;
		// This flag lives in PlayerPrefs and survives restarts, unlike the in-memory last shown
		// time. It is written only the first time.
		if(PlayerPrefs.GetInt("first_intersitial_showed", 0) != 1) {
			PlayerPrefs.SetInt("first_intersitial_showed", 1);
		}
	}
	
	public void BannerShowed () {
		data.Runtime.LastBannerTime = DateTime.Now;
	}
	#endregion
	
	#region Setters Y Getters
	
	/// <summary>
	/// Guarda los datos del DAO en memoria
	/// </summary>
	private void SaveData() {	
	}
	
	/// <summary>
	/// Lee los datos del DAO en memoria
	/// </summary>
	private void LoadData() {
	}
	
	/// <summary>
	/// Obtiene el tiempo jugado en segundos
	/// </summary>
	/// <returns>Tiempo jugado en segundos</returns>
	public float GameTimePlayed {
		get {
			return data.GameTimePlayed;
		}
	}
	
	/// <summary>
	/// Obtiene el tiempo jugado en segundos en una carrera
	/// </summary>
	/// <returns>Tiempo jugado en carrera en segundos</returns>
	public float RaceTimePlayed {
		get {
			return data.RaceTimePlayed;
		}
	}
	
	/// <summary>
	/// Obtiene el numero de partidas
	/// </summary>
	/// <returns>Numero de partidas</returns>
	public int GamesPlayed {
		get {
			return data.GamesPlayed;
		}
	}
	
	/// <summary>
	/// Obtiene el numero de carreras por partida
	/// </summary>
	/// <returns>Numero de carreras</returns>
	public int RacesPlayed {
		get {
			return data.RacesPlayed;
		}
	}
	
	/// <summary>
	/// Obtiene la lista de personajes comprados
	/// </summary>
	/// <returns>Lista de personajes comprados</returns>
	public List<IPurchasable> PurchasedItems {
		get {
			return data.PurchasedItems;
		}
	}
	/// <summary>
	/// Obtiene el dinero gastado en compras
	/// </summary>
	/// <returns>dinero gastado en compras</returns>
	public Vector3 MoneySpent {
		get {
			return data.MoneySpent;
		}
	}
	
	public DateTime LastInterstitialTime {
		get {
			return data.Runtime.LastInterstitialTime;
		}
	}
	
	public DateTime LastBannerTime {
		get {
			return data.Runtime.LastBannerTime;
		}
	}
	
	/// <summary>
	/// DateTime.MinValue marks "no start time recorded". It is compared with != throughout.
	/// </summary>
	public static DateTime DateNullValue {
		get {
			return DateTime.MinValue;
		}
	}
	#endregion
	
	public class TrackingDAO {
		
		private float gameTimePlayed;                    
		private float raceTimePlayed;                    	
		private int gamesPlayed;
		private int racesPlayed;                          
		private List<IPurchasable> purchasedItems;
		private Vector3 moneySpent;                  
		private TrackingRuntimeDAO runtime;
		
		public TrackingDAO() {
			gameTimePlayed = 0;
			raceTimePlayed = 0;
			gamesPlayed = 0;
			racesPlayed = 0;
			purchasedItems = new List<IPurchasable>(); 
			moneySpent = Vector3.zero;
			runtime = new TrackingRuntimeDAO();
		}
		
		#region Setters Y Getters
		
		/// <summary>
		/// Obtiene/Establece el tiempo jugado en segundos
		/// </summary>
		public float GameTimePlayed {
			get {
				return gameTimePlayed;;
			}
			set {
				gameTimePlayed = value;
			}
		}
		
		/// <summary>
		/// Obtiene  el tiempo jugado en segundos en una carrera
		/// </summary>
		public float RaceTimePlayed {
			get {
				return raceTimePlayed;;
			}
			set {
				raceTimePlayed = value;
			}
		}
	
		/// <summary>
		/// Obtiene/Establece el numero de partidas jugadas
		/// </summary>
		public int GamesPlayed {
			get {
				return gamesPlayed;
			}
			set {
				gamesPlayed = value;
			}
		}
		
		/// <summary>
		/// Obtiene/Establece el numero de carreras
		/// </summary>
		public int RacesPlayed {
			get {
				return racesPlayed;
			}
			set {
				racesPlayed = value;
			}
		}
		
		/// <summary>
		/// Obtiene/Establece la lista de personajes comprados
		/// </summary>
		public List<IPurchasable> PurchasedItems {
			get {
				return purchasedItems;
			}
			set {
				purchasedItems = value;
			}
		}
		
		/// <summary>
		/// Obtiene/Establece cuanto gasto el usuario en compras
		/// </summary>
		public Vector3 MoneySpent {
			get {
				return moneySpent;
			}
			set	{
				moneySpent = value;
			}
		}
		
		public TrackingRuntimeDAO Runtime {
			set {
				runtime = value;
			} 
			get {
				return runtime;
			}
		}
		#endregion
	}
	
	/// <summary>
	/// The start marks begin as DateNullValue, so the first update adds nothing. The ad times begin
	/// at construction time, so "last shown" counts from when the tracker was created.
	/// </summary>
	public class TrackingRuntimeDAO {
		
		private DateTime gameStart;                  
		private DateTime raceStart;  
		private DateTime lastInterstitialTime;
		private DateTime lastBannerTime;
			
		public TrackingRuntimeDAO() {
			DateTime now = DateTime.Now;
			gameStart = TrackingManager.DateNullValue;
			raceStart = TrackingManager.DateNullValue;
			lastInterstitialTime = now;
			lastBannerTime = now;
		} 
		
		#region Setters Y Getters
		
		/// <summary>
		/// Obtiene/Establece el momento de comienzo de una partida
		/// </summary>
		public DateTime GameStart {
			get {
				return gameStart;
			}
			set	{
				gameStart = value;
			}
		}
		
		/// <summary>
		/// Obtiene/Establece el momento de comienzo de una carrera
		/// </summary>
		public DateTime RaceStart {
			get {
				return raceStart;
			}
			set	{
				raceStart = value;
			}
		}
		public DateTime LastInterstitialTime {
			get {
				return lastInterstitialTime;
			}
			set	{
				lastInterstitialTime = value;
			}
		}
		
		public DateTime LastBannerTime {
			get {
				return lastBannerTime;
			}
			set	{
				lastBannerTime = value;
			}
		}		
		#endregion
		
		
		
	}
}
