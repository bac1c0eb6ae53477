using UnityEngine;

/// <summary>
/// A store entry that sells the levels of an upgradable item, one price per level.
/// </summary>
public interface IPurchasableUpgradable : IPurchasable
{
	Vector3 GetPrice (int _level);

	void SetPrice (int _level, Vector3 _price);

	int GetLevel ();

	void SetLevel (int _level);
}
