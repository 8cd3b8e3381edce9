// Stand-in for NGUI's UITweener: moves a value from its start to its end over duration seconds while enabled
// (unscaled time when ignoreTimeScale); a one-shot tween then disables itself and runs onFinished.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDirection = 1f;
	float mWait;
	bool mStarted;
	bool mFinished;

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		// Enabled again after it ended: a one-shot tween plays again from the start.
		if (mFinished) ResetToBeginning();
		if (!mStarted)
		{
			mStarted = true;
			mWait = delay;
		}
		if (mWait > 0f)
		{
			mWait -= delta;
			if (mWait > 0f) return;
			delta = -mWait;
		}
		mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= (float)Math.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 2f - mFactor;
				mDirection = -1f;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mDirection = 1f;
			}
		}
		else if (mFactor >= 1f)
		{
			mFactor = 1f;
			OnUpdate(1f, true);
			mFinished = true;
			enabled = false;
			EventDelegate.Execute(onFinished);
			return;
		}
		OnUpdate(mFactor, false);
	}

	/// <summary>Sets the tweened value for factor 0 (from) to 1 (to).</summary>
	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Back to the start value; the delay counts again.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFinished = false;
		mFactor = 0f;
		mDirection = 1f;
		OnUpdate(0f, false);
	}

	public void PlayForward()
	{
		mDirection = 1f;
		enabled = true;
	}

	public void AddOnFinished(EventDelegate.Callback callback)
	{
		EventDelegate.Add(onFinished, callback);
	}
}
