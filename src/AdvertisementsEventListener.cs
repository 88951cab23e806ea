/*
 * Logs Chartboost interstitial callbacks and MoPub Android ad callbacks to the Unity console.
 * Handlers are attached while the component is enabled and detached when it is disabled, so it
 * only logs while active.
 */
using UnityEngine;
using ChartboostSDK;

public class AdvertisementsEventListener : MonoBehaviour
{
    #region unity methods
    void OnEnable()
    {
        // Subscribing here pairs with the removals in OnDisable, so re-enabling does not add a
        // second copy of each handler.
        Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitialEvent;
        Chartboost.didCacheInterstitial += didCacheInterstitialEvent;
        Chartboost.didCloseInterstitial += didCloseInterstitialEvent;
        
        MoPubAndroidManager.onAdFailedEvent += adViewDidFailToLoadAdEvent;
        MoPubAndroidManager.onAdLoadedEvent += adViewDidLoadAdEvent;
    }
    
    
    void OnDisable()
    {
        // Static events hold a reference to this component, so without these removals a disabled
        // or destroyed object would still be called.
        Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitialEvent;
        Chartboost.didCacheInterstitial -= didCacheInterstitialEvent;
        Chartboost.didCloseInterstitial -= didCloseInterstitialEvent;
        
        MoPubAndroidManager.onAdFailedEvent -= adViewDidFailToLoadAdEvent;
        MoPubAndroidManager.onAdLoadedEvent -= adViewDidLoadAdEvent;
    }
    #endregion
    
    
    #region Chartboost Interstitial Delegate
    
    protected void didFailToLoadInterstitialEvent(CBLocation location, CBImpressionError error)
    {
        // Only the location is logged, and the error argument is not used.
        Debug.Log("didFailToLoadInterstitialEvent: " + location);
    }
    
    
    protected void didCacheInterstitialEvent(CBLocation location)
    {
        Debug.Log("didCacheInterstitialEvent: " + location);
    }
    
    
    protected void didCloseInterstitialEvent(CBLocation location)
    {
        Debug.Log("didCloseInterstitialEvent: " + location);
    }
    #endregion
    
    #region MoPubManager Events
    protected void adViewDidFailToLoadAdEvent()
    {
        Debug.Log("adViewDidFailToLoadAdEvent");
    }
    
    protected void adViewDidLoadAdEvent()
    {
        Debug.Log("adViewDidLoadAdEvent");
    }
    #endregion
}
