/*
 * On click, raises the purchasable's level and shows it by restyling the row's Level sprites in
 * name order. Subclasses decide how each sprite is restyled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class OnClickListenerBuyUpgradable : OnClickListenerBuy
{
	private void OnClick()
	{
		// The row is redrawn at the new level before the purchasable stores it.
		int level = ((IPurchasableUpgradable)this.Purchasable).GetLevel() + 1;
		this.ShowUpgradableLevel(this.RowUI, level);
		((IPurchasableUpgradable)this.Purchasable).SetLevel(level);
	}
	
	public void ShowUpgradableLevel(GameObject _uiInterface, int _level)
	{
		UISprite[] uiSprites = _uiInterface.GetComponentsInChildren<UISprite>();
		ComparableSpritesByName comparableSpritesByName = new ComparableSpritesByName();
		// Sprites are sorted by name so Level sprites are restyled in a fixed order.
		Array.Sort(uiSprites, comparableSpritesByName);
		int num = 0;
		UISprite[] array = uiSprites;
		for (int i = 0; i < array.Length; i++)
		{
			UISprite uiSprite = array[i];
			if (uiSprite.name.StartsWith("Level"))
			{
				num++;
				this.UpdateGraphic(uiSprite);
				// The check follows the update, so _level 2 restyles three sprites: num reaches 3,
				// the third is updated, then 3 > 2 breaks.
				if (num > _level)
				{
					break;
				}
			}
		}
	}
	
	public abstract void UpdateGraphic(UISprite uiSprite);
}

/// <summary>
/// Compares sprite object names as strings, for the sort in ShowUpgradableLevel.
/// </summary>
internal class ComparableSpritesByName : System.Collections.IComparer
{
	public int Compare( object a, object b )
	{
		return ((UISprite)a).name.CompareTo(((UISprite)b).name);
	}
}
