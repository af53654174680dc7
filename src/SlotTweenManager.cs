/*
 * Keeps a scene-wide table that maps each tween kind to an animation curve, filled in as an
 * inspector array. Awake stores the component in a static field so that the static get_curve can
 * scan the array in order and return the first curve whose type matches. Awake must have run
 * before any lookup.
 */
using UnityEngine;

[System.Reflection.ObfuscationAttribute(Exclude = true)]
public class SlotTweenManager : MonoBehaviour {

	//#####################################################################
	// PRIVATE VARIABLES (static)
	//#####################################################################
	
	private static SlotTweenManager instance;

	//#####################################################################
	// PUBLIC VARIABLES
	//#####################################################################
	
	public SlotTweenerType[] tweeners;
	
	//#####################################################################
	// UNITY FUNCTIONS
	//#####################################################################
	
	private void Awake() {
		// If several managers exist, the one whose Awake runs last is the one every lookup uses.
		instance = this;
	}
	
	//#####################################################################
	// PUBLIC FUNCTIONS (static)
	//#####################################################################
	
	public static AnimationCurve get_curve(ETweenType type) {
		
		for (int i = 0; i < instance.tweeners.Length; i++)
		{
			if(instance.tweeners[i].type == type) {
				return instance.tweeners[i].curve;
			}
		}
		
		// No entry matched, so callers such as SlotTweenScale.Begin receive a null curve.
		return null ;
		
	}	
}
