/*
 * Runs the swipe tutorial as a state machine. Each Next state waits while ShowGUI and
 * ShowInstruction are scheduled; ShowInstruction turns it into the matching active state and eases
 * time down to 0.05. A matching swipe in Touch calls NextInstruction, which eases time back to 1
 * and moves to the next waiting state, then the kid acts. The order is left, right, up, down;
 * after right a chain-breaking cutscene plays before up, and after down the next level loads.
 */
using System.Collections;
using UnityEngine;

public class InstructionsManager : InputGameObject {
	
	enum ExpectedInstruction {Left, Right, Up, Down, NextLeft, NextRight, NextUp, NextDown}
	
	public GameObject mainCamera;
	public GameObject cutSceneCamera;
	public GameObject cutSceneKids;
	public GameObject legs;
	public GameObject legsCutScene;
	public GameObject brokenLegsCutScene;
	public GameObject jennyGUI;
	public GameObject fingerGUI;
	public ForrestKidSimpleMove forrestKid;
	public Animator forrestKidAnimator;
	public UILocalize jennyText;
	public TweenTransform tweenTransform;
	public Transform left;
	public Transform right;
	public Transform up;
	public Transform down;
	public float timeBetweenInstructions = 4f;
	public string NextLevelToLoadName = "Tutorial_Scene_5";
	
	/// <summary>
	/// Starting at NextLeft makes the first ShowInstruction ask for a left swipe.
	/// </summary>
	private ExpectedInstruction expectedInstruction = ExpectedInstruction.NextLeft;	
	private bool registered;
	/// <summary>
	/// SmoothDamp state kept across frames and across coroutine runs.
	/// </summary>
	private float velocity = 0;
	private float originalSpeed;
	/// <summary>
	/// Target and smoothing are read every frame by ChangeTimeScaleSmoothed, so changing them
	/// redirects an ease already running.
	/// </summary>
	private float timeScaleTarget = 0.05f;
	private float speedSmooth = 0.3f;
	
	void Reset() {
		timeBetweenInstructions = 4f;
	}

	void Start () {
		// With the default 4 s, the prompt fades in at 3.5 s and the instruction starts at 4 s.
		Invoke("ShowGUI", timeBetweenInstructions-0.5f);		
		Invoke("ShowInstruction", timeBetweenInstructions);
	}

	void OnEnable() {
		// Guard so re-enabling does not register this object with ManagerInput twice.
		if(!registered) {
			GetComponent<ManagerInput>().addInputGameObject(this);
			registered = true;
		}
	}
	
	private void ShowGUI() {
		jennyText.OnLocalize();
		TweenAlpha.Begin(jennyGUI, 1f, 1f);
		fingerGUI.SetActive(true);
	}
	
	private void HideGUI() {
		TweenAlpha.Begin(jennyGUI, 1f, 0f);
		fingerGUI.SetActive(false);
	}
	
	public override void Touch(TouchInput touchInput) {
		// Swipes during a Next state, or in the wrong direction, are ignored.
		switch(expectedInstruction) {
		case ExpectedInstruction.Left:
			if(touchInput.EventType == TouchInput.TYPE.LEFT) {
				NextInstruction();
				forrestKid.TurnLeft();
			}
			break;
		case ExpectedInstruction.Right:
			if(touchInput.EventType == TouchInput.TYPE.RIGHT) {
				NextInstruction();
				forrestKid.TurnRight();
			}
			break;
		case ExpectedInstruction.Up:
			if(touchInput.EventType == TouchInput.TYPE.UP) {
				NextInstruction();
				forrestKid.Jump();
			}
			break;
		case ExpectedInstruction.Down:
			if(touchInput.EventType == TouchInput.TYPE.DOWN) {
				NextInstruction();
				forrestKid.Roll();
			}
			break;
		}
	}
		
