/// <summary>
/// Identity of a saved or default data record: its id, data type and subtype.
/// </summary>
public interface IData
{
	int GetID ();

	void SetID (int _id);

	int GetDataType ();

	void SetDataType (int _type);

	int GetDataSubtype ();

	void SetDataSubtype (int subType);
}
