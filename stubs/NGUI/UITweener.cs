// Stand-in for the NGUI UI library: UITweener, the base of the tweens (a 0..1 factor run over time).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
		BounceOut,
	}

	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public float duration = 1f;
	public float delay;
	public OnFinished onFinished;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor;
	bool mForward = true;
	bool mStarted;
	float mStartTime;

	// Public so the engine finds it on every subclass.
	public void Update()
	{
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = Time.time + delay;
		}
		if (Time.time < mStartTime)
		{
			return;
		}
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		mFactor = Mathf.Clamp01(mFactor + (mForward ? step : -step));
		Sample(mFactor);
		if (mForward ? mFactor < 1f : mFactor > 0f)
		{
			return;
		}
		enabled = false;
		if (onFinished != null)
		{
			onFinished(this);
		}
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
		{
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	// Runs on towards the end (forward) or back towards the start, from the current factor.
	public void Play(bool forward)
	{
		mForward = forward;
		enabled = true;
	}

	// Back to the start of the current direction (delay included), applied at once.
	public void Reset()
	{
		mStarted = false;
		mFactor = mForward ? 0f : 1f;
		Sample(mFactor);
	}

	void Sample(float factor)
	{
		OnUpdate(Ease(factor));
	}

	protected abstract void OnUpdate(float factor);

	float Ease(float f)
	{
		switch (method)
		{
			case Method.EaseIn:
				return 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - f));
			case Method.EaseOut:
				return Mathf.Sin(0.5f * Mathf.PI * f);
			case Method.EaseInOut:
				return f - Mathf.Sin(2f * Mathf.PI * f) / (2f * Mathf.PI);
			case Method.BounceIn:
				return Bounce(f);
			case Method.BounceOut:
				return 1f - Bounce(1f - f);
		}
		return f;
	}

	// Rises to 1 with three shrinking bounces.
	static float Bounce(float f)
	{
		if (f < 1f / 2.75f)
		{
			return 7.5625f * f * f;
		}
		if (f < 2f / 2.75f)
		{
			f -= 1.5f / 2.75f;
			return 7.5625f * f * f + 0.75f;
		}
		if (f < 2.5f / 2.75f)
		{
			f -= 2.25f / 2.75f;
			return 7.5625f * f * f + 0.9375f;
		}
		f -= 2.625f / 2.75f;
		return 7.5625f * f * f + 0.984375f;
	}

	// Adds the tween to go or reuses the one there, and starts it forward from the beginning.
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		UITweener tween = comp;
		tween.duration = duration;
		tween.mForward = true;
		tween.mStarted = false;
		tween.mFactor = 0f;
		tween.enabled = true;
		return comp;
	}
}
