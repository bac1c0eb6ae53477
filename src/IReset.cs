/// <summary>
/// An object put back to its start state between runs.
/// </summary>
public interface IReset
{
	void ForrestReset ();
}
