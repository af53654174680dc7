/*
 * Shows a countdown label for one ETimer. It takes the shared TimerInfo from TimerManager in Awake
 * and again in Start, and subscribes to the manager's static start and expire events, removing
 * those handlers in OnDestroy. A coroutine refreshes the label every 0.5 s while the timer is
 * enabled.
 */
using UnityEngine;
using System.Collections;

[System.Reflection.ObfuscationAttribute(Exclude=true)]
public class TimerView : MonoBehaviour {
	
	public ETimer timerType;
	public UILabel labelTimer;
	private TimerInfo ti;
	
	internal bool isEnable() {
		return ti != null && ti.enabled;
	}
	
	private void Awake() {
		if(labelTimer == null)
			labelTimer = this.GetComponent<UILabel>();
		TimerManager.OnTimerStart += OnTimerStart;
		TimerManager.OnTimerExpire += OnTimerExpire;
		ti = TimerManager.GetTimerInfo(timerType);
		
		// A timer that is disabled or missing leaves the label's current text unchanged.
		if(isEnable() && labelTimer != null)
			labelTimer.text = TimerManager.GetTimerString(timerType);
		StartCoroutine("UpdateTimer");			
	}

	public void Start() {
		// Fetching again in Start picks up a timer registered between this view's Awake and Start.
		ti = TimerManager.GetTimerInfo(timerType);
	}
	
	private void OnTimerStart(ETimer timer) {
		if(timer == timerType) {
			Play();
		}
	}
	
	private void OnTimerExpire(ETimer timer) {
		if(timer == timerType) {
			Stop ();
		}
	}
	
	public void Play() {
		
	}
	
	public void Stop() {

	}
	
	private IEnumerator UpdateTimer() {
		while(this.gameObject != null) {
			yield return new WaitForSeconds(0.5f);
			
			if(isEnable() && labelTimer != null) {
				labelTimer.text = TimerManager.GetTimerString(timerType);
			}
		}
		yield return 0;
	}
	
	private void OnDestroy() {
		TimerManager.OnTimerStart -= OnTimerStart;
		// The events are static, so without unsubscribing they would keep calling this destroyed
		// view.
		TimerManager.OnTimerExpire -= OnTimerExpire;
	}
}
