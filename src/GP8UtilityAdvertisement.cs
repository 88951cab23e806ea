using ChartboostSDK;

/// <summary>
/// The game's ads: interstitials by location name through Chartboost, banners and the full-screen
/// ad through MoPub.
/// </summary>
public static class GP8UtilityAdvertisement
{
	public static void CacheFullScreenAd ()
	{
		MoPub.requestInterstitialAd ();
	}

	public static void CacheInterstitial (string locationName)
	{
		Chartboost.cacheInterstitial (CBLocation.locationFromName (locationName));
	}

	public static bool HasCacheInterstitial (string locationName)
	{
		return Chartboost.hasInterstitial (CBLocation.locationFromName (locationName));
	}

	public static void ShowInterstitial (string locationName)
	{
		Chartboost.showInterstitial (CBLocation.locationFromName (locationName));
	}

	public static void ShowBannerAdsOnTop ()
	{
		MoPub.createBanner (MoPubAdPosition.TopCenter);
	}

	public static void ShowBannerAdsOnBottom ()
	{
		MoPub.createBanner (MoPubAdPosition.BottomCenter);
	}

	public static void RemoveBannerAds ()
	{
		MoPub.destroyBanner ();
	}

	/// <summary>
	/// The full-screen ad cached by CacheFullScreenAd.
	/// </summary>
	public static class FullScreen
	{
		public static void Show ()
		{
			MoPub.showInterstitialAd ();
		}

		public static void Hide ()
		{
			MoPub.hideInterstitialAd ();
		}
	}
}
