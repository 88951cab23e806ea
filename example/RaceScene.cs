// The start's host part: builds a race scene as Unity would load it (scenes are not written), and
// plays the track's geometry: it delivers the checkpoint triggers as the cars reach them. The race
// tests use this builder too.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A race scene: the camera rig, a floor, RaceSceneInitializer, GameplayProgressManager and
/// GameUIController with its widgets, the start lights' tweens wired to their handlers.
/// </summary>
public class RaceScene
{
    /// <summary>
    /// The circuit is laid out as a straight strip whose end joins its start: a car passing this
    /// distance along z comes round to the start of the strip.
    /// </summary>
    public const float CircuitLength = 500f;

    public RaceSceneInitializer Initializer;
    public GameplayProgressManager Progress;
    public GameUIController UI;
    public GameObject CameraRig;
    /// <summary>
    /// This is the EliminationModeScript on the initializer's EliminationController, which Build
    /// leaves inactive.
    /// </summary>
    public EliminationModeScript Elimination;
    /// <summary>
    /// Holds each ship's z as of the last DeliverCheckpoints call, after any wrap. A checkpoint
    /// fires when a ship moves from below the checkpoint's z to at or above it.
    /// </summary>
    private readonly Dictionary<GameObject, float> _lastZ = new Dictionary<GameObject, float>();

    /// <summary>
    /// Builds the race scene into the engine; its scripts start on the next frame.
    /// </summary>
    public static RaceScene Build()
    {
        RaceScene scene = new RaceScene();
        // The hierarchy is rig > Pivot > Main Camera. The camera is tagged MainCamera and sits 4
        // units behind the pivot on its local z.
        scene.CameraRig = new GameObject("Multipurpose Camera Rig");
        scene.CameraRig.AddComponent<AutoCam>();
        scene.CameraRig.AddComponent<ProtectCameraFromWallClip>();
        GameObject pivot = Child("Pivot", scene.CameraRig);
        pivot.AddComponent<SmoothRandomMovement>();
        GameObject mainCamera = Child("Main Camera", pivot);
        mainCamera.tag = "MainCamera";
        mainCamera.transform.localPosition = new Vector3(0f, 0f, -4f);
        mainCamera.AddComponent<Camera>();

        // The floor box is centred at z = 2.5 * 500 = 1250 and scaled 6 * 500 = 3000 long, so it
        // spans z from -250 to 2750. At y = -0.5 with height 1, a unit box's top lies at y = 0.
        GameObject floor = new GameObject("Floor");
        floor.tag = "Floor";
        floor.AddComponent<BoxCollider>();
        floor.transform.position = new Vector3(0f, -0.5f, CircuitLength * 2.5f);
        floor.transform.localScale = new Vector3(200f, 1f, CircuitLength * 6f);

        scene.Initializer = new GameObject("RaceSceneInitializer").AddComponent<RaceSceneInitializer>();
        scene.Initializer._cameraRig = scene.CameraRig;
        // The controller is made inactive before the elimination script is added, so that script's
        // Unity callbacks wait until the controller is activated.
        scene.Initializer.EliminationController = new GameObject("EliminationController");
        scene.Initializer.EliminationController.SetActive(false);
        scene.Elimination = scene.Initializer.EliminationController.AddComponent<EliminationModeScript>();

        // Progress and UI are wired to the initializer and to each other before Build returns, so
        // every reference is in place before the scripts' first frame.
        scene.Progress = new GameObject("GameplayProgressManager").AddComponent<GameplayProgressManager>();
        scene.Progress.raceSceneInitializer = scene.Initializer;
        scene.Elimination.progressManager = scene.Progress;

        // BuildUI reads Initializer and CameraRig, so it has to run after both are set.
        scene.UI = BuildUI(scene);
        scene.Progress.uiController = scene.UI;
        return scene;
    }

