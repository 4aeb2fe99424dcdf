/*
 * Start creates a banner at the bottom and loads it together with a first interstitial.
 * ShowInterstitial shows the interstitial only if it has loaded, then requests a new one at once,
 * so a later call has an ad ready again.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleMobileAdsDemoScript : MonoBehaviour {
	//placeholders: the game's own ad unit ids go here
	const string bannerId = "banner-ad-unit-id";
	const string interstitialId = "interstitial-ad-unit-id";

	BannerView banner;
	InterstitialAd interstitial;

	void Start () {
		banner = new BannerView (bannerId, AdSize.Banner, AdPosition.Bottom);
		banner.LoadAd (new AdRequest.Builder ().Build ());
		RequestInterstitial ();
	}

	void RequestInterstitial () {
		interstitial = new InterstitialAd (interstitialId);
		interstitial.LoadAd (new AdRequest.Builder ().Build ());
	}

	public void ShowInterstitial () {
		if (interstitial.IsLoaded ()) {
			interstitial.Show ();
			RequestInterstitial ();
		}
	}

	public void showbanner () {
		banner.Show ();
	}

	public void hidebanner () {
		banner.Hide ();
	}
}
