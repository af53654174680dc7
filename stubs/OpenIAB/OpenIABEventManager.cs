// Stand-in for OpenIAB's OpenIABEventManager: the component whose static events carry the billing service's answers.
// The stand-in billing (OpenIAB.cs) raises them through the internal Raise* methods below; nothing here ever raises
// purchaseSucceededEvent (a purchase is never paid).
using System;
using OnePF;

public class OpenIABEventManager : UnityEngine.MonoBehaviour
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<Inventory> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<Purchase> purchaseSucceededEvent;
	/// <summary>Error code and message.</summary>
	public static event Action<int, string> purchaseFailedEvent;
	public static event Action<Purchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void RaiseBillingSupported()
	{
		if (billingSupportedEvent != null) billingSupportedEvent();
	}

	internal static void RaisePurchaseFailed(int errorCode, string errorMessage)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent(errorCode, errorMessage);
	}

	internal static void RaiseConsumePurchaseSucceeded(Purchase purchase)
	{
		if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
	}
}
