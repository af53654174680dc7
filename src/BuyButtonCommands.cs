/*
 * Turns a click on a buy button into a purchase: the product id comes from the object's name, so
 * "Button (buy)_5" buys "pack_5".
 */
using System;
using System.Reflection;
using OnePF;
using UnityEngine;
 
[Obfuscation(Exclude = true)]
public class BuyButtonCommands : MonoBehaviour {
	void Start() {
		
	}

	void Update() {
		
	}

	[Obfuscation(Exclude = true)]
	public void on_click() {
        if (gameObject.name.StartsWith("Button (buy)"))
        {
            string[] nameParts = gameObject.name.Split('_');
            OpenIABSlots.purchaseProduct("pack_" + nameParts[1]);
        }
	}
}
