/// <summary>
/// A data record with a shown name, description and icon sprite name.
/// </summary>
public interface IDataDescription : IData
{
	string GetName ();

	void SetName (string _name);

	string GetDescription ();

	void SetDescription (string _description);

	string GetIcon ();

	void SetIcon (string _icon);
}
