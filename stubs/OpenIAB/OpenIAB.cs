// Stand-in for OpenIAB's OnePF.OpenIAB, the billing service. Billing is not rebuilt: it keeps the SKU map,
// reports billing as supported on init, and answers every purchase unpaid (purchaseFailedEvent, never
// purchaseSucceededEvent). Answers come at once, from inside the call.
using System;
using System.Collections.Generic;

namespace OnePF
{
	public static class OpenIAB
	{
		/// <summary>"store storeSku" by game SKU.</summary>
		static readonly Dictionary<string, string> storeSkus = new Dictionary<string, string>();

		public static void mapSku(string sku, string storeName, string storeSku)
		{
			storeSkus[sku] = storeName + " " + storeSku;
		}

		public static void init(Options options)
		{
			Console.WriteLine("[billing] init: billing supported");
			OpenIABEventManager.RaiseBillingSupported();
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			string storeSku;
			if (!storeSkus.TryGetValue(sku, out storeSku))
				storeSku = "unmapped";
			Console.WriteLine("[billing] purchase " + sku + ": not paid");
			OpenIABEventManager.RaisePurchaseFailed(-1, "purchase of " + sku + " (" + storeSku + ") not paid: no billing service here");
		}

		public static void consumeProduct(Purchase purchase)
		{
			Console.WriteLine("[billing] consume " + purchase.Sku);
			OpenIABEventManager.RaiseConsumePurchaseSucceeded(purchase);
		}

		public static void unbindService()
		{
			Console.WriteLine("[billing] unbind service");
		}
	}
}
