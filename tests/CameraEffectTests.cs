/*
 * Tests of camera, visual-effect and ambient-sound components, each built in isolation with the
 * EngineTest helper Make. A test wires the public fields by hand, advances the engine loop in
 * frames or seconds, and checks transforms, active flags, material values or GUI output. Several
 * tests derive their expected values from the elapsed time, so the step sizes and run lengths are
 * part of each check. iTweenPath and the iTween replacement drive the path-flying test, and the
 * others depend only on the engine stubs.
 */
using UnityEngine;
using Xunit;

public class CameraEffectTests : EngineTest
{
    [Fact]
    public void TheIntroCameraMovesUntilATapHandsOverToTheMainCamera()
    {
        ScriptCameraMovement intro = Make<ScriptCameraMovement>();
        intro.ship = new GameObject("Ship");
        intro.ship.AddComponent<Rigidbody>();
        intro.ship.AddComponent<AudioSource>().enabled = false;
        intro.mainCameraObject = new GameObject("Main Camera");
        intro.panelGameUI = Make<UIPanel>();
        intro.panelStartCameraMovement = Make<UIPanel>();
        intro.textureBlackLayer = Make<UITexture>();
        intro.textureBlackLayer.gameObject.AddComponent<TweenAlpha>().enabled = false;

        // After one 1/60 s frame the intro must already have hidden the main camera and frozen the
        // ship by making it kinematic.
        EngineLoop.Step(1f / 60f);
        Assert.False(intro.mainCameraObject.activeSelf);
        Assert.True(intro.ship.rigidbody.isKinematic);
        EngineLoop.Run(1.5f);
        // The expected position is a straight-line blend of the first start and end points at 1.5
        // s over the first movement time. A 0.5 tolerance allows for frame steps, and the camera
        // is assumed to move linearly.
        Vector3 halfway = Vector3.Lerp(GameConstants.CAMERA_POSITIONS_START[0], GameConstants.CAMERA_POSITIONS_END[0], 1.5f / GameConstants.CAMERA_MOVEMENT_TIME[0]);
        Assert.True(Vector3.Distance(halfway, intro.transform.localPosition) < 0.5f);

        // A mouse press stands in for the tap. The 1.1 s that follows has to cover the whole
        // handover: main camera on, intro off, ship physics back, game panel shown.
        Input.SetMouseButtonDown(0);
        EngineLoop.Run(1.1f);
        Assert.True(intro.mainCameraObject.activeSelf);
        Assert.False(intro.gameObject.activeSelf);
        Assert.False(intro.ship.rigidbody.isKinematic);
        Assert.True(intro.panelGameUI.gameObject.activeSelf);
        Assert.False(intro.panelStartCameraMovement.gameObject.activeSelf);
    }

    [Fact]
    public void TheCameraShakesOnlyWhileBoostingFast()
    {
        GameObject car = new GameObject("Car");
        // The car object is inactive, so its own frame updates do not run. The test drives boost
        // purely through the controller's delegates, with a fixed forward speed of 12.
        car.SetActive(false);
        car.AddComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 12f);
        CarController controller = car.AddComponent<CarController>();
        SmoothRandomMovement shake = Make<SmoothRandomMovement>("Pivot");
        shake.SetTarget(car.transform);
        EngineLoop.Run(5f);
        Assert.False(shake.activateShaking);
        // Without boost the pivot is expected to settle at a local height of 0.16, checked to two
        // decimals.
        Assert.Equal(0.16f, shake.transform.localPosition.y, 2);

        controller._onBoostPressDelegate();
        EngineLoop.Run(0.5f);
        Assert.True(shake.activateShaking);
        // Two samples 0.5 s apart must differ, which shows the shake keeps moving rather than
        // holding one offset.
        Vector3 shaken = shake.transform.localPosition;
        EngineLoop.Run(0.5f);
        Assert.NotEqual(shaken, shake.transform.localPosition);

