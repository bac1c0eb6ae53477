// Stand-in for NGUI's UIButton: runs its onClick list when clicked (the host sends "OnClick" to its GameObject) while enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	bool mEnabled = true;

	// A switched-off component counts as disabled too, as GUIGeneric relies on for hidden menus.
	public bool isEnabled
	{
		get { return enabled && mEnabled; }
		set { mEnabled = value; }
	}

	// The sprite on the button's own object shows it (the game only sets it).
	public string normalSprite
	{
		set
		{
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null) sprite.spriteName = value;
		}
	}

	protected virtual void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}

	// Hover and press only change the look in NGUI, and nothing is drawn here.
	protected virtual void OnHover(bool isOver) {}

	protected virtual void OnPress(bool isPressed) {}
}
