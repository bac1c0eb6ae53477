/// <summary>
/// Restyles each level sprite by tweening its colour to a fixed red over one second.
/// </summary>
public class OnClickListenerBuyUpgradableConcrete : OnClickListenerBuyUpgradable
{
	public override void UpdateGraphic(UISprite uiSprite)
	{
        UnityEngine.Color newColor = new UnityEngine.Color(0.85882354f, 0.1764706f, 0.21568628f, 1f);
		TweenColor.Begin(uiSprite.gameObject, 1f, newColor);
	}
}