    private static GameUIController BuildUI(RaceScene scene)
    {
        GameObject root = new GameObject("UI Root");
        GameUIController ui = root.AddComponent<GameUIController>();
        ui.raceSceneInitializer = scene.Initializer;
        ui.MultipurposeCameraRig = scene.CameraRig;
        // The UI camera and the pause camera are children of the UI root; the pause camera starts
        // inactive.
        ui.MainUICamera = Child("UICamera", root);
        ui.MainUICamera.AddComponent<Camera>();
        ui.MainUICamera.AddComponent<UICamera>();
        ui.PauseCamera = Child("PauseCamera", root);
        ui.PauseCamera.AddComponent<Camera>();
        ui.PauseCamera.SetActive(false);

        ui.GameUI = Child("GameUI", root);
        Transform game = ui.GameUI.transform;
        ui.SpeedoMeterFilledSprite = Widget<UISprite>("Speedometer", game);
        ui.SpeedoMeterNeedle = Widget<UISprite>("Needle", game);
        ui.boostBarFillSprite = Widget<UISprite>("BoostBar", game);
        ui.NosSprite = Faded<UISprite>("Nos", game);
        ui.BrakeSprite = Faded<UISprite>("Brake", game);
        ui.AccelarationSprite = Faded<UISprite>("Accelaration", game);
        ui.TimeLabel = Widget<UILabel>("Time", game);
        // The tween is added disabled, so it does not play until something enables it.
        ui.TimeLabel.gameObject.AddComponent<TweenScale>().enabled = false;
        ui.TimeTextLabel = Widget<UILabel>("TimeText", game);
        ui.UserPosition = Widget<UILabel>("Position", game);
        ui.UserPosition.gameObject.AddComponent<TweenScale>().enabled = false;
        ui.WrongWayLabel = Widget<UILabel>("WrongWay", game);
        ui.WrongWayLabel.gameObject.SetActive(false);
        ui.UserLapsLabel = Widget<UILabel>("Laps", game);
        ui.UserLapsTextLabel = Widget<UILabel>("LapsText", game);
        ui.SpeedLabel = Widget<UILabel>("Speed", game);
        ui.ShipResetButton = Child("ResetButton", ui.GameUI);
        ui.raceControlsAutoAccelaration = Child("ControlsAuto", ui.GameUI);
        ui.raceControlsManualAccelaration = Child("ControlsManual", ui.GameUI);

        ui.EliminationUI = Child("EliminationUI", root);
        ui.EliminationLabel = Faded<UILabel>("EliminationLabel", ui.EliminationUI.transform);
        ui.EliminationUI.SetActive(false);

        // The result screen starts inactive, and its becoming active in the hierarchy is what the
        // example's frame loop waits for.
        ui.ResultScreenUI = Child("ResultScreen", root);
        Transform result = ui.ResultScreenUI.transform;
        ui.RaceWinSprite = Widget<UISprite>("Won", result);
        ui.RaceLostSprite = Widget<UISprite>("Lost", result);
        ui.TimeLabelFinish = Widget<UILabel>("FinishTime", result);
        // Classic and elimination results each get their own position and reward labels under the
        // result screen.
        ui.ClassicModeResultUI = Child("Classic", ui.ResultScreenUI);
        ui.ResultsPositionLabel = Widget<UILabel>("Position", ui.ClassicModeResultUI.transform);
        ui.ResultsRewardLabel = Widget<UILabel>("Reward", ui.ClassicModeResultUI.transform);
        ui.ResultsFastestLapTimeLabel = Widget<UILabel>("FastestLap", ui.ClassicModeResultUI.transform);
        ui.ResultsTotalLapTimeLabel = Widget<UILabel>("TotalTime", ui.ClassicModeResultUI.transform);
        ui.EliminationModeResultUI = Child("Elimination", ui.ResultScreenUI);
        ui.ResultsPositionLabelElimination = Widget<UILabel>("Position", ui.EliminationModeResultUI.transform);
        ui.ResultsRewardLabelElimination = Widget<UILabel>("Reward", ui.EliminationModeResultUI.transform);
        ui.ResultScreenUI.SetActive(false);
        ui.FinishUI = Child("FinishUI", root);

        ui.PauseMenuUI = Child("PauseMenu", root);
        // Only the pause panel's faded setup is needed here; the returned panel is not kept.
        Faded<UIPanel>("Panel", ui.PauseMenuUI.transform);
        ui.TutorialUI = Faded<UIPanel>("Tutorial", root.transform).gameObject;
        ui.SettingsUI = Child("Settings", root);
        ui.SettingsUI.SetActive(false);
        ui.exitPopup = Child("ExitPopup", root);
        ui.exitPopup.SetActive(false);

        GameObject lights = Child("RaceStartLights", root);
        // The lights' container carries a TweenPosition and an AudioSource, both added disabled.
        lights.AddComponent<TweenPosition>().enabled = false;
        lights.AddComponent<AudioSource>().enabled = false;
        // There are four lights, each a faded sprite. When a light's fade-in finishes it calls
        // PlayTweenForRaceStartLight, except the last, whose finish calls
        // OnGreenLightAlphaAnimationFinish. With Length 4, green is true only for i = 3.
        ui._raceStartLights = new GameObject[4];
        for (int i = 0; i < ui._raceStartLights.Length; i++)
        {
            TweenAlpha light = Faded<UISprite>("Light" + (i + 1), lights.transform).GetComponent<TweenAlpha>();
            bool green = i == ui._raceStartLights.Length - 1;
            light.onFinished.Add(new EventDelegate(green ? ui.OnGreenLightAlphaAnimationFinish : ui.PlayTweenForRaceStartLight));
            ui._raceStartLights[i] = light.gameObject;
        }
        return ui;
    }

