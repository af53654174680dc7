// Stand-in for NGUI's NGUITools (adding widgets, playing a sound) and NGUIMath (texture coordinates).
using UnityEngine;

public static class NGUITools
{
	static AudioSource mSource;

	// A new child of go (named after the widget type, at the parent's origin) carrying a T drawn above the
	// widgets already below go.
	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = 0;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
			if (w.depth >= depth) depth = w.depth + 1;
		return AddWidget<T>(go, depth);
	}

	public static T AddWidget<T>(GameObject go, int depth) where T : UIWidget
	{
		var child = new GameObject(typeof(T).Name);
		child.transform.parent = go.transform;
		child.transform.localPosition = Vector3.zero;
		child.transform.localScale = Vector3.one;
		T widget = child.AddComponent<T>();
		widget.depth = depth;
		return widget;
	}

	// Plays the clip on one shared AudioSource (on an object "NGUI Sound") and returns that source.
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		if (clip == null) return null;
		if (mSource == null) mSource = new GameObject("NGUI Sound").AddComponent<AudioSource>();
		mSource.clip = clip;
		mSource.volume = volume;
		mSource.pitch = pitch;
		mSource.Play();
		return mSource;
	}
}

public static class NGUIMath
{
	// A pixel rectangle of a width x height texture as 0..1 texture coordinates.
	public static Rect ConvertToTexCoords(Rect rect, int width, int height)
	{
		if (width == 0 || height == 0) return rect;
		return new Rect(rect.x / width, rect.y / height, rect.width / width, rect.height / height);
	}
}
