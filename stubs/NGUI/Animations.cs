// Stand-in for NGUI's UISpriteAnimation (frame-by-frame sprite names), ActiveAnimation (a played Animation
// that reports its end) and AnimationOrTween.Direction.
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction { Forward = 1 }
}

// Steps the UISprite on its object through the atlas sprites whose names start with namePrefix (in name
// order), framesPerSecond a second; at the end it starts over when loop is set, else it stops.
public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;

	readonly List<string> mNames = new List<string>();
	UISprite mSprite;
	float mDelta;
	int mIndex;
	bool mActive = true;

	void Start()
	{
		RebuildSpriteList();
	}

	void Update()
	{
		if (!mActive || mSprite == null || mNames.Count < 2 || framesPerSecond <= 0) return;
		mDelta += Time.deltaTime;
		float rate = 1f / framesPerSecond;
		while (mDelta >= rate)
		{
			mDelta -= rate;
			if (++mIndex < mNames.Count) continue;
			if (loop) mIndex = 0;
			else
			{
				mIndex = mNames.Count - 1;
				mActive = false;
				break;
			}
		}
		mSprite.spriteName = mNames[mIndex];
	}

	public void RebuildSpriteList()
	{
		mSprite = GetComponent<UISprite>();
		mNames.Clear();
		if (mSprite == null || mSprite.atlas == null) return;
		foreach (UISpriteData d in mSprite.atlas.spriteList)
			if (d.name.StartsWith(namePrefix)) mNames.Add(d.name);
		mNames.Sort(string.CompareOrdinal);
	}

	// Back to the first frame (of the current prefix), playing.
	public void ResetToBeginning()
	{
		RebuildSpriteList();
		mActive = true;
		mIndex = 0;
		mDelta = 0f;
		if (mSprite != null && mNames.Count > 0) mSprite.spriteName = mNames[0];
	}
}

// Plays an Animation; once it has stopped playing, sends callWhenFinished to eventReceiver and disables itself.
public class ActiveAnimation : MonoBehaviour
{
	public GameObject eventReceiver;
	public string callWhenFinished;

	Animation mAnim;

	void Update()
	{
		if (mAnim != null && mAnim.isPlaying) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
	}

	public static ActiveAnimation Play(Animation anim, AnimationOrTween.Direction playDirection)
	{
		ActiveAnimation aa = anim.GetComponent<ActiveAnimation>();
		if (aa == null) aa = anim.gameObject.AddComponent<ActiveAnimation>();
		aa.mAnim = anim;
		anim.Play();
		aa.enabled = true;
		return aa;
	}
}
