using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// An interface implemented by ad objects to receive event updates from the web player plugin.
    /// </summary>
    interface IAdListener
    {
        /// <summary>
        /// Called when an ad has successfully loaded.
        /// </summary>
        void FireAdLoaded();

        /// <summary>
        /// Called when an ad fails to load.
        /// </summary>
        void FireAdFailedToLoad(string message);

        /// <summary>
        /// Called when an ad has opened to take up the entire screen.
        /// </summary>
        void FireAdOpened();

        /// <summary>
        /// Called when an the rendered ad is about to close and restore control to the parent
        /// application.
        /// </summary>
        void FireAdClosing();

        /// <summary>
        /// Called when an ad has closed and control has been restored to the parent application.
        /// </summary>
        void FireAdClosed();

        /// <summary>
        /// Called when an ad click triggers a new application (i.e. Google Play) to launch.
        /// </summary>
        void FireAdLeftApplication();
    }
}
