/*
 * Rotates its object continuously about Z, using deltaTime so the speed does not depend on frame
 * rate.
 */
using UnityEngine;

public class UISpinner : MonoBehaviour 
{
	//#####################################################################
	// UNITY FUNCTIONS
	//#####################################################################
	private void Update() 
	{	
		Vector3 angle = transform.localEulerAngles;
		// At 60 fps this is 300 / 60 = 5 degrees per frame, one full turn every 1.2 s.
		angle.z -= 300f * Time.deltaTime;
		transform.localEulerAngles = angle;
	}	
}
