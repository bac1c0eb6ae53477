using UnityEngine;

	public class BoxColliderStretch : MonoBehaviour {

		public float delayTime = 1.1f;

		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start () {
			Invoke ("BoxColliderStretchNow", delayTime);
		}

		/// <summary>
		/// Boxes the collider stretch now.
		/// </summary>
		public void BoxColliderStretchNow () {
			// Refits an existing collider to the widget bounds, otherwise adds one.
			if (collider != null) {
				NGUITools.UpdateWidgetCollider (gameObject);
			} else {
				NGUITools.AddWidgetCollider(gameObject);
			}
		}
	}