	private void ShowInstruction() {
		
		switch(expectedInstruction) {
		case ExpectedInstruction.NextLeft:
			expectedInstruction = ExpectedInstruction.Left;
			break;
		case ExpectedInstruction.NextRight:
			expectedInstruction = ExpectedInstruction.Right;
			break;
		case ExpectedInstruction.NextUp:
			expectedInstruction = ExpectedInstruction.Up;
			break;
		case ExpectedInstruction.NextDown:
			expectedInstruction = ExpectedInstruction.Down;
			break;
		}
		
		timeScaleTarget = 0.05f;
		speedSmooth = 0.3f;
		StartCoroutine("ChangeTimeScaleSmoothed");
	}
	
	IEnumerator ChangeTimeScaleSmoothed() {
		while(true) {
			
			Time.timeScale = Mathf.SmoothDamp(Time.timeScale, timeScaleTarget, ref velocity, speedSmooth);
			// Snaps once within 0.1: easing to 0.05 ends as soon as timeScale falls under 0.15.
			if(Mathf.Abs(Time.timeScale-timeScaleTarget) < 0.1f) {
				Time.timeScale = timeScaleTarget;
				break;
			}
			
			yield return null;
		}
	}
	
	private void NextInstruction() {
		
		
		// If the slowdown ease is still running it just picks up the new target; otherwise a fresh
		// ease is started.
		if(Time.timeScale != timeScaleTarget) {		
			timeScaleTarget = 1f;
			speedSmooth = 0.01f;
		}		
		else {
			timeScaleTarget = 1f;
			speedSmooth = 0.01f;
			StartCoroutine("ChangeTimeScaleSmoothed");
		}
		
		switch (expectedInstruction) {
		case ExpectedInstruction.Left:
			HideGUI();
			jennyText.key = "swipe_right";
			tweenTransform.from = left;
			tweenTransform.to = right;
			expectedInstruction = ExpectedInstruction.NextRight;
			break;
		case ExpectedInstruction.Right:
			HideGUI();
			jennyText.key = "swipe_up";
			tweenTransform.from = down;
			tweenTransform.to = up;
			expectedInstruction = ExpectedInstruction.NextUp;
			break;
		case ExpectedInstruction.Up:
			HideGUI();
			jennyText.key = "swipe_down";
			tweenTransform.from = up;
			tweenTransform.to = down;
			expectedInstruction = ExpectedInstruction.NextDown;
			break;
		case ExpectedInstruction.Down:
			HideGUI();
			expectedInstruction = ExpectedInstruction.NextLeft;
			break;
		}
		// Picks what follows: NextUp waits for the cutscene, NextLeft means all four swipes are
		// done, the rest reschedule the prompt.
		switch (expectedInstruction) {
		case ExpectedInstruction.NextUp:
			Invoke("BreakChains", 2f);
			break;
		case ExpectedInstruction.NextLeft:
			Invoke("LoadNextLevel", timeBetweenInstructions-1);
			break;
		default:
			Invoke("ShowGUI", timeBetweenInstructions-0.5f);		
			Invoke("ShowInstruction", timeBetweenInstructions);
			break;
		}
	}

	/// <summary>
	/// Nearly stops the kid and swaps to the cutscene camera; the legs models swap at 5 s and the
	/// normal view returns at 14.5 s.
	/// </summary>
	void BreakChains() {
		originalSpeed = forrestKid.speed;
		forrestKid.speed = 0.01f;
		mainCamera.SetActive(false);
		cutSceneCamera.SetActive(true);
		cutSceneKids.SetActive(true);
		Invoke("EnableBrokenLegs", 5);
		forrestKidAnimator.SetTrigger("RunFree");
		Destroy(legs);
		Invoke("ReturnBreakChains", 14.5f);
	}
	
	void EnableBrokenLegs() {
		legsCutScene.SetActive(false);
		brokenLegsCutScene.SetActive(true);
	}
	
	void ReturnBreakChains() {
		// Restores the saved speed, then schedules the up prompt.
		forrestKid.speed = originalSpeed;
		cutSceneCamera.SetActive(false);
		cutSceneKids.SetActive(false);
		mainCamera.SetActive(true);
		Invoke("ShowGUI", timeBetweenInstructions-0.5f);		
		Invoke("ShowInstruction", timeBetweenInstructions);
	}
	
	void LoadNextLevel() {
		Application.LoadLevel(NextLevelToLoadName);
	}
	
}
