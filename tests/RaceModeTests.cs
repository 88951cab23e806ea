/*
 * Plays races through RaceTest's helpers and checks elimination rounds, pausing, the pause menu,
 * the ship reset button and the respawn of an opponent that leaves the floor. Each test loads a
 * race, runs to the green light, moves ships with Cross and Place, and advances time with
 * EngineLoop. It then reads the race UI, the ships' objects, and the stored cash and leaderboard
 * score. Ship 0 is the player's, as its boost and elimination show; ships 1 to 4 are opponents.
 */
using UnityEngine;
using Xunit;

public class RaceModeTests : RaceTest
{
    [Fact]
    public void EliminationRemovesTheLastShipEveryCountdownUntilThePlayerWins()
    {
        // The last argument, 0, is the track index: the reward is read as getCoins(0, …) and the
        // score lands on leaderboard_race1.
        LoadRace(RaceModes.EliminationMode, TrackNumber.Track1, 0);
        RunToGreen();
        for (int ship = 0; ship <= 4; ship++)
        {
            Cross(ship, 1, 2, 3);
        }

        EngineLoop.Run(25.5f);
        // By 25.5 s after green, the timer turns red ahead of the first elimination.
        Assert.Equal(Color.red, UI.TimeLabel.color);
        // Until the countdown ends, the ships stand past checkpoint 3 in the last fifth of the
        // lap, Opponent1 hindmost.
        float[] along = { 490f, 410f, 470f, 450f, 430f };
        // Ships are placed again before every frame, so their order holds while the engine moves
        // them. The loop allows up to 600 frames (10 s) and stops as soon as the label reads "5th
        // Eliminated!".
        for (int frame = 0; frame < 600 && UI.EliminationLabel.text != "5th Eliminated!"; frame++)
        {
            for (int ship = 0; ship <= 4; ship++)
            {
                // With these distances, ship 1 at 410 is furthest behind, so it is the one
                // expected to drop out.
                Place(ship, 0f, along[ship]);
            }
            EngineLoop.Step(1f / 60f);
        }

        Assert.Equal("5th Eliminated!", UI.EliminationLabel.text);
        Assert.False(Ship(1).activeSelf);
        // Four opponents minus the eliminated ship leaves three active.
        Assert.Equal(3, System.Linq.Enumerable.Count(Scene.Initializer._opponents, o => o.activeSelf));
        EngineLoop.Run(0.5f);
        // Within 0.5 s of the elimination the timer turns white again.
        Assert.Equal(Color.white, UI.TimeLabel.color);

        // Ships 0 and 2 get further checkpoints, so the next round removes ship 3 or 4 and ship 2
        // stays.
        Cross(0, 4, 1);
        Cross(2, 4);
        EngineLoop.Run(32f);
        Assert.Equal("4th Eliminated!", UI.EliminationLabel.text);
        Assert.True(Ship(2).activeSelf);
        // Two more rounds within 64 s remove the rest, four eliminations in all. That leaves the
        // player first, paid getCoins(0, 0), with a best score of 1.
        EngineLoop.Run(64f);

        Assert.All(Scene.Initializer._opponents, o => Assert.False(o.activeSelf));
        Assert.True(UI.RaceWinSprite.gameObject.activeSelf);
        Assert.Equal("1st", UI.ResultsPositionLabelElimination.text);
        int reward = SingletonBase<RewardsInfoProvider>.Instance.getCoins(0, 0);
        Assert.Equal(string.Format("{0:n0}", reward), UI.ResultsRewardLabelElimination.text);
        Assert.Equal(reward, CashFlow.GetTotalCash());
        Assert.Equal(1, Social.BestScore("leaderboard_race1"));
    }

    [Fact]
    public void ThePlayerEliminatedLosesAtOnce()
    {
        LoadRace(RaceModes.EliminationMode, TrackNumber.Track1, 0);
        RunToGreen();
        for (int ship = 1; ship <= 4; ship++)
        {
            // Only the opponents cross, so the player trails and is out in the first round by 30.2
            // s. The race ends at once in 5th, paying place index 4.
            Cross(ship, 1, 2);
        }

        EngineLoop.Run(30.2f);

        Assert.True(UI.RaceLostSprite.gameObject.activeSelf);
        Assert.Equal("5th", UI.ResultsPositionLabelElimination.text);
        Assert.All(Scene.Initializer._opponents, o => Assert.False(o.activeSelf));
        Assert.Equal(SingletonBase<RewardsInfoProvider>.Instance.getCoins(0, 4), CashFlow.GetTotalCash());
        // 3.1 s after losing, the player's ship is made kinematic and its controller is switched
        // off.
        EngineLoop.Run(3.1f);
        Assert.True(Ship(0).rigidbody.isKinematic);
        Assert.False(Ship(0).GetComponent<CarController>().enabled);
    }

