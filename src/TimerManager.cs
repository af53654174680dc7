/*
 * Tracks countdown timers keyed by ETimer, each with a target DateTime and an enabled flag, and
 * raises static events when a timer starts or expires. StartTimers attaches the component to a
 * given object and seeds the bonus and wheel timers from the player. It seeds the first-purchase
 * timer only if that time is still ahead, then checks everything once. A coroutine repeats the
 * check every 0.2 s. An enabled timer whose time has passed is disabled and reported once through
 * OnTimerExpire. TimerStart reloads the bonus or wheel time, re-enables it and raises
 * OnTimerStart. Views read state through GetTimerInfo and GetTimerString.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TimerManager : MonoBehaviour {
	
	//########################################################################
	// EVENTS
	//########################################################################
	public delegate void EventTimer(ETimer value);

	public static event EventTimer OnTimerStart = null;
	public static event EventTimer OnTimerExpire = null;

	//########################################################################
	// EVENTS CALL: 
	//########################################################################
	public static void TimerExpire(ETimer timer) {
		if(OnTimerExpire != null) {
			OnTimerExpire(timer);
		}
	}

	/// <summary>
	/// With no manager, or for a timer kind it does not hold, ti is null and nothing is reset, yet
	/// OnTimerStart still fires. Kinds other than bonus and wheel keep their time and flag.
	/// </summary>
	public static void TimerStart(ETimer timer) {
		TimerInfo ti = GetTimerInfo(timer);
		if(ti != null) {
			
			//update timers time : 
			switch(timer) {
				
				case ETimer.bonus :
					ti.time = World.player.get_next_bonus_time();
					ti.enabled = true;
					break;
				
				case ETimer.wheel_of_fortune :
					ti.time = World.player.get_next_wheel_time();
					ti.enabled = true;
					break;
				
				default :
					break;
			}
			
		}
		
		if(OnTimerStart != null) {
			OnTimerStart(timer);
		}
	}	
	
	
	//############################################################################################################
	//############################################################################################################
	//############################################################################################################
	private Dictionary<ETimer, TimerInfo> timers = new Dictionary<ETimer, TimerInfo>();
		
	
	public static void StartTimers(GameObject parent) {
		if(parent != null) {
			// AddComponent runs Awake, which already sets instance; InitTimers then reads
			// World.player, so the player must be initialised first.
			instance = parent.AddComponent<TimerManager>();
			instance.InitTimers();
			instance.CheckTimers();
		}
	}

	private void InitTimers() {
				
		timers.Add(ETimer.bonus, new TimerInfo(World.player.get_next_bonus_time()));
		timers.Add(ETimer.wheel_of_fortune, new TimerInfo(World.player.get_next_wheel_time()));
		
		// If the first-purchase time has already passed, that timer is never added, so
		// GetTimerInfo returns null for it and GetTimerString returns empty.
		if(World.player.get_first_pay_timer() > DateTime.Now) {
			timers.Add (ETimer.first_purchase, new TimerInfo(World.player.get_first_pay_timer()));
		}
		
	}
	
	//########################################################################
	private static TimerManager instance = null;	
	private void Awake() {
		instance = this;
	}
	
	private void Start() {
		StartCoroutine(UpdateTimers());
	}
	
	private IEnumerator UpdateTimers() {
		while(this.gameObject != null) {
			yield return new WaitForSeconds(0.2f);
			CheckTimers();
		}
		yield return 0;
	}
	
	private void CheckTimers() {
		foreach(KeyValuePair<ETimer, TimerInfo> item in timers) {
			if(item.Value.enabled) {
				if(DateTime.Now >= item.Value.time) {
					// Disabling the timer before raising the event means each expiry is reported
					// once, until TimerStart enables it again.
					item.Value.enabled = false;
					TimerExpire(item.Key);
				} 
			}
		}		
	}
	
	internal static TimerInfo GetTimerInfo(ETimer timer) {
		
		if(instance == null) 
			return null;
		
		foreach(KeyValuePair<ETimer, TimerInfo> item in instance.timers) {
			if(item.Key == timer) {
				return item.Value;
			}
		}
		return null;
	}
	
	internal static string GetTimerString(ETimer timer) {
		
		// Unlike GetTimerInfo, this reads instance without a null check, so it must only be called
		// after StartTimers.
		if(!instance.timers.ContainsKey(timer))
			return string.Empty;
		
		TimerInfo ti = instance.timers[timer];
		TimeSpan dif = ti.time.Subtract(DateTime.Now);
		if(dif.TotalSeconds <= 0) {
			return "0:00:00";
		}
		
		// Hours is the hours part within a day (0–23). A span of 1 h 5 m 9 s formats as "1:05:09".
		return dif.Hours.ToString() + ":" + dif.Minutes.ToString().PadLeft(2, '0') + ":" + dif.Seconds.ToString().PadLeft(2, '0');
	}
}

/// <summary>
/// A TimerInfo is shared by reference between the manager's dictionary and every TimerView that
/// fetched it, so changes made by CheckTimers and TimerStart are seen by those views.
/// </summary>
public class TimerInfo {
	public DateTime time;
	public bool enabled = true;
	
	public TimerInfo(DateTime time) {
		this.time = time;
	}
}