    private static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        // With worldPositionStays false, the new object's local position, rotation and scale stay
        // at their defaults relative to the parent, so later localPosition values are offsets from
        // the parent.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    private static T Widget<T>(string name, Transform parent) where T : Component
    {
        // Creates a named child of the parent's GameObject and returns the T added to it.
        return Child(name, parent.gameObject).AddComponent<T>();
    }

    /// <summary>
    /// A widget that starts transparent with a stopped fade-in tween.
    /// </summary>
    private static T Faded<T>(string name, Transform parent) where T : UIRect
    {
        // The widget starts at alpha 0 with a TweenAlpha from 0 to 1 added disabled; the tween
        // must be enabled before the widget fades in.
        T widget = Widget<T>(name, parent);
        widget.alpha = 0f;
        TweenAlpha tween = widget.gameObject.AddComponent<TweenAlpha>();
        tween.from = 0f;
        tween.to = 1f;
        tween.enabled = false;
        return widget;
    }

    /// <summary>
    /// Every ship of the race, the player's first.
    /// </summary>
    public IEnumerable<GameObject> Ships()
    {
        // The player's car is yielded first, then each entry of _opponents. Entries may be null,
        // and DeliverCheckpoints skips those.
        yield return Initializer._userCar;
        foreach (GameObject opponent in Initializer._opponents)
        {
            yield return opponent;
        }
    }

    /// <summary>
    /// The host's part each frame: a ship that passed a checkpoint gets its trigger, and a ship at
    /// the end of the strip comes round to its start.
    /// </summary>
    public void DeliverCheckpoints()
    {
        // The checkpoints are the child transforms of the selected track's _checkpoints object,
        // looked up again on every call.
        Transform checkpoints = SingletonBase<TracksInfoProvider>.Instance.getTrackInfo(Constants.SELECTED_TRACK)._checkpoints.transform;
        foreach (GameObject ship in Ships())
        {
            // A null or inactive ship is skipped, and its last z is left as it was.
            if (ship == null || !ship.activeInHierarchy)
            {
                continue;
            }
            float z = ship.transform.position.z;
            float last;
            // A ship seen for the first time has no last z, so no checkpoint fires for it this
            // frame; only its z is recorded.
            if (_lastZ.TryGetValue(ship, out last))
            {
                foreach (Transform checkpoint in checkpoints)
                {
                    // A checkpoint fires when the ship moved from strictly below its z to at or
                    // above it. For a checkpoint at z 100, a last z of 98 and a current z of 101
                    // fire it; on the next frame the last z is 101, so it does not fire again.
                    if (last < checkpoint.position.z && z >= checkpoint.position.z)
                    {
                        // The trigger is delivered as a message named "OnTriggerEnter", with the
                        // ship's Collider as its argument.
                        checkpoint.gameObject.SendMessage("OnTriggerEnter", ship.GetComponent<Collider>());
                    }
                }
            }
            // The wrap comes after the checkpoint test, so checkpoints between the last z and the
            // end of the strip fire on the frame the ship passes 500. For example, z 503 becomes
            // 3.
            if (z >= CircuitLength)
            {
                Vector3 position = ship.transform.position;
                position.z -= CircuitLength;
                ship.transform.position = position;
                z = position.z;
            }
            // Storing the wrapped z makes the next frame compare from the start of the strip.
            _lastZ[ship] = z;
        }
    }
}
