/*
 * Checks the game's wrappers around store, ads, analytics, leaderboards and Facebook against
 * recording fakes: purchases add coins only when the fake store pays, ad caching and showing
 * report through the event listener, timed analytics events get begin and end prefixes,
 * leaderboards keep best scores, and Facebook calls go out only once logged in. Logged captures
 * console output with debug logging switched on, which is how the tests read what listeners and
 * callbacks print.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ChartboostSDK;
using UnityEngine;
using Xunit;

public class ServicesTests : EngineTest
{
    /// <summary>
    /// What the game logged while the action ran.
    /// </summary>
    private static string Logged(Action action)
    {
        // Console output goes to a private writer and debug logging is on only while the action
        // runs; the finally block restores the previous writer and turns logging off even if the
        // action throws.
        StringWriter console = new StringWriter();
        TextWriter original = Console.Out;
        Console.SetOut(console);
        Debug.logEnabled = true;
        try
        {
            action();
        }
        finally
        {
            Debug.logEnabled = false;
            Console.SetOut(original);
        }
        return console.ToString();
    }

    private UIInApp BuildStore()
    {
        UIInApp store = Make<UIInApp>();
        store.buttonRestorePurchases = Make<UIButton>();
        store.textureConnectingAppStore = Make<UITexture>();
        store._bronzeLabel = Make<UILabel>();
        store._silverLabel = Make<UILabel>();
        store._goldLabel = Make<UILabel>();
        store._platinumLabel = Make<UILabel>();
        store._labelTotalCoins = Make<UILabel>();
        // One step runs the store's startup with its labels and buttons already wired.
        EngineLoop.Step(1f / 60f);
        return store;
    }

    [Fact]
    public void AStorePackAddsNoCoinsUnlessTheStorePays()
    {
        UIInApp store = BuildStore();

        // Without paying, the gold request is recorded but adds no coins and leaves the connecting
        // texture hidden.
        store.onGoldPack();
        Assert.Equal("coins_gold", AppStore.requested[0]);
        Assert.Equal(0, CashFlow.GetTotalCash());
        Assert.False(store.textureConnectingAppStore.gameObject.activeSelf);

        AppStore.SetPaysForTesting(true);
        // Once the store pays, the bronze pack raises the total above zero and the coins label
        // shows the formatted total.
        store.onBronzePack();
        Assert.True(CashFlow.GetTotalCash() > 0);
        Assert.Equal(CashFlow.GetFormattedTotalCash(), store._labelTotalCoins.text);
    }

    [Fact]
    public void RemoveAdsAndRestoreReportTheirOwnStatus()
    {
        List<GP8InAppPurchaseStatus> statuses = new List<GP8InAppPurchaseStatus>();
        // The listener collects each reported status and is removed again before the asserts so it
        // does not stay attached to the static event.
        GP8UtilityInAppStoreKit.InAppsUtilityEvent listener = (status, coins) => statuses.Add(status);
        GP8UtilityInAppStoreKit.InAppsUtilityEventListener += listener;
        AppStore.SetPaysForTesting(true);
        GP8UtilityInAppStoreKit.ClickedPurchaseButtonForPackageType(GP8InAppPurchasePackageType.PackageTypeRemoveAds);
        GP8UtilityInAppStoreKit.ClickedPurchaseButtonForPackageType(GP8InAppPurchasePackageType.PackageTypeRestorePurchases);
        AppStore.SetPaysForTesting(false);
        GP8UtilityInAppStoreKit.ClickedPurchaseButtonForPackageType(GP8InAppPurchasePackageType.PackageTypeRemoveAds);
        GP8UtilityInAppStoreKit.InAppsUtilityEventListener -= listener;

        // Remove ads and restore succeed while paying, and remove ads fails once paying is
        // switched off; none of them adds coins.
        Assert.Equal(new[] { GP8InAppPurchaseStatus.InAppPurchaseCompletedForRemoveAds, GP8InAppPurchaseStatus.InAppPurchaseRestored,
                             GP8InAppPurchaseStatus.InAppPurchaseFailed }, statuses);
        Assert.Equal(0, CashFlow.GetTotalCash());
    }

    [Fact]
    public void AdsCacheShowAndCloseAndTheListenerLogsWhileEnabled()
    {
        AdvertisementsEventListener listener = Make<AdvertisementsEventListener>();
        Assert.False(GP8UtilityAdvertisement.HasCacheInterstitial("Garage"));
        // Caching is logged by the listener and marks the place as cached; showing it then
        // consumes the cache.
        string log = Logged(() => GP8UtilityAdvertisement.CacheInterstitial("Garage"));
        Assert.Contains("didCacheInterstitialEvent: Garage", log);
        Assert.True(GP8UtilityAdvertisement.HasCacheInterstitial("Garage"));

        GP8UtilityAdvertisement.ShowInterstitial("Garage");
        Assert.Equal("Garage", Chartboost.shown.ToString());
        Assert.False(GP8UtilityAdvertisement.HasCacheInterstitial("Garage"));
        Assert.Contains("didCloseInterstitialEvent: Garage", Logged(Chartboost.closeInterstitial));
        // Showing a place that was never cached logs a failed load instead.
        Assert.Contains("didFailToLoadInterstitialEvent: Settings", Logged(() => GP8UtilityAdvertisement.ShowInterstitial("Settings")));

        // Banners move between top and bottom center, and removing them leaves no banner.
        Assert.Contains("adViewDidLoadAdEvent", Logged(GP8UtilityAdvertisement.ShowBannerAdsOnTop));
        Assert.Equal(MoPubAdPosition.TopCenter, MoPub.banner);
        GP8UtilityAdvertisement.ShowBannerAdsOnBottom();
        Assert.Equal(MoPubAdPosition.BottomCenter, MoPub.banner);
        GP8UtilityAdvertisement.RemoveBannerAds();
        Assert.Null(MoPub.banner);
        // Full screen shows fail until an ad is cached; after caching, Show and Hide switch the
        // interstitial on and off.
        Assert.Contains("adViewDidFailToLoadAdEvent", Logged(GP8UtilityAdvertisement.FullScreen.Show));
        GP8UtilityAdvertisement.CacheFullScreenAd();
        GP8UtilityAdvertisement.FullScreen.Show();
        Assert.True(MoPub.interstitialShown);
        GP8UtilityAdvertisement.FullScreen.Hide();
        Assert.False(MoPub.interstitialShown);

        // With the listener disabled, the same cache event logs nothing.
        listener.enabled = false;
        Assert.DoesNotContain("didCacheInterstitialEvent", Logged(() => GP8UtilityAdvertisement.CacheInterstitial("Garage")));
    }

    [Fact]
    public void AnalyticsEventsAndTimedEventsReachTheService()
    {
        Dictionary<string, string> race = new Dictionary<string, string> { { "Mode", "ClassicMode" } };
        GP8UtilityAnalytics.AnalyticsLogEvent("Show Leaderboards");
        // Timed events are recorded with begin: and end: prefixes, and their parameters are kept
        // under the recorded event name.
        GP8UtilityAnalytics.AnalyticsLogTimedEventWithParameters("Gameplay", race);
        GP8UtilityAnalytics.AnalyticsEndTimedEventWithParameters("Gameplay", race);

        Assert.Equal(new[] { "Show Leaderboards", "begin:Gameplay", "end:Gameplay" }, Analytics.events);
        Assert.Equal("ClassicMode", Analytics.parameters["end:Gameplay"]["Mode"]);
    }

    [Fact]
    public void LeaderboardsTakeTimesAndPositionsAndShowBoards()
    {
        GP8UtilityLeaderboardsAndAchievements.PostTimeToLeaderboards("01:15:30", "times");
        GP8UtilityLeaderboardsAndAchievements.PostTimeToLeaderboards("01:14:05", "times");
        // For positions, 2 is kept over the later 5, so the lower value counts as best; time
        // strings are stored as numbers.
        GP8UtilityLeaderboardsAndAchievements.PostDataToLeaderboards(2, "positions");
        GP8UtilityLeaderboardsAndAchievements.PostDataToLeaderboards(5, "positions");

        Assert.Equal(7408, Social.BestScore("times"));
        Assert.Equal(2, Social.BestScore("positions"));
        // Loading all boards logs both names, while loading one by id logs only that one.
        string all = Logged(GP8UtilityLeaderboardsAndAchievements.LoadLeaderboards);
        Assert.Contains("times", all);
        Assert.Contains("positions", all);
        string one = Logged(() => GP8UtilityLeaderboardsAndAchievements.LoadLeaderboardById("positions"));
        Assert.Contains("positions", one);
        Assert.DoesNotContain("times", one);
    }

    [Fact]
    public void FacebookDialogsGoOutOnlyWhenLoggedIn()
    {
        Dictionary<string, string> invite = new Dictionary<string, string>
        {
            { "FacebookInviteTitle", "Race me" }, { "FacebookInviteMessage", "Come race" },
            { "FacebookInviteFilters", "[\"app_non_users\"]" }, { "FacebookInviteData", "race" },
            { "FacebookInviteExcludeIds", "11,22" }, { "FacebookInviteMaxFriends", "25" }
        };
        GP8UtilitySocialNetworks.SocialInviteFriends(invite);
        GP8UtilitySocialNetworks.SocialShare(invite);
        GP8UtilitySocialNetworks.SocialApiCallToGet("/me");
        GP8UtilitySocialNetworks.SocialDeepLink();
        GP8UtilitySocialNetworks.SocialLogEvent("Race", "Track", "Track1", 3f);
        // Every call made before login is dropped, so nothing is recorded.
        Assert.Empty(FB.sent);

        GP8UtilitySocialNetworks.SocialLogin();
        Assert.True(FB.IsLoggedIn);
        GP8UtilitySocialNetworks.SocialInviteFriends(invite);
        // The login records three calls, so the invite is at index 3, holding the message, the
        // filters parsed from their JSON text into a list, the exclude ids split on commas and the
        // friend limit parsed to 25.
        object[] request = FB.sent[3];
        Assert.Equal("AppRequest", request[0]);
        Assert.Equal("Come race", request[1]);
        Assert.Equal(new List<object> { "app_non_users" }, request[3]);
        Assert.Equal(new[] { "11", "22" }, request[4]);
        Assert.Equal(25, request[5]);

        // Empty exclude ids and an empty friend limit are passed on as null rather than as empty
        // values.
        invite["FacebookInviteMaxFriends"] = string.Empty;
        invite["FacebookInviteExcludeIds"] = string.Empty;
        GP8UtilitySocialNetworks.SocialInviteFriends(invite);
        Assert.Null(FB.sent[4][4]);
        Assert.Null(FB.sent[4][5]);

        GP8UtilitySocialNetworks.SocialShare(invite);
        // Share goes out as a feed dialog at index 5, and after the graph call and callback the
        // deep link lands at index 7.
        Assert.Equal("Feed", FB.sent[5][0]);
        FB.graph["/me"] = "{\"id\":\"7\"}";
        // A graph response is logged as a success with its body, and a callback carrying a texture
        // is logged as a texture.
        Assert.Contains("Success Response:\n{\"id\":\"7\"}", Logged(() => GP8UtilitySocialNetworks.SocialApiCallToGet("/me")));
        FBResult picture = new FBResult(null, null) { Texture = new Texture2D(1, 1) };
        Assert.Contains("Success Response: texture", Logged(() => GP8UtilitySocialNetworks.FacebookCallback(picture)));
        GP8UtilitySocialNetworks.SocialDeepLink();
        Assert.Equal("GetDeepLink", FB.sent[7][0]);
        GP8UtilitySocialNetworks.SocialLogEvent("Race", "Track", "Track1", 3f);
        // The logged event carries its value at index 2 and its parameter name and value as a
        // one-entry dictionary at index 3.
        Assert.Equal(3f, FB.sent[8][2]);
        Assert.Equal(new Dictionary<string, object> { { "Track", "Track1" } }, FB.sent[8][3]);

        GP8UtilitySocialNetworks.SocialLogout();
        Assert.False(FB.IsLoggedIn);
    }

    [Fact]
    public void AFailedOrCancelledLoginStaysLoggedOut()
    {
        // A login error is logged with its text and a cancel with its own message; both leave the
        // player logged out, and only a clean login reports success.
        FB.loginError = "network down";
        Assert.Contains("Error Response:\nnetwork down", Logged(GP8UtilitySocialNetworks.SocialLogin));
        Assert.False(FB.IsLoggedIn);

        FB.loginError = null;
        FB.loginCancelled = true;
        Assert.Contains("Login cancelled by Player", Logged(GP8UtilitySocialNetworks.SocialLogin));
        Assert.False(FB.IsLoggedIn);

        FB.loginCancelled = false;
        Assert.Contains("Login was successful!", Logged(GP8UtilitySocialNetworks.SocialLogin));
    }

    [Fact]
    public void LoginSuccessRegistersThePlayerWithFriendsFirstNames()
    {
        // Signs in with the account EngineTest gives the Graph API.
        Make<SettingsController>().OnSocialLogin();

        // The stored id and name come from the Graph account, and the registration holds the id,
        // the friend ids joined with commas and the friends' first names joined the same way.
        Assert.Equal("100", PlayerPrefs.GetString("FacebookId"));
        Assert.Equal("Jane", PlayerPrefs.GetString("FacebookName"));
        Assert.Equal(new[] { "100", "11,22", "Ann,Bo" }, GameServer.registrations[0]);
    }
}
