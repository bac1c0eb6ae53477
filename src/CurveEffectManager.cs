/*
 * Animates a shared view curve: Bend chooses a target offset and view distance, and the Curve
 * coroutine eases the static offset and distance toward them each frame. After every step it
 * raises curveEffectEvent so listeners can read the new values. GetInstance creates the single
 * instance from a Resources prefab on first use.
 */
using UnityEngine;
using System.Collections;

public class CurveEffectManager : MonoBehaviour {
	public Vector2 defaultOffsetXY = new Vector2(-7, -7);
	public float defaultDistance = 60f;
		
	public static Vector2 offset = new Vector2(-7, -7);
	public static float distance = 60f;
	
	private Vector2 target = Vector2.zero;
	private float targetDistance;
	public delegate void RefreshCurveEffect();
	public static event RefreshCurveEffect curveEffectEvent;
	
	private static CurveEffectManager instance;
	
	public static CurveEffectManager GetInstance() {
		if(instance == null) {
			instance = ((GameObject)Instantiate(Resources.Load("CurveEffectManager",typeof(GameObject)))).GetComponent<CurveEffectManager>();	
		}
		
		return instance;
	}
	
	//Ondular al estado natural.
	void Reset() {
	    defaultOffsetXY = new Vector2(-7, -7);
	   	defaultDistance = 60f;
	}
		
	/**
	 * Permite modificar el offset de las coordenadas del punto de vista del jugador y 
	 * la distancia de visión del jugador.
	 */
	public void Bend(Vector2? newTarget, float? newDistance, bool toDefault) {
		
		if(!toDefault) {
			if (newTarget != null)
				target = (Vector2) newTarget;
			if (newDistance != null)
				targetDistance = (float)newDistance;
		}
		else {
			target = defaultOffsetXY;
			targetDistance = defaultDistance;
		}

		// Stopping first keeps a single Curve running, which then eases on from wherever offset
		// and distance currently are.
		StopAllCoroutines();
		StartCoroutine("Curve");
	}
	
	
	IEnumerator Curve() {
		bool reachOffset = false;
		bool reachDistance = false;
		float effectSpeed = 0f;
		while (true) {
			
			effectSpeed = Time.deltaTime;
			
			if (!reachOffset) {
				// Lerp with t = deltaTime closes that fraction of the gap each frame: at 60 fps
				// about 1.7%, so a distance of 60 heading toward 100 first becomes about 60.67.
				offset = Vector2.Lerp(offset, target, effectSpeed);
				// Compares squared lengths, not the gap between the vectors: for target (-7,-7),
				// with squared length 98, it snaps once the offset's squared length is within 0.6
				// of 98.
				if (Mathf.Abs(target.sqrMagnitude-offset.sqrMagnitude) < 0.6f){
					reachOffset = true;
					offset = target;
				}
			}
			if (!reachDistance) {
				distance = Mathf.Lerp(distance, targetDistance, effectSpeed);
				if (Mathf.Abs(targetDistance-distance) < 0.4f) {
					reachDistance = true; 
					distance = targetDistance;
				}
			}

			if (curveEffectEvent != null)
				curveEffectEvent();

			if (reachOffset && reachDistance)
				break;
			
			yield return null;
		}
	}
}
