/*
 * Finishes races and checks what follows: result labels, reward cash, stored rank and unlock,
 * leaderboard score, analytics, the delayed result screen with its interstitial, and the result
 * screen buttons. FinishClassicRace is the shared driver for the player. A test that needs an
 * opponent ahead moves it with Cross before calling the driver.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class RaceResultTests : RaceTest
{
    /// <summary>
    /// Drives the player over two laps, some seconds apart, to the finish.
    /// </summary>
    private void FinishClassicRace()
    {
        RunToGreen();
        // Nine crossings, 1 to 4 twice and then 1, make two laps. In classic mode each wait before
        // checkpoint 1 is 6 s and the others 3 s, so the waits total 6+3+3+3+6+3+3+3+6 = 36 s.
        foreach (int checkpoint in new[] { 1, 2, 3, 4, 1, 2, 3, 4, 1 })
        {
            EngineLoop.Run(checkpoint == 1 && Constants.SELECTED_RACE_MODE == RaceModes.ClassicMode ? 6f : 3f);
            Cross(0, checkpoint);
        }
    }

    [Fact]
    public void AClassicFinishShowsTheResultAndGivesTheReward()
    {
        // Track index 3 shows up as getCoins(3, 0), the key Track3Rank and leaderboard_race4.
        LoadRace(RaceModes.ClassicMode, TrackNumber.Track5, 3);

        FinishClassicRace();

        Assert.Equal("1st", UI.ResultsPositionLabel.text);
        int reward = SingletonBase<RewardsInfoProvider>.Instance.getCoins(3, 0);
        Assert.Equal(string.Format("{0:n0}", reward), UI.ResultsRewardLabel.text);
        Assert.Equal(reward, CashFlow.GetTotalCash());
        Assert.True(UI.RaceWinSprite.gameObject.activeSelf);
        Assert.False(UI.RaceLostSprite.gameObject.activeSelf);
        Assert.Equal(3, PlayerPrefsUtility.GetInt("RaceUnlocked"));
        Assert.Equal(1, PlayerPrefsUtility.GetInt("Track3Rank"));
        Assert.Equal("00:36:06", UI.ResultsTotalLapTimeLabel.text);
        Assert.Equal("00:14:60", UI.ResultsFastestLapTimeLabel.text);
        Assert.Equal(3610, Social.BestScore("leaderboard_race4"));
        Assert.Contains("end:Gameplay", Analytics.events);

        // Neither the result screen nor the interstitial appears at the finish; both are expected
        // 1.1 s later.
        Assert.False(UI.ResultScreenUI.activeSelf);
        Assert.False(MoPub.interstitialShown);
        EngineLoop.Run(1.1f);
        Assert.True(UI.ResultScreenUI.activeSelf);
        Assert.False(UI.GameUI.activeSelf);
        Assert.True(MoPub.interstitialShown);
    }

    [Fact]
    public void ALaterFinishKeepsTheBetterRankAndTheFurtherUnlock()
    {
        PlayerPrefsUtility.SetInt("Track2Rank", 1);
        PlayerPrefsUtility.SetInt("RaceUnlocked", 5);
        LoadRace(RaceModes.ClassicMode, TrackNumber.Track3, 2);
        // Opponent 1 crosses ten checkpoints before the player starts, so it finishes first and
        // the player comes 2nd.
        Cross(1, 1, 2, 3, 4, 1, 2, 3, 4, 1, 2);

        FinishClassicRace();

        Assert.Equal("2nd", UI.ResultsPositionLabel.text);
        Assert.True(UI.RaceLostSprite.gameObject.activeSelf);
        // The stored rank 1 and unlock 5 are kept rather than replaced by this 2nd place, which
        // pays place index 1.
        Assert.Equal(1, PlayerPrefsUtility.GetInt("Track2Rank"));
        Assert.Equal(5, PlayerPrefsUtility.GetInt("RaceUnlocked"));
        Assert.Equal(SingletonBase<RewardsInfoProvider>.Instance.getCoins(2, 1), CashFlow.GetTotalCash());
    }

    [Fact]
    public void ResultButtonsRestartLeaveShareAndShowTheBoard()
    {
        LoadRace(RaceModes.ClassicMode);
        string raceScene = Application.loadedLevelName;
        FinishClassicRace();
        EngineLoop.Run(1.1f);

        // The first press, with no login yet, sends Login; a second press sends Feed.
        UI.OnResultScreenShareButtonPressed();
        Assert.Equal("Login", FB.sent[0][0]);
        UI.OnResultScreenShareButtonPressed();
        Assert.Equal("Feed", FB.sent[FB.sent.Count - 1][0]);

        // The leaderboard button's output goes through Debug to the console, so it is captured
        // with logging on and Console.Out is put back afterwards.
        StringWriter console = new StringWriter();
        TextWriter original = Console.Out;
        Console.SetOut(console);
        Debug.logEnabled = true;
        UI.OnResultScreenLeaderboardButtonPressed();
        Console.SetOut(original);
        Assert.Contains("leaderboard_race1", console.ToString());

        UI.OnResultScreenRestartButtonPressed();
        Assert.Equal(raceScene, Constants.NEXT_SCENE_TO_LOAD);
        Assert.Equal("SceneTransition", Application.loadedLevelName);

        // The next scene is set to the race scene first, so NotEqual proves the Next button
        // replaced it.
        Constants.NEXT_SCENE_TO_LOAD = raceScene;
        UI.OnResultScreenNextButtonPressed();
        Assert.Equal(GameStates.Result.ToString(), Constants.CURRENT_GAMESTATE);
        Assert.NotEqual(raceScene, Constants.NEXT_SCENE_TO_LOAD);
        Assert.Equal("SceneTransition", Application.loadedLevelName);
    }
}
