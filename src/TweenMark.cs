/*
 * A scale animation that removes itself. Begin attaches it, takes the win curve from
 * SlotTweenManager and sets the play time to the curve's latest key time. Each frame then
 * multiplies the given scale by the curve value at the real-time elapsed time, until the component
 * destroys itself.
 */
using UnityEngine;

public class TweenMark : IgnoreTimeScale {
	float elapsedTime = 0;
	float playTime = 0;
	AnimationCurve curve;
	Vector3 m_scale = Vector3.one;

	void Update() {
		float delta = UpdateRealTimeDelta();
		elapsedTime += delta;
		
		transform.localScale = m_scale * curve.Evaluate(elapsedTime);

		if(elapsedTime >= playTime) {
			Destroy(this);
		}
	}


	static public TweenMark Begin(GameObject go, Vector3 scale) {
		TweenMark tween = go.AddComponent<TweenMark>();
		
		tween.curve = SlotTweenManager.get_curve(ETweenType.elemet_win);
		tween.m_scale = scale;
		
		foreach(Keyframe frame in tween.curve.keys) {
			if(frame.time > tween.playTime) {
				tween.playTime = frame.time;
			}
		}
		
		return tween;
	}
}
