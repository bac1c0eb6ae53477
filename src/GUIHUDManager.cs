using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// GUIHUDManager class. This class shows and hide graphics on the HUD (Head-Up-Display)
/// </summary>
public class GUIHUDManager
{
	/// <summary>
	/// How long the dialog should be visible for
	/// </summary>
	private const float DIALOG_TWEEN_DURATION = 2.4f;

	/// <summary>
	/// The multiplier value label. This is located in the HUD and must be loaded asynchronously
	/// </summary>
	private UILabel multiplierLabel;
	/// <summary>
	/// Cached on first use. It is set back to null when an entry has been destroyed, so the next
	/// call searches again.
	/// </summary>
	private ParticleSystem[] particleSystem; 

	/// <summary>
	/// The score label.
	/// </summary>
	private UILabel scoreLabel;
	private TweenScale multiplierTween;

	/// <summary>
	/// The coins text label. This is located in the HUD and gets initialized async.
	/// </summary>
	private UILabel coinsLabel;
	private List <UIWidget> facebookWidgets;
	private UILabel facebookPoints;
	private UITexture facebookPhoto;

	/// <summary>
	/// The dialog text. This is show up on the HUD, located inside the tween dialog and gets initialized async
	/// </summary>
	private UILabel dialogText;

	private List<UISprite> dialogSprites;

	private	GUIGeneric guiGeneric;
	private UISprite powerUps;
	private UISprite countdown;
	private UISprite carnivalFruit;
	private UISprite carnivalFruitBack;

	private UILabel speedLabel;
	private UILabel timeLabel;
	private UILabel moduleLabel;

	private GameObject notificationContainer;
	private UILabel notificationMessage;

	private FillGUIDailyChallengeLetters letters;
	private TweenAlpha lettersTween;

	/// <summary>
	/// Initializes a new instance of the <see cref="GUIHUDManager"/> class.
	/// </summary>
	/// <param name="guiGeneric">GUI Generic instance, useful to obtain elements.</param>
	public GUIHUDManager (GUIGeneric guiGeneric)
	{
		this.guiGeneric = guiGeneric;
	}

	/// <summary>
	/// Gets the HUD UIRoot score label
	/// </summary>
	/// <returns>The HUD score label. <c>null</c> if it hasn't been loaded yet.</returns>
	private UILabel GetHUDScoreLabel ()
	{
		UIRoot uiRoot = guiGeneric.GetUIRoot ();
		// Only active labels are searched. Returns null until the HUD has loaded, so SetScore
		// keeps retrying until the label exists.
		UILabel[] labels = uiRoot.GetComponentsInChildren <UILabel> ();
		UILabel labelFinded = null;
		foreach (UILabel label in labels) {
			if ("ScoreCounter".Equals (label.name)) {
				labelFinded = label;
				break;
			}
		}
		return labelFinded;

	}

	/// <summary>
	/// Gets the notification game object.
	/// </summary>
	/// <returns>The notification game object.</returns>
	private GameObject GetNotificationGameObject ()
	{
		// The container is looked up again whenever either cached reference is missing.
		if (notificationContainer == null || notificationMessage == null) {
			this.notificationContainer = ObjectFinder.FindGameObject (this.guiGeneric.GetUIRoot ().gameObject, "PopUpLogroContainer", true);
		}
		return this.notificationContainer;
	}

	/// <summary>
	/// Gets the notification message label.
	/// </summary>
	/// <returns>The notification message label.</returns>
	private UILabel GetNotificationMessageLabel ()
	{
		if (this.notificationMessage == null) {
			GameObject goNotification = this.GetNotificationGameObject ();
			// The message label is the first UILabel found under the container.
			this.notificationMessage = goNotification.GetComponentInChildren <UILabel> ();
		}
		return notificationMessage;
	}

	/// <summary>
	/// Inits the multiplier label.
	/// </summary>
	private void InitMultiplierLabel ()
	{
		if (multiplierLabel == null) {
			// Stays null until the HUD has loaded, so callers check it before use.
			multiplierLabel = GUIManager.GetLabelByName ("Multiplier Counter", guiGeneric.GetUIRoot ().gameObject);
		}
	}

	/// <summary>
	/// Inits the coins label.
	/// </summary>
	private void InitCoinsLabel ()
	{
		if (coinsLabel == null) {
			coinsLabel = GUIManager.GetLabelByName ("Coin Counter", guiGeneric.GetUIRoot ().gameObject);
		}
	}

