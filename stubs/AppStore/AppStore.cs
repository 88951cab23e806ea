// Stand-in for the app store's billing (a service, not rebuilt): a purchase by product id always
// answers unpaid, unless a test's own call to SetPaysForTesting makes it pay.
using System;
using System.Collections.Generic;

public static class AppStore
{
    private static bool _pays;

    /// <summary>
    /// The product ids asked for, in order.
    /// </summary>
    public static readonly List<string> requested = new List<string>();

    /// <summary>
    /// Asks to buy a product; the callback gets whether it was paid.
    /// </summary>
    public static void Purchase(string productId, Action<bool> paid)
    {
        requested.Add(productId);
        paid(_pays);
    }

    /// <summary>
    /// Asks to restore earlier purchases; the callback gets whether any were found.
    /// </summary>
    public static void RestorePurchases(Action<bool> restored)
    {
        requested.Add("restore");
        restored(_pays);
    }

    /// <summary>
    /// For a test's own call only: makes the store answer paid (or unpaid again).
    /// </summary>
    public static void SetPaysForTesting(bool pays)
    {
        _pays = pays;
    }

    public static void Reset()
    {
        _pays = false;
        requested.Clear();
    }
}
