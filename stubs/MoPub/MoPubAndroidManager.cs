// Stand-in for the MoPub plugin (an ad service, not rebuilt): the events it raises.
using System;

public static class MoPubAndroidManager
{
    public static event Action onAdLoadedEvent;
    public static event Action onAdFailedEvent;

    internal static void Loaded()
    {
        onAdLoadedEvent?.Invoke();
    }

    internal static void Failed()
    {
        onAdFailedEvent?.Invoke();
    }
}
