/*
 * Drives whole race scenes through the engine loop and checks what the game sets up and reports:
 * the car and grid built from the selected race, the fallback when a scene holds a different
 * track, the start light sequence, position and wrong-way labels from checkpoint crossings, lap
 * closing with a delayed finish line, and the respawn of an opponent that goes backwards. Each
 * test loads through the shared race helpers, feeds crossings straight to the checkpoint triggers
 * and advances simulated time in fixed steps.
 */
using UnityEngine;
using Xunit;

public class RaceTests : RaceTest
{
    [Fact]
    public void SetupBuildsTheSelectedCarAndTheGrid()
    {
        // Car 1 is made current with its top speed upgrade at level 2 and a red body stored as
        // text, so the asserts below can trace each setting into the built car.
        PlayerPrefsUtility.SetInt("CurrentCarID", 1);
        CarInfoProvider.Instance.SetTopSpeedUpgradeCurrentLevel(1, 2);
        PlayerPrefsUtility.SetBodyColorForCarId(1, Color.red.ToString());

        // Race index 3 selects the progression entry that the opponents' accelerations are read
        // from below.
        LoadRace(RaceModes.EliminationMode, TrackNumber.Track2, 3);

        Car car = CarInfoProvider.Instance.GetCarDetailsById(1);
        GameObject userCar = Scene.Initializer._userCar;
        CarController controller = userCar.GetComponent<CarController>();
        Assert.StartsWith(car._prefabName, userCar.name);
        // Only the first upgrade list was raised, so acceleration comes from its third value while
        // turning and boost stay at their first values.
        Assert.Equal(car._upgradeInfo[0]._values[2], controller.normalAccelaration);
        Assert.Equal(car._upgradeInfo[1]._values[0], controller.rotationRate);
        Assert.Equal(car._upgradeInfo[3]._values[0], controller.boostAccelaration);
        Assert.Equal(Color.red, Body(userCar).GetColor("_DiffuseColor"));
        Assert.Same(userCar.transform, Scene.CameraRig.GetComponent<AutoCam>().target);

        // GetComponentsInChildren puts the start positions root itself at index 0, so the player's
        // slot is grid[1] and opponent i sits at grid[i + 1].
        Transform[] grid = SingletonBase<TracksInfoProvider>.Instance.getTrackInfo(TrackNumber.Track2)._startPositions.GetComponentsInChildren<Transform>(true);
        Assert.Equal(grid[1].position, userCar.transform.position);
        float[] accelerations = Object.FindObjectOfType<Progression>()._tracksProgression[3]._aiCarAcceleration;
        float[] turning = { 20f, 15f, 10f, 10f };
        for (int i = 1; i <= 4; i++)
        {
            AICarController ai = Ship(i).GetComponent<AICarController>();
            Assert.Equal(grid[i + 1].position, Ship(i).transform.position);
            Assert.Equal(turning[i - 1], ai.rotationRate);
            Assert.Equal(accelerations[i - 1], ai.normalAccelaration);
            // Opponents are held kinematic until the green light releases them.
            Assert.True(Ship(i).rigidbody.isKinematic);
        }
        Assert.True(Scene.Initializer.EliminationController.activeSelf);
    }

    [Fact]
    public void ATrackOfAnotherSceneFallsBackToTheScenesTrack()
    {
        // Track1 is selected while the scene of Track3 is loaded, so the setup has to correct the
        // selection and enable only Track3's checkpoints.
        Constants.SELECTED_TRACK = TrackNumber.Track1;
        EngineLoop.SceneLoaded += name => Scene = RaceScene.Build();
        Application.LoadLevel(SingletonBase<TracksInfoProvider>.Instance.getTrackInfo(TrackNumber.Track3)._sceneName);
        EngineLoop.Step(1f / 60f);

        Assert.Equal(TrackNumber.Track3, Constants.SELECTED_TRACK);
        Assert.True(SingletonBase<TracksInfoProvider>.Instance.getTrackInfo(TrackNumber.Track3)._checkpoints.activeSelf);
        Assert.False(SingletonBase<TracksInfoProvider>.Instance.getTrackInfo(TrackNumber.Track1)._checkpoints.activeSelf);
    }

    [Fact]
    public void ASceneSetToRaceWithoutOpponentsReleasesThePlayerAtTheGreenLight()
    {
        EngineLoop.SceneLoaded += name =>
        {
            Scene = RaceScene.Build();
            // The flag is set inside the load handler so it is already in place when RunToGreen
            // starts stepping the scene.
            Scene.Initializer._shouldIncludeAI = false;
        };
        Application.LoadLevel(SingletonBase<TracksInfoProvider>.Instance.getTrackInfo(TrackNumber.Track1)._sceneName);
        RunToGreen();

        Assert.True(UI.isGameStarted);
        Assert.False(Ship(0).rigidbody.isKinematic);
    }

