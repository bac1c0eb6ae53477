/*
 * Holds the purchasable and its row widget, which subclasses read on click to act on that item and
 * redraw that row.
 */
using UnityEngine;

public class OnClickListenerBuy : MonoBehaviour
{

	private IPurchasable purchasable;
	
	private GameObject rowUI;
	
	public IPurchasable Purchasable
	{
		get
		{
			return this.purchasable;
		}
		set
		{
			this.purchasable = value;
		}
	}    
	
	public GameObject RowUI
	{
		get
		{
			return this.rowUI;
		}
		set
		{
			this.rowUI = value;
		}
	}
}
