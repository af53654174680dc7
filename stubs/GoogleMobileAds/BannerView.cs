// Stand-in for Google Mobile Ads' GoogleMobileAds.Api.BannerView. Ads are not rebuilt: the banner prints what
// would be on screen. A loaded banner is on screen until hidden, so LoadAd also prints it shown.
using System;

namespace GoogleMobileAds.Api
{
	public class BannerView
	{
		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
		}

		public void LoadAd(AdRequest request)
		{
			Console.WriteLine("[ads] banner loaded");
			Show();
		}

		public void Show()
		{
			Console.WriteLine("[ads] banner shown");
		}

		public void Hide()
		{
			Console.WriteLine("[ads] banner hidden");
		}
	}
}
