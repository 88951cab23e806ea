/*
 * Builds, from bare GameObjects, the garage scene GarageSceneController expects: a tagged main
 * camera with its handler and move scripts, one panel per menu, bars and labels for car details,
 * ten track covers, a garage camera pose and two garage cars each with a camera target.
 * BuildGarage fills the controller's fields before any engine step, so the controller's start-up
 * code finds all of them. BuildUpgrades must run after BuildGarage, because it nests its panel
 * under the garage's upgrades panel and shares the garage's coins popup. Panels start inactive
 * unless asked, so a test can tell which one a button opened.
 */
using UnityEngine;

/// <summary>
/// A garage scene with the panels, widgets, cars and cameras GarageSceneController looks up.
/// </summary>
public abstract class GarageTest : EngineTest
{
    protected GarageSceneController Garage;
    protected GameObject MainCamera;
    protected UpgradesUIHandler Upgrades;

    /// <summary>
    /// Inactive by default, so an active panel in an assertion can only have been switched on by
    /// the code under test.
    /// </summary>
    protected static GameObject Panel(string name, bool active = false)
    {
        GameObject panel = new GameObject(name);
        panel.SetActive(active);
        return panel;
    }

    protected void BuildGarage()
    {
        MainCamera = new GameObject("Main Camera");
        // The "MainCamera" tag is what lets Unity's Camera.main find this object.
        MainCamera.tag = "MainCamera";
        MainCamera.AddComponent<Camera>();
        MainCamera.transform.position = new Vector3(0f, 3f, -10f);
        Garage = Make<GarageSceneController>();
        Garage._cameraHandlerScript = MainCamera.AddComponent<CameraHandler>();
        Garage._cameraMoveScript = MainCamera.AddComponent<CameraMove>();
        // The move script starts off; opening view mode is expected to switch it on, and going
        // back switches it off again.
        Garage._cameraMoveScript.enabled = false;
        Garage._storeUI = Panel("Store");
        Garage._mainMenu_2 = Panel("Menu_2");
        Garage._settingsUI = Panel("Settings");
        Garage._mainManuUI = Panel("MainMenu");
        Garage._garageUI = Panel("Garage");
        Garage._viewModeUI = Panel("ViewMode");
        Garage._carPaintUI = Panel("CarPaint");
        // The top bar is the only menu panel built active; the first step on Menu_2 is expected to
        // hide it.
        Garage._topBar = Panel("TopBar", true);
        Garage._popupUI = Panel("CoinsPopup");
        Garage._upgradesUI = Panel("Upgrades");
        Garage._tutorialUI = Panel("Tutorial");
        Garage._selectRaceUI = Panel("SelectRace");
        Garage._modeUI = Panel("Modes");
        Garage._popupUI_CarUnlock = Panel("CarUnlocked");
        Garage._comicUI = Panel("Comic");
        Garage._popupUI_ConfirmCarUnlock = Panel("ConfirmUnlock");
        Garage._popupUI_ConfirmExit = Panel("ConfirmExit");
        Garage._colorPicker = Panel("ColorPicker");
        Garage._colorPickerScript = Garage._colorPicker.AddComponent<ColorPicker>();
        // An active comic strip with two pages sits inside the comic panel; race buttons that show
        // the comic rely on it before loading a track.
        ComicStripAnimation comic = Panel("Strip", true).AddComponent<ComicStripAnimation>();
        comic.transform.SetParent(Garage._comicUI.transform, false);
        comic._pages = new[] { Panel("Page1"), Panel("Page2") };
        // Ten covers, one per race button, all active, so a test sees which ones start-up hides
        // for unlocked races.
        Garage._unlockedTracks = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            Garage._unlockedTracks[i] = Panel("Cover" + i, true);
        }
        Garage._topSpeedBar = Make<UISprite>();
        Garage._handlingBar = Make<UISprite>();
        Garage._shieldBar = Make<UISprite>();
        Garage._nosBar = Make<UISprite>();
        Garage.CarLockUI = Panel("CarLock");
        Garage._carName = Make<UILabel>("CarName");
        Garage.LabelCarPrice = Make<UILabel>("CarPrice");
        Garage.LabelTotalCoins = Make<UILabel>("Coins");
        // The pose object has no parent, so its localPosition is also its world position; the
        // camera tests compare the camera's world position against it.
        Garage._cameraPositionForGarage = new GameObject("GaragePose").transform;
        Garage._cameraPositionForGarage.localPosition = new Vector3(4f, 2f, -6f);
        Garage._cameraPositionForGarage.localRotation = Quaternion.Euler(10f, -30f, 0f);
        Garage._cars = new GarageCar[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject car = Panel("GarageCar" + i, true);
            car.transform.position = new Vector3(0f, 0f, 0f);
            GameObject target = Panel("Target" + i, true);
            target.transform.SetParent(car.transform, false);
            // Both cars sit at the origin, and each target is parented with worldPositionStays
            // false, so it sits on its car. Only car index 1 is marked as a long car.
            Garage._cars[i] = new GarageCar { _carObject = car, _cameraTargetForCar = target, isLongCar = i == 1 };
        }
    }

    /// <summary>
    /// The upgrades panel, with its indicators, buttons and prompts, inside the garage's panel.
    /// </summary>
    protected void BuildUpgrades()
    {
        // This panel is parented under the garage's upgrades panel, so opening or closing that
        // panel also shows or hides this one.
        Upgrades = Panel("UpgradesPanel", true).AddComponent<UpgradesUIHandler>();
        Upgrades.transform.SetParent(Garage._upgradesUI.transform, false);
        Upgrades._topSpeedBar = Make<UISprite>();
        Upgrades._handlingBar = Make<UISprite>();
        Upgrades._nosBar = Make<UISprite>();
        Upgrades._topSpeedBarNext = Make<UISprite>();
        Upgrades._handlingBarNext = Make<UISprite>();
        Upgrades._nosBarNext = Make<UISprite>();
        // Each array has four entries. _confirmPurchase and the buttons hold one entry per upgrade
        // slot, with slot 0 for top speed. The level arrays are indexed by level, so
        // _topSpeedLevelUI[1] is expected active after the first level.
        Upgrades._confirmPurchase = Panels("Confirm", 4);
        Upgrades._topSpeedLevelUI = Panels("TopSpeedLevel", 4);
        Upgrades._handlingLevelUI = Panels("HandlingLevel", 4);
        Upgrades._shieldLevelUI = Panels("ShieldLevel", 4);
        Upgrades._nosLevelUI = Panels("NosLevel", 4);
        Upgrades._upgradesButtons = Panels("Button", 4);
        // The same popup object as the garage's, so a failed purchase here can be checked on
        // Garage._popupUI.
        Upgrades._popupUI = Garage._popupUI;
        Upgrades._topSpeedPrice = Make<UILabel>();
        Upgrades._handlingPrice = Make<UILabel>();
        Upgrades._shieldPrice = Make<UILabel>();
        Upgrades._nosPrice = Make<UILabel>();
    }

    /// <summary>
    /// Returns count inactive panels named name plus their index, such as "Confirm0" to "Confirm3".
    /// </summary>
    private static GameObject[] Panels(string name, int count)
    {
        GameObject[] panels = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            panels[i] = Panel(name + i);
        }
        return panels;
    }
}
