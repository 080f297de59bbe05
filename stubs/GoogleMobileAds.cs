// Stand-in for the Google Mobile Ads plug-in: a banner is only printed as shown, hidden or
// destroyed; no ad service is reached.
using System;

namespace GoogleMobileAds.Api {

	public enum AdPosition { Bottom }

	public class AdSize {
		public static readonly AdSize Banner = new AdSize ();
	}

	public class AdRequest {
		public class Builder {
			public Builder AddTestDevice (string deviceId) { return this; }
			public AdRequest Build () { return new AdRequest (); }
		}
	}

	public class BannerView {
		readonly string adUnitId;

		public BannerView (string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }

		public void LoadAd (AdRequest request) { Console.WriteLine ("Ads: banner " + adUnitId + " shown"); }

		public void Hide () { Console.WriteLine ("Ads: banner " + adUnitId + " hidden"); }

		public void Destroy () { Console.WriteLine ("Ads: banner " + adUnitId + " destroyed"); }
	}
}
