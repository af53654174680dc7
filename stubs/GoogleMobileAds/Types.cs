// Stand-in for Google Mobile Ads' small GoogleMobileAds.Api types the game names: AdRequest and its Builder,
// AdSize, AdPosition, and the in-app purchase interface (ICustomInAppPurchase, PurchaseResolutionType) that the
// game's GoogleMobileAds.Android.CustomInAppPurchase implements.
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition { Bottom }

	/// <summary>How an in-app purchase offered by an ad ended; the game passes it on as an int.</summary>
	public enum PurchaseResolutionType
	{
	}

	public interface ICustomInAppPurchase
	{
		string ProductId { get; }
		void RecordResolution(PurchaseResolutionType resolution);
	}
}
