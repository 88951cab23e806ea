/*
 * Tests of the player's car in a loaded race: driving, speed display, steering sensitivity, brake
 * and boost, wall contact, barrel rolls, audio and crashes. Each test loads a race through
 * RaceTest, usually runs to the green light, and then acts through UI callbacks, Input values,
 * SendMessage events or direct field writes. It then runs the engine loop and checks car fields,
 * UI widgets, camera values and audio clips. Steering is compared through TurnRate as a ratio
 * between two measured rates, so the absolute turn amount never enters the assertions.
 */
using UnityEngine;
using Xunit;

public class CarTests : RaceTest
{
    private CarController Car
    {
        get { return Ship(0).GetComponent<CarController>(); }
    }

    private Camera MainCamera
    {
        // The main camera is found by path under the camera rig, so the rig must keep a Pivot
        // child with a Main Camera child below it.
        get { return Scene.CameraRig.transform.Find("Pivot/Main Camera").GetComponent<Camera>(); }
    }

    /// <summary>
    /// The turn one physics step adds, from rest, with the input the car has read.
    /// </summary>
    private float TurnRate()
    {
        // The first step lets the car read the current input. Angular velocity is then cleared, so
        // the second step's y value is the turn from a single step alone and can be compared
        // between calls.
        EngineLoop.Step(0.02f);
        Ship(0).rigidbody.angularVelocity = Vector3.zero;
        EngineLoop.Step(0.02f);
        return Ship(0).rigidbody.angularVelocity.y;
    }

    [Fact]
    public void TheCarDrivesAndTiltSteersTimesTheSensitivity()
    {
        LoadRace(RaceModes.ClassicMode);
        RunToGreen();
        EngineLoop.Run(2f);
        Rigidbody body = Ship(0).rigidbody;
        Assert.True(body.velocity.z > 5f);
        // The label shows speed times 16 as three digits: 7.5 gives 120 and 5 gives 080. The meter
        // fill is speed over 21. The needle angle is 60 − speed × 2.237 × 2.4 wrapped into 0 to
        // 360, so a speed of 10 gives about 6.31.
        Assert.Equal((body.velocity.magnitude * 16f).ToString("000"), UI.SpeedLabel.text);
        Assert.Equal(body.velocity.magnitude / 21f, UI.SpeedoMeterFilledSprite.fillAmount, 3);
        Assert.Equal(Mathf.Repeat(60f - body.velocity.magnitude * 2.237f * 2.4f, 360f), UI.SpeedoMeterNeedle.transform.localEulerAngles.z, 1);

        // A sideways tilt of 0.5 is held while the sensitivity is set to 0 and then 1. The turn at
        // sensitivity 1 must be twice that at 0, and the positive check on 710 keeps the ratio
        // from passing on zero values.
        Input.acceleration = new Vector3(0.5f, 0f, 0f);
        PlayerPrefsUtility.SetSteeringSensivity(0f);
        Car.OnSteeringSensitivityChange();
        float slow = TurnRate();
        PlayerPrefsUtility.SetSteeringSensivity(1f);
        Car.OnSteeringSensitivityChange();

        Assert.Equal(2f, TurnRate() / slow, 2);
        Assert.True(slow > 0f);
    }

