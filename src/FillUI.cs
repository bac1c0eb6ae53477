using System;
using UnityEngine;

/// <summary>
/// Static methods to help fill the actual widgets with text and images
/// </summary>
public class FillUI : MonoBehaviour  {
	
	//UI Label tag
	private const string LABEL_TITLE 		= "LabelTitle";
	/// <summary>
	/// Child names searched for under a widget root; they must match the names of the objects in
	/// the prefab exactly.
	/// </summary>
	private const string LABEL_DESC 		= "LabelDesc";
	public const string LABEL_PRICE 		= "LabelPrice";
	public const string BUTTON_PRICE        = "ButtonPrice";
	public const string SPRITE_PRICE 		= "SpritePrice";
	public const string SPRITE_ICON			= "SpriteIcon";
	public const string PROGRESS_BAR		= "ProgressBar";
	private const string PROGRESS_LABEL		= "ProgressLabel";
	private const string PROGRESS_SPRITE	= "ProgressSprite";
	public const string AMOUNT_LABEL		= "LabelAmount";
	public const string AMOUNT_BACKGROUND	= "AmountBackground";
	public const string NAME_LABEL_1		= "NameLabel1";
	public const string NAME_LABEL_2		= "NameLabel2";
	public const string TEXTURE_PLAYER_1	= "TexturePlayer1";
	public const string TEXTURE_PLAYER_2	= "TexturePlayer2";
	public const string NAME_LABEL_HOUR 	= "LabelHours";
	public const string NAME_CONTENT 		= "Content";
	public const string LABEL_MULTIPLIER 	= "LabelMultiplier";

	public const string SELECT_BUTTON 	 = "ButtonSelected";
	public const string LABEL_SELECTED	 = "LabelSelected";
	public const string SCORE_LABEL = "ScoreLabel";

	//GlobalPurchaseManager icon
	public const string COIN_ICON_SPRITE_NAME 	= "GUI_icon_coin";
	public const string BONBON_ICON_SPRITE_NAME = "Menu_icons_chocolate";
	public const string MONEY_ICON_SPRITE_NAME 	= "item_shirt";
	
	public const string ACCEPT_DECLINE_BUTTONS 	= "AcceptDeclineButtons";
	public const string FINISH_RESULT_LOSE		= "FinishResultLose";
	public const string FINISH_RESULT_WIN		= "FinishResultWin";
	public const string LABEL_WAIT				= "LabelWait";
	public const string FINISH_RESULT_COLLECT	= "FinishResultCollect";

	
	/// <summary>
	/// Only static members are used here, so no instance state is kept.
	/// </summary>
	public FillUI () {
	}	
	
	/// <summary>
	/// Updates the interface adding a parent, price, title and description.
	/// </summary>
	/// <param name="_gameObjectParent">
	/// Game object parent root gui
	/// </param>
	/// <param name="_price">
	/// _price Price.
	/// </param>
	/// <param name="_title">
	/// _title Title.
	/// </param>
	/// <param name="_desc">
	/// _desc Description.
	/// </param>
	/// <param name="_newIcon">
	/// _new icon.
	/// </param>
	public static void UpdateInterface (
		GameObject 	_gameObjectParent, 
		Vector3 	_price,
		string 	_title, 
		string 	_desc,
		string 	_newIcon) {
		// Title and description are always treated as localization keys in this overload.
		UpdatePrice(_price, 		    _gameObjectParent);
		UpdateTitle(_title,			    _gameObjectParent, true);
		UpdateDescription(_desc,	    _gameObjectParent, true);
		// An aspect ratio of 0 leaves the icon's current ratio unchanged.
		UpdateIcon(_newIcon, 		    _gameObjectParent, 0);
	}
	
