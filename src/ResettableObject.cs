/*
 * Empty virtual bodies for IReset's two methods, so subclasses override only what they need.
 */
using UnityEngine;

public class ResettableObject : MonoBehaviour, IReset {
	public virtual void ForrestHide () {
		
	}
	
	public virtual void ForrestReset() {
		
	}
}
