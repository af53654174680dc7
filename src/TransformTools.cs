/*
 * Static helper that shows or hides a GameObject through SetActive.
 */
using UnityEngine;
using System.Xml.Serialization;

public class TransformTools {
	
	public static void SetActive(GameObject go, bool active) {
		go.SetActive(active);
	}
}
