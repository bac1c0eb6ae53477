using System;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

/// <summary>
/// Store rewards DAO. Objeto que hará de enlace entre la base de datos y la GUI.
/// </summary>
public class StoreRewardDAO
{
    /// <summary>
    /// The default sprite icon.
    /// </summary>
    public const string DEFAULT_SPRITE_ICON = "UI_Store_Rewards_Medal";
    /// <summary>
    /// The tag type.
    /// </summary>
    private const string TAG_TYPE = "type";
    /// <summary>
    /// The tag desc.
    /// </summary>
    private const string TAG_DESC = "desc";
    /// <summary>
    /// The tag parameters.
    /// </summary>
    private const string TAG_PARAMETERS = "parameters";
    /// <summary>
    /// The tag param URL.
    /// </summary>
    public const string TAG_PARAM_URL = "url";
    /// <summary>
    /// The type gotourl.
    /// </summary>
    public const int TYPE_GOTOURL = 0;
    /// <summary>
    /// The type interstitial.
    /// </summary>
    public const int TYPE_INTERSTITIAL = 1;
    /// <summary>
    /// The type facebook like.
    /// </summary>
    public const int TYPE_FACEBOOK_LIKE = 2;
    /// <summary>
    /// The type facebook invite.
    /// </summary>
    public const int TYPE_FACEBOOK_INVITE = 3;
    /// <summary>
    /// The type facebook post.
    /// </summary>
    public const int TYPE_FACEBOOK_POST = 4;
    /// <summary>
    /// The type youtube video.
    /// </summary>
    public const int TYPE_YOUTUBE_VIDEO = 5;
    /// <summary>
    /// The type daily video.
    /// </summary>
    public const int TYPE_DAILY_VIDEO = 6;
    /// <summary>
    /// The name.
    /// </summary>
    private string name;
    /// <summary>
    /// The desc.
    /// </summary>
    private string desc;
    /// <summary>
    /// The prize.
    /// </summary>
    private Vector3 prize;
    /// <summary>
    /// The state.
    /// </summary>
    private bool state;
    /// <summary>
    /// The type.
    /// </summary>
    private int type;
    /// <summary>
    /// The icon.
    /// </summary>
    private string icon;
    /// <summary>
    /// The purchasable.
    /// </summary>
    private IPurchasable purchasable;
    /// <summary>
    /// The parameters.
    /// </summary>
    private Dictionary<string, object> parameters;

    /// <summary>
    /// Initializes a new instance of the <see cref="StoreRewardDAO"/> class.
    /// </summary>
    public StoreRewardDAO()
    {
        // Defaults match an empty reward: link type, no prize, not done, medal icon, no
        // parameters.
        this.type = StoreRewardDAO.TYPE_GOTOURL;
        this.name = string.Empty;
        this.desc = string.Empty;
        this.prize = Vector3.zero;
        this.state = false;
        this.icon = StoreRewardDAO.DEFAULT_SPRITE_ICON;
        this.purchasable = null;
        this.parameters = null;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StoreRewardDAO"/> class.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="name">Nombre.</param>
    /// <param name="desc">Desc.</param>
    /// <param name="prize">Prize.</param>
    /// <param name="icon">Icon.</param>
    /// <param name="purchasable">Purchasable.</param>
    /// <param name="state">State.</param>
    public StoreRewardDAO(int type, string name, string desc, Vector3 prize, string icon, IPurchasable purchasable, bool state)
    {
        this.type = type;
        this.name = name;
        this.desc = desc;
        this.prize = prize;
        this.state = state;
        this.icon = icon;
        this.purchasable = purchasable;
        this.parameters = null;
    }

    /// <summary>
    /// Sets the json desc.
    /// </summary>
    /// <param name="json">Json.</param>
    public void SetJsonDesc(string json)
    {
        // The description must be a JSON object holding "type" as a string, "desc" as a string and
        // "parameters" as an object; other shapes end in a cast exception or null dereference.
        Dictionary<string, object> jsonDecode = Json.Deserialize(json) as Dictionary<string, object>;
        object objectValue;

        jsonDecode.TryGetValue(StoreRewardDAO.TAG_TYPE, out objectValue);
        // A missing key leaves objectValue null, so typeStr is null and int.Parse throws below.
        string typeStr = (string)objectValue;

        jsonDecode.TryGetValue(StoreRewardDAO.TAG_DESC, out objectValue);
        string desc = (string)objectValue;

        jsonDecode.TryGetValue(StoreRewardDAO.TAG_PARAMETERS, out objectValue);
        // Parameters are kept as the parsed dictionary, read by key such as TAG_PARAM_URL.
        var paramsDictionary = (Dictionary<string, object>)objectValue;

        // Fields are assigned only after every read, so a parse failure leaves the previous values
        // untouched.
        this.type = int.Parse(typeStr);
        this.desc = desc;
        this.parameters = paramsDictionary;
    }

    /// <summary>
    /// Gets or sets the type.
    /// </summary>
    /// <value>The type.</value>
    public int Type
    {
        get { return this.type; }
        set { this.type = value; }
    }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>The name.</value>
    public string Name
    {
        get { return this.name; }
        set { this.name = value; }
    }

    /// <summary>
    /// Gets or sets the desc.
    /// </summary>
    /// <value>The desc.</value>
    public string Desc
    {
        get { return this.desc; }
        set { this.desc = value; }
    }

    /// <summary>
    /// Gets or sets the prize.
    /// </summary>
    /// <value>The prize.</value>
    public Vector3 Prize
    {
        get { return this.prize; }
        set { this.prize = value; }
    }

    /// <summary>
    /// Gets or sets the state.
    /// </summary>
    /// <value>The state.</value>
    public bool State
    {
        get { return this.state; }
        set { this.state = value; }
    }

    /// <summary>
    /// Gets or sets the icon.
    /// </summary>
    /// <value>The icon.</value>
    public string Icon
    {
        get { return this.icon; }
        set { this.icon = value; }
    }

    /// <summary>
    /// Gets or sets the purchasable.
    /// </summary>
    /// <value>The purchasable.</value>
    public IPurchasable Purchasable
    {
        get { return this.purchasable; }
        set { this.purchasable = value; }
    }

    /// <summary>
    /// Gets or sets the parameters.
    /// </summary>
    /// <value>The parameters.</value>
    public Dictionary<string, object> Parameters
    {
        get { return this.parameters; }
        set { this.parameters = value; }
    }
};