    [Fact]
    public void PauseFreezesTheRaceUntilResume()
    {
        LoadRace(RaceModes.ClassicMode);
        RunToGreen();
        EngineLoop.Run(1f);
        // Boost is started before the pause; after pause and resume it must still be on.
        UI.onBoost();

        // Escape pauses: time scale 0, pause camera on, ship kinematic and muted. The timer text
        // stays the same over a second.
        Input.SetKeyDown(KeyCode.Escape);
        EngineLoop.Step(1f / 60f);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(UI.PauseCamera.activeSelf);
        Assert.False(UI.GameUI.activeSelf);
        Assert.True(Ship(0).rigidbody.isKinematic);
        Assert.All(Ship(0).GetComponents<AudioSource>(), source => Assert.Equal(0f, source.volume));
        string time = UI.TimeLabel.text;
        EngineLoop.Run(1f);
        Assert.Equal(time, UI.TimeLabel.text);

        UI.OnPauseMenuSettings();
        Assert.True(UI.SettingsUI.activeSelf);
        Assert.False(UI.PauseMenuUI.activeSelf);
        UI.OnSettingBackButtonPressed();
        Assert.True(UI.PauseMenuUI.activeSelf);
        UI.OnInfoButtonClick();
        EngineLoop.Run(1.1f);
        Assert.Equal(1f, UI.TutorialUI.GetComponent<UIPanel>().alpha);
        UI.OnTutorialExit();
        EngineLoop.Run(1.1f);
        Assert.Equal(0f, UI.TutorialUI.GetComponent<UIPanel>().alpha);

        // Escape while paused opens the exit popup; NO closes it so the resume below starts from
        // the pause menu.
        Input.SetKeyDown(KeyCode.Escape);
        EngineLoop.Step(1f / 60f);
        Assert.True(UI.exitPopup.activeSelf);
        UI.onExitPopupNO();

        UI.OnPauseMenuResume();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(UI.PauseCamera.activeSelf);
        Assert.True(UI.GameUI.activeSelf);
        // Resume restores every audio source to the stored SFX volume.
        Assert.All(Ship(0).GetComponents<AudioSource>(), source => Assert.Equal(PlayerPrefsUtility.GetSFXVolume(), source.volume));
        EngineLoop.Run(1f);
        Assert.NotEqual(time, UI.TimeLabel.text);
        UI.onPause();
        UI.OnPauseMenuResume();
        EngineLoop.Step(1f / 60f);
        Assert.True(Ship(0).GetComponent<CarController>().isUserUsingBoost);
    }

    [Fact]
    public void PauseMenuRestartsOrQuitsToTheGarage()
    {
        LoadRace(RaceModes.ClassicMode);
        string raceScene = Application.loadedLevelName;
        RunToGreen();
        UI.onPause();

        // Reset puts the time scale back to 1 and reloads the same race scene through
        // SceneTransition, logging the end of gameplay.
        UI.OnPauseMenuReset();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(raceScene, Constants.NEXT_SCENE_TO_LOAD);
        Assert.Equal("SceneTransition", Application.loadedLevelName);
        Assert.Contains("end:Gameplay", Analytics.events);

        LoadRace(RaceModes.ClassicMode);
        RunToGreen();
        UI.onPause();
        // Quit sets the Result state and a next scene other than the race.
        UI.OnPauseMenuQuit();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GameStates.Result.ToString(), Constants.CURRENT_GAMESTATE);
        Assert.NotEqual(raceScene, Constants.NEXT_SCENE_TO_LOAD);
        Assert.Equal("SceneTransition", Application.loadedLevelName);
    }

    [Fact]
    public void TheResetButtonPutsASlowCarAgainstAWallBackOnItsCheckpoint()
    {
        LoadRace(RaceModes.ClassicMode);
        RunToGreen();
        Cross(0, 1, 2);
        GameObject wall = new GameObject("Wall");
        wall.tag = "Wall";
        // A wall-tagged collider in lasting contact, with the ship stopped, makes the reset button
        // appear. Pressing it puts the ship on checkpoint 2, the last one passed.
        Ship(0).SendMessage("OnCollisionStay", new Collision(wall.AddComponent<BoxCollider>()));
        Ship(0).rigidbody.velocity = Vector3.zero;

        EngineLoop.Step(1f / 60f);
        Assert.True(UI.ShipResetButton.activeSelf);
        UI.OnUserShipResetButtonPressed();

        Assert.Equal(Checkpoint(2).position, Ship(0).transform.position);
    }

    [Fact]
    public void AnOpponentOffTheFloorForASecondIsRespawnedAfterALapsLastCheckpoint()
    {
        LoadRace(RaceModes.ClassicMode);
        RunToGreen();
        Cross(2, 1, 2, 3, 4);
        // After all four checkpoints, ship 2 is placed off the floor. It is still there at 0.9 s;
        // past 1 s it is moved to checkpoint 4's x with its model hidden.
        Place(2, 500f, 497f);

        EngineLoop.Run(0.9f);
        Assert.Equal(500f, Ship(2).transform.position.x);
        EngineLoop.Run(0.2f);

        Assert.Equal(Checkpoint(4).position.x, Ship(2).transform.position.x);
        Assert.False(Ship(2).transform.Find("ShipModel").GetComponent<MeshRenderer>().enabled);
    }
}
