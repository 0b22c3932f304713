namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Defines the callback events that are fired for different life cycle events
    /// related to the Ad such as when ad is loaded/failed to load etc.
    /// </summary>
    internal interface IAdListener
    {
        /// <summary>
        /// Each method raises the matching ad life-cycle event; a load failure carries its message.
        /// </summary>
        void FireAdLoaded();
        void FireAdFailedToLoad(string message);
        void FireAdOpened();
        void FireAdClosing();
        void FireAdClosed();
        void FireAdLeftApplication();
    }
}
