/*
 * Base for list adapters: it holds the purchasable list given to SetData, and subclasses fill one
 * row view per position and report how many rows there are.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ArrayAdapter : IListAdapter
{
	protected List<IPurchasable> data;
	
	public void SetData(List<IPurchasable> _data)
	{
		this.data = _data;
	}
	
	public abstract GameObject GetView(GameObject _uiInterface, int _position);
	
	public abstract int Count();
}