	/// <summary>
	/// Updates the interface adding a parent, price, title and description.
	/// </summary>
	/// <param name="_gameObjectParent">
	/// Game object parent root gui
	/// </param>
	/// <param name="_price">
	/// _price Price.
	/// </param>
	/// <param name="_title">
	/// _title Title.
	/// </param>
	/// <param name="_desc">
	/// _desc Description.
	/// </param>
	/// <param name="_newIcon">
	/// _new icon.
	/// </param>
	/// <param name="localize">
	/// Select if the info is or not localice
	/// </param>
	public static void UpdateInterface (
		GameObject 	_gameObjectParent, 
		Vector3     _price,
		string 		_title,
	    string 		_desc,
		string 		_newIcon,
		bool 		localize) {
				
		UpdatePrice(_price, 	    _gameObjectParent);
		UpdateTitle(_title,		    _gameObjectParent, localize);
		UpdateDescription(_desc,	_gameObjectParent, localize);
		UpdateIcon(_newIcon, 	    _gameObjectParent, 0);
	}

    /// <summary>
    /// Updates the interface adding a parent, price, title and description.
    /// </summary>
    /// <param name="_gameObjectParent">
    /// Game object parent root gui
    /// </param>
    /// <param name="_title">
    /// _title Title.
    /// </param>
    /// <param name="_desc">
    /// _desc Description.
    /// </param>
    /// <param name="_newIcon">
    /// _new icon.
    /// </param>
    /// <param name="localize">
    /// Select if the info is or not localice
    /// </param>
	public static void UpdateInterface (
		GameObject _gameObjectParent, 
		string _title,
		string _desc,
		string _newIcon,
		bool localize)
	{
		
		// No price is touched here, so any price label already on the widget stays as it is.
		UpdateTitle(_title,		    _gameObjectParent, localize);
		UpdateDescription(_desc,	_gameObjectParent, localize);
		UpdateIcon(_newIcon, 	    _gameObjectParent, 0);
	}
	
