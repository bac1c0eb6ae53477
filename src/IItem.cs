/// <summary>
/// An item with one current value (a duration, a multiplier, the id of the item it grants...).
/// </summary>
public interface IItem
{
	float GetItemValue ();

	void SetItemValue (float _value);
}
