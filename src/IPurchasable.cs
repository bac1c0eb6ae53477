/// <summary>
/// A store entry; its FK is the id of the data record it sells.
/// </summary>
public interface IPurchasable : IDataDescription
{
	int GetFK ();
}
