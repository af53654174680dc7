/*
 * Wraps a Java in-app purchase object for the ads plugin, forwarding product id reads and
 * resolution reports to it through JNI calls.
 */
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Android
{
	internal class CustomInAppPurchase : ICustomInAppPurchase
	{
		private AndroidJavaObject purchase;

		public CustomInAppPurchase(AndroidJavaObject purchase)
		{
			this.purchase = purchase;
		}

		public string ProductId
		{
			get
			{
				return purchase.Call<string>("getProductId");
			}
		}

		public void RecordResolution(PurchaseResolutionType resolution)
		{
			purchase.Call("recordResolution", (int)resolution);
		}
	}
}
