/*
 * Animates a transform's local scale as a fixed base vector multiplied by a curve value over time,
 * then removes itself. Begin attaches the component, takes the curve for the tween type from
 * SlotTweenManager and stamps the start time. Start widens time_length to the latest keyframe.
 * Each Update adds the elapsed time and applies the scale. Past the end it sends the optional
 * finish message and destroys the component.
 */
using UnityEngine;
using System;

[System.Reflection.ObfuscationAttribute(Exclude=true)]
public class SlotTweenScale : MonoBehaviour {
	
	//#####################################################################
	// PUBLIC VARIABLES
	//#####################################################################
	
	public Vector3 from;
	public AnimationCurve curve;
	public float time;
	public float start_time;
	public float time_length;
	
	public Transform target;

	//#####################################################################
	// ADD ON DELEGATE (start, finish)
	//#####################################################################
	public GameObject eventReceiver;
	public string functionName;
	//#####################################################################
	
	
	//#####################################################################
	// UNITY FUNCTIONS
	//#####################################################################
	
	private void Start() {
		// time_length only grows here, so a value set before Start that is larger than every key
		// is kept. For example, with keys at 0, 0.3 and 0.5 and time_length 0, it ends at 0.5.
		foreach(Keyframe key in curve.keys) {
			
			if(key.time > time_length) {
				time_length = key.time;			
			}					
			
		}		
		
	}		
	
	private void Update() {
		
		// Adds only the time since the previous frame. With start_time 10.00 and Time.time 10.02,
		// time grows by 0.02, and start_time moves to 10.02 so the next frame adds just its own
		// share.
		time += (Time.time - start_time);
		start_time = Time.time;
		
		// The curve scales every axis of the base vector alike. For example, from (2,2,1) with the
		// curve at 1.5 gives (3,3,1.5).
		target.localScale = from * curve.Evaluate(time);

		// The frame that crosses the end has already applied the curve at that time, so the final
		// scale is the curve's value at or just past its last key.
		if(time >= time_length) {
			
			//#####################################################################
			// ADD ON DELEGATE (finish)
			//#####################################################################
			if(eventReceiver != null && !String.IsNullOrEmpty(functionName)) {
				// With DontRequireReceiver, no error is raised when the receiver has no method of
				// that name.
				eventReceiver.SendMessage(functionName,SendMessageOptions.DontRequireReceiver);
			}
			// Only this component is destroyed; the GameObject and its final scale remain.
			GameObject.Destroy(this);
			//#####################################################################
		}				
	}	
	

	/// <summary>
	/// Each call adds a separate component, so several tweens started on one object all write
	/// localScale every frame.
	/// </summary>
	public static SlotTweenScale Begin(GameObject go, ETweenType tweenType, Vector3 from)
	{
		if (go == null) 
			return null;
		
		SlotTweenScale comp = go.AddComponent<SlotTweenScale>();	// Add a new tween
		comp.target = go.transform;		
		comp.from = from;
		comp.curve = SlotTweenManager.get_curve(tweenType);
		comp.time = 0;
		comp.start_time = Time.time;
		
		return comp;
	}
	
} // class SlotTweenScale 