	/// <summary>
	/// Updates the interface with an icon amount (credits).
	/// </summary>
	/// <param name="amountPlace">
	/// Amount place.
	/// </param>
	/// <param name="amount">
	/// Amount.
	/// </param>
	/// <param name="show">
	/// If set to <c>true</c> show.
	/// </param>
	public static void UpdateAmount(
		GameObject 	amountPlace,
		int 		amount,
		bool 		show ) {
		
		// The background is toggled in preference to the label, so a label inside the background
		// hides and shows with it.
		UILabel _label 			= GUIUtils.FindLabelByName(amountPlace, AMOUNT_LABEL);
		UISprite _background 	= ObjectFinder.Find<UISprite>(amountPlace, AMOUNT_BACKGROUND);
		if (show) {
			if (_background != null ) {
				_background.gameObject.SetActive(true);
			}
			else if (_label != null ) {
				_label.gameObject.SetActive(true);
			}
			// The label is looked up and assigned without a null check, so a widget shown with an
			// amount must have a LabelAmount child.
			_label.text 	= amount.ToString();
		}
		else {
			if (_background != null ) {
				_background.gameObject.SetActive(false);
			}
			else if ( _label != null ) {
				_label.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Updates the coins or credits
	/// </summary>
	/// <param name="_gameObjectParent">
	/// _game object parent.
	/// </param>
	/// <param name="priceVector">
	/// Price vector.
	/// </param>
	public static UILabel UpdatePrice(
		Vector3 	priceVector,
		GameObject 	_gameObjectParent	) {
		// A price vector holds coins in x, bonbons in y and real money in z; the first non-zero
		// slot wins, so (0, 5, 2) shows "5" with the bonbon icon.
		UILabel _label = GUIUtils.FindLabelByName(_gameObjectParent, LABEL_PRICE);
		UISprite _icon = GUIUtils.FindSpriteByName(_gameObjectParent, SPRITE_PRICE);
		string valueToShow = "0";
		string iconName = null;
		
		// Negative values count as set here, unlike GetIconPriceName, which only accepts values
		// above zero.
		if (priceVector[0] != 0) {
			valueToShow = priceVector[0].ToString();
			iconName = COIN_ICON_SPRITE_NAME;
		}
		else if (priceVector[1] != 0) {
			valueToShow = priceVector[1].ToString();
			iconName = BONBON_ICON_SPRITE_NAME;
		}
		else if (priceVector[2] != 0) {
            // The currency prefix comes first, so a currency of "$" and z of 1.99 gives "$1.99".
            string withCurrency = ExternalStore.currency + priceVector[2].ToString();
			valueToShow = withCurrency;
			iconName = MONEY_ICON_SPRITE_NAME;
		}
		// There is no currency set 
		if ( iconName == null ) {
			if (_label != null) {
				_label.gameObject.SetActive(false);
			}
			if (_icon != null) {
				_icon.gameObject.SetActive(false);
			}
		}
		else {
			if (_icon != null) {
				_icon.gameObject.SetActive(true);
				_icon.spriteName = iconName;
			}
			if (_label != null) {
				_label.gameObject.SetActive(true);
				_label.text = valueToShow;
			}
		}
		
		return _label;
	}

    /// <summary>
    /// Shows free text in the price slot, for example a state message, and hides the currency icon.
    /// </summary>
    public static UILabel UpdatePrice(
        string          textToDisplay,
        GameObject      _gameObjectParent
    ) {
        UILabel _label = GUIUtils.FindLabelByName(_gameObjectParent, LABEL_PRICE);
        UISprite _icon = GUIUtils.FindSpriteByName(_gameObjectParent, SPRITE_PRICE);

        // We don't need to set an icon
        if ( _icon != null ) {
            _icon.gameObject.SetActive(false);
        }
        // We do need to set some text
        if ( _label != null ) {
            _label.gameObject.SetActive(true);
            _label.text = textToDisplay;
        }
        return _label;
    }

    /// <summary>
    /// Updates the title.
    /// </summary>
    /// <param name="title">
    /// Title.
    /// </param>
    /// <param name="_gameObjectParent">
    /// _game object parent.
    /// </param>
    public static void UpdateTitle(
		string 		title,
		GameObject 	_gameObjectParent,
		bool 		localize ) {
        UpdateTitle(title, _gameObjectParent, localize, LABEL_TITLE);
	}

    /// <summary>
    /// With localize set, title is a localization key; otherwise it is shown as literal text.
    /// </summary>
    public static void UpdateTitle(
        string      title,
        GameObject  _gameObjectParent,
        bool        localize,
        string      labelName) {
        if (localize) {
            UILocalize ulocalize = GUIUtils.FindLocalizeByName(_gameObjectParent, labelName);
            if (ulocalize != null) {
                ulocalize.key = title;
                ulocalize.OnLocalize();
            }
        }
        else {
            UILabel _title = ObjectFinder.Find<UILabel>(_gameObjectParent, labelName);
            if (_title != null) {
                _title.text = title;
            }
        }
    }
	
	/// <summary>
	/// Updates the description.
	/// </summary>
	/// <param name="description">
	/// Description.
	/// </param>
	/// <param name="_gameObjectParent">
	/// _game object parent.
	/// </param>
	public static void UpdateDescription (
		string 		description,
		GameObject 	_gameObjectParent,
		bool 		localize) {
		// Same key-or-text rule as UpdateTitle, always on the LabelDesc child.
		if (localize) {
			UILocalize _desc = GUIUtils.FindLocalizeByName(_gameObjectParent, LABEL_DESC);
			if (_desc != null) {
				_desc.key = description;
				_desc.OnLocalize();
			}
		}
		else {
			UILabel _desc = ObjectFinder.Find<UILabel>(_gameObjectParent, LABEL_DESC);
			if (_desc != null) {
				_desc.text = description;
			}
		}
	}
	
	/// <summary>
	/// Updates the icon.
	/// </summary>
	/// <param name="_newIcon">
	/// _new icon.
	/// </param>
	/// <param name="_gameObjectParent">
	/// _game object parent.
	/// </param>
	public static void UpdateIcon( 
			string 		_newIcon,
			GameObject 	_gameObjectParent,
			float 		aspectRatio = 0f) {
        UpdateIcon(_newIcon, _gameObjectParent, SPRITE_ICON, aspectRatio);
    }

    public static void UpdateIcon(
		   string 		_newIcon,
		   GameObject 	_gameObjectParent,
           string       spriteName,
		   float 		aspectRatio = 0f)
   {
        UISprite _icon = GUIUtils.FindSpriteByName(_gameObjectParent, spriteName);
        if (_icon != null) {
            // A null icon name hides the sprite; an empty string is still assigned as a sprite
            // name.
            if (_newIcon != null) {
                _icon.spriteName = _newIcon;
                _icon.gameObject.SetActive(true);
                if (aspectRatio != 0) {
                    _icon.aspectRatio = aspectRatio;
                }
            }
            else {
                _icon.gameObject.SetActive(false);
            }
        }
    }
	
	/// <summary>
	/// Updates the progress bar.
	/// </summary>
	/// <param name="_gameObjectParent">
	/// Parent.
	/// </param>
	/// <param name="progress">
	/// Progress value.
	/// </param>
	public static void UpdateProgressBar(
		GameObject 	_gameObjectParent,
		float 		progress,
		bool 		dismissOnComplete ) {
		
		// A ProgressBar child is required; nothing checks for null here.
		UIProgressBar _progressBar = ObjectFinder.Find<UIProgressBar>(_gameObjectParent, FillUI.PROGRESS_BAR);
		_progressBar.value = progress;
		
		// Exact float comparison, so the bar hides only when progress is exactly 1, not at 0.999.
		if ( dismissOnComplete && progress == 1 ) {
			_progressBar.gameObject.SetActive(false);
		}
		else {
			_progressBar.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Updates the progress (Label).
	/// </summary>
	/// <param name="parent">
	/// Parent.
	/// </param>
	/// <param name="progress">
	/// Progress.
	/// </param>
	/// <param name="show">
	/// If set to <c>true</c> show.
	/// </param>
	public static void UpdateProgresLabel(
		GameObject 		parent,
		string 			progress,
		bool 			show,
		GameObject[] 	gameObjectsToDismiss) {
		
		// A ProgressLabel child is required; the text is set even when show is false.
		UILabel _progress 			= ObjectFinder.Find<UILabel>(parent, PROGRESS_LABEL);
		GameObject _progressLabel 	= _progress.gameObject;
		
		// Each extra object follows the same show flag as the label, so they appear and disappear
		// together.
		if (gameObjectsToDismiss != null) {
			foreach (GameObject item in  gameObjectsToDismiss) {
				item.SetActive(show);
			}
		}
		_progressLabel.SetActive(show);
		_progress.text			= progress;
	}
	
	/// <summary>
	/// Updates the progress sprite.
	/// </summary>
	/// <param name="parent">
	/// Parent.
	/// </param>
	/// <param name="progress">
	/// Progress.
	/// </param>
	/// <param name="show">
	/// If set to <c>true</c> show.
	/// </param>
	public static void UpdateProgressSprite(
		GameObject 		parent,
		float 			progress,
		bool 			show,
		GameObject[] 	gameObjectsToDismiss) {
		
		// Show only drives the extra objects; the sprite itself stays active and just gets the new
		// fill amount.
		UISprite _progress = ObjectFinder.Find<UISprite>(parent, PROGRESS_SPRITE);
		
		if ( gameObjectsToDismiss != null ) {
			foreach (GameObject item in  gameObjectsToDismiss) {
				item.SetActive(show);
			}
		}
		_progress.fillAmount 	= progress;
	}

	public static void UpdateSelectButton(
		GameObject parent,
		bool selected,
		bool mustShow) {

		UISprite buttonSelect = ObjectFinder.Find<UISprite>(parent, FillUI.SELECT_BUTTON);
		buttonSelect.gameObject.SetActive(mustShow);
		// The label is only looked up when the button is shown, so a hidden button needs no
		// LabelSelected child.
		if (mustShow) {
			UILocalize labelSelected = ObjectFinder.Find<UILocalize>(parent, FillUI.LABEL_SELECTED);

            if (selected) {
                // Selected uses colour index 1 with the "select" key, otherwise index 2 with
                // "equiped"; both keys must exist in the localization table.
                buttonSelect.color = Constants.COLORS[1];
                labelSelected.key = "select";
            } else {
                buttonSelect.color = Constants.COLORS[2];
                labelSelected.key = "equiped";
            }
			labelSelected.OnLocalize();
		}
	}

	public static void UpdateAspectRatio(GameObject widget, float aspectRatio) {
		UISprite iconSprite = ObjectFinder.Find<UISprite>(widget, FillUI.SPRITE_ICON);
		iconSprite.aspectRatio = aspectRatio;
	}
	
	/// <summary>
	/// Returns the icon for the first slot above zero, or null when no slot is positive.
	/// </summary>
	public static string GetIconPriceName(Vector3 price) {
		string sprite = null;
		for (int i = 0; i < 3; i++) {
			float priceValues = price[i];
			if (priceValues > 0) {
				if ( i == 0 ) {
					sprite = COIN_ICON_SPRITE_NAME;
				}
				else if ( i == 1) {
					sprite = BONBON_ICON_SPRITE_NAME;
				}
				else if ( i == 2) {
					sprite = MONEY_ICON_SPRITE_NAME;
				}
				break;
			}
		}
		
		return sprite;
	}

	public static void FacebookRowFillGUI (
		GameObject	widget,
		Texture 	player1Texture,
		Texture 	player2Texture,
		string 		labelName2,
		string		hoursKey,
		string		stateToShow,
		int			hours,
		int 		score) {
		
		if (player1Texture) {
			FacebookRowSetTexturePlayer1(widget, player1Texture);
		}
		if (player2Texture) {
			FacebookRowSetTexturePlayer2(widget, player2Texture);
		}
		
		// Label 2
		UILabel labelName = ObjectFinder.Find<UILabel>(widget, NAME_LABEL_2);
		labelName.text = labelName2;
		
		//Hour
		UILabel labelHour 	= ObjectFinder.Find<UILabel>(widget, NAME_LABEL_HOUR);
		// The hours key must hold a format placeholder, e.g. "{0}h" with 3 gives "3h".
		string fullLabel 	= string.Format(Localization.Get(hoursKey), hours);
		labelHour.text 	 	= fullLabel;
		// The formatted text is also stored as the localize key, so a later re-localization shows
		// the key text itself when no such key exists.
		labelHour.GetComponent<UILocalize>().key = fullLabel;
		labelHour.GetComponent<UILocalize>().OnLocalize();
		
		// Score
		UILabel scoreLabel = ObjectFinder.Find<UILabel>(widget, SCORE_LABEL);
		scoreLabel.text = string.Format(Localization.Get("score_nocolor"), score);
		
		FacebookRowSetState(widget, stateToShow);
	}
	
	public static void FacebookRowSetTexturePlayer1 (GameObject widget, Texture player1Texture) {
		UITexture texturePlayer = ObjectFinder.Find<UITexture>(widget, TEXTURE_PLAYER_1);
		texturePlayer.mainTexture = player1Texture;
	}

	public static void FacebookRowSetTexturePlayer2 (GameObject widget, Texture player2Texture) {
		UITexture texturePlayer = ObjectFinder.Find<UITexture>(widget, TEXTURE_PLAYER_2);
		texturePlayer.mainTexture = player2Texture;
	}
	public static void FacebookRowSetState (GameObject widget, string stateToShow) {
		// Only the first ShowOnlyOneGameObject under the widget gets the state; having none is
		// allowed.
		ShowOnlyOneGameObject[] aux = ObjectFinder.Find<ShowOnlyOneGameObject>(widget);
		if (aux != null && aux.Length > 0) {
			aux[0].ShowOnlyOne(stateToShow);
		}
	}
	
	public static void UpdateLocalization(GameObject widget, string nameWidget, string value, bool localized) {
		if (localized) {
			UILocalize label = ObjectFinder.Find<UILocalize>(widget, nameWidget);
			if (label != null) {
				label.key = value;
				label.OnLocalize();
			}
		}
		else {
			UILabel text = ObjectFinder.Find<UILabel>(widget, nameWidget);
			if (text != null) {
				text.text = value;
			}
		}
	}


}
