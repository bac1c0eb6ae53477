/// <summary>
/// An item with levels, each level with its own value.
/// </summary>
public interface IDataUpgradable : IData
{
	int GetLevel ();

	void SetLevel (int _level);

	int GetMaxLevel ();

	void SetMaxLevel (int _maxLevel);

	float GetItemValue (int _level);

	void SetItemValue (int _level, float _value);
}
