using UnityEngine;
using System.Collections.Generic;

public class GameNotificationManager : MonoBehaviour
{

	public Transform startPosition;
	public Transform endPosition;
	public TweenTransform tween;
	public UILabel messageLabel;
	/// <summary>
	/// Parallel queues of messages and their tween delays, so one index reads both.
	/// </summary>
	private List<string> stringsToShow;
	private List<float> stringDelays;
	bool showing;
	/// <summary>
	/// Index of the message on display; -1 means none yet, so the first advance reads entry 0.
	/// </summary>
	int index = -1;
	
	public void OnEnable()
	{
		// Once the queue runs out both lists are nulled, and rebuilding them here also resets
		// index.
		if (stringsToShow == null || stringDelays == null) {
			stringsToShow = new List<string>();
			stringDelays = new List<float>();
			index = -1;
		}
	}
	public void AddString(string textToShow, float delay = 0 )
	{
		OnEnable ();
		stringsToShow.Add (textToShow);
		stringDelays.Add (delay);
		// While a message is showing, new entries just wait in the queue.
		if (!showing) {
			ShowNextNotification();
		}
		
	}
	
	
	public void ShowNextNotification()
	{
		index++;
		if (stringsToShow != null && stringDelays != null && index < stringsToShow.Count) {
			FillDialog (stringsToShow [index], stringDelays [index]);
		} else {
			// Past the end the queue is dropped and showing cleared, so the next AddString
			// restarts playback.
			showing = false;
			stringsToShow = null;
			stringDelays = null;
		}
	}
	
	public void FillDialog(string message, float delay = 0)
	{
		showing = true;
		
		messageLabel.text = message;
		
		tween.enabled = true;
		tween.delay = delay;
		// Rewinds the tween so each message replays from its start.
		tween.ResetToBeginning ();
		tween.PlayForward ();
	}
}
