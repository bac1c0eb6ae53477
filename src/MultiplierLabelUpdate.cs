/*
 * Shows the multiplier on a label as "X" plus the value plus offset. On map levels whose type is
 * neither COLLECT_COINS nor NO_TYPE, it clears the text and shows a level-type icon instead.
 * SetTemporalValue grows the label to twice its size with an outline, and RevertMultiplierValue
 * shrinks it to 0.6. Both then let EndMultiplierAnimation return it to normal size without the
 * outline.
 */
using UnityEngine;

public class MultiplierLabelUpdate : MonoBehaviour {
	public int offset = 0;
	public bool animate = true;
	private UILabel label;
	private UISprite sprite;
	/// <summary>
	/// This is set only in Start, and while it is true both label updates leave the icon untouched.
	/// </summary>
	private bool spriteActive;
	private int temporalValue;

	void OnEnable() {
		if (label == null) {
			label = GetComponent <UILabel> ();
		}

		if (sprite == null) {
			sprite = ObjectFinder.Find<UISprite>(gameObject,"SpriteIcon");
		}
	}

	void Start () {
		if (MapLevelManager.Instance.modeMap && GUIManager.GetInstance().GetStateInGame() && MapLevelManager.Instance.pedestal.levelType != Pedestal.LevelType.COLLECT_COINS && MapLevelManager.Instance.pedestal.levelType != Pedestal.LevelType.NO_TYPE){
			EnableSprite(MapLevelManager.Instance.pedestal.levelType);
			spriteActive = true;
		}else{
			spriteActive = false;
			if(sprite != null){
				sprite.gameObject.SetActive(false);
			}
			RevertMultiplierValue (true);
		}
	}

	/// <summary>
	/// Reverts the multiplier value.
	/// </summary>
	public void RevertMultiplierValue (bool forceRealMultiplierValue)
	{
		if(!spriteActive){
			if (label == null) {
				label = GetComponent <UILabel> ();
			}
			float duration = 0.25f;
			// With a multiplier of 3 and an offset of 1 this shows X4.
			label.text = "X" + (SceneAssembler.GetInstance().GetMultiplierValue (forceRealMultiplierValue) + offset);
			if (animate) {
				TweenScale.Begin(gameObject, duration, Vector3.one * .6f);
				// The reset runs 0.26 s after the start, just after the 0.25 s shrink.
				Invoke("EndMultiplierAnimation",duration+0.01f);
			}
		}
	}

	public void SetTemporalValue (int temporalValue)
	{
		// The value is stored even while the icon is shown, so GetTemporalValue still reports it.
		this.temporalValue = temporalValue;
		if(!spriteActive){
			if (label == null) {
				label = GetComponent <UILabel> ();
			}
			label.text = "X" + (temporalValue + offset);
			label.effectStyle = UILabel.Effect.Outline;
			float duration = 0.5f;
			if (animate) {
				TweenScale.Begin (gameObject, duration, Vector3.one * 2f);
				Invoke ("EndMultiplierAnimation", duration);
			}
		}
	}

	public int GetTemporalValue ()
	{
		return temporalValue;
	}

	public void EndMultiplierAnimation()
	{
		float duration = 0.25f;
		TweenScale.Begin (gameObject, duration, Vector3.one);
		label.effectStyle = UILabel.Effect.None;
	}
	
	public void EnableSprite (Pedestal.LevelType levelType){
		label.text = string.Empty;
		sprite.gameObject.SetActive (true);
		GUIManager.GetInstance ().SetSpriteByLevelType (gameObject, levelType, "SpriteIcon");
		
	}
}
