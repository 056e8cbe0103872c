// Stand-in for NGUI's UITweener, TweenPosition and TweenRotation (the NGUI plug-in is not available here).
using System;
using UnityEngine;

// Runs a factor from 0 to 1 over its duration, frame by frame, and hands it to OnUpdate.
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public int tweenGroup;

	float mFactor;
	float mDirection = 1f;
	float mLastTime;

	protected abstract void OnUpdate(float factor, bool isFinished);

	protected void OnEnable()
	{
		mLastTime = Time.realtimeSinceStartup;
	}

	protected void Update()
	{
		float now = Time.realtimeSinceStartup;
		float delta = ignoreTimeScale ? now - mLastTime : Time.deltaTime;
		mLastTime = now;
		mFactor += duration > 0f ? mDirection * delta / duration : mDirection;
		if (style == Style.Loop && (mFactor > 1f || mFactor < 0f))
		{
			mFactor -= (float)Math.Floor(mFactor);
		}
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			// Bounces off the end it passed and runs back the other way.
			mFactor = Math.Clamp(mFactor > 1f ? 2f - mFactor : -mFactor, 0f, 1f);
			mDirection = -mDirection;
		}
		if (style == Style.Once && (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f))
		{
			mFactor = Math.Clamp(mFactor, 0f, 1f);
			OnUpdate(mFactor, true);
			enabled = false;
		}
		else
		{
			OnUpdate(mFactor, false);
		}
	}

	public void PlayForward()
	{
		mDirection = 1f;
		enabled = true;
	}

	// Back to the start of the current direction: 0 when playing forward, 1 when backward.
	public void ResetToBeginning()
	{
		mFactor = mDirection < 0f ? 1f : 0f;
		mLastTime = Time.realtimeSinceStartup;
		OnUpdate(mFactor, false);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localRotation = Quaternion.Euler(from * (1f - factor) + to * factor);
	}
}
