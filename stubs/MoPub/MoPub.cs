// Stand-in for the MoPub plugin (an ad service, not rebuilt): one banner at the top or bottom, and
// a full-screen ad that is requested, then shown or hidden; nothing is drawn. The read-only
// properties and failNextRequest are the stand-in's control surface for hosts and tests.
public enum MoPubAdPosition
{
    TopCenter,
    BottomCenter
}

public static class MoPub
{
    /// <summary>
    /// Where the banner stands, or null when there is none.
    /// </summary>
    public static MoPubAdPosition? banner { get; private set; }

    public static bool interstitialLoaded { get; private set; }
    public static bool interstitialShown { get; private set; }

    /// <summary>
    /// When true, the next request fails.
    /// </summary>
    public static bool failNextRequest;

    public static void createBanner(MoPubAdPosition position)
    {
        banner = position;
        MoPubAndroidManager.Loaded();
    }

    public static void destroyBanner()
    {
        banner = null;
    }

    public static void requestInterstitialAd()
    {
        interstitialLoaded = !failNextRequest;
        failNextRequest = false;
        if (interstitialLoaded)
        {
            MoPubAndroidManager.Loaded();
        }
        else
        {
            MoPubAndroidManager.Failed();
        }
    }

    /// <summary>
    /// Shows the loaded full-screen ad; without one, the ad fails.
    /// </summary>
    public static void showInterstitialAd()
    {
        if (!interstitialLoaded)
        {
            MoPubAndroidManager.Failed();
            return;
        }
        interstitialLoaded = false;
        interstitialShown = true;
    }

    public static void hideInterstitialAd()
    {
        interstitialShown = false;
    }

    public static void Reset()
    {
        banner = null;
        interstitialLoaded = false;
        interstitialShown = false;
        failNextRequest = false;
    }
}
