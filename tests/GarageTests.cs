/*
 * Drives GarageSceneController and the garage widgets through their buttons on the scene
 * GarageTest builds. Each test checks which panels open, which game state is set, and what ends up
 * in player prefs and cash. A test builds the garage, then lets one engine step of 1/60 s run
 * start-up before pressing buttons; EngineLoop.Run advances time for steps that take time to
 * complete. MoPub, Chartboost, Analytics and Application expose what the controller asked of them
 * (banner position, shown location, logged events, quit request), so the assertions read those.
 */
using UnityEngine;
using Xunit;

public class GarageTests : GarageTest
{
    private static void AssertState(GameStates state)
    {
        // The game state is kept as the enum's name in a string, so the comparison goes through
        // ToString.
        Assert.Equal(state.ToString(), Constants.CURRENT_GAMESTATE);
    }

    [Fact]
    public void MenusOpenTheirPanelsAndSetTheState()
    {
        BuildGarage();
        // A single step of start-up is expected to open Menu_2, hide the top bar, put the banner
        // at the bottom centre and log a "Menu_2" event.
        EngineLoop.Step(1f / 60f);
        AssertState(GameStates.Menu_2);
        Assert.True(Garage._mainMenu_2.activeSelf);
        Assert.False(Garage._topBar.activeSelf);
        Assert.Equal(MoPubAdPosition.BottomCenter, MoPub.banner);
        Assert.Contains("Menu_2", Analytics.events);

        Garage.onButtonClickMenu_2();
        AssertState(GameStates.MainMenu);
        Assert.True(Garage._mainManuUI.activeSelf);
        Assert.Equal(MoPubAdPosition.TopCenter, MoPub.banner);

        // The interstitial is cached for the "Garage" location first, so entering the garage is
        // expected to show it there.
        GP8UtilityAdvertisement.CacheInterstitial(GameStates.Garage.ToString());
        Garage.onMainMenuCollider();
        AssertState(GameStates.Garage);
        Assert.True(Garage._garageUI.activeSelf);
        Assert.Equal("Garage", ChartboostSDK.Chartboost.shown.ToString());

        Garage.OnButtonClickPlay();
        AssertState(GameStates.SelectMode);
        Assert.True(Garage._modeUI.activeSelf);
        Garage.onEliminationMode();
        AssertState(GameStates.SelectRace);
        Assert.Equal(RaceModes.EliminationMode, Constants.SELECTED_RACE_MODE);
        Assert.True(Garage._selectRaceUI.activeSelf);

        // Store Back returns to whichever panel opened the store: here SelectRace. Later the same
        // pair from Menu_2 returns to Menu_2 and logs "Menu_2 from Store".
        Garage.onButtonClickTopBarStore();
        Assert.False(Garage._selectRaceUI.activeSelf);
        Assert.True(Garage._storeUI.activeSelf);
        Garage.OnButtonClickStoreBack();
        Assert.True(Garage._selectRaceUI.activeSelf);
        Assert.False(Garage._storeUI.activeSelf);

        // Leaving SelectRace first puts the controller back where the Upgrade button is reached.
        Garage.onSelectTrackBack();
        Garage.OnButtonClickUpgrade();
        AssertState(GameStates.Upgrades);
        Assert.True(Garage._upgradesUI.activeSelf);
        Garage.OnButtonClickBackUpgrades();
        Garage.OnButtonClickCarPaint();
        AssertState(GameStates.CarPaint);
        Assert.True(Garage._colorPicker.activeSelf);
        Garage.OnButtonClickBackCarPaint();
        // Leaving car paint takes time; after 0.6 s the state is expected to be Garage again.
        EngineLoop.Run(0.6f);
        AssertState(GameStates.Garage);

        Garage.OnButtonClickOpenViewMode();
        EngineLoop.Run(0.6f);
        Assert.True(Garage._viewModeUI.activeSelf);
        Garage.OnButtonClickBackFromGarage();
        Assert.False(Garage._viewModeUI.activeSelf);

        Garage.OnButtonClickSettings();
        AssertState(GameStates.Settings);
        Assert.True(Garage._settingsUI.activeSelf);
        Garage.OnButtonClickBackSettings();
        AssertState(GameStates.Menu_2);
        Assert.False(Garage._settingsUI.activeSelf);
        Garage.onButtonClickTopBarStore();
        Garage.OnButtonClickStoreBack();
        Assert.True(Garage._mainMenu_2.activeSelf);
        Assert.Contains("Menu_2 from Store", Analytics.events);

        // Escape on Menu_2 opens the exit confirmation. Cancel hides it without quitting, and only
        // OK sets the quit request.
        Input.SetKeyDown(KeyCode.Escape);
        EngineLoop.Step(1f / 60f);
        Assert.True(Garage._popupUI_ConfirmExit.activeSelf);
        Garage.onExitPopUpCancel();
        Assert.False(Garage._popupUI_ConfirmExit.activeSelf);
        Assert.False(Application.quitRequested);
        Garage.onExitPopUpOk();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void NextAndPreviousWrapAndShowTheCarsDetails()
    {
        // Car0Lock set to 1 marks car 0 unlocked, so its lock panel stays hidden. Car 1 has no
        // key, so it shows the lock and its price.
        PlayerPrefsUtility.SetInt("Car0Lock", 1);
        BuildGarage();
        EngineLoop.Step(1f / 60f);
        CarInfoProvider cars = CarInfoProvider.Instance;

        Assert.True(Garage._cars[0]._carObject.activeSelf);
        Assert.False(Garage._cars[1]._carObject.activeSelf);
        Assert.False(Garage.CarLockUI.activeSelf);
        Assert.Equal(cars.GetCarName(0), Garage._carName.text);

        Garage.OnButtonClickNext();
        Assert.False(Garage._cars[0]._carObject.activeSelf);
        Assert.True(Garage._cars[1]._carObject.activeSelf);
        Assert.Equal(cars.GetCarName(1), Garage._carName.text);
        Assert.True(Garage.CarLockUI.activeSelf);
        Assert.Equal(string.Format("{0:n0}", cars.GetCarPrice(1)), Garage.LabelCarPrice.text);
        // Each stat bar is filled with the current value over the maximum value for that upgrade.
        Assert.Equal((float)cars.GetCurrentUpgradeValue(1, UpgradeType.Nos) / cars.GetMaximumUpgradeValue(1, UpgradeType.Nos), Garage._nosBar.fillAmount);

        // With two cars, Next from index 1 wraps to 0 and Previous from 0 wraps to 1. The static
        // UpgradesUIHandler._carId follows the shown car.
        Garage.OnButtonClickNext();
        Assert.True(Garage._cars[0]._carObject.activeSelf);
        Garage.OnButtonClickPrevious();
        Assert.True(Garage._cars[1]._carObject.activeSelf);
        Assert.Equal(1, UpgradesUIHandler._carId);
    }

    [Fact]
    public void UnlockingACarIsJudgedOnTheCoinsThePlayerHasNow()
    {
        BuildGarage();
        EngineLoop.Step(1f / 60f);
        Garage.OnButtonClickNext();
        Garage.OnButtonClickCarUnlock();
        Assert.True(Garage._popupUI_ConfirmCarUnlock.activeSelf);

        // With zero cash, OK opens the coins popup, leaves cash at 0 and does not store the
        // unlock.
        Garage.onPoupUpConfirmCarUnlockOK();
        Assert.True(Garage._popupUI.activeSelf);
        Assert.Equal(0, CashFlow.GetTotalCash());
        Assert.NotEqual(1, PlayerPrefsUtility.GetInt("Car1Lock"));

        // With 30000, the price is taken off, the unlock is stored, car 1 becomes selected, the
        // lock panel hides and the unlocked popup opens.
        CashFlow.AddCashToTotal(30000);
        Garage.OnButtonClickCarUnlock();
        Garage.onPoupUpConfirmCarUnlockOK();
        Assert.Equal(30000 - CarInfoProvider.Instance.GetCarPrice(1), CashFlow.GetTotalCash());
        Assert.Equal(1, PlayerPrefsUtility.GetInt("Car1Lock"));
        Assert.Equal(1, PlayerPrefsUtility.GetSelectedCarID());
        Assert.False(Garage.CarLockUI.activeSelf);
        Assert.True(Garage._popupUI_CarUnlock.activeSelf);
    }

    [Fact]
    public void UpgradesSellLevelsForCoinsUpToTheLast()
    {
        // 6500 coins buy all three top-speed levels and leave 500 (asserted below), so those three
        // levels cost 6000 together.
        CashFlow.AddCashToTotal(6500);
        BuildGarage();
        BuildUpgrades();
        EngineLoop.Step(1f / 60f);
        Garage.OnButtonClickUpgrade();
        // A second step after opening upgrades lets the now-active upgrades panel run its
        // start-up.
        EngineLoop.Step(1f / 60f);
        Upgrades upgrade = CarInfoProvider.Instance.GetCarDetailsById(0)._upgradeInfo[0];
        float max = upgrade._values[3];

        // The slot button shows the price of the next level (coins[0] at level 0) and opens
        // confirmation for slot 0.
        Upgrades.onTopSpeedButton();
        Assert.Equal(upgrade._coins[0].ToString(), Upgrades._topSpeedPrice.text);
        Assert.True(Upgrades._confirmPurchase[0].activeSelf);
        Upgrades.onCoinTopSpeed();
        Assert.Equal(6500 - upgrade._coins[0], CashFlow.GetTotalCash());
        Assert.Equal(1, CarInfoProvider.Instance.GetTopSpeedUpgradeCurrentLevel(0));
        Assert.True(Upgrades._topSpeedLevelUI[1].activeSelf);
        // Bars are divided by values[3]: at level 1 the current bar is values[1]/max, the next bar
        // values[2]/max, and the garage's own bar matches the current one.
        Assert.Equal(upgrade._values[1] / max, Upgrades._topSpeedBar.fillAmount);
        Assert.Equal(upgrade._values[2] / max, Upgrades._topSpeedBarNext.fillAmount);
        Assert.Equal(upgrade._values[1] / max, Garage._topSpeedBar.fillAmount);

        Upgrades.onCoinTopSpeed();
        Upgrades.onCoinTopSpeed();
        Assert.Equal(3, CarInfoProvider.Instance.GetTopSpeedUpgradeCurrentLevel(0));
        Assert.Equal(500, CashFlow.GetTotalCash());
        // At level 3 the next bar is full, the button no longer opens confirmation, and a further
        // purchase leaves the 500 untouched.
        Assert.Equal(1f, Upgrades._topSpeedBarNext.fillAmount);
        Upgrades.onTopSpeedButton();
        Assert.False(Upgrades._confirmPurchase[0].activeSelf);
        Upgrades.onCoinTopSpeed();
        Assert.Equal(500, CashFlow.GetTotalCash());

        // 500 coins are short of the first NOS level, so the coins popup opens and the level stays
        // 0.
        Upgrades.onCoinNos();
        Assert.True(Garage._popupUI.activeSelf);
        Assert.Equal(0, CarInfoProvider.Instance.GetNosUpgradeCurrentLevel(0));

        // Fuel cells buy the next car's first level of each upgrade, and that level is stored.
        Garage.OnButtonClickBackUpgrades();
        Garage.OnButtonClickNext();
        Garage.OnButtonClickUpgrade();
        Upgrades.onFuelCellTopSpeed();
        Upgrades.onFuelCellHandling();
        Upgrades.onFuelCellShield();
        Upgrades.onFuelCellNos();
        Assert.True(Upgrades._topSpeedLevelUI[1].activeSelf);
        Assert.Equal(1, CarInfoProvider.Instance.GetTopSpeedUpgradeCurrentLevel(1));
        Assert.Equal(1, CarInfoProvider.Instance.GetHandlingUpgradeCurrentLevel(1));
        Assert.Equal(1, CarInfoProvider.Instance.GetShieldUpgradeCurrentLevel(1));
        Assert.Equal(1, CarInfoProvider.Instance.GetNosUpgradeCurrentLevel(1));
    }

    [Fact]
    public void CarPaintStoresTheColourOfTheShownCarAndAResetReachesTheNextRace()
    {
        RaceScene race = null;
        // The handler builds each scene's contents when Application.LoadLevel fires. Any name not
        // listed is taken as a race scene, which is kept in race for the asserts.
        EngineLoop.SceneLoaded += scene =>
        {
            if (scene == "SceneTransition")
            {
                Make<SceneTransition>();
            }
            else if (scene == "LoadingScene")
            {
                Make<LoadingScene>();
            }
            else if (scene == "Garage_Vertigo")
            {
                BuildGarage();
            }
            else
            {
                race = RaceScene.Build();
            }
        };
        Application.LoadLevel("Garage_Vertigo");
        EngineLoop.Step(1f / 60f);
        Garage.OnButtonClickNext();
        Garage.OnButtonClickCarPaint();
        // The colour is stored for the shown car, id 1, only; car 0 still reads as an empty
        // string.
        Garage._colorPickerScript.OnColorSelected(new Color(0.25f, 0.5f, 1f, 1f));
        Assert.Equal(new Color(0.25f, 0.5f, 1f, 1f), PlayerPrefsUtility.GetBodyColorForCarId(1).ParseColor());
        Assert.Equal(string.Empty, PlayerPrefsUtility.GetBodyColorForCarId(0));

        Garage.OnButtonClickPrevious();
        Garage.OnButtonClickCarPaint();
        Garage._colorPickerScript.OnColorSelected(Color.red);
        // Track2 goes through the transition and loading scenes. After 0.1 s the race must already
        // have a player car painted with the stored red.
        Garage.OnButtonClickTrack2();
        EngineLoop.Run(0.1f);
        Assert.Equal(Color.red, Body(race.Initializer._userCar).GetColor("_DiffuseColor"));

        // Quitting returns to the garage. Reset clears car 0's colour back to an empty string, and
        // the next race body is white.
        race.UI.OnPauseMenuQuit();
        EngineLoop.Run(0.1f);
        Garage.OnButtonClickCarPaint();
        Garage.OnButtonClickCarPaintReset();
        Assert.Equal(string.Empty, PlayerPrefsUtility.GetBodyColorForCarId(0));
        Garage.OnButtonClickTrack2();
        EngineLoop.Run(0.1f);
        Assert.Equal(Color.white, Body(race.Initializer._userCar).GetColor("_DiffuseColor"));
    }

    [Fact]
    public void EachRaceButtonOpensItsTrackThroughSceneTransition()
    {
        // The expected track for buttons 1 to 10 by index; elimination gives the mode for the same
        // index. CURRENT_TRACK must equal the index itself.
        TrackNumber[] tracks = { TrackNumber.Track1, TrackNumber.Track2, TrackNumber.Track3, TrackNumber.Track5, TrackNumber.Track4,
                                 TrackNumber.Track3, TrackNumber.Track1, TrackNumber.Track5, TrackNumber.Track2, TrackNumber.Track4 };
        bool[] elimination = { true, false, true, false, true, false, false, true, true, false };
        for (int race = 0; race < 10; race++)
        {
            // Each pass resets the engine and rebuilds the garage, so every button starts from a
            // fresh scene and fresh Constants.
            EngineLoop.Reset();
            BuildGarage();
            EngineLoop.Step(1f / 60f);
            // Reflection calls OnButtonClickTrack1 through OnButtonClickTrack10 in turn.
            typeof(GarageSceneController).GetMethod("OnButtonClickTrack" + (race + 1)).Invoke(Garage, null);
            // Buttons 1, 5 and 9 show the comic first; SceneTransition is not loaded until 6.1 s
            // have passed.
            bool comic = race == 0 || race == 4 || race == 8;
            if (comic)
            {
                Assert.True(Garage._comicUI.activeSelf);
                Assert.NotEqual("SceneTransition", Application.loadedLevelName);
                EngineLoop.Run(6.1f);
            }

            Assert.Equal(tracks[race], Constants.SELECTED_TRACK);
            Assert.Equal(race, Constants.CURRENT_TRACK);
            Assert.Equal(elimination[race] ? RaceModes.EliminationMode : RaceModes.ClassicMode, Constants.SELECTED_RACE_MODE);
            Assert.Equal(SingletonBase<TracksInfoProvider>.Instance.getTrackInfo(tracks[race])._sceneName, Constants.NEXT_SCENE_TO_LOAD);
            Assert.Equal("SceneTransition", Application.loadedLevelName);
        }

        EngineLoop.Reset();
        BuildGarage();
        EngineLoop.Step(1f / 60f);
        Garage.OnButtonClickTrack9();
        // SkipComic loads SceneTransition at once, without waiting for the comic's pages.
        Garage.SkipComic();
        Assert.Equal("SceneTransition", Application.loadedLevelName);
    }

    [Fact]
    public void CoversOfUnlockedRacesAreHidden()
    {
        // With 3 stored, covers 0 to 4 are expected hidden and covers 5 to 9 to stay active.
        PlayerPrefsUtility.SetInt("RaceUnlocked", 3);
        BuildGarage();
        EngineLoop.Step(1f / 60f);

        for (int i = 0; i < 10; i++)
        {
            Assert.Equal(i > 4, Garage._unlockedTracks[i].activeSelf);
        }
    }

    [Fact]
    public void GarageCamerasOrbitResetAndMoveToTheGaragePose()
    {
        BuildGarage();
        EngineLoop.Step(1f / 60f);
        Vector3 initial = MainCamera.transform.position;
        Vector3 target = Garage._cars[0]._cameraTargetForCar.transform.position;
        Garage.onButtonClickMenu_2();
        EngineLoop.Run(1f);
        Assert.NotEqual(initial, MainCamera.transform.position);
        // The orbit moves the camera but keeps its distance to the car target, to 3 decimal
        // places.
        Assert.Equal((initial - target).magnitude, (MainCamera.transform.position - target).magnitude, 3);

        // Reset(true) puts the camera at the target plus longCarOffset; setInitialCameraPosition
        // restores the exact start position.
        Garage._cameraHandlerScript.Reset(true);
        Assert.Equal(target + Garage._cameraHandlerScript.longCarOffset, MainCamera.transform.position);
        Garage._cameraHandlerScript.setInitialCameraPosition();
        Assert.Equal(initial, MainCamera.transform.position);

        Garage.onMainMenuCollider();
        // The move to the garage pose must be finished within 1.1 s; the facing direction is
        // compared within 1e-4.
        EngineLoop.Run(1.1f);
        Assert.Equal(Garage._cameraPositionForGarage.localPosition, MainCamera.transform.position);
        Assert.True((Garage._cameraPositionForGarage.forward - MainCamera.transform.forward).magnitude < 1e-4f);

        // View mode switches the move script on, which keeps moving the camera. Back switches it
        // off and returns the camera to the garage pose.
        Garage.OnButtonClickOpenViewMode();
        EngineLoop.Run(0.6f);
        Assert.True(Garage._cameraMoveScript.enabled);
        Vector3 viewed = MainCamera.transform.position;
        EngineLoop.Run(1f);
        Assert.NotEqual(viewed, MainCamera.transform.position);
        Garage.OnButtonClickBackFromGarage();
        EngineLoop.Run(1.1f);
        Assert.False(Garage._cameraMoveScript.enabled);
        Assert.Equal(Garage._cameraPositionForGarage.localPosition, MainCamera.transform.position);
    }

    [Fact]
    public void RanksShowEachTracksStoredRank()
    {
        // Rank r is shown by level index r - 1, so rank 1 on track 0 shows level 0 and rank 3 on
        // track 7 shows level 2. A track with no key, such as 4, shows the last level, UNRANKED -
        // 1.
        PlayerPrefsUtility.SetInt("Track0Rank", 1);
        PlayerPrefsUtility.SetInt("Track7Rank", 3);
        RanksUI ranks = Make<RanksUI>();
        ranks._totalTracks = new Ranks[10];
        for (int track = 0; track < 10; track++)
        {
            ranks._totalTracks[track] = new Ranks { _levels = new GameObject[PlayerPrefsUtility.UNRANKED] };
            for (int level = 0; level < PlayerPrefsUtility.UNRANKED; level++)
            {
                ranks._totalTracks[track]._levels[level] = Panel("Rank" + track + "_" + level);
            }
        }

        EngineLoop.Step(1f / 60f);

        Assert.True(ranks._totalTracks[0]._levels[0].activeSelf);
        Assert.True(ranks._totalTracks[7]._levels[2].activeSelf);
        Assert.False(ranks._totalTracks[7]._levels[0].activeSelf);
        Assert.True(ranks._totalTracks[4]._levels[PlayerPrefsUtility.UNRANKED - 1].activeSelf);
    }
}
