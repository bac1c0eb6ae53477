using System.Collections.Generic;
using System.Xml.Serialization;
using Facebook;
using UnityEngine;

/// <summary>
/// A Facebook user built from a profile the SDK answered ("id", "first_name" or "name", "score").
/// The picture is fetched once, on demand, and handed to every UITexture waiting for it.
/// </summary>
public class FBUserDAO {

	private const int PICTURE_SIZE = 128;

	public string id;
	public string name;
	public int score;
	[XmlIgnore]
	public Texture texture;

	private List<UITexture> pictureUpdateCallbacks = new List<UITexture>();
	private bool loadingPicture;

	/// <summary>
	/// For DataStore, which reads the saved challenge record back.
	/// </summary>
	public FBUserDAO()
	{
	}

	/// <summary>
	/// With loadPicture the picture is asked for at once instead of when a texture first wants it.
	/// </summary>
	public FBUserDAO(Dictionary<string, string> profile, bool loadPicture = false)
	{
		if (profile != null)
		{
			profile.TryGetValue("id", out id);
			if (!profile.TryGetValue("first_name", out name))
			{
				profile.TryGetValue("name", out name);
			}
			string profileScore;
			if (profile.TryGetValue("score", out profileScore))
			{
				int.TryParse(profileScore, out score);
			}
		}
		if (loadPicture)
		{
			LoadPicture();
		}
	}

	/// <summary>
	/// The texture shows the picture now if it is loaded, else as soon as it arrives.
	/// </summary>
	public void AddPictureUpdateCallback(UITexture pictureTexture)
	{
		if (pictureTexture == null)
		{
			return;
		}
		if (texture != null)
		{
			pictureTexture.mainTexture = texture;
		}
		else
		{
			pictureUpdateCallbacks.Add(pictureTexture);
			LoadPicture();
		}
	}

	private void LoadPicture()
	{
		if (!loadingPicture && texture == null && id != null && ConnectionUtils.ThereIsConnection())
		{
			loadingPicture = true;
			FB.API(FBUtilComunication.GetPictureURL(id, PICTURE_SIZE, PICTURE_SIZE), HttpMethod.GET, PictureCallback);
		}
	}

	private void PictureCallback(FBResult result)
	{
		loadingPicture = false;
		if (result == null || result.Error != null)
		{
			Debug.Log("Picture Error: " + (result != null ? result.Error : null));
			return;
		}
		texture = result.Texture;
		if (texture != null)
		{
			foreach (UITexture pictureTexture in pictureUpdateCallbacks)
			{
				// Rows destroyed while the picture was on its way are skipped.
				if (pictureTexture != null)
				{
					pictureTexture.mainTexture = texture;
				}
			}
			pictureUpdateCallbacks.Clear();
		}
	}
}
