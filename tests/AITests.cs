/*
 * Tests of the opponent ships' driving, sensing, boosting and hovering. Each test either loads a
 * race through the RaceTest base or wires a ship from bare objects. It then advances the engine
 * loop with EngineLoop.Run for spans of seconds or EngineLoop.Step for single frames, and asserts
 * on controller fields and rigidbody motion. Trigger and collision events are delivered by calling
 * SendMessage directly, so where a box sits matters only for the raycasts and physics that the
 * engine loop itself runs. The Box helper supplies the tagged colliders that serve as walls,
 * floors, checkpoints and canyon points.
 */
using UnityEngine;
using Xunit;

public class AITests : RaceTest
{
    /// <summary>
    /// Names the object after its tag as well as tagging it, and gives it a box collider sized by
    /// the local scale, so one call yields a wall, floor or trigger that both tag lookups and
    /// raycasts can find.
    /// </summary>
    private static GameObject Box(string tag, Vector3 position, Vector3 scale)
    {
        GameObject box = new GameObject(tag);
        box.tag = tag;
        box.AddComponent<BoxCollider>();
        box.transform.position = position;
        box.transform.localScale = scale;
        return box;
    }

    /// <summary>
    /// The two throttle samples are taken before the start light turns green. The test expects the
    /// throttle to rise between 0.5 s and 1 s and still sit below 1, so it ramps gradually rather
    /// than jumping to full.
    /// </summary>
    [Fact]
    public void AnOpponentRampsItsThrottleTurnsFromAWallAndBoosts()
    {
        LoadRace(RaceModes.ClassicMode);
        AICarController ai = Ship(1).GetComponent<AICarController>();
        EngineLoop.Run(0.5f);
        float early = ai.GetThrottleValue();
        EngineLoop.Run(0.5f);
        Assert.True(early > 0f && ai.GetThrottleValue() > early && ai.GetThrottleValue() < 1f);
        RunToGreen();

        // Both velocities are zeroed so that any spin seen after 0.1 s comes from the AI reacting
        // to the wall and not from leftover race motion.
        Ship(1).rigidbody.velocity = Vector3.zero;
        Ship(1).rigidbody.angularVelocity = Vector3.zero;
        // The box sits 2 units to the right (+x) and 3.6 units ahead (+z) in world axes. For a
        // ship facing +z, a negative y spin turns toward -x, away from the box.
        Box("Wall", Ship(1).transform.position + new Vector3(2f, 0f, 3.6f), Vector3.one);
        EngineLoop.Run(0.1f);
        Assert.True(Ship(1).rigidbody.angularVelocity.y < 0f);

        ai.onBoost();
        // A single 0.02 s physics step is enough for the expected swap to the boost clip and for
        // playback to start.
        EngineLoop.Step(0.02f);
        Assert.Same(ai.boostSound, Ship(1).audio.clip);
        Assert.True(Ship(1).audio.isPlaying);
        EngineLoop.Run(1f);
        Assert.Equal(ai.boostAccelaration, ai.accelaration);
        // The release is checked with no further step, so the normal acceleration and sound are
        // expected back at once.
        ai.OnBoostRelease();
        Assert.Equal(ai.normalAccelaration, ai.accelaration);
        Assert.Same(ai.normalSound, Ship(1).audio.clip);
    }

    /// <summary>
    /// normalAccelaration is set to 900 first so that the 800 expected on entry and the 1000
    /// expected 5.1 s later both differ from the normal value. The boxes sit at the origin because
    /// the triggers are fired by SendMessage, not by overlap.
    /// </summary>
    [Fact]
    public void CanyonPointsWidenAndRestoreAnOpponentsSensing()
    {
        LoadRace(RaceModes.ClassicMode, TrackNumber.Track3, 2);
        AICarController ai = Ship(1).GetComponent<AICarController>();
        ai.normalAccelaration = 900f;
        float angle = ai.raycastFront.transform.localEulerAngles.x;
        GameObject enter = Box("CanyonEnterPoint", Vector3.zero, Vector3.one);
        enter.AddComponent<CanyonTriggerPointsForAI>();
        GameObject exit = Box("CanyonExitPoint", Vector3.zero, Vector3.one);
        exit.AddComponent<CanyonTriggerPointsForAI>();

        // The player's ship, Ship(0), enters first to show that only an opponent's collider
        // changes the sensing threshold.
        enter.SendMessage("OnTriggerEnter", Ship(0).GetComponent<Collider>());
        Assert.NotEqual(10f, ai.extraThresholdInRaycasting);
        enter.SendMessage("OnTriggerEnter", Ship(1).GetComponent<Collider>());
        Assert.Equal(10f, ai.extraThresholdInRaycasting);
        Assert.Equal(800f, ai.accelaration);
        Assert.NotEqual(angle, ai.raycastFront.transform.localEulerAngles.x);
        EngineLoop.Run(5.1f);
        Assert.Equal(1000f, ai.accelaration);

        exit.SendMessage("OnTriggerEnter", Ship(1).GetComponent<Collider>());
        Assert.Equal(5f, ai.extraThresholdInRaycasting);
        // The front ray's pitch is compared to three decimals because it is restored through euler
        // angles, which can drift slightly in float.
        Assert.Equal(angle, ai.raycastFront.transform.localEulerAngles.x, 3);
    }

