/// <summary>
/// An object put back to its start state between runs (ForrestReset) or hidden from the road
/// (ForrestHide).
/// </summary>
public interface IReset
{
	void ForrestReset ();

	void ForrestHide ();
}
