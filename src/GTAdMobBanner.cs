using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// The banner advert at the bottom of the menus, through the banner service. It sits on the
/// Persistant object, so one banner serves every scene. Whether a banner is wanted (no-ads owned,
/// banners banned remotely) is decided by the callers.
/// </summary>
public class GTAdMobBanner : MonoBehaviour {

	public string adUnitId = "ca-app-pub-3940256099942544/6300978111";		// the banner service's published test unit

	private BannerView bannerView = null;

	/// <summary>
	/// Menus read this to lift their bottom buttons clear of the banner.
	/// </summary>
	public bool showing { get; private set; }

	public void ShowBanner () {
		// The banner is made and loaded once, then only shown and hidden.
		if (bannerView == null) {
			bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
			bannerView.LoadAd(new AdRequest.Builder().Build());
		}
		bannerView.Show();
		showing = true;
	}

	public void HideBanner () {
		if (bannerView != null) {
			bannerView.Hide();
		}
		showing = false;
	}

	/// <summary>
	/// Destroys the banner when the game quits; a later ShowBanner makes a new one.
	/// </summary>
	public void RemoveBanner () {
		if (bannerView != null) {
			bannerView.Destroy();
			bannerView = null;
		}
		showing = false;
	}
}
