using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Interface for forwarding calls from <c>AdView</c> to the Javascript.
    /// </summary>
    interface IGoogleMobileAdsBannerClient
    {
        /// <summary>
        /// Creates the banner view.
        /// </summary>
        /// <param name='adSize'>
        /// Ad size.
        /// </param>
        /// <param name='position'>
        /// Position.
        /// </param>
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        /// <summary>
        /// Load a new ad into the banner view.
        /// </summary>
        /// <param name='request'>
        /// Request.
        /// </param>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Show the banner view.
        /// </summary>
        void ShowBannerView();

        /// <summary>
        /// Hide banner view.
        /// </summary>
        void HideBannerView();

        /// <summary>
        /// Destroys the banner view and all its assets.
        /// </summary>
        void DestroyBannerView();
    }
}