    /// <summary>
    /// Builds an AIController2 ship by hand with only the parts the test touches. The ship has a
    /// front-top ray object, two particle objects and two tagged sensor objects pointing back at
    /// the ship through AIShip. A 100 by 100 floor lies under it so that its raycasts hit ground.
    /// </summary>
    [Fact]
    public void ColliderSensorsPushAndSteerTheSecondAIAndItBrakesForWalls()
    {
        Box("Floor", new Vector3(0f, -0.5f, 0f), new Vector3(100f, 1f, 100f));
        GameObject ship = new GameObject("Opponent2");
        ship.tag = StringConstants.TAG_FOR_OPPONENT_CAR_COLLIDER;
        ship.transform.position = new Vector3(0f, 0.8f, 0f);
        ship.AddComponent<Rigidbody>();
        AIController2 ai = ship.AddComponent<AIController2>();
        ai.raycastObjectFrontTop = new GameObject("FrontTop");
        ai.raycastObjectFrontTop.transform.SetParent(ship.transform, false);
        ai.particleEffectsNormal = new GameObject("Normal");
        ai.particleEffectsBoost = new GameObject("Boost");
        GameObject left = new GameObject("LeftSensor");
        left.tag = StringConstants.TAG_FOR_LEFT_COLLIDER;
        left.AddComponent<AIColliderScripts>().AIShip = ship;
        GameObject frontLeft = new GameObject("FrontLeftSensor");
        frontLeft.tag = StringConstants.TAG_FOR_FRONT_LEFT_COLLIDER;
        frontLeft.AddComponent<AIColliderScripts>().AIShip = ship;
        EngineLoop.Step(0.02f);
        // After one frame the controller is expected to have set its rotation multiplier to 0.5.
        Assert.Equal(0.5f, ai.rotationRateMult);

        GameObject wall = Box("Wall", new Vector3(0f, 0.8f, 50f), Vector3.one);
        left.SendMessage("OnTriggerEnter", wall.GetComponent<Collider>());
        // A checkpoint box enters the same left sensor after the wall. The sideways push toward
        // +x, away from the left side, is still expected after the next step.
        left.SendMessage("OnTriggerEnter", Box("Checkpoint", Vector3.zero, Vector3.one).GetComponent<Collider>());
        EngineLoop.Step(0.02f);
        Assert.True(ship.rigidbody.velocity.x > 0f);

        frontLeft.SendMessage("OnTriggerEnter", wall.GetComponent<Collider>());
        // While a wall is in the front-left sensor, the expected inputs are 0.8 to the right, a
        // rotation rate of 240 and a vertical input of -1.5. The exit on 359 must put both inputs
        // back to zero.
        Assert.Equal(0.8f, ai.horizontalInput, 3);
        Assert.Equal(240f, ai.rotationRate, 3);
        Assert.Equal(-1.5f, ai.verticalInput);
        frontLeft.SendMessage("OnTriggerExit", wall.GetComponent<Collider>());
        Assert.Equal(0f, ai.horizontalInput);
        Assert.Equal(0f, ai.verticalInput);

        ship.transform.position = new Vector3(0f, 0.8f, 0f);
        ship.rigidbody.velocity = Vector3.zero;
        // With the ship reset to rest and the wall 3 units straight ahead, the test expects one
        // frame to be enough for the controller's own sensing to select the brake value.
        wall.transform.position = new Vector3(0f, 0.8f, 3f);
        EngineLoop.Step(0.02f);
        Assert.Equal(Constants.AI_BREAK_VALUE, ai.verticalInput);

        // A full bar boosts for about six seconds.
        EngineLoop.Run(10.5f);
        ai.onBoost();
        // Sampled at 4 s, inside the roughly six-second boost, and again at 6.5 s in all, after
        // it, so the boost effect must be on and then off.
        EngineLoop.Run(4f);
        Assert.True(ai.particleEffectsBoost.activeSelf);
        EngineLoop.Run(2.5f);
        Assert.False(ai.particleEffectsBoost.activeSelf);
    }

    [Fact]
    public void ThrustersHoldAShipAboveTheFloor()
    {
        // The car id is stored before LoadRace so that the race is built with that ship. Every
        // ship is then lifted 1 unit and, after 3 s of running, is expected to hover between 0.7
        // and 1.05 with almost no vertical speed.
        PlayerPrefsUtility.SetInt("CurrentCarID", 1);
        LoadRace(RaceModes.ClassicMode);
        foreach (GameObject ship in Scene.Ships())
        {
            ship.transform.position += new Vector3(0f, 1f, 0f);
        }

        RunToGreen();
        EngineLoop.Run(3f);

        foreach (GameObject ship in Scene.Ships())
        {
            Assert.InRange(ship.transform.position.y, 0.7f, 1.05f);
            Assert.InRange(ship.rigidbody.velocity.y, -0.2f, 0.2f);
        }
    }

    [Fact]
    public void TheStabilizerRightsARolledHull()
    {
        GameObject hull = new GameObject("Hull");
        // The hull is rolled 30 degrees about z. eulerAngles reports roll in the range 0 to 360,
        // so the check on 410 that roll lies between 0 and 29 means the hull turned back toward
        // level without passing it, because an overshoot would read near 359.
        hull.transform.rotation = Quaternion.Euler(0f, 0f, 30f);
        hull.AddComponent<Rigidbody>();
        hull.AddComponent<HoverStabilizer>();

        EngineLoop.Run(0.3f);

        Assert.True(hull.rigidbody.angularVelocity.z < 0f);
        float roll = hull.transform.eulerAngles.z;
        Assert.True(roll < 29f && roll > 0f);
    }
}