    [Fact]
    public void BrakeAndBoostExcludeEachOtherAndSetTheView()
    {
        LoadRace(RaceModes.ClassicMode);
        RunToGreen();
        EngineLoop.Run(2f);
        ProtectCameraFromWallClip clip = Scene.CameraRig.GetComponent<ProtectCameraFromWallClip>();
        FlareFlickering flare = Ship(0).transform.Find("TailLights/Flare").GetComponent<FlareFlickering>();
        // The flare array holds a null entry ahead of the real flare. The test expects braking
        // still to enable that flare with the null present.
        Car._flareFlickeringOnBrake = new FlareFlickering[] { null, flare };

        UI.onBrakePressed();
        EngineLoop.Run(0.5f);
        Assert.True(Car.brake);
        Assert.True(Car.tailLights.activeSelf);
        Assert.True(flare.enabled);
        Assert.True(clip.closestDistance > 0.8f);
        // Boost is pressed while braking and must be refused. Braking and boosting cannot overlap.
        UI.onBoost();
        Assert.False(Car.isUserUsingBoost);
        UI.onBrakeReleased();
        EngineLoop.Run(0.5f);
        Assert.False(Car.tailLights.activeSelf);
        Assert.False(flare.enabled);

        // A full bar is set before boosting. After 1 s the boost must widen the field of view,
        // pull the camera's closest distance under 0.8, enlarge the afterburner past 1.5 and start
        // draining the bar. After 7 s in all the bar is empty and boost has ended.
        Car.boostValue = 1f;
        float fieldOfView = MainCamera.fieldOfView;
        JetParticleEffect afterburner = Car.afterBurner.GetComponent<JetParticleEffect>();
        UI.onBoost();
        EngineLoop.Run(1f);
        Assert.True(Car.isUserUsingBoost);
        Assert.True(Car.particleEffectsBoost.activeSelf);
        Assert.False(Car.particleEffectsNormal.activeSelf);
        Assert.True(MainCamera.fieldOfView > fieldOfView);
        Assert.True(clip.closestDistance < 0.8f);
        Assert.True(afterburner.GetOriginalStartSize() > 1.5f);
        Assert.True(UI.boostBarFillSprite.fillAmount < 1f);

        EngineLoop.Run(6f);
        Assert.False(Car.isUserUsingBoost);
        Assert.True(Car.boostValue <= 0f);
        EngineLoop.Run(2f);
        Assert.True(afterburner.GetOriginalStartSize() < 1.1f);
    }

    [Fact]
    public void AWallContactDoublesTheSteering()
    {
        LoadRace(RaceModes.ClassicMode);
        RunToGreen();
        Input.acceleration = new Vector3(0.5f, 0f, 0f);
        float free = TurnRate();
        // The wall is an untagged object named Wall. Stay and exit events are sent by hand, and
        // each one changes the turn ratio at once: doubled while in contact, back to 1 after.
        Collision wall = new Collision(new GameObject("Wall").AddComponent<BoxCollider>());

        Ship(0).SendMessage("OnCollisionStay", wall);
        Assert.True(Car.isCollidingWithTheWall);
        Assert.Equal(2f, TurnRate() / free, 2);

        Ship(0).SendMessage("OnCollisionExit", wall);
        Assert.False(Car.isCollidingWithTheWall);
        Assert.Equal(1f, TurnRate() / free, 2);
    }

    [Fact]
    public void ABarrelRollTriggerRollsTheBodyOnce()
    {
        LoadRace(RaceModes.ClassicMode);
        GameObject body = Ship(0).transform.Find("VehicleModel").gameObject;
        // The trigger has a name but no tag. After 1 s the body must be more than 90 degrees from
        // level. After 2.2 s in all it must be level again within two decimals, with the iTween
        // component gone, which the iTween replacement does by destroying itself when its time
        // runs out.
        GameObject trigger = new GameObject("BarrelRollTrigger");
        trigger.AddComponent<BoxCollider>();

        Ship(0).SendMessage("OnTriggerEnter", trigger.GetComponent<Collider>());
        EngineLoop.Run(1f);
        Assert.False(Car.shouldRotate);
        Assert.True(Mathf.Abs(Mathf.DeltaAngle(body.transform.localEulerAngles.z, 0f)) > 90f);
        EngineLoop.Run(1.2f);
        Assert.Equal(0f, Mathf.DeltaAngle(body.transform.localEulerAngles.z, 0f), 2);
        Assert.Null(body.GetComponent<iTween>());
    }