	/// <summary>
	/// Sets the multiplier.
	/// </summary>
	/// <param name="_multiplier">_multiplier.</param>
	public void SetMultiplier (string _multiplier)
	{
		// Loads the text label
		InitMultiplierLabel ();
		if (multiplierLabel != null) {
			//Sets the text value
			multiplierLabel.text = "X" + _multiplier;
		}
	}

	/// <summary>
	/// Sets the coins text.
	/// </summary>
	/// <param name="_coins">_coins.</param>
	public void SetCoins (string _coins)
	{
		// Loads the text label
		InitCoinsLabel ();
		if (coinsLabel != null) {
			//Sets the text value
			coinsLabel.text = _coins;
		}
	}

	/// <summary>
	/// Sets the score.
	/// </summary>
	/// <param name="text">Text.</param>
	public void SetScore (string text)
	{
		// Looked up lazily. Until the label exists, setting the score does nothing.
		if (scoreLabel == null) {
			scoreLabel = GetHUDScoreLabel ();
		}
		if (scoreLabel != null) {
			scoreLabel.text = text;
		}
	}

	public void ShowMultiplierParticlesEffects(bool show)
	{
		if (particleSystem == null) {
			GameObject particle = ObjectFinder.FindGameObject(guiGeneric.GetUIRoot().gameObject, "SpriteTopRight",true);
			if (particle != null) {
				// The true argument includes systems on inactive children.
				particleSystem = particle.GetComponentsInChildren<ParticleSystem>(true);
			}
		}

		if (particleSystem == null) {
			return;
		}

		foreach (ParticleSystem ps in particleSystem) {
			// A destroyed system compares equal to null in Unity. The cache is dropped so the next
			// call finds the new HUD objects.
			if (ps == null) {
				particleSystem = null;
				return;
			}

			if(show){
				ps.Play(true);
			}else{
				ps.Stop(true);
			}
		}
	}

	public void ActivateMultiplierTween (bool play)
	{
		if (multiplierTween == null) {
			// Cached after the first call, so SpriteTopRight must already carry a TweenScale by
			// then.
			multiplierTween = GUIUtils.FindSpriteByName(guiGeneric.GetUIRoot().gameObject,"SpriteTopRight").GetComponent<TweenScale>();
		}

		if (play) {
			multiplierTween.PlayForward();
		} else {
			// Disabling freezes the tween at its current scale instead of playing it back.
			multiplierTween.enabled = false;
		}
	}

	/// <summary>
	/// Shows a notification.
	/// </summary>
	/// <returns>The notification.</returns>
	/// <param name="message">Message.</param>
	/// <param name="delay">Delay.</param>
	public void ShowNotification (string message, float delay = 0.0f)
	{
		GameObject gameNotification = GetNotificationGameObject ();
		GameNotificationManager manager = gameNotification.GetComponent <GameNotificationManager> ();
		// The notification manager queues the message and shows it after the delay.
		manager.AddString (message, delay);
	}

	/// <summary>
	/// Displays a message using the default tween.
	/// </summary>
	/// <param name="message">The message to display.</param>
	public void ShowHUDDialog (string message)
	{
		ShowHUDDialog (message, DIALOG_TWEEN_DURATION);
	}

	/// <summary>
	/// Displays a message for a specific duration.
	/// </summary>
	/// <param name="message">The message to display.</param>
	/// <param name="durationToShow">How long the tween should stay visible.</param>
	public void ShowHUDDialog (string message, float durationToShow)
	{
		// This call loads dialogText, so it has to run before the text is assigned.
		HUDBackgroundsShow (true, durationToShow, true);
		dialogText.text = message;

	}

	/// <summary>
	/// Displays a message untill DismissHUDBackground is called.
	/// </summary>
	/// <param name="message">The message to display.</param>
	public void ShowHUDDialogNoDismiss (string message, float tweenDuration = 0.5f)
	{
		// Loads dialogText, so it has to run before the assignment below.
		HUDBackgroundShowNoDismiss (tweenDuration);
		dialogText.text = message;
	}

	public void ShowHelmetHUD (float duration)
	{
		// Inactive widgets are included. A negative duration just re-enables the existing
		// TweenAlpha with its own settings.
		UIWidget[] widgets = guiGeneric.GetUIRoot ().transform.GetComponentsInChildren <UIWidget> (true);
		foreach (UIWidget widget in widgets) {
			if (widget.name == "RightHelmetContainer") {
				if (duration < 0) {
					widget.GetComponent <TweenAlpha> ().enabled = true;
				} else {
					ZalsaVelTweenAlpha.Begin (widget.gameObject, duration);
				}
			}
		}
	}

