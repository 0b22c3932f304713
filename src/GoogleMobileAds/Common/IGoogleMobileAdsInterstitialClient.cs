using UnityEngine;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Defines the functionalities offered by an Interstitial ad client.
    /// </summary>
    internal interface IGoogleMobileAdsInterstitialClient
    {
        /// <summary>
        /// Creates the interstitial ad.
        /// </summary>
        void CreateInterstitialAd(
            string adUnitId);

        /// <summary>
        /// Loads the ad.
        /// </summary>
        /// <param name="request">Request.</param>
        void LoadAd(
            GoogleMobileAds.Api.AdRequest request);

        /// <summary>
        /// Determines if the interstitial ad has loaded.
        /// </summary>
        bool IsLoaded();

        /// <summary>
        /// Shows the ad.
        /// </summary>
        void ShowInterstitial();

        /// <summary>
        /// Destroys the interstitial ad.
        /// </summary>
        void DestroyInterstitial();
    }
}
