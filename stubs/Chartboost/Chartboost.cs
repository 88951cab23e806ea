// Stand-in for the Chartboost SDK (an ad service, not rebuilt): interstitials are cached, shown
// and closed by location, raising the SDK's events; no ad is ever drawn. `shown`, `failNextCache`
// and closeInterstitial are the stand-in's control surface for hosts and tests.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
    public static class Chartboost
    {
        private static readonly HashSet<CBLocation> _cached = new HashSet<CBLocation>();

        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation> didCacheInterstitial;
        public static event Action<CBLocation> didCloseInterstitial;

        /// <summary>
        /// The interstitial on screen, or null.
        /// </summary>
        public static CBLocation shown { get; private set; }

        /// <summary>
        /// When true, caching fails as when no ad is found.
        /// </summary>
        public static bool failNextCache;

        public static void cacheInterstitial(CBLocation location)
        {
            if (failNextCache)
            {
                failNextCache = false;
                didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
                return;
            }
            _cached.Add(location);
            didCacheInterstitial?.Invoke(location);
        }

        public static bool hasInterstitial(CBLocation location)
        {
            return _cached.Contains(location);
        }

        /// <summary>
        /// Shows a cached interstitial (using up the cache); one that is not cached fails to load.
        /// </summary>
        public static void showInterstitial(CBLocation location)
        {
            if (!_cached.Remove(location))
            {
                didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
                return;
            }
            shown = location;
        }

        /// <summary>
        /// The player closes the interstitial on screen.
        /// </summary>
        public static void closeInterstitial()
        {
            CBLocation closed = shown;
            shown = null;
            if (closed != null)
            {
                didCloseInterstitial?.Invoke(closed);
            }
        }

        public static void Reset()
        {
            _cached.Clear();
            shown = null;
            failNextCache = false;
        }
    }
}
