// Stand-in for the Google Mobile Ads banner service (plain stand-in: a banner only logs and keeps
// a shown flag).
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize("Banner");
		public static readonly AdSize SmartBanner = new AdSize("SmartBanner");

		readonly string name;

		AdSize(string name) { this.name = name; }

		public override string ToString() { return name; }
	}

	public enum AdPosition { Top, Bottom }

	public class BannerView
	{
		readonly string adUnitId;
		bool shown;

		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			this.adUnitId = adUnitId;
			Debug.Log("BannerView (stand-in): " + size + " banner " + adUnitId + " at the " + position);
		}

		public void LoadAd(AdRequest request)
		{
			shown = true;	// a loaded banner shows itself, as on the device
			Debug.Log("BannerView (stand-in): loaded " + adUnitId);
		}

		public void Show()
		{
			shown = true;
			Debug.Log("BannerView (stand-in): shown " + adUnitId);
		}

		public void Hide()
		{
			if (shown)
				Debug.Log("BannerView (stand-in): hidden " + adUnitId);
			shown = false;
		}

		public void Destroy()
		{
			shown = false;
			Debug.Log("BannerView (stand-in): destroyed " + adUnitId);
		}
	}
}