        controller._onBoostReleaseDelegate();
        EngineLoop.Step(1f / 60f);
        Assert.False(shake.activateShaking);
    }

    [Fact]
    public void RotateCameraOrbitsItsPoint()
    {
        RotateCamera orbit = Make<RotateCamera>();
        // With speed 1 the test expects 60 degrees of orbit about the origin after 1 s. The radius
        // must stay at 10 and the camera must keep facing the origin, along -position, within 2
        // degrees.
        orbit.RotationSpeed = 1f;
        orbit.transform.position = new Vector3(10f, 0f, 0f);

        EngineLoop.Run(1f);

        Assert.Equal(10f, orbit.transform.position.magnitude, 3);
        Assert.Equal(60f, Vector3.Angle(Vector3.right, orbit.transform.position), 1);
        Assert.True(Vector3.Angle(-orbit.transform.position, orbit.transform.forward) < 2f);
    }

    [Fact]
    public void AGlowPlaneFacesTheCamera()
    {
        Camera camera = Make<Camera>();
        // The camera sits at (0, 5, -5) looking at the origin. The plane's forward must point back
        // toward the camera, and the glow material must end up fully transparent.
        camera.transform.position = new Vector3(0f, 5f, -5f);
        camera.transform.LookAt(Vector3.zero);
        GlowPlaneOrient plane = Make<GlowPlaneOrient>();
        plane.m_Camera = camera;
        GameObject glow = new GameObject("Glow");
        glow.transform.SetParent(plane.transform, false);
        glow.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material("Glow") };

        EngineLoop.Step(1f / 60f);

        Assert.True(Vector3.Angle(-camera.transform.forward, plane.transform.forward) < 0.1f);
        Assert.Equal(0f, glow.renderer.material.color.a);
    }

    [Fact]
    public void AutoCamFollowsAndTurnsOnlyAboveTheLowerLimit()
    {
        // The target stands at x = 10 facing +x with a speed of 2, below the lower limit of 8. The
        // rig is expected to travel more than halfway to it in 1 s without yawing. Once the speed
        // becomes 10, above the limit, it must yaw past 30 degrees.
        GameObject target = new GameObject("Target");
        target.AddComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 2f);
        target.transform.position = new Vector3(10f, 0f, 0f);
        target.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        AutoCam rig = Make<AutoCam>();
        rig.SetTarget(target.transform);
        rig.SetTargetVelocityLowerLimit(8f);
        rig.setMoveSpeed(3f);

        EngineLoop.Run(1f);
        Assert.True(rig.transform.position.x > 5f);
        Assert.Equal(0f, rig.transform.eulerAngles.y, 3);

        target.rigidbody.velocity = new Vector3(10f, 0f, 0f);
        EngineLoop.Run(1f);
        Assert.True(rig.transform.eulerAngles.y > 30f);
    }

    [Fact]
    public void TheCameraStaysInFrontOfAWallButNotOfTheExemptTag()
    {
        ProtectCameraFromWallClip rig = Make<ProtectCameraFromWallClip>();
        GameObject pivot = new GameObject("Pivot");
        pivot.transform.SetParent(rig.transform, false);
        GameObject camera = new GameObject("Main Camera");
        camera.transform.SetParent(pivot.transform, false);
        // The camera hangs 4 units behind the pivot and the wall sits 2.5 units behind. The
        // expected local z is -2 with a closest distance of 0.5, and -3 with 3, so the larger
        // closest distance wins. Once the wall's tag is exempt, the camera returns to the full -4.
        camera.transform.localPosition = new Vector3(0f, 0f, -4f);
        GameObject wall = new GameObject("Wall");
        wall.tag = "Wall";
        wall.AddComponent<BoxCollider>();
        wall.transform.position = new Vector3(0f, 0f, -2.5f);
        rig.SetClosestDistance(0.5f);

        EngineLoop.Step(1f / 60f);
        Assert.Equal(-2f, camera.transform.localPosition.z, 3);
        rig.SetClosestDistance(3f);
        EngineLoop.Step(1f / 60f);
        Assert.Equal(-3f, camera.transform.localPosition.z, 3);
        rig.dontClipTag = "Wall";
        EngineLoop.Step(1f / 60f);
        Assert.Equal(-4f, camera.transform.localPosition.z, 3);
    }

    [Fact]
    public void AnimatedUVsScrollAndTint()
    {
        MeshRenderer renderer = Make<MeshRenderer>();
        Material material = new Material("Lava");
        material.SetColor("_TintColor", Color.blue);
        // The material starts with a blue tint. After 0.5 s the renderer's material copy is
        // expected to have scrolled its main texture offset to -0.5 and to carry a colour with red
        // 0.5 and green 1, repeated in _TintColor, with no _Emission property.
        renderer.sharedMaterials = new[] { material };
        renderer.gameObject.AddComponent<AnimatedUVs>();

        EngineLoop.Run(0.5f);

        Material used = renderer.materials[0];
        Assert.Equal(-0.5f, used.GetTextureOffset("_MainTex").x, 3);
        Assert.Equal(0.5f, used.color.r, 3);
        Assert.Equal(1f, used.color.g, 3);
        Assert.Equal(used.color, used.GetColor("_TintColor"));
        Assert.False(used.HasProperty("_Emission"));
    }

    [Fact]
    public void AnimationHandlerScalesByItsCurveThenGoes()
    {
        AnimationHandler animation = Make<AnimationHandler>();
        animation.TimeToRun = 2f;
        // The curve field is private, so reflection installs a straight ramp from 0 to 1. Halfway
        // through the 2 s run the expected scale is 1 + 0.5 × 5 = 3.5, and 2.1 s in all must have
        // destroyed the object.
        typeof(AnimationHandler).GetField("Animcurve", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(animation, new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)));

        EngineLoop.Run(1f);
        Assert.Equal(1f + 0.5f * 5f, animation.transform.localScale.x, 1);
        EngineLoop.Run(1.1f);
        // Assert.False on a GameObject relies on Unity's implicit bool conversion, which is false
        // once the object is destroyed.
        Assert.False(animation.gameObject);
    }

    [Fact]
    public void AFinishedParticleSystemRemovesItsObject()
    {
        ParticleSystem particles = Make<ParticleSystem>();
        // A non-looping system with a 1 s duration and a 0.5 s lifetime is spent by 1.5 s. The
        // object must survive at 1.4 s and be gone at 1.6 s, while the component on an object
        // without particles must leave that object alone.
        particles.loop = false;
        particles.duration = 1f;
        particles.startLifetime = 0.5f;
        particles.gameObject.AddComponent<ParticleSystemAutoDestroy>();
        ParticleSystemAutoDestroy without = Make<ParticleSystemAutoDestroy>();

        EngineLoop.Run(1.4f);
        Assert.True(particles.gameObject);
        EngineLoop.Run(0.2f);
        Assert.False(particles.gameObject);
        Assert.True(without.gameObject);
    }

    [Fact]
    public void AShipFliesItsPathAndClearsItsTrailsEachLap()
    {
        iTweenPath path = Make<iTweenPath>();
        path.pathName = "Loop";
        path.nodes.Add(Vector3.zero);
        // A single straight path runs from the origin to z = 100. The test expects z of about 32
        // after 10 s, rounded to whole units.
        path.nodes.Add(new Vector3(0f, 0f, 100f));
        GameObject trail = new GameObject("Trail");
        TrailRenderer trailRenderer = trail.AddComponent<TrailRenderer>();
        trailRenderer.time = 2f;
        MoveShipScript ship = Make<MoveShipScript>();
        ship.pathNames = new[] { "Loop" };
        ship.Trails = new[] { trail };

        EngineLoop.Run(10f);
        Assert.Equal(32f, ship.transform.position.z, 0);
        EngineLoop.Run(19.6f);
        bool cleared = false;
        // Up to ten frames are stepped, in case the lap end falls a few frames after the 29.6 s
        // run. A trail time of -1 marks the clearing frame, and on the next frame the time must be
        // back at 2 with the ship near the start.
        for (int frame = 0; frame < 10 && !cleared; frame++)
        {
            EngineLoop.Step(1f / 60f);
            cleared = trailRenderer.time == -1f;
        }
        Assert.True(cleared);
        Assert.True(ship.transform.position.z > 90f);
        EngineLoop.Step(1f / 60f);
        Assert.Equal(2f, trailRenderer.time);
        Assert.True(ship.transform.position.z < 1f);
    }

    [Fact]
    public void SoundTriggersTurnTheAmbientSoundsOnInTheValleyAndOffElsewhere()
    {
        GameObject player = new GameObject("Ship");
        player.tag = "Player";
        Collider ship = player.AddComponent<BoxCollider>();
        ScriptSoundTriggers valley = Make<ScriptSoundTriggers>("TriggerSoundValley");
        ScriptSoundTriggers other = Make<ScriptSoundTriggers>("TriggerSoundExit");
        // The two triggers share the same sound objects and differ only in the name given to Make.
        // What one switches is therefore visible through the other's fields.
        valley.soundWaterFall1 = other.soundWaterFall1 = new GameObject("Waterfall1");
        valley.soundWaterFall2 = other.soundWaterFall2 = new GameObject("Waterfall2");
        valley.soundBirdFlap = other.soundBirdFlap = new GameObject("Birds");
        valley.soundBirdFlap.SetActive(false);

        valley.SendMessage("OnTriggerEnter", ship);
        Assert.True(valley.soundBirdFlap.activeSelf);
        // A collider on an untagged object must not change anything. Only the ship tagged Player
        // switches the sounds.
        other.SendMessage("OnTriggerEnter", new GameObject("Rock").AddComponent<BoxCollider>());
        Assert.True(valley.soundBirdFlap.activeSelf);
        other.SendMessage("OnTriggerEnter", ship);
        Assert.False(valley.soundBirdFlap.activeSelf);
        Assert.False(valley.soundWaterFall1.activeSelf);
    }

    [Fact]
    public void FPSDisplayShowsTheFrameRate()
    {
        Make<FPSDisplay>();
        // Nothing is shown before 0.5 s. By 0.6 s the label must read 60.00 FPS, which the engine
        // loop produces by stepping at 60 frames per second.
        EngineLoop.Run(0.4f);
        Assert.Equal(string.Empty, GUI.lastLabel);
        EngineLoop.Run(0.2f);
        Assert.Equal(string.Format("{0:F2} FPS", 60f), GUI.lastLabel);
    }
}
