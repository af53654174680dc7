// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenColor, TweenPosition, TweenRotation, TweenScale),
// EventDelegate and IgnoreTimeScale: tweens run over frames in game time and report their end.
using System;
using System.Collections.Generic;
using UnityEngine;

// A parameterless callback kept in a list (UITweener.onFinished).
public class EventDelegate
{
	public delegate void Callback();

	readonly Callback mCallback;

	public EventDelegate(Callback callback)
	{
		mCallback = callback;
	}

	public void Execute()
	{
		if (mCallback != null) mCallback();
	}

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		Add(list, callback);
	}

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		if (callback != null) list.Add(new EventDelegate(callback));
	}

	// Runs a copy, so callbacks may change the list.
	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}
}

// Base of scripts that measure real time themselves.
public class IgnoreTimeScale : MonoBehaviour
{
	float mLastTime = -1f;

	// Real seconds since the previous call (0 on the first call).
	protected float UpdateRealTimeDelta()
	{
		float now = Time.realtimeSinceStartup;
		float delta = mLastTime < 0f ? 0f : now - mLastTime;
		mLastTime = now;
		return delta;
	}
}

// Moves a factor from 0 to 1 over `duration` seconds (after `delay`), eased by `method`, and hands it to OnUpdate.
// Once: at 1 the tween disables itself, then runs onFinished and sends callWhenFinished to eventReceiver.
// Loop starts over at 1; PingPong runs back and forth; neither ends.
public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public GameObject eventReceiver;
	public string callWhenFinished;
	// Tweens with a value of their own (TweenValue) call this with it.
	public Action<object> ActionValue;

	float mFactor;
	float mDirection = 1f;
	float mWaited;

	void Update()
	{
		float dt = Time.deltaTime;
		if (mWaited < delay)
		{
			mWaited += dt;
			return;
		}
		mFactor += mDirection * (duration > 0f ? dt / duration : 1f);
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = Mathf.Clamp01(2f - mFactor); mDirection = -1f; }
			else if (mFactor < 0f) { mFactor = Mathf.Clamp01(-mFactor); mDirection = 1f; }
		}
		else if (mFactor >= 1f)
		{
			mFactor = 1f;
			Sample(1f, true);
			Finish();
			return;
		}
		Sample(mFactor, false);
	}

	void Sample(float factor, bool isFinished)
	{
		float f = factor;
		if (method == Method.EaseIn) f = 1f - Mathf.Cos(f * Mathf.PI * 0.5f);
		else if (method == Method.EaseOut) f = Mathf.Sin(f * Mathf.PI * 0.5f);
		else if (method == Method.EaseInOut) f = 0.5f - 0.5f * Mathf.Cos(f * Mathf.PI);
		OnUpdate(f, isFinished);
	}

	// Disabled first, so a callback may start this same tween again; the receiver is taken before the
	// callbacks run, so a restart's new receiver is not called now.
	void Finish()
	{
		enabled = false;
		GameObject receiver = eventReceiver;
		string call = callWhenFinished;
		EventDelegate.Execute(onFinished);
		if (receiver != null && !string.IsNullOrEmpty(call))
			receiver.SendMessage(call, SendMessageOptions.DontRequireReceiver);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	// Back to the start (factor 0, delay to wait again); the next update samples it.
	public void ResetToBeginning()
	{
		mFactor = 0f;
		mDirection = 1f;
		mWaited = 0f;
	}

	public void SetOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Set(onFinished, del);
	}

	public void AddOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Add(onFinished, del);
	}

	// The tween of that type on the object (added if missing), restarted as a plain Once tween of that duration
	// with no finish receiver; method, delay and onFinished are kept.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.style = Style.Once;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.ResetToBeginning();
		comp.enabled = true;
		return comp;
	}
}

// Alpha of the widget on the same object.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.alpha : 1f; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from + (to - from) * factor;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		return comp;
	}
}

// Colour of the widget on the same object.
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	public Color value
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : Color.white; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Color.Lerp(from, to, factor);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		return comp;
	}
}

// Local position of the object.
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Vector3.Lerp(from, to, factor);
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.value;
		comp.to = pos;
		return comp;
	}
}

// Local rotation of the object, from and to as Euler angles.
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Quaternion value
	{
		get { return transform.localRotation; }
		set { transform.localRotation = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor);
	}

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.from = comp.value.eulerAngles;
		comp.to = rot.eulerAngles;
		return comp;
	}
}

// Local scale of the object.
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Vector3.Lerp(from, to, factor);
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		return comp;
	}
}
