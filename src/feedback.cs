/*
 * Hides its own game object when SetInActive is called.
 */
using UnityEngine;

public class feedback : MonoBehaviour {
	
	public void SetInActive() {
		gameObject.SetActive (false);
	}
}
