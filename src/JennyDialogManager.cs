/*
 * Queues dialog strings, each paired with an optional scale tween, a keep-scaling flag and a
 * callback. These sit in four parallel lists that AddString keeps aligned by index. When nothing
 * is showing, a new string is displayed at once; later ones wait for ShowNextString to advance
 * index. Each advance finishes the previous entry's tween and callback. Past the last entry, the
 * dialog is dismissed and destroyed through GUIManager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class JennyDialogManager : GUIGeneric {

	private List<string> stringsToShow;
	private List<TweenScale> tweensToActivate;
	private List<bool> keepScaling;
	private List<EventDelegate> delegateList;
	private bool showing = false;
	private bool loading = false;
	private int index = -1;

	public JennyDialogManager (string rootPath) {
		this.rootPath = rootPath;
		stringsToShow = new List<string> ();
		tweensToActivate = new List<TweenScale> ();
		keepScaling = new List<bool> ();
		delegateList = new List<EventDelegate> ();
	}

	public void ShowLoadingJenny (string textToShow) {
		// This flag is not cleared here, so every string of this dialog hides the next button and
		// shows the loading label.
		loading = true;
		AddString(textToShow);
	}

	public void AddString(string textToShow, TweenScale tweenToActivate=null, bool keepScaling=false, EventDelegate eventDelegate=null){
		stringsToShow.Add (textToShow);
		tweensToActivate.Add (tweenToActivate);
		this.keepScaling.Add (keepScaling);
		delegateList.Add (eventDelegate);
		if (!showing) {
			ShowNextString ();
		}
	}
	
	public void FillJennyDialog(string textToShow)
	{
		showing = true;
		FillUI.UpdateDescription(textToShow, GetUIRoot().gameObject, false);
		if (loading) {
			GameObject nextButton = GUIUtils.FindSpriteByName(GetUIRoot().gameObject, "NextButton").gameObject;
			GameObject loadingObject = GUIUtils.FindLabelByName(GetUIRoot().gameObject, "LabelLoading").gameObject;
			nextButton.SetActive(false);
			loadingObject.SetActive(true);
		}
	}

	public void ShowNextString(){
		// The entry just shown gets its tween reset, left enabled only if its keepScaling was
		// true, and its delegate executed. Because index starts at -1, the first call skips this
		// step.
		if (index >= 0 && tweensToActivate != null && tweensToActivate.Count > index && tweensToActivate[index] != null) {
			tweensToActivate[index].ResetToBeginning();
			tweensToActivate[index].enabled = keepScaling[index];
		}
		if (index >= 0 && delegateList != null && delegateList.Count > index && delegateList[index] != null) {
			delegateList[index].Execute();
		}
		// Advancing past the last string falls through to DismissDialog.
		index++;
		if (stringsToShow != null && index < stringsToShow.Count) {
			if (tweensToActivate != null && tweensToActivate.Count > index && tweensToActivate[index] != null) {
				tweensToActivate[index].PlayForward();
			}
			FillJennyDialog (stringsToShow [index]);
		} else {
			DismissDialog ();
		}
	}

	public void DismissDialog(){
		showing = false;
		// Time scale is restored only during a game, undoing any slowdown made for the dialog.
		if (GUIManager.GetInstance().GetStateInGame()) {
			GUIManager.GetInstance().RestoreTimeScale();
		} else if (GUIManager.GetInstance().ActualMenu == GUIManager.GUIInterface.GUI_MAP_PEDESTAL_SELECTED){
		}
		GUIManager.GetInstance ().DestroyJennyDialog ();
	}
}
