using Beltenex.Constants;
using GoogleMobileAds.Api;

namespace Beltenex
{
    /// <summary>
    /// Requests and shows the banner and the interstitial ads
    /// </summary>
    public class ADManager : Singleton<ADManager>
    {
        private BannerView m_banner;
        private InterstitialAd m_interstitial;

        // Methods

        /// <summary>
        /// Replaces the banner with a new one at this position and loads it
        /// </summary>
        public void RequestBanner(AdPosition position)
        {
#if UNITY_IPHONE
            string adUnitId = Values.IPHONE_BANNER_ID;
#else
            string adUnitId = Values.ANDROID_BANNER_ID;
#endif
            if (m_banner != null)
            {
                m_banner.Destroy();
            }

            m_banner = new BannerView(adUnitId, position);
            m_banner.LoadAd();
        }

        /// <summary>
        /// Hides the banner
        /// </summary>
        public void HideBanner()
        {
            if (m_banner != null)
            {
                m_banner.Hide();
            }
        }

        /// <summary>
        /// Loads an interstitial
        /// </summary>
        public void RequestInterstitial()
        {
#if UNITY_IPHONE
            m_interstitial = new InterstitialAd(Values.IPHONE_INTERSTATIAL_ID);
#else
            m_interstitial = new InterstitialAd(Values.ANDROID_INTERSTATIAL_ID);
#endif
            m_interstitial.LoadAd();
        }

        /// <summary>
        /// Shows the interstitial once it is loaded
        /// </summary>
        public void ShowInterstitial()
        {
            if (m_interstitial != null && m_interstitial.IsLoaded())
            {
                m_interstitial.Show();
            }
        }
    }
}
