/*
 * Fills one list row per purchasable. GetView fetches the item, decides whether it is upgradable
 * from its runtime type, sets the row's labels, shows or hides the level sprites and attaches a
 * buy click listener. Upgradable items show the price for their current level and hide the amount
 * label. Simple items show their first price component and their amount. Child objects are matched
 * by GameObject name.
 */
using System;
using UnityEngine;

public class ArrayAdapterPowerUpTest : ArrayAdapter
{
	private const string TAG_DESCRIPTION = "LabelDesc";
	private const string TAG_TITLE = "LabelTitle";
	private const string TAG_PRICE = "MoneyLabel";
	public const string TAG_LEVEL = "Level";
	public const string TAG_ICON_AMOUNT = "IconAmount";
	
    public override GameObject GetView (GameObject _uiInterface, int _position)
	{
		IPurchasable iPurchasable  = this.GetData(_position);
		bool isUpgradable          = this.IsPurchasableUpgradable(_position);
		
		this.InitUILabels(_uiInterface, iPurchasable, isUpgradable);
		this.ShowUpgrade(_uiInterface, isUpgradable);
		this.InitOnClickListener(_uiInterface, iPurchasable, isUpgradable);
		
		return _uiInterface;
	}
	
	public void InitOnClickListener(GameObject _uiInterface, 
	                                IPurchasable _purchasable, 
	                                bool _isUpgradable)
	{
		OnClickListenerBuy onClickListenerBuy = null;
		
		if (_isUpgradable)
		{
			// Both listener types are assigned to an OnClickListenerBuy variable, so Purchasable
			// and RowUI are set the same way for either one.
			onClickListenerBuy = _uiInterface.AddComponent<OnClickListenerBuyUpgradableConcrete>();
		}
		else
		{
			onClickListenerBuy = _uiInterface.AddComponent<OnClickListenerBuy>();
		}
		
		onClickListenerBuy.Purchasable = _purchasable;
		onClickListenerBuy.RowUI = _uiInterface;
	}
	
	public void InitUILabels(GameObject _uiInterface, 
	                         IPurchasable _iPurchasable, 
	                         bool isUpgradable)
	{
		UILabel[] uiLabels = _uiInterface.GetComponentsInChildren <UILabel>();
		
		foreach(UILabel uiLabel in uiLabels)
		{
			if(uiLabel.name.Equals(TAG_TITLE))
			{
				uiLabel.text = _iPurchasable.GetName();
			}
			else if(uiLabel.name.Equals(TAG_DESCRIPTION))
			{
				uiLabel.text = _iPurchasable.GetDescription();
			}
			else if(uiLabel.name.Equals(TAG_PRICE))
			{	
				if(isUpgradable == true)
				{
					IPurchasableUpgradable upgradablePurchasable = (IPurchasableUpgradable) _iPurchasable;
					// The price is looked up for the current level and only its x component is
					// shown; for example, a price vector of (150, 0, 0) prints "150".
					Vector3 priceVector = upgradablePurchasable.GetPrice(upgradablePurchasable.GetLevel());
					uiLabel.text = priceVector[0] + string.Empty;
				}
				else
				{
					uiLabel.text = ((IPurchasableSimple) _iPurchasable).GetPrice()[0] + string.Empty;
				}
			}
			else if(uiLabel.name.Equals(TAG_ICON_AMOUNT))
			{
				if(isUpgradable == true)
				{
					uiLabel.gameObject.SetActive(false);
				}
				else
				{
					uiLabel.gameObject.SetActive(true);
					uiLabel.text = ((IPurchasableSimple)_iPurchasable).GetAmount() + string.Empty;
				}
			}
		}
	}
	
	public void ShowUpgrade(GameObject _uiInterface, bool isUpgradable)
	{
		UISprite[] uiSprites = _uiInterface.GetComponentsInChildren <UISprite>();
		
		foreach(UISprite uiSprite in uiSprites)
		{
			// Every sprite whose name begins with "Level" is matched, for example Level1 and
			// Level2, so all level indicators toggle together.
			if(uiSprite.name.StartsWith(TAG_LEVEL))
			{	
				if(!isUpgradable)
				{
					uiSprite.gameObject.SetActive(false);
				}
				else
				{
					uiSprite.gameObject.SetActive(true);
				}
			} 
		}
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
	
	public IPurchasable GetData(int _position)
	{
		return data [_position];
	}
	
	public bool IsPurchasableUpgradable(int _position)
	{
		bool isUpgradable    = false;
		IPurchasable purchasable = data[_position];
		// Only the IPurchasableUpgradable check decides this, and InitUILabels relies on it when
		// it casts to either interface.
		if(purchasable is IPurchasableUpgradable)
		{
			isUpgradable = true;
		}

		return isUpgradable;
	}
}
