/*
 * Keeps this renderer's shared material in step with CurveEffectManager. It copies the manager's
 * offset into x and y of _QOffset, keeps z and w, and copies the manager's distance into _Dist.
 * This runs on Start and whenever curveEffectEvent fires while the object is enabled.
 */
using UnityEngine;

	public class PostProcessing : MonoBehaviour {
		Renderer myRenderer;
		void Awake (){
			myRenderer = renderer;
		}
		
		void Start () {
			RefreshEffect();
		}

		void OnEnable () {
			CurveEffectManager.curveEffectEvent += RefreshEffect;
		}
		
		void OnDisable () {
			// Unsubscribing keeps the static event from calling a disabled or destroyed object.
			CurveEffectManager.curveEffectEvent -= RefreshEffect;
		}
		
		public void RefreshEffect () {
			if(myRenderer){
					Vector4 qOffset = myRenderer.sharedMaterial.GetVector("_QOffset");
					float dist = myRenderer.sharedMaterial.GetFloat("_Dist");
					Vector4 newVector = new Vector4(CurveEffectManager.offset.x,CurveEffectManager.offset.y,qOffset.z,qOffset.w);
					// Writes only when the value changed; sharedMaterial is shared, so a write
					// reaches every renderer that uses the material.
					if ( qOffset != newVector) {
						myRenderer.sharedMaterial.SetVector("_QOffset",newVector);
					}
					if ( dist != CurveEffectManager.distance ) {
						myRenderer.sharedMaterial.SetFloat("_Dist",CurveEffectManager.distance);
					}
				}else{
					Debug.LogError("PostProcessing RefreshEffect NO renderer in name --> " + name);
				}
		}
	}
