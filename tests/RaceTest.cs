using UnityEngine;

/// <summary>
/// A race scene loaded as the game loads it, built by the example's host.
/// </summary>
public abstract class RaceTest : EngineTest
{
    protected RaceScene Scene;

    protected GameUIController UI
    {
        get { return Scene.UI; }
    }

    protected void LoadRace(RaceModes mode, TrackNumber track = TrackNumber.Track1, int race = 0)
    {
        Constants.SELECTED_RACE_MODE = mode;
        Constants.SELECTED_TRACK = track;
        Constants.CURRENT_TRACK = race;
        EngineLoop.SceneLoaded += name => Scene = RaceScene.Build();
        Application.LoadLevel(SingletonBase<TracksInfoProvider>.Instance.getTrackInfo(track)._sceneName);
        EngineLoop.Step(1f / 60f);
    }

    /// <summary>
    /// Runs until the green light has started the race.
    /// </summary>
    protected void RunToGreen()
    {
        EngineLoop.Run(4.1f);
    }

    protected GameObject Ship(int index)
    {
        return index == 0 ? Scene.Initializer._userCar : Scene.Initializer._opponents[index - 1];
    }

    protected Transform Checkpoint(int number)
    {
        return SingletonBase<TracksInfoProvider>.Instance.getTrackInfo(Constants.SELECTED_TRACK)._checkpoints.transform.GetChild(number - 1);
    }

    /// <summary>
    /// A ship passes checkpoints, as the physics would report it.
    /// </summary>
    protected void Cross(int ship, params int[] numbers)
    {
        foreach (int number in numbers)
        {
            Checkpoint(number).gameObject.SendMessage("OnTriggerEnter", Ship(ship).GetComponent<Collider>());
        }
    }

    protected void Place(int ship, float x, float z)
    {
        Ship(ship).transform.position = new Vector3(x, 0.8f, z);
    }
}
