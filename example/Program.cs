// The start: does the host's part for a classic race on the engine stand-in (design: the host
// builds the scene Unity would load, runs the engine, presses the race buttons and delivers the
// checkpoint triggers), and prints what the game shows.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        EngineLoop.Reset();
        UnityEngine.Debug.logEnabled = false;
        Constants.SELECTED_TRACK = TrackNumber.Track1;
        Constants.SELECTED_RACE_MODE = RaceModes.ClassicMode;
        Constants.CURRENT_TRACK = 0;
        Console.WriteLine("Coins before the race: " + CashFlow.GetFormattedTotalCash());

        RaceScene scene = null;
        // The handler is attached before LoadLevel so the scene is built while the level loads;
        // scene is read right after and would still be null if SceneLoaded did not fire.
        EngineLoop.SceneLoaded += name => scene = RaceScene.Build();
        Application.LoadLevel(SingletonBase<TracksInfoProvider>.Instance.getTrackInfo(Constants.SELECTED_TRACK)._sceneName);
        Console.WriteLine("Scene: " + Application.loadedLevelName + ", " + Constants.SELECTED_RACE_MODE);

        GameUIController ui = scene.UI;
        string shown = string.Empty;
        bool boosted = false;
        // The loop runs at most 60 * 150 = 9000 steps of 1/60 s, which is 150 simulated seconds,
        // and ends early once the result screen is active in the hierarchy.
        for (int frame = 0; frame < 60 * 150 && !ui.ResultScreenUI.activeInHierarchy; frame++)
        {
            EngineLoop.Step(1f / 60f);
            // Checkpoints are delivered after the step, so the positions compared are the ones
            // this frame just produced.
            scene.DeliverCheckpoints();
            if (!ui.isGameStarted)
            {
                string lights = Lights(ui);
                if (lights.Contains("O"))
                {
                    Show(ref shown, "Start lights: " + lights);
                }
                // Before the start only the lights are reported, and only while at least one is
                // lit; lap and boost handling wait for isGameStarted.
                continue;
            }
            Show(ref shown, "Lap " + ui.UserLapsLabel.text + ", position " + ui.UserPosition.text);
            // The boost is pressed once, on the first frame the lap label starts with "2/".
            if (!boosted && ui.UserLapsLabel.text.StartsWith("2/"))
            {
                Console.WriteLine("  [boost pressed at " + ui.TimeLabel.text + ", speed " + ui.SpeedLabel.text + "]");
                ui.onBoost();
                boosted = true;
            }
            // The boost is released once the car's boostValue is spent and the bar is nearly
            // empty, with its fill under 0.01.
            if (boosted && scene.Initializer._userCar.GetComponent<CarController>().boostValue <= 0f && ui.boostBarFillSprite.fillAmount < 0.01f)
            {
                ui.OnBoostRelease();
            }
        }

        Console.WriteLine("Result: " + (ui.RaceWinSprite.gameObject.activeSelf ? "won" : "lost")
            + ", position " + ui.ResultsPositionLabel.text
            + ", total time " + ui.ResultsTotalLapTimeLabel.text
            + ", fastest lap " + ui.ResultsFastestLapTimeLabel.text);
        Console.WriteLine("Reward: " + ui.ResultsRewardLabel.text + " coins");
        Console.WriteLine("Coins after the race: " + CashFlow.GetFormattedTotalCash());
    }

    /// <summary>
    /// Builds one character per start light: "O" when the light is active and its alpha is above
    /// 0.5, "." otherwise. With the first two of four lit, the result is "OO..".
    /// </summary>
    private static string Lights(GameUIController ui)
    {
        string lights = string.Empty;
        foreach (GameObject light in ui._raceStartLights)
        {
            lights += light.activeSelf && light.GetComponent<UISprite>().alpha > 0.5f ? "O" : ".";
        }
        return lights;
    }

    private static void Show(ref string shown, string now)
    {
        // Only a change is printed, so the same line is not repeated every frame.
        if (now != shown)
        {
            Console.WriteLine(now);
            shown = now;
        }
    }
}