    [Fact]
    public void StartLightsPlayInTurnThenTheGreenLightStartsTheRace()
    {
        LoadRace(RaceModes.ClassicMode);
        float pivotStart = Scene.CameraRig.transform.Find("Pivot").localPosition.z;
        float gridZ = Ship(0).transform.position.z;

        // At 0.5 s the first light is fading in and the second is still invisible; at 1.5 s the
        // first is gone, the second shows, and the race UI stays hidden with the player held.
        EngineLoop.Run(0.5f);
        Assert.True(UI._raceStartLights[0].GetComponent<UISprite>().alpha > 0f);
        Assert.Equal(0f, UI._raceStartLights[1].GetComponent<UISprite>().alpha);
        EngineLoop.Run(1f);
        Assert.False(UI._raceStartLights[0].activeSelf);
        Assert.True(UI._raceStartLights[1].GetComponent<UISprite>().alpha > 0f);
        Assert.False(UI.GameUI.activeSelf);
        Assert.True(Ship(0).rigidbody.isKinematic);

        // This brings the total to 4.1 s, the same point RunToGreen waits for.
        EngineLoop.Run(2.6f);
        Assert.True(UI.GameUI.activeSelf);
        Assert.True(UI.isGameStarted);
        Assert.Contains("begin:Gameplay", Analytics.events);
        Assert.All(Scene.Ships(), ship => Assert.False(ship.rigidbody.isKinematic));

        // One more second lets the camera pivot and the player move forward from the values taken
        // on the grid.
        EngineLoop.Run(1f);
        Assert.True(Scene.CameraRig.transform.Find("Pivot").localPosition.z > pivotStart);
        Assert.True(Ship(0).transform.position.z > gridZ);
    }

    [Fact]
    public void ProgressCountsCheckpointsInOrderAndRanksThePlayer()
    {
        LoadRace(RaceModes.ClassicMode);

        // Ship 1 has two checkpoints and the player one, so the player is second of five.
        Cross(1, 1, 2);
        Cross(0, 1);
        Assert.Equal("2/5", UI.UserPosition.text);

        // Crossing 3 before 2, plus crossings by ships 2 and 3, leave the player second with no
        // wrong-way label, even though the player is placed ahead of ship 2 on z.
        Cross(0, 3);
        Cross(2, 1);
        Place(0, 0f, 150f);
        Place(2, 0f, 100f);
        Cross(3, 1);
        Assert.Equal("2/5", UI.UserPosition.text);
        Assert.False(UI.WrongWayLabel.gameObject.activeSelf);

        // With checkpoint 2 the player's count ties ship 1's two and the label shows first; going
        // back to 1 raises the wrong-way label and moving on to 3 clears it.
        Cross(0, 2);
        Assert.Equal("1/5", UI.UserPosition.text);
        Cross(0, 1);
        Assert.True(UI.WrongWayLabel.gameObject.activeSelf);
        Cross(0, 3);
        Assert.False(UI.WrongWayLabel.gameObject.activeSelf);
    }

    [Fact]
    public void LapsCloseAfterTheLastCheckpointAndTheFinishLineShowsOnTheLastLap()
    {
        LoadRace(RaceModes.ClassicMode);
        Track track = SingletonBase<TracksInfoProvider>.Instance.getTrackInfo(TrackNumber.Track1);

        // A lap closes when checkpoint 1 is crossed after checkpoint 4: crossing 1 to 4 leaves the
        // label at 1/2, and the next 1 makes it 2/2.
        Cross(0, 1, 2, 3, 4);
        Assert.Equal("1/2", UI.UserLapsLabel.text);
        Cross(0, 1);
        Assert.Equal("2/2", UI.UserLapsLabel.text);
        Assert.False(track._finishLine.activeSelf);
        // The finish line appears only after a delay of about five seconds into the last lap.
        EngineLoop.Run(5.1f);
        Assert.True(track._finishLine.activeSelf);
    }

    [Fact]
    public void AnOpponentGoingBackwardsIsRespawnedOnTheCheckpointItReached()
    {
        LoadRace(RaceModes.ClassicMode);

        // Ship 3 reaches 2 and goes back to 1, which moves it onto checkpoint 2 with its model
        // hidden; the model is shown again within 1.1 s and is still shown 1.5 s later.
        Cross(3, 1, 2, 1);

        Assert.Equal(Checkpoint(2).position, Ship(3).transform.position);
        MeshRenderer mesh = Ship(3).transform.Find("ShipModel").GetComponent<MeshRenderer>();
        Assert.False(mesh.enabled);
        EngineLoop.Run(1.1f);
        Assert.True(mesh.enabled);
        EngineLoop.Run(1.5f);
        Assert.True(mesh.enabled);
    }
}
