using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Supplies the rows of a ListView from a list of purchasables.
/// </summary>
public interface IListAdapter
{
	void SetData (List<IPurchasable> _data);

	int Count ();

	GameObject GetView (GameObject _uiInterface, int _position);
}
