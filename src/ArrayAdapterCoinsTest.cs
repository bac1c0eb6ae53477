using System;
using UnityEngine;

/* Adapter para prencher uma lista com dados de coins*/
/* D E P R E C A T E D */
public class ArrayAdapterCoinsTest : ArrayAdapter
{
	private const string TAG_DESCRIPTION = "LabelDesc";
	private const string TAG_TITLE = "LabelTitle";
	private const string TAG_PRICE = "MoneyLabel";
	
    /// <summary>
    /// Fills fixed placeholder text by tag. Rows are not tied to any data entry.
    /// </summary>
    public override GameObject GetView (GameObject _uiInterface, int _position)
	{		
		UILabel[] uiLabeis = _uiInterface.GetComponentsInChildren <UILabel>();
		
		foreach(UILabel uiLabel in uiLabeis)
		{
			// Matches on the GameObject tag, so these tags must be defined in the project's tag
			// list.
			if(uiLabel.tag.Equals(TAG_TITLE))
			{
				uiLabel.text = "TÍTULO";
			}
			else if(uiLabel.tag.Equals(TAG_DESCRIPTION))
			{
				uiLabel.text = "Item Description";
			}
			else if(uiLabel.tag.Equals(TAG_PRICE))
			{
				uiLabel.text = "696" + _position;
			}
		}
		
		return _uiInterface;
	}
	
	/// <summary>
	/// Returns 0 when no data has been set.
	/// </summary>
	public override int Count ()
	{
		int size = 0;
		
		if(data != null)
		{
			size = data.Count;
		}
		
		return size;
	}
}
