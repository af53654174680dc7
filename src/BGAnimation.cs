/*
 * Pulses an NGUI texture's alpha with a ping-pong tween while a coroutine swaps its material
 * texture through BGAnimations every second, forever.
 */
using UnityEngine;
using System.Collections;

public class BGAnimation : MonoBehaviour {

	public Texture2D[] BGAnimations;

	UITexture tex;

	void Start () {
		tex = GetComponent<UITexture>();
		TweenAlpha t = TweenAlpha.Begin(gameObject, 0.5f, 0);
		t.style = UITweener.Style.PingPong;
		t.method = UITweener.Method.EaseOut;
		StartCoroutine (animate());
	}

	IEnumerator animate() {
		yield return new WaitForSeconds (0.5f);
		for (int i = 0; ; i++) {
			// Wraps back to the first frame after the last one.
			if(i>=BGAnimations.Length) {
				i=0;
			}
			tex.material.mainTexture = BGAnimations[i];
			yield return new WaitForSeconds (1.0f);
		}
	}
}
