/*
 * Pairs a tween kind with its curve; it is serializable so SlotTweenManager's inspector array can
 * hold it.
 */
using UnityEngine;

[System.Serializable]
public class SlotTweenerType {

	//#####################################################################
	// PUBLIC VARIABLES
	//#####################################################################	
	
	public ETweenType type;
	public AnimationCurve curve;

} // class SlotTweenerType
