// Stand-in for Google Mobile Ads (an ad service): it fetches nothing, logs each request and keeps the banner and the
// interstitial last requested, and whether they are hidden, loaded or shown, for the host to read.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Bottom
    }

    public class BannerView
    {
        public static BannerView current;

        public readonly string adUnitId;
        public readonly AdPosition position;
        public bool hidden;

        public BannerView(string adUnitId, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        public void LoadAd()
        {
            current = this;
            Debug.Log("Banner requested: " + adUnitId + " at " + position);
        }

        public void Hide() => hidden = true;

        public void Destroy()
        {
            if (current == this)
                current = null;
        }
    }

    public class InterstitialAd
    {
        public static InterstitialAd current;

        public readonly string adUnitId;
        public bool loaded;
        public bool shown;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd()
        {
            loaded = true;
            current = this;
            Debug.Log("Interstitial requested: " + adUnitId);
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            shown = true;
            Debug.Log("Interstitial shown: " + adUnitId);
        }
    }
}
