/// <summary>
/// A countable item: the player owns an amount of it, up to a maximum.
/// </summary>
public interface IDataSimple : IDataDescription, IItem
{
	int GetAmount ();

	void SetAmount (int _valueAmount);

	int GetMaxAmount ();

	void SetMaxAmount (int _maxAmount);
}
