// Stand-in for NGUI's UITweener: moves a factor from 0 to 1 (or back) over duration seconds after delay, handing it to OnUpdate each frame; a one-shot tween then runs onFinished and switches itself off.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDirection = 1f;
	float mDelayLeft;
	bool mStarted;

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= dt;
			if (mDelayLeft > 0f) return;
			dt = -mDelayLeft;
		}
		mFactor += duration > 0f ? mDirection * dt / duration : mDirection;

		if (style == Style.Loop && (mFactor > 1f || mFactor < 0f))
			mFactor -= Mathf.Floor(mFactor);
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mFactor = Mathf.Clamp01(mFactor);
			mDirection = -mDirection;
		}

		if (style == Style.Once && (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	// Back to the start of the current direction; the delay counts again.
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	// Adds the tween if missing and plays it once forward from the start.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}
