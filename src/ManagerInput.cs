using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lives on the main camera. Reads the first touch (or the mouse), turns it into presses, taps and
/// swipes, and hands each to the registered InputGameObjects in the order they signed up.
/// </summary>
public class ManagerInput : MonoBehaviour
{
	/// <summary>
	/// Share of the screen height a finger must travel for a swipe.
	/// </summary>
	public float swipeScreenFraction = 0.05f;

	List<InputGameObject> inputGameObjects = new List<InputGameObject>();
	bool pressing;
	bool swipeSent;
	Vector2 pressPosition;

	public void addInputGameObject(InputGameObject inputGameObject)
	{
		if (!inputGameObjects.Contains(inputGameObject))
			inputGameObjects.Add(inputGameObject);
	}

	public void removeInputGameObject(InputGameObject inputGameObject)
	{
		inputGameObjects.Remove(inputGameObject);
	}

	/// <summary>
	/// Drops the gesture in progress, so a finger held through a respawn does not swipe afterwards.
	/// </summary>
	public void ClearInputs()
	{
		pressing = false;
	}

	void Update()
	{
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began)
				Press(touch.position);
			else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				Release(touch.position);
			else
				Move(touch.position);
		}
		else if (Input.GetMouseButtonDown(0))
			Press(Input.mousePosition);
		else if (Input.GetMouseButtonUp(0))
			Release(Input.mousePosition);
		else if (Input.GetMouseButton(0))
			Move(Input.mousePosition);
	}

	void Press(Vector2 position)
	{
		pressing = true;
		swipeSent = false;
		pressPosition = position;
		Send(TouchInput.TYPE.START_PRESS);
	}

	void Move(Vector2 position)
	{
		if (!pressing || swipeSent)
			return;
		Vector2 delta = position - pressPosition;
		if (delta.magnitude < swipeScreenFraction * Screen.height)
			return;
		swipeSent = true;
		if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
			Send(delta.x > 0 ? TouchInput.TYPE.RIGHT : TouchInput.TYPE.LEFT);
		else
			Send(delta.y > 0 ? TouchInput.TYPE.UP : TouchInput.TYPE.DOWN);
	}

	void Release(Vector2 position)
	{
		if (!pressing)
			return;
		Move(position);
		if (!swipeSent)
			Send(TouchInput.TYPE.TAP);
		pressing = false;
		Send(TouchInput.TYPE.END_PRESS);
	}

	void Send(TouchInput.TYPE type)
	{
		TouchInput touchInput = new TouchInput((int)type);
		foreach (InputGameObject inputGameObject in inputGameObjects.ToArray())
		{
			if (inputGameObject != null)
				inputGameObject.Touch(touchInput);
		}
	}
}
