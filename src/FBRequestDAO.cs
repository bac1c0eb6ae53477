using System;
using System.Globalization;
using System.Xml.Serialization;

/// <summary>
/// An app request (challenge or challenge result) as the Graph lists it; the game's fields come
/// from its data (see FBGameChallengeDAO). Two requests are the same request when their ids are.
/// </summary>
public class FBRequestDAO {

	private string data;
	private bool? hasWon;

	public string Id { get; set; }
	public string Message { get; set; }
	/// <summary>
	/// Graph time text, e.g. "2014-05-12T10:20:30+0000".
	/// </summary>
	public string CreatedTime { get; set; }
	public string AppId { get; set; }
	public FBUserDAO Sender { get; set; }
	public FBUserDAO Recipient { get; set; }

	public string Data
	{
		get { return data; }
		set
		{
			data = value;
			RequestData = FBGameChallengeDAO.Parse(value);
		}
	}

	/// <summary>
	/// Parsed from Data, so it is not stored apart from it.
	/// </summary>
	[XmlIgnore]
	public FBGameChallengeDAO RequestData { get; private set; }

	public string ObjectType
	{
		get { return RequestData != null ? RequestData.Type : null; }
	}

	public int Score
	{
		get { return RequestData != null ? RequestData.ChallengedScore : 0; }
	}

	/// <summary>
	/// The challenge this request belongs to (for a result, the one it answers).
	/// </summary>
	public string AssociatedChallenge
	{
		get { return RequestData != null ? RequestData.Id : null; }
	}

	/// <summary>
	/// Read from the data until set: whether the challenged player won.
	/// </summary>
	public bool HasWon
	{
		get { return hasWon.HasValue ? hasWon.Value : RequestData != null && RequestData.Won; }
		set { hasWon = value; }
	}

	/// <summary>
	/// Local time; a missing or unreadable time counts as now.
	/// </summary>
	public DateTime ParseCreationTime()
	{
		DateTime creationTime;
		if (CreatedTime == null || !DateTime.TryParse(CreatedTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out creationTime))
		{
			creationTime = DateTime.Now;
		}
		return creationTime;
	}

	public override bool Equals(object obj)
	{
		FBRequestDAO other = obj as FBRequestDAO;
		return other != null && string.Equals(Id, other.Id);
	}

	public override int GetHashCode()
	{
		return Id != null ? Id.GetHashCode() : 0;
	}
}
