using UnityEngine;

/// <summary>
/// A store entry with one price (coins, bonbons, money) that grants an amount of its item, and
/// the external store ids when it is paid with money.
/// </summary>
public interface IPurchasableSimple : IPurchasable
{
	Vector3 GetPrice ();

	void SetPrice (Vector3 _price);

	int GetAmount ();

	void SetAmount (int _valueAmount);

	int GetMaxAmount ();

	string[] GetStoreIDs ();
}
