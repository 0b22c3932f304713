// Stand-in for the ad plugin's ad classes that the first commit lacks (namespace GoogleMobileAds.Api).
// There is no ad service and no network: a requested ad is loaded at once, and showing it reports
// its ad unit id through Debug.Log.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    // Named by IGoogleMobileAdsBannerClient; no banner is ever made.
    public class AdSize { }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;
        public void Show() => UnityEngine.Debug.Log("Interstitial ad shown: " + adUnitId);
    }
}
