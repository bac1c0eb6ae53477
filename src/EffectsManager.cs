using UnityEngine;

/// <summary>
/// Holds the effect prefabs that gameplay code takes from this component.
/// </summary>
public class EffectsManager : MonoBehaviour {
	
	#region VARIABLES
	//Particulsas en la parte de colision
	public GameObject crashEffectParticle;
	
	//Efecto humo sobre powerup de deslizamiento
	public GameObject slideSmoke;
	
	//Efecto humo sobre powerup de aterrizaje
	public GameObject landingSmoke;
	
	//Efecto humo sobre powerup de height
	public GameObject windUp;
	
	//Huellas de las zapatillas
	public GameObject footsteps;
	
	//Roturas de cristales
	public GameObject debrisCars;
	
	//Roturas de vallas
	public GameObject debrisFences;
	
	//Roturas de rocas
	public GameObject debrisRocks;
	
	//Roturas de troncos
	public GameObject debrisTrees;

	//Particulas abriendo la hierba
	public GameObject grassCloud;
	public GameObject points50;

	// Debris for Vietnam fences
	public GameObject debrisVietnamFences;
	public GameObject carnivalConfetti;

	
	#endregion
	public CoinPickUpEffect forrestCoinPickUpEffect;
	public PowerupParticle1Effect pickupPowerupEffect;
	public PickUpChocolateEffect pickUpChocolateEffect;
	
	void Start()
	{
		// Replaces the prefab references with scene instances at start, so later users work with
		// live objects and not the assets.
		pickupPowerupEffect = Instantiate(pickupPowerupEffect) as PowerupParticle1Effect;
		pickUpChocolateEffect = Instantiate(pickUpChocolateEffect) as PickUpChocolateEffect;
	}
}
