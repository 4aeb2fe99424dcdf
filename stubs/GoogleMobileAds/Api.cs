// A stand-in for the Google Mobile Ads SDK: no ad service is reached. Each ad hands its calls on to a StandInAdClient,
// which keeps whether the ad is loaded and shown and prints what a phone would show.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api {
	public class AdSize {
		public static readonly AdSize Banner = new AdSize ();
	}

	public class AdRequest {
		public class Builder {
			public AdRequest Build () {
				return new AdRequest ();
			}
		}
	}

	public class BannerView {
		readonly IGoogleMobileAdsBannerClient client = new StandInAdClient ();

		public BannerView (string adUnitId, AdSize adSize, AdPosition position) {
			client.CreateBannerView (adUnitId, adSize, position);
		}

		public void LoadAd (AdRequest request) {
			client.LoadAd (request);
		}

		public void Show () {
			client.ShowBannerView ();
		}

		public void Hide () {
			client.HideBannerView ();
		}
	}

	public class InterstitialAd {
		readonly IGoogleMobileAdsInterstitialClient client = new StandInAdClient ();

		public InterstitialAd (string adUnitId) {
			client.CreateInterstitialAd (adUnitId);
		}

		public void LoadAd (AdRequest request) {
			client.LoadAd (request);
		}

		public bool IsLoaded () {
			return client.IsLoaded ();
		}

		public void Show () {
			client.ShowInterstitial ();
		}
	}

	// The ad service's stand-in: an ad loads at once, and an interstitial is used up once it is shown.
	internal class StandInAdClient : IGoogleMobileAdsBannerClient, IGoogleMobileAdsInterstitialClient {
		AdPosition position;
		bool loaded, shown;

		public void CreateBannerView (string adUnitId, AdSize adSize, AdPosition position) {
			this.position = position;
		}

		public void CreateInterstitialAd (string adUnitId) {
		}

		public void LoadAd (AdRequest request) {
			loaded = true;
		}

		public bool IsLoaded () {
			return loaded && !shown;
		}

		public void ShowBannerView () {
			shown = true;
			Console.WriteLine ("Ad: banner shown at " + position);
		}

		public void HideBannerView () {
			shown = false;
			Console.WriteLine ("Ad: banner hidden");
		}

		public void DestroyBannerView () {
			loaded = shown = false;
		}

		public void ShowInterstitial () {
			if (IsLoaded ()) {
				shown = true;
				Console.WriteLine ("Ad: interstitial shown");
			}
		}

		public void DestroyInterstitial () {
			loaded = shown = false;
		}
	}
}
