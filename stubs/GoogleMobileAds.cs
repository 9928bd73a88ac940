// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): the types the game's ad code names. No ad is
// shown; the game's full-screen ad goes through the Java bridge, which logs the call.
using System;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
    }

    public class InterstitialAd
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
