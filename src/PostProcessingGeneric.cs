/*
 * Copies CurveEffectManager's offset and distance into this renderer's shared material on Start
 * and on each curveEffectEvent while the object is enabled.
 */
using UnityEngine;

public class PostProcessingGeneric : MonoBehaviour {
	void Start () {
		RefreshEffect();
	}

	void OnEnable () {
		CurveEffectManager.curveEffectEvent += RefreshEffect;
	}
	
	void OnDisable () {
		CurveEffectManager.curveEffectEvent -= RefreshEffect;
	}

	public void RefreshEffect () {
		Vector4 qOffset = renderer.sharedMaterial.GetVector("_QOffset");
		float dist = renderer.sharedMaterial.GetFloat("_Dist");
		// z and w are fixed at 0, so any other values they held are overwritten by the first
		// refresh.
		Vector4 newVector = new Vector4(CurveEffectManager.offset.x,CurveEffectManager.offset.y,0f,0f);
		if ( qOffset != newVector) {
			renderer.sharedMaterial.SetVector("_QOffset",newVector);
		}
		if ( dist != CurveEffectManager.distance ) {
			renderer.sharedMaterial.SetFloat("_Dist",CurveEffectManager.distance);
		}
	}
}