    [Fact]
    public void CarAudioPlaysEngineBoostBrakeAndScrape()
    {
        LoadRace(RaceModes.ClassicMode);
        RunToGreen();
        CarAudioController audio = Ship(0).GetComponent<CarAudioController>();
        AudioSource[] sources = Ship(0).GetComponents<AudioSource>();
        // The test relies on the order of the audio sources on the ship: index 1 for the engine,
        // then boost, brake and scrape. Index 0 is not used here.
        AudioSource engine = sources[1], boost = sources[2], brake = sources[3], scrape = sources[4];
        Assert.True(engine.isPlaying && engine.loop);
        Assert.Same(audio._engineSound, engine.clip);

        Car.boostValue = 1f;
        // Starting boost swaps in the start clip and disables the engine source. After 0.6 s the
        // looping hold clip must have replaced it, and releasing boost plays the release clip and
        // re-enables the engine.
        UI.onBoost();
        Assert.Same(audio._boostStartSound, boost.clip);
        Assert.False(engine.enabled);
        EngineLoop.Run(0.6f);
        Assert.Same(audio._boostHoldSound, boost.clip);
        Assert.True(boost.loop);
        UI.OnBoostRelease();
        Assert.Same(audio._boostReleaseSound, boost.clip);
        Assert.True(engine.enabled);

        UI.onBrakePressed();
        EngineLoop.Run(0.6f);
        Assert.Same(audio._brakeHoldSound, brake.clip);
        UI.onBrakeReleased();
        Assert.Same(audio._brakeReleaseSound, brake.clip);

        Collision wall = new Collision(new GameObject("Wall").AddComponent<BoxCollider>());
        Ship(0).SendMessage("OnCollisionEnter", wall);
        // The collision enter and one physics step come before the stay, and the scrape sound is
        // expected only on the stay. The exit must stop it.
        EngineLoop.Step(0.02f);
        Ship(0).SendMessage("OnCollisionStay", wall);
        Assert.Same(audio._collisionStaySound, scrape.clip);
        Assert.True(scrape.isPlaying);
        Ship(0).SendMessage("OnCollisionExit", wall);
        Assert.False(scrape.isPlaying);
    }

    [Fact]
    public void AFastWallHitCrashesShakesRewindsAndGivesControlBack()
    {
        LoadRace(RaceModes.ClassicMode);
        RunToGreen();
        // Three seconds of driving give the car speed before the hit. The impact z and camera
        // position are recorded so that the rewind and the shake can be checked against them.
        EngineLoop.Run(3f);
        GameObject sensor = Ship(0).GetComponentInChildren<CrashCaller>().gameObject;
        GameObject wall = new GameObject("Wall");
        wall.tag = "Wall";
        CrashHandler crash = Ship(0).GetComponent<CrashHandler>();
        float impact = Ship(0).transform.position.z;
        Vector3 camera = Camera.main.transform.position;

        sensor.SendMessage("OnTriggerEnter", wall.AddComponent<BoxCollider>());
        Assert.True(crash.crashed);
        Assert.False(Car.enabled);
        EngineLoop.Step(1f / 60f);
        Assert.NotEqual(camera, Camera.main.transform.position);
        // 2.5 s into the crash the ship must sit behind the impact point. 1.6 s later control must
        // be back, with the car enabled and physics no longer kinematic.
        EngineLoop.Run(2.5f);
        Assert.True(Ship(0).transform.position.z < impact);
        EngineLoop.Run(1.6f);
        Assert.False(crash.crashed);
        Assert.True(Car.enabled);
        Assert.False(Ship(0).rigidbody.isKinematic);

        GameObject pillar = new GameObject("Pillar");
        pillar.tag = "Pillers";
        // At 5 units per second a second wall entry must not crash the car, but an object tagged
        // Pillers must crash it at that same speed.
        Ship(0).rigidbody.velocity = new Vector3(0f, 0f, 5f);
        sensor.SendMessage("OnTriggerEnter", wall.GetComponent<Collider>());
        Assert.False(crash.crashed);
        sensor.SendMessage("OnTriggerEnter", pillar.AddComponent<BoxCollider>());
        Assert.True(crash.crashed);
    }
}
