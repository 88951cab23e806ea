/*
 * Checks the static game data providers and the cash store against the values and relations the
 * game relies on. It covers track lookup and switching off track objects, rewards by track and
 * finishing place, car prices and upgrade values that follow the stored level, and the cash total
 * with its formatted text. Each test reads the shared singleton instances, so it relies on the
 * fresh first-launch state that EngineTest sets up before every test.
 */
using UnityEngine;
using Xunit;

public class DataTests : EngineTest
{
    [Fact]
    public void TracksInfoProviderFindsTracksAndTurnsThemOff()
    {
        TracksInfoProvider tracks = SingletonBase<TracksInfoProvider>.Instance;

        Track second = tracks.getTrackInfo(TrackNumber.Track2);
        Assert.Equal(TrackNumber.Track2, second._trackNumber);
        // None has no track entry, so the lookup is expected to return null rather than throw.
        Assert.Null(tracks.getTrackInfo(TrackNumber.None));
        Assert.Equal(TrackNumber.Track3, tracks.getDefaultTrackForScene(tracks.getTrackInfo(TrackNumber.Track3)._sceneName)._trackNumber);
        Assert.Null(tracks.getDefaultTrackForScene("NoSuchScene"));
        // GetComponentsInChildren also returns the root's own Transform, so 6 means the
        // start-positions object plus five descendants.
        Assert.Equal(6, second._startPositions.GetComponentsInChildren<Transform>().Length);

        tracks.DisableAllCheckPointsAndStartPositions();

        // Track1 and Track5 serve as samples; after the call, each must have its start positions,
        // checkpoints and finish line inactive.
        foreach (TrackNumber number in new[] { TrackNumber.Track1, TrackNumber.Track5 })
        {
            Track track = tracks.getTrackInfo(number);
            Assert.False(track._startPositions.activeSelf);
            Assert.False(track._checkpoints.activeSelf);
            Assert.False(track._finishLine.activeSelf);
        }
    }

    [Fact]
    public void RewardsInfoProviderReadsRewardsByTrackTypeAndPosition()
    {
        RewardsInfoProvider rewards = SingletonBase<RewardsInfoProvider>.Instance;

        Reward[] firstTrack = rewards.getRewardsForLevel(TrackNumber.Track1);
        Assert.Equal(5, firstTrack.Length);
        Assert.Null(rewards.getRewardsForLevel(TrackNumber.Track6));
        // Assert.Same requires the very array element, so SecondPosition must map to index 1 of
        // the array getRewardsForLevel returns.
        Assert.Same(firstTrack[1], rewards.getReward(TrackNumber.Track1, RewardType.SecondPosition));
        Assert.Null(rewards.getReward(TrackNumber.Track7, RewardType.FirstPosition));
        // getCoins takes a track index, then a place index from 0. Here first place on track index
        // 3 pays more than second place, and first place on index 9 pays more than on index 0.
        Assert.True(rewards.getCoins(3, 0) > rewards.getCoins(3, 1));
        Assert.True(rewards.getCoins(9, 0) > rewards.getCoins(0, 0));
    }

    [Fact]
    public void CarInfoProviderFollowsTheStoredUpgradeLevels()
    {
        CarInfoProvider cars = CarInfoProvider.Instance;
        Car second = cars.GetCarDetailsById(1);
        int[] topSpeeds = second._upgradeInfo[(int)UpgradeType.TopSpeed]._values;
        Assert.Equal(0, cars.GetCarPrice(0));
        Assert.True(cars.GetCarPrice(1) > 0);
        Assert.Equal(second._name, cars.GetCarName(1));

        Assert.Equal(topSpeeds[0], cars.GetCurrentUpgradeValue(1, UpgradeType.TopSpeed));
        // Next is the value one level up. At level 3, the top index of _values, it stays at
        // topSpeeds[3] instead of running past the array, as the asserts after the set show.
        Assert.Equal(topSpeeds[1], cars.GetNextCurrentUpgradeValue(1, UpgradeType.TopSpeed));
        Assert.Equal(topSpeeds[3], cars.GetMaximumUpgradeValue(1, UpgradeType.TopSpeed));

        cars.SetTopSpeedUpgradeCurrentLevel(1, 3);
        Assert.Equal(3, cars.GetTopSpeedUpgradeCurrentLevel(1));
        Assert.Equal(topSpeeds[3], cars.GetCurrentUpgradeValue(1, UpgradeType.TopSpeed));
        Assert.Equal(topSpeeds[3], cars.GetNextCurrentUpgradeValue(1, UpgradeType.TopSpeed));
        // Levels are stored per car and per upgrade: raising car 1's top speed leaves car 0's top
        // speed and car 1's NOS at 0.
        Assert.Equal(0, cars.GetTopSpeedUpgradeCurrentLevel(0));
        Assert.Equal(0, cars.GetNosUpgradeCurrentLevel(1));
    }

    [Fact]
    public void CashFlowKeepsTheTotalAndGroupsThousands()
    {
        // Starting from zero cash, adding 30000 and taking off 4500 leaves 25500. That total must
        // also be written to PlayerPrefs under "TotalCash".
        CashFlow.AddCashToTotal(30000);
        CashFlow.DeductCashFromTotal(4500);

        Assert.Equal(25500, CashFlow.GetTotalCash());
        Assert.Equal(25500, PlayerPrefs.GetInt("TotalCash"));
        Assert.Equal(string.Format("{0:n0}", 25500), CashFlow.GetFormattedTotalCash());
        // At 25500 the "n0" format needs at least one group separator, whatever the current
        // culture.
        Assert.Contains(System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator, CashFlow.GetFormattedTotalCash());
    }
}
