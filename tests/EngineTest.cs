using System;
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from a fresh engine, fresh service stand-ins and the game's first-launch state.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected EngineTest()
    {
        EngineLoop.Reset();
        Debug.logEnabled = false;
        FB.Reset();
        // The Facebook account the tests sign in with, as the Graph API answers for it.
        FB.graph["/me"] = "{\"id\":\"100\",\"name\":\"Jane Doe\"}";
        FB.graph["/me/friends"] = "{\"data\":[{\"id\":\"11\",\"name\":\"Ann Lee\"},{\"id\":\"22\",\"name\":\"Bo\"}]}";
        Chartboost.Reset();
        MoPub.Reset();
        AppStore.Reset();
        Analytics.Reset();
        GameServer.Reset();
        Social.Reset();
        Constants.CURRENT_GAMESTATE = "Start";
        Constants.SELECTED_TRACK = TrackNumber.None;
        Constants.SELECTED_RACE_MODE = RaceModes.ClassicMode;
        Constants.CURRENT_TRACK = 0;
        Constants.NEXT_SCENE_TO_LOAD = string.Empty;
        Constants.APP_LAUNCHED = true;
        Constants.IS_RACE_FINISHED = false;
    }

    public void Dispose()
    {
        EngineLoop.Reset();
    }

    /// <summary>
    /// The body material of the selected car, on the player's car of a race.
    /// </summary>
    protected static Material Body(GameObject userCar)
    {
        Car car = CarInfoProvider.Instance.GetCarDetailsById(PlayerPrefsUtility.GetSelectedCarID());
        return userCar.transform.Find("VehicleModel/Model").gameObject.renderer.sharedMaterials.Single(m => m.name == car._bodyMaterialName);
    }

    /// <summary>
    /// A scene object holding a new component of the type.
    /// </summary>
    protected static T Make<T>(string name = null) where T : Component
    {
        return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
    }
}
