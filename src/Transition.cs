/*
 * Holds references to an overlay's widget, collider, loader sprite and loading label. isActive
 * reports false to every caller. OnTweenDone, when called, disables the collider and hides the
 * loader sprite.
 */
using UnityEngine;

[System.Reflection.ObfuscationAttribute(Exclude=true)]
public class Transition : MonoBehaviour {

	public UIWidget sprite;
	private static Transition instance;
	public BoxCollider collider;
	public UISprite spriteLoader;
	public UILabel labelLoading;
	
	//#####################################################################
	// UNITY FUNCTIONS
	//#####################################################################
	
	private void Awake() {
		
	}
	
	//#####################################################################
	// PUBLIC FUNCTIONS (static)
	//#####################################################################
	
	public static bool isActive() {
		
		return false;
	} 

	public static void Set(bool _enable) {		
		
	}
	
	[System.Reflection.ObfuscationAttribute(Exclude=true)]
	private void OnTweenDone() {
		collider.enabled = false;
		instance.spriteLoader.gameObject.active = false;
	}
}