	public void RemoveHelmetHUD ()
	{
		UIWidget[] widgets = guiGeneric.GetUIRoot ().transform.GetComponentsInChildren <UIWidget> (true);
		foreach (UIWidget widget in widgets) {
			if (widget.name == "RightHelmetContainer") {
				TweenAlpha tween = widget.GetComponent <TweenAlpha> ();
				// Enabled first, so a tween that finished and switched itself off plays back
				// again.
				tween.enabled = true;
				tween.PlayReverse();
			}
		}
	}

	/// <summary>
	/// Inits HUD backgrounds.
	/// </summary>
	private void InitHUDBackgrounds ()
	{
		// Collects every sprite, including inactive ones, whose name starts with "Dialog".
		UISprite[] dialogs = guiGeneric.GetUIRoot ().transform.GetComponentsInChildren <UISprite> (true); 
		dialogSprites = new List<UISprite> ();

		foreach (UISprite dialog in dialogs) {
			if (dialog.name.StartsWith ("Dialog")) {
				dialogSprites.Add (dialog);
			}
		}
	}

	/// <summary>
	/// Loads and enables the dialog tween.
	/// </summary>
	/// <param name="_show">If set to <c>true</c> should display.</param>
	/// <param name="_durationToShow">Time it should remain visible.</param>
	/// <param name="animate">If set to <c>true</c>, use tween animation.</param>
	private void HUDBackgroundsShow (bool _show, float _durationToShow, bool animate)
	{
		// Load text label
		if (dialogText == null) {
			// The search includes inactive labels, so the text is found while the dialog is
			// hidden. The result is cached.
			UILabel[] labelArray = guiGeneric.GetUIRoot ().transform.GetComponentsInChildren <UILabel> (true); 
			foreach (UILabel label in labelArray) {
				if (label.name.Equals ("Dialog Text")) {
					dialogText = label;
					break;
				}
			}
		}
		// Load widgets
		UIWidget[] widgets = guiGeneric.GetUIRoot ().transform.GetComponentsInChildren <UIWidget> (true);
		foreach (UIWidget widget in widgets) {
			// Only the first widget named exactly "Dialog" is used. With _show or animate false,
			// nothing changes.
			if (widget.name.Equals ("Dialog")) {
				if (_show && animate) {
					ZalsaVelTweenAlpha.Begin (widget.gameObject, _durationToShow);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Enables the dialog tween and mantains it enabled until there is a call to DismissHUDBackground
	/// </summary>
	/// <param name="tweenDuration">Time it should take to tween.</param>
	private void HUDBackgroundShowNoDismiss (float tweenDuration = 0.5f)
	{
		// Load text label
		if (dialogText == null) {
			UILabel[] labelArray = guiGeneric.GetUIRoot ().transform.GetComponentsInChildren <UILabel> (true); 
			foreach (UILabel label in labelArray) {
				if (label.name.Equals ("Dialog Text")) {
					dialogText = label;
					break;
				}
			}
		}
		// Load widgets
		UIWidget[] widgets = guiGeneric.GetUIRoot ().transform.GetComponentsInChildren <UIWidget> (true);
		foreach (UIWidget widget in widgets) {
			if (widget.name.Equals ("Dialog")) {
				// A zero duration sets full alpha at once instead of tweening.
				if (tweenDuration != 0) {
					UITweener tween = widget.GetComponent <UITweener> ();
					// The duration is written into the shared tweener, so later plays of it use
					// this value too.
					tween.duration = tweenDuration;
					tween.PlayForward ();
				} else {
					widget.alpha = 1;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Dismisses dialog tween.
	/// </summary>
	/// <param name="tweenDuration">Time it should take to tween.</param>
	public void DismissHUDBackground (float tweenDuration = 0.0f)
	{
		UIWidget[] widgets = guiGeneric.GetUIRoot ().transform.GetComponentsInChildren <UIWidget> (true);
		foreach (UIWidget widget in widgets) {
			if (widget.name.Equals ("Dialog")) {
				// A zero duration hides the dialog at once.
				if (tweenDuration != 0) {
					UITweener tween = widget.GetComponent <UITweener> ();
					tween.duration = tweenDuration;
					tween.PlayReverse ();
				} else {
					widget.alpha = 0;
				}
				break;
			}
		}
	}

	public void ShowDailyChallengeDialog (float time)
	{
		if (letters == null) {
			letters = ObjectFinder.Find <FillGUIDailyChallengeLetters> (guiGeneric.GetUIRoot ().gameObject, "Letters");
		}
		if (lettersTween == null && letters != null) {
			lettersTween = letters.gameObject.GetComponent<TweenAlpha> ();
		}
		if (letters != null && lettersTween != null) {
			letters.ForrestReset ();
			lettersTween.enabled = true;
			lettersTween.duration = time;
			// Rewinding first lets the letters fade again from the start when the tween has
			// already run.
			lettersTween.ResetToBeginning ();
			lettersTween.PlayForward ();
		}
	}

	public void ShowPowerUp (bool show, float percentage)
	{
		if (powerUps == null) {
			powerUps = ObjectFinder.Find <UISprite> (guiGeneric.GetUIRoot ().gameObject, "SpritePowerUpCounterTimer");
		}

		// percentage is the fill from 0 to 1. It is updated even when the sprite is hidden by
		// alpha.
		powerUps.fillAmount = percentage;

		if (show) {
			powerUps.alpha = 1;
		} else {
			powerUps.alpha = 0;
		}
	}

	public void UpdateCountdown (float percentage)
	{
		if (countdown == null) {
			countdown = ObjectFinder.Find <UISprite> (guiGeneric.GetUIRoot ().gameObject, "DownClock");
		}

		countdown.fillAmount = percentage;
	}

	public GUIGeneric GUIGeneric {
		get { return guiGeneric; }
	}

	public void ShowCarnivalHud (bool show)
	{
		if (carnivalFruit == null) {
			carnivalFruit = ObjectFinder.Find <UISprite> (guiGeneric.GetUIRoot ().gameObject, "CarnivalFruit",true);
			// The back sprite is searched under the fruit sprite, once, together with it.
			carnivalFruitBack = ObjectFinder.Find <UISprite> (carnivalFruit.gameObject, "CarnivalFruitBack",true);
		}

		carnivalFruit.gameObject.SetActive(show);
	}

	public void UpdateCarnivalHudPercentaje(float percentaje, int type) {
		
		if (carnivalFruit != null) {
			// For example, type 3 gives "HUD_fruit_3". Front and back share the sprite, and only
			// the front is filled.
			string type_str = "HUD_fruit_"+type;
			carnivalFruit.spriteName = type_str;
			carnivalFruitBack.spriteName = type_str;
			carnivalFruit.fillAmount = percentaje;
		}

		// Every update that reports a full meter starts the effect again.
		if (percentaje >= 1 && carnivalFruit != null) {
			InitCarnivalParty();
		}
	}

	public void InitCarnivalParty()
	{
		// Stopping before playing restarts the effect from the beginning.
		carnivalFruit.particleSystem.Stop();
		carnivalFruit.particleSystem.Play();
		carnivalFruit.particleSystem.enableEmission=true;
		NGUITools.PlaySound(SceneAssembler.GetInstance().GetSoundManagerScript().fruits_match_5);
	}

	public bool HudFruitIsShowed()
	{
		bool show = false;

		// activeSelf ignores the parents, so this can be true while the fruit is still not
		// visible.
		if (carnivalFruit != null && carnivalFruit.gameObject.activeSelf == true) {
			show = true;
		}
		
		return show;
	}

	private void InitDebugInfoLabels()
	{
		// These labels may be absent. They stay null then, and the setters check for that.
		if (speedLabel == null) {
			speedLabel = GUIManager.GetLabelByName("SpeedLabel", guiGeneric.GetUIRoot ().gameObject, true);
		}

		if (timeLabel == null) {
			timeLabel = GUIManager.GetLabelByName("TimeLabel", guiGeneric.GetUIRoot ().gameObject, true);
		}

		if (moduleLabel == null) {
			moduleLabel = GUIManager.GetLabelByName("ModuleLabel", guiGeneric.GetUIRoot ().gameObject, true);
		}
	}

	public void UpdateDebugLabels(float time, float speed, string module)
	{
		InitDebugInfoLabels ();
	}

	public void UpdateDebugSpeed(float speed)
	{
		InitDebugInfoLabels ();
		if(speedLabel != null)
		{
			speedLabel.text = "Speed: " + speed;
		}
	}

	public void UpdateDebugTime(float time)
	{
		InitDebugInfoLabels ();
		if(timeLabel != null){
			timeLabel.text = "Time: " + time;
		}
	}

	public void UpdateDebugModule(string module)
	{
		InitDebugInfoLabels ();
		if(moduleLabel != null)
		{
			// A null module clears the label.
			if(module != null){
				moduleLabel.text = module;
			}else{
				moduleLabel.text = string.Empty;
			}
		}
	}
}
