/*
 * Forwards OnBecameVisible to the parent's ForrestSetFilter, or recursively to a parent
 * NonVisibleParent; any other parent ends the chain.
 */
using UnityEngine;

public class NonVisibleParent : MonoBehaviour 
{

	public void OnBecameVisible() 
	{
		ForrestSetFilter filter = transform.parent.GetComponent<ForrestSetFilter>();
		if (filter != null)
		{
			filter.OnBecameVisible();
		}
		else
		{
			NonVisibleParent _parent = transform.parent.GetComponent<NonVisibleParent>();
			if (_parent != null)
				_parent.OnBecameVisible();
		}
	}
}
