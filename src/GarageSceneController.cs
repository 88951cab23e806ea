/*
 * Runs the garage and menu scene of a racing game. It moves the player between the main menu,
 * garage, car view, paint, upgrade, store, settings, mode and track panels, and it cycles through
 * the cars on display. The string Constants.CURRENT_GAMESTATE is the shared state: each *Active
 * helper sets it, shows its panel, places the banner ad, may show an interstitial and logs the new
 * state. The store and tutorial handlers read it later to decide which panel to hide or restore.
 * Car unlocks and the chosen car persist through PlayerPrefsUtility keys. Picking a track records
 * the target scene in Constants before the transition scene loads.
 */
using System.Collections;
using UnityEngine;

public class GarageSceneController : ScenesBase
{
	public CameraHandler _cameraHandlerScript;
	public CameraMove _cameraMoveScript;

	public GameObject _storeUI;
	public GameObject _mainMenu_2;
	public GameObject _settingsUI;
	public GameObject _mainManuUI;
	public GameObject _garageUI;
	public GameObject _viewModeUI;
	public GameObject _carPaintUI;
	public GameObject _topBar;
	public GameObject _upgradesUI;
	public GameObject _popupUI;
	public GameObject _tutorialUI;
	public GameObject _selectRaceUI;
	public GameObject _modeUI;
	public GameObject _popupUI_CarUnlock;
	public GameObject _comicUI;
	public GameObject _comicUI_1;
	public GameObject _comicUI_2;
	public GameObject _comicUISkip;
	public GameObject _popupUI_ConfirmCarUnlock;
	public GameObject _popupUI_ConfirmExit;
	public GameObject _rotateTutorialUI;
	public GameObject _rotateTutorialUI_2;

	public GameObject[] _unlockedTracks;

	// Public Members
	public GameObject _colorPicker;

	/// <summary>
	/// Fired when the upgrade panel opens and when it closes. Both events are static, so their
	/// subscribers are shared across instances. They stay null while no one subscribes, which is
	/// why every raise below checks for null first.
	/// </summary>
	public delegate void UpgradeInfo();

	public static event UpgradeInfo UpgradeInfoEventListener;

	public delegate void UpgradeInfoClosed();

	public static event UpgradeInfoClosed UpgradeInfoClosedEventListener;

	/// <summary>
	/// The four UISprite bars below are filled with current-to-maximum upgrade ratios in
	/// CurrentCarStats.
	/// </summary>
	public GameObject[] _labelsToHide;

	public UISprite _topSpeedBar;
	public UISprite _handlingBar;
	public UISprite _shieldBar;
	public UISprite _nosBar;

	/// <summary>
	/// Indexed by _currentCarIndex. Only the entry at that index is active at a time, and it also
	/// supplies the camera targets.
	/// </summary>
	public GarageCar[] _cars;

	private string _garageCameraPathName = "GarageCameraPath";

	public GameObject CarLockUI;
	public UILabel _carName;
	public UILabel LabelCarPrice;
	public UILabel LabelTotalCoins;

	/// <summary>
	/// Tells OnButtonClickBackFromGarage whether to leave the free-look car view or go back to the
	/// second menu.
	/// </summary>
	bool _isInViewMode;

	/// <summary>
	/// Index of the car on display. It also builds the "Car{n}Lock" pref keys and is the id passed
	/// to CarInfoProvider and UpgradesUIHandler.
	/// </summary>
	int _currentCarIndex ;
	int _totalCoins;

	public Transform _cameraPositionForGarage;

	public ColorPicker _colorPickerScript;

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps the stat bars refreshing after each
	/// upgrade. It also stops callbacks from reaching this object once it is disabled or destroyed.
	/// </summary>
	private void OnEnable()
	{
		UpgradesUIHandler._onUpgradeComplete += CurrentCarStats;
	}

	private void OnDisable()
	{
		UpgradesUIHandler._onUpgradeComplete -= CurrentCarStats;
	}

	void Update()
	{
		// On Android, Unity maps the hardware back key to Escape. The key only opens the
		// confirmation popup, and the app quits only from onExitPopUpOk.
		if (Input.GetKeyDown(KeyCode.Escape))
			_popupUI_ConfirmExit.SetActive(true);
	}

	public void onExitPopUpOk()
	{
		Application.Quit();
	
	}

	public void onExitPopUpCancel()
	{
		_popupUI_ConfirmExit.SetActive(false);
	}

	void Start()
	{
		// The first CheckCarForUnlocking call below runs while _currentCarIndex still has its
		// default of 0. ShowCarWithIndex at the end of Start repeats the lock check for the
		// persisted selected car.
		CheckForProgression();
		LabelTotalCoins.text = CashFlow.GetFormattedTotalCash ();

		// Coming back from a race result or a fresh start, the scene opens on the second menu,
		// with the banner at the bottom and the top bar hidden.
		if(Constants.CURRENT_GAMESTATE == GameStates.Result.ToString())
		{
			mainMenu_2Active();
		}
		if(Constants.CURRENT_GAMESTATE == "Start")
		{
			mainMenu_2Active();
		}

		CheckCarForUnlocking();
		
		_currentCarIndex= PlayerPrefsUtility.GetInt("CurrentCarID");
		CurrentCarStats();
		_totalCoins = CashFlow.GetTotalCash();
		// APP_LAUNCHED is cleared in LoadModeSelectionScreen. Once it is false, every later entry
		// into this scene shows a default-location interstitial after a 1 second delay.
		if(!Constants.APP_LAUNCHED)
		{
			// Invoke looks the method up by its string name, so renaming ShowInterstitialOnGarage
			// would silently stop the call. The same holds for EnableGarageUI and
			// EnableViewModeUI.
			Invoke("ShowInterstitialOnGarage", 1.0f);
		}

		ShowCarWithIndex (PlayerPrefsUtility.GetSelectedCarID() );
		_colorPickerScript.SetCurrentlySelectedCar (PlayerPrefsUtility.GetSelectedCarID() );


	}

	public void onButtonClickMenu_2()
	{
		// Reloads the persisted car so the menu shows the last car saved by Play or a purchase,
		// not one the player only browsed to.
		_currentCarIndex= PlayerPrefsUtility.GetInt("CurrentCarID");
		ShowCarWithIndex(_currentCarIndex);
		print ("alkcmaskmcas" + _currentCarIndex);

		mainMenuActive();
		_cameraHandlerScript.setInitialCameraPosition();
	}

	/// <summary>
	/// Tapping the menu collider opens the garage. The camera handler is turned off so it does not
	/// fight the iTween move that EnterGarage starts.
	/// </summary>
	public void onMainMenuCollider()
	{
		garageActive();
		_mainManuUI.SetActive(false);
		_cameraHandlerScript.enabled = false;
		EnterGarage();
	}

	/// <summary>
	/// Each *Active helper below follows one pattern: set CURRENT_GAMESTATE, show the panel, place
	/// the banner, show an interstitial only if one is cached for that location name, then log the
	/// state. The store and tutorial handlers rely on the state string matching the visible panel.
	/// </summary>
	void mainMenu_2Active()
	{
		_topBar.SetActive(false);
		Constants.CURRENT_GAMESTATE = GameStates.Menu_2.ToString();
		_mainMenu_2.SetActive(true);
		_cameraHandlerScript.enabled = false;
		GP8UtilityAdvertisement.ShowBannerAdsOnBottom();
		if(GP8UtilityAdvertisement.HasCacheInterstitial(GameStates.MainMenu.ToString()))
		{
			GP8UtilityAdvertisement.ShowInterstitial(GameStates.MainMenu.ToString());
		}
		GP8UtilityAnalytics.AnalyticsLogEvent (Constants.CURRENT_GAMESTATE);
	}
	
	void garageActive()
	{
		Constants.CURRENT_GAMESTATE = GameStates.Garage.ToString();
		_garageUI.SetActive(true);
		GP8UtilityAdvertisement.ShowBannerAdsOnTop();
		if(GP8UtilityAdvertisement.HasCacheInterstitial(GameStates.Garage.ToString()))
		{
			GP8UtilityAdvertisement.ShowInterstitial(GameStates.Garage.ToString());
		}
		GP8UtilityAnalytics.AnalyticsLogEvent (Constants.CURRENT_GAMESTATE);
	}
	
	void mainMenuActive()
	{
		_topBar.SetActive(true);
		_mainMenu_2.SetActive(false);
		_cameraHandlerScript.enabled = true;
		Constants.CURRENT_GAMESTATE = GameStates.MainMenu.ToString();
		_mainManuUI.SetActive(true);
		GP8UtilityAdvertisement.ShowBannerAdsOnTop();
		GP8UtilityAnalytics.AnalyticsLogEvent (Constants.CURRENT_GAMESTATE);
	}
	
	void selectModeActive()
	{
		_cameraHandlerScript.enabled = false;
		Constants.CURRENT_GAMESTATE = GameStates.SelectMode.ToString();
		_modeUI.SetActive(true);
		GP8UtilityAdvertisement.ShowBannerAdsOnTop();
		GP8UtilityAnalytics.AnalyticsLogEvent (Constants.CURRENT_GAMESTATE);
	}

	void selectTrackActive()
	{
		Constants.CURRENT_GAMESTATE = GameStates.SelectRace.ToString();
		_selectRaceUI.SetActive(true);
		GP8UtilityAdvertisement.ShowBannerAdsOnTop();
		if(GP8UtilityAdvertisement.HasCacheInterstitial(GameStates.SelectRace.ToString()))
		{
			GP8UtilityAdvertisement.ShowInterstitial(GameStates.SelectRace.ToString());
		}
		GP8UtilityAnalytics.AnalyticsLogEvent (Constants.CURRENT_GAMESTATE);
	}

	void carPaintUIActive()
	{
		Constants.CURRENT_GAMESTATE = GameStates.CarPaint.ToString();
		_colorPicker.SetActive(true);
		GP8UtilityAdvertisement.ShowBannerAdsOnTop();
		if(GP8UtilityAdvertisement.HasCacheInterstitial(GameStates.CarPaint.ToString()))
		{
			GP8UtilityAdvertisement.ShowInterstitial(GameStates.CarPaint.ToString());
		}
		GP8UtilityAnalytics.AnalyticsLogEvent (Constants.CURRENT_GAMESTATE);
	}
	
	void settingsActive()
	{
		Constants.CURRENT_GAMESTATE = GameStates.Settings.ToString();
		_settingsUI.SetActive(true);
		GP8UtilityAdvertisement.ShowBannerAdsOnTop();
		if(GP8UtilityAdvertisement.HasCacheInterstitial(GameStates.Settings.ToString()))
		{
			GP8UtilityAdvertisement.ShowInterstitial(GameStates.Settings.ToString());
		}
		GP8UtilityAnalytics.AnalyticsLogEvent (Constants.CURRENT_GAMESTATE);
	}
	
	void upgradesActive()
	{
		Constants.CURRENT_GAMESTATE = GameStates.Upgrades.ToString();
		_upgradesUI.SetActive(true);
		GP8UtilityAdvertisement.ShowBannerAdsOnTop();
		if(GP8UtilityAdvertisement.HasCacheInterstitial(GameStates.Upgrades.ToString()))
		{
			GP8UtilityAdvertisement.ShowInterstitial(GameStates.Upgrades.ToString());
		}
		GP8UtilityAnalytics.AnalyticsLogEvent (Constants.CURRENT_GAMESTATE);
	}
	
	void storeActive()
	{
		Constants.CURRENT_GAMESTATE = GameStates.Store.ToString();
		_storeUI.SetActive(true);
		GP8UtilityAdvertisement.ShowBannerAdsOnTop();
		GP8UtilityAnalytics.AnalyticsLogEvent (Constants.CURRENT_GAMESTATE);
	}


	/// <summary>
	/// Reached from the insufficient-coins popup. It opens the store and hides the garage and
	/// upgrade panels. Because CURRENT_GAMESTATE is left unchanged, OnButtonClickStoreBack later
	/// restores the panel matching the previous state.
	/// </summary>
	public void onPopUpOK()
	{
		OnButtonClickStore();
		_garageUI.SetActive(false);
		_upgradesUI.SetActive(false);
		_popupUI.SetActive(false);
		if( UpgradeInfoClosedEventListener != null)
		{
			UpgradeInfoClosedEventListener();
		}
	}
	
	public void onPopUpCANCEL()
	{
		_popupUI.SetActive(false);
	}

	public void onTutorialScreenTap()
	{
		_tutorialUI.SetActive(false);

		// The orbit camera is re-enabled only on the main menu, since the other panels keep it
		// disabled.
		if(Constants.CURRENT_GAMESTATE == GameStates.MainMenu.ToString())
		{
			_cameraHandlerScript.enabled = true;
		}
	}

	public void onTutorialButtonClick()
	{
		_tutorialUI.SetActive(true);
		_cameraHandlerScript.enabled = false;
		GP8UtilityAnalytics.AnalyticsLogEvent ("Tutorial from " + Constants.CURRENT_GAMESTATE);
	}

	public void OnLeaderboardButtonClicked()
	{
		GP8UtilityLeaderboardsAndAchievements.LoadLeaderboards();
		GP8UtilityAnalytics.AnalyticsLogEvent ("Show Leaderboards");
	}

	public void OnButtonClickCarUnlock()
	{
		_popupUI_ConfirmCarUnlock.SetActive(true);
		GP8UtilityAnalytics.AnalyticsLogEvent ("Car Unlock Clicked");
	}

	public void onPoupUpConfirmCarUnlockCancel()
	{
		_popupUI_ConfirmCarUnlock.SetActive(false);
		GP8UtilityAnalytics.AnalyticsLogEvent ("Car Unlock Cancel");
	}

	public void onPoupUpConfirmCarUnlockOK()
	{
		// An equal balance is enough. For example, with 5000 coins and a price of 5000 the car
		// unlocks and the balance drops to 0. The "Car{n}Lock" flag is set to 1 before the cash is
		// deducted.
		if(CashFlow.GetTotalCash() >= SingletonBase<CarInfoProvider>.Instance.GetCarPrice(_currentCarIndex))
		{

			PlayerPrefsUtility.SetInt("Car"+_currentCarIndex+"Lock" , 1);
			CarLockUI.SetActive(false);

			CashFlow.DeductCashFromTotal (  SingletonBase<CarInfoProvider>.Instance.GetCarPrice(_currentCarIndex) );
			LabelTotalCoins.text = CashFlow.GetFormattedTotalCash ();
			print (CashFlow.GetTotalCash() );
			_popupUI_CarUnlock.SetActive(true);
			_popupUI_ConfirmCarUnlock.SetActive(false);


			// Buying a car also makes it the persisted current car, so Start and
			// onButtonClickMenu_2 show it next time.
			PlayerPrefsUtility.SetInt("CurrentCarID" , _currentCarIndex );
			GP8UtilityAnalytics.AnalyticsLogEvent ("Car " + _cars[_currentCarIndex]._carObject.name + " Unlocked Successfully");
		}
		else
		{
			_popupUI.SetActive(true);
			_popupUI_ConfirmCarUnlock.SetActive(false);
			GP8UtilityAnalytics.AnalyticsLogEvent ("Car " + _cars[_currentCarIndex]._carObject.name + "  Unlock Unsuccessful due to insufficient Coins");
		}
	}

	public void onPopupCarUnlcokOK()
	{
		_popupUI_CarUnlock.SetActive(false);
	}


	public void CheckCarForUnlocking()
	{
		// A stored value of 1 means the car is owned. Any other value, including a key that was
		// never set, shows the lock overlay with the price. The "{0:n0}" format adds group
		// separators, so 25000 shows as "25,000" in the en-US culture.
		if(PlayerPrefsUtility.GetInt("Car"+ _currentCarIndex + "Lock")==1)
		{
			CarLockUI.SetActive(false);
		}
		else
		{
			CarLockUI.SetActive(true);
			LabelCarPrice.text = string.Format("{0:n0}", SingletonBase<CarInfoProvider>.Instance.GetCarPrice(_currentCarIndex) );
		}
	}

	public void CurrentCarStats()
	{
		// Each bar is the current upgrade value divided by the maximum, both cast to float so the
		// result is fractional. For example, 3 of 5 top speed upgrades gives a fillAmount of 0.6.
		_topSpeedBar.fillAmount =  ((float)SingletonBase<CarInfoProvider>.Instance.GetCurrentUpgradeValue (_currentCarIndex , UpgradeType.TopSpeed))/((float)SingletonBase<CarInfoProvider>.Instance.GetMaximumUpgradeValue (_currentCarIndex , UpgradeType.TopSpeed));
		_handlingBar.fillAmount = ((float)SingletonBase<CarInfoProvider>.Instance.GetCurrentUpgradeValue (_currentCarIndex , UpgradeType.Handling))/((float)SingletonBase<CarInfoProvider>.Instance.GetMaximumUpgradeValue (_currentCarIndex , UpgradeType.Handling));
		_nosBar.fillAmount = ((float)SingletonBase<CarInfoProvider>.Instance.GetCurrentUpgradeValue (_currentCarIndex , UpgradeType.Nos))/((float)SingletonBase<CarInfoProvider>.Instance.GetMaximumUpgradeValue (_currentCarIndex , UpgradeType.Nos));
		_carName.text = SingletonBase<CarInfoProvider>.Instance.GetCarName (_currentCarIndex ) ;
		LabelTotalCoins.text = CashFlow.GetFormattedTotalCash ();
	}

	public void OnButtonClickPlay()
	{
		// Saves the displayed car as the one to race with before the mode selection panel replaces
		// the garage and main menu.
		PlayerPrefsUtility.SetInt("CurrentCarID" ,_currentCarIndex );
		_garageUI.SetActive(false);
		_mainManuUI.SetActive(false);
		selectModeActive();
		_cameraHandlerScript.enabled = false;
	}


	public void onModesBack()
	{
		mainMenuActive();
		// ExitGarage already calls mainMenuActive and re-enables the camera handler, so this path
		// ends on the main menu with the orbit camera running.
		ExitGarage();
		_cameraHandlerScript.enabled = true;
		_modeUI.SetActive(false);
	}
	
	public void onClassicMode()
	{
		Constants.SELECTED_RACE_MODE = RaceModes.ClassicMode;
		selectTrackActive();
		_modeUI.SetActive(false);
	}

	public void onEliminationMode()
	{
		Constants.SELECTED_RACE_MODE = RaceModes.EliminationMode;
		selectTrackActive();
		_modeUI.SetActive(false);
	}

	public void onSelectTrackBack()
	{
		_selectRaceUI.SetActive(false);
		garageActive();
	}

	/// <summary>
	/// Clearing APP_LAUNCHED here is what lets Start show its delayed interstitial when the scene
	/// is entered again.
	/// </summary>
	void LoadModeSelectionScreen()
	{
		Constants.APP_LAUNCHED = false;

		Track selectedTrackTemp = SingletonBase<TracksInfoProvider>.Instance.getTrackInfo(Constants.SELECTED_TRACK);

		Constants.NEXT_SCENE_TO_LOAD = selectedTrackTemp._sceneName;
		Application.LoadLevel("SceneTransition");
		Application.LoadLevel("ModesScene");
	}

	public void OnButtonClickStore()
	{
		_cameraHandlerScript.enabled = false;
		_storeUI.SetActive(true);
		_mainMenu_2.SetActive(false);
		_topBar.SetActive(true);
		GP8UtilityAdvertisement.ShowBannerAdsOnTop();
	}

	/// <summary>
	/// The store opens on top of whichever panel CURRENT_GAMESTATE names. That panel is hidden and
	/// the state is left unchanged, so OnButtonClickStoreBack can restore the same panel from it.
	/// </summary>
	public void onButtonClickTopBarStore()
	{
		if(Constants.CURRENT_GAMESTATE == GameStates.MainMenu.ToString())
		{
			_mainManuUI.SetActive(false);
			_cameraHandlerScript.enabled = false;
		}
		if (Constants.CURRENT_GAMESTATE ==GameStates.Settings.ToString())
		{
			_settingsUI.SetActive(false);
		}
		if(Constants.CURRENT_GAMESTATE == GameStates.Garage.ToString())
		{
			_garageUI.SetActive(false);
		}
		if(Constants.CURRENT_GAMESTATE == GameStates.SelectMode.ToString())
		{
			_modeUI.SetActive(false);
		}
		if(Constants.CURRENT_GAMESTATE == GameStates.SelectRace.ToString())
		{
			_selectRaceUI.SetActive(false);
		}
		if(Constants.CURRENT_GAMESTATE == GameStates.CarPaint.ToString())
		{
			_colorPicker.SetActive(false);
		}
		if(Constants.CURRENT_GAMESTATE == GameStates.Upgrades.ToString())
		{
			_upgradesUI.SetActive(false);
		}
		
		_storeUI.SetActive(true);

		GP8UtilityAnalytics.AnalyticsLogEvent ("Store From " + Constants.CURRENT_GAMESTATE);
	}

	public void OnButtonClickStoreBack()
	{

		if(Constants.CURRENT_GAMESTATE == GameStates.MainMenu.ToString())
		{
			_mainManuUI.SetActive(true);
			_cameraHandlerScript.enabled = true;
		}

		// Menu_2 has no matching hide branch in onButtonClickTopBarStore. OnButtonClickStore hides
		// it instead, and this branch restores it with the top bar hidden and the banner at the
		// bottom.
		if(Constants.CURRENT_GAMESTATE == GameStates.Menu_2.ToString())
		{
			_mainMenu_2.SetActive(true);
			_topBar.SetActive(false);
			GP8UtilityAdvertisement.ShowBannerAdsOnBottom();
		}
		if (Constants.CURRENT_GAMESTATE ==GameStates.Settings.ToString())
		{
			_settingsUI.SetActive(true);
		}
		if(Constants.CURRENT_GAMESTATE == GameStates.Garage.ToString())
		{
			_garageUI.SetActive(true);
		}
		if(Constants.CURRENT_GAMESTATE == GameStates.SelectMode.ToString())
		{
			_modeUI.SetActive(true);
		}
		if(Constants.CURRENT_GAMESTATE == GameStates.SelectRace.ToString())
		{
			_selectRaceUI.SetActive(true);
		}
		if(Constants.CURRENT_GAMESTATE == GameStates.CarPaint.ToString())
		{
			_colorPicker.SetActive(true);
		}
		if(Constants.CURRENT_GAMESTATE == GameStates.Upgrades.ToString())
		{
			_upgradesUI.SetActive(true);
		}
	
		_storeUI.SetActive(false);

		GP8UtilityAnalytics.AnalyticsLogEvent (Constants.CURRENT_GAMESTATE + " from Store");
	}

	public void OnButtonClickSettings()
	{
		_cameraHandlerScript.enabled = false;
		GP8UtilityAnalytics.AnalyticsLogEvent ("Settings From " + Constants.CURRENT_GAMESTATE);
		settingsActive();
		_mainMenu_2.SetActive(false);
		_topBar.SetActive(true);
		print ("BackButton1");
	}

	public void OnButtonClickBack()
	{
		// The camera handler is enabled here, but mainMenu_2Active then disables it again. The net
		// effect is that the orbit camera is off on the second menu.
		_cameraHandlerScript.enabled = true;
		_settingsUI.SetActive(false);
		_storeUI.SetActive(false);
		_upgradesUI.SetActive(false);
		mainMenu_2Active();
		print ("BackButton2");
	}

	public void OnButtonClickBackSettings()
	{
		OnButtonClickBack();
		_topBar.SetActive(false);

		// By this point OnButtonClickBack has set the state to Menu_2, so the event is logged as
		// "Menu_2 from Settings".
		GP8UtilityAnalytics.AnalyticsLogEvent (Constants.CURRENT_GAMESTATE + " from Settings");
	}

	public void OnButtonClickCarPaint()
	{
		_garageUI.SetActive(false);
		
		GP8UtilityAnalytics.AnalyticsLogEvent ("CarPaint From " + Constants.CURRENT_GAMESTATE);
		carPaintUIActive();
	}

	public void OnButtonClickBackCarPaint()
	{
		// EnterGarage moves the camera back and shows the garage UI after half a second. That call
		// is what resets CURRENT_GAMESTATE to Garage before the event below is logged.
		EnterGarage();
		_colorPicker.SetActive(false);
		print ("BackButton3");

		GP8UtilityAnalytics.AnalyticsLogEvent (Constants.CURRENT_GAMESTATE + " from CarPaint");
	}

	public void OnButtonClickBackUpgrades()
	{
		// Subscribers are told the upgrade panel closed before the garage state is restored.
		if( UpgradeInfoClosedEventListener != null)
		{
			UpgradeInfoClosedEventListener();
		}
		garageActive();
		_upgradesUI.SetActive(false);
		print ("BackButton4");

		GP8UtilityAnalytics.AnalyticsLogEvent (Constants.CURRENT_GAMESTATE + " from Upgrades");
	}

	public void OnButtonClickUpgrade()
	{
		// Subscribers are told before the panels switch, so they can prepare the upgrade panel for
		// UpgradesUIHandler._carId.
		if( UpgradeInfoEventListener != null)
		{
			UpgradeInfoEventListener();
		}
		_garageUI.SetActive(false);
		_cameraHandlerScript.enabled = false;
		GP8UtilityAnalytics.AnalyticsLogEvent ("Upgrades From " + Constants.CURRENT_GAMESTATE);
		upgradesActive();
	}

	public void OnButtonClickBackFromGarage()
	{
		_garageUI.SetActive(false);
		Debug.Log("function called");
		if( _isInViewMode )
		{
			ExitViewMode();
		}
		else
		{
			mainMenu_2Active();
		}
		print ("BackButton5");
	}

	public void onButtonClickBackFromMainMenu()
	{
		_mainManuUI.SetActive(false);
		mainMenu_2Active();
	}

	public void OnButtonClickNext()
	{
		ShowNextCar();
	}

	public void OnButtonClickPrevious()
	{
		ShowPreviousCar();
	}

	public void OnButtonClickOpenGarage()
	{
		EnterGarage();
	}

	public void OnButtonClickOpenViewMode()
	{
		EnterViewMode();
	}

	/// <summary>
	/// The camera handler is reset with the displayed car's long-car flag. Both camera scripts are
	/// then disabled so the iTween move and rotate to the garage pose take over for 1 second. The
	/// garage UI appears at 0.5 seconds, halfway through the tween.
	/// </summary>
	void EnterGarage()
	{
		_cameraHandlerScript.Reset(  _cars[_currentCarIndex].isLongCar);
		_cameraHandlerScript.enabled = false;
		_mainManuUI.SetActive(false);

		_cameraMoveScript.shouldResetPosition = false;
		_cameraMoveScript.enabled = false;
		// The target pose comes from the local position and rotation of _cameraPositionForGarage,
		// passed to iTween as absolute values.
		iTween.MoveTo(Camera.main.gameObject, _cameraPositionForGarage.localPosition, 1f);
		iTween.RotateTo(Camera.main.gameObject, _cameraPositionForGarage.localRotation.eulerAngles, 1f);
		Invoke("EnableGarageUI", 0.5f);
	}

	void EnableGarageUI()
	{
		garageActive();
	}

	void EnableViewModeUI()
	{
		_cameraHandlerScript.enabled = false;
		// In view mode only the CameraMove script steers the camera, orbiting the target set by
		// ShowCarWithIndex.
		_cameraMoveScript.enabled = true;
		_viewModeUI.SetActive(true);
	}

	/// <summary>
	/// Used by onModesBack to return to the main menu, with the camera reset to its initial
	/// position.
	/// </summary>
	void ExitGarage()
	{
		mainMenuActive();
		_garageUI.SetActive(false);
		_cameraMoveScript.enabled = false;
		_cameraHandlerScript.enabled = true;
		_cameraHandlerScript.setInitialCameraPosition();
	}

	/// <summary>
	/// The flag is set first so a back press during the 0.5 second delay is still routed to
	/// ExitViewMode.
	/// </summary>
	void EnterViewMode()
	{
		_isInViewMode = true;
		_cameraHandlerScript.Reset(  _cars[_currentCarIndex].isLongCar);
		_garageUI.SetActive(false);
		_topBar.SetActive(false);
		Invoke("EnableViewModeUI", 0.5f);

		GP8UtilityAnalytics.AnalyticsLogEvent ("CarView From " + Constants.CURRENT_GAMESTATE);
	}

	/// <summary>
	/// Both camera scripts are turned off while the camera tweens back to the garage pose. The
	/// garage UI and state return after 0.5 seconds through EnableGarageUI.
	/// </summary>
	void ExitViewMode()
	{
		_isInViewMode = false;
		_viewModeUI.SetActive(false);
		_cameraHandlerScript.enabled = false;
		_cameraMoveScript.enabled = false;
		_topBar.SetActive(true);
		Invoke("EnableGarageUI", 0.5f);
		iTween.MoveTo(Camera.main.gameObject, _cameraPositionForGarage.localPosition, 1f);
		iTween.RotateTo(Camera.main.gameObject, _cameraPositionForGarage.localRotation.eulerAngles, 1f);

		GP8UtilityAnalytics.AnalyticsLogEvent (Constants.CURRENT_GAMESTATE + " from CarView");
	}
	
	/// <summary>
	/// Activates only the car at the given index and deactivates all the others. It points both
	/// camera scripts at that car's target, then refreshes the stat bars, the lock overlay and
	/// UpgradesUIHandler._carId. The index is not range-checked.
	/// </summary>
	void ShowCarWithIndex(int index)
	{
		int totalCarsCount = _cars.Length;
		_currentCarIndex = index;
		for( int i = 0; i < totalCarsCount; i++)
		{
			if( i == _currentCarIndex)
			{
				_cars[i]._carObject.SetActive(true);
				_cameraHandlerScript.lookAtObject = _cars[i]._cameraTargetForCar;
				_cameraMoveScript.target = _cars[i]._cameraTargetForCar.transform;
			}
			else
			{
				_cars[i]._carObject.SetActive(false);
			}
		}

		CurrentCarStats();
		CheckCarForUnlocking();
		UpgradesUIHandler._carId = _currentCarIndex;
		
	}

	/// <summary>
	/// Wraps around the end of the list. With 5 cars, moving next from index 4 goes to 0, and
	/// ShowPreviousCar moves from 0 to 4.
	/// </summary>
	void ShowNextCar()
	{
		int totalCarsCount = _cars.Length;
		if( _currentCarIndex == totalCarsCount -1)
		{
			_currentCarIndex = 0;
		}
		else
		{
			_currentCarIndex ++;
		}
		ShowCarWithIndex( _currentCarIndex );
		// The color picker is told about the new car separately, because ShowCarWithIndex does not
		// update it.
		_colorPickerScript.SetCurrentlySelectedCar (_currentCarIndex);
		UpgradesUIHandler._carId = _currentCarIndex;
		print ("sacnalnclas"+UpgradesUIHandler._carId);
	}

	void ShowPreviousCar()
	{
		int totalCarsCount = _cars.Length;
		if( _currentCarIndex == 0)
		{
			_currentCarIndex = totalCarsCount-1;
		}
		else
		{
			_currentCarIndex --;
		}
		ShowCarWithIndex(_currentCarIndex);
		_colorPickerScript.SetCurrentlySelectedCar (_currentCarIndex);
		UpgradesUIHandler._carId =_currentCarIndex;
		print ("sacnalnclas"+UpgradesUIHandler._carId);
	}

	/// <summary>
	/// Each pack handler passes its package type to the store kit and logs "&lt;PackageType&gt;
	/// Clicked".
	/// </summary>
	public void onPlatinumPack()
	{
		print("Platinum");
		GP8UtilityInAppStoreKit.ClickedPurchaseButtonForPackageType(GP8InAppPurchasePackageType.PackageTypePlatinum);
		GP8UtilityAnalytics.AnalyticsLogEvent (GP8InAppPurchasePackageType.PackageTypePlatinum.ToString () + " Clicked");
	}

	public void onGoldPack()
	{
		print("Gold");
		GP8UtilityInAppStoreKit.ClickedPurchaseButtonForPackageType(GP8InAppPurchasePackageType.PackageTypeGold);
		GP8UtilityAnalytics.AnalyticsLogEvent (GP8InAppPurchasePackageType.PackageTypeGold.ToString () + " Clicked");
	}

	public void onSilverPack()
	{
		print("Silver");
		GP8UtilityInAppStoreKit.ClickedPurchaseButtonForPackageType(GP8InAppPurchasePackageType.PackageTypeSilver);
		GP8UtilityAnalytics.AnalyticsLogEvent (GP8InAppPurchasePackageType.PackageTypeSilver.ToString () + " Clicked");
	}

	public void onBronzePack()
	{
		print("Bronze");
		GP8UtilityInAppStoreKit.ClickedPurchaseButtonForPackageType(GP8InAppPurchasePackageType.PackageTypeBronze);
		GP8UtilityAnalytics.AnalyticsLogEvent (GP8InAppPurchasePackageType.PackageTypeBronze.ToString () + " Clicked");
	}

	public void onRemoveAdsPack()
	{
		print("Remove");
		GP8UtilityInAppStoreKit.ClickedPurchaseButtonForPackageType(GP8InAppPurchasePackageType.PackageTypeRemoveAds);
		GP8UtilityAnalytics.AnalyticsLogEvent (GP8InAppPurchasePackageType.PackageTypeRemoveAds.ToString () + " Clicked");
	}

	public void onRestorePurchasePack()
	{
		print("Restore");
		GP8UtilityInAppStoreKit.ClickedPurchaseButtonForPackageType(GP8InAppPurchasePackageType.PackageTypeRestorePurchases);
		GP8UtilityAnalytics.AnalyticsLogEvent (GP8InAppPurchasePackageType.PackageTypeRestorePurchases.ToString () + " Clicked");
	}


	public void OnButtonClickCarPaintReset()
	{
		_colorPickerScript.ResetCarColor();
		GP8UtilityAnalytics.AnalyticsLogEvent ("Car Color Reset for Car " + _cars[_currentCarIndex]._carObject.name);

	}

	/// <summary>
	/// Called by delayed Invoke from Start. The interstitial is shown only if one is already cached
	/// for the default location.
	/// </summary>
	void ShowInterstitialOnGarage()
	{
		if(GP8UtilityAdvertisement.HasCacheInterstitial(ChartboostSDK.CBLocation.Default.ToString()))
		{
			GP8UtilityAdvertisement.ShowInterstitial(ChartboostSDK.CBLocation.Default.ToString());
		}
	}


	/// <summary>
	/// Tracks 1, 5 and 9 go through the comic strip. They drop the banner, show the comic and only
	/// record the next scene. The other track buttons load the transition scene directly through
	/// OpenSelectedTrack. In every handler CURRENT_TRACK is the button number minus one.
	/// </summary>
	public void OnButtonClickTrack1()
	{
		GP8UtilityAdvertisement.RemoveBannerAds();

		Constants.SELECTED_TRACK = TrackNumber.Track1;
		Constants.SELECTED_RACE_MODE = RaceModes.EliminationMode;
		Constants.CURRENT_TRACK = 0;
		_selectRaceUI.SetActive(false);
		_comicUI.SetActive(true);
		_comicUI.GetComponentInChildren<ComicStripAnimation>().InitializeComicStrip();
		StartCoroutine(OpenSelectedTrackComics());
	}

	public void OnButtonClickTrack2()
	{
		Constants.SELECTED_TRACK = TrackNumber.Track2;
		Constants.SELECTED_RACE_MODE = RaceModes.ClassicMode;
		Constants.CURRENT_TRACK = 1;
		OpenSelectedTrack();
	}

	public void OnButtonClickTrack3()
	{
		Constants.SELECTED_TRACK = TrackNumber.Track3;
		Constants.SELECTED_RACE_MODE = RaceModes.EliminationMode;
		Constants.CURRENT_TRACK = 2;
		OpenSelectedTrack();
	}

	public void OnButtonClickTrack4()
	{
		Constants.SELECTED_TRACK = TrackNumber.Track5;
		Constants.SELECTED_RACE_MODE = RaceModes.ClassicMode;
		Constants.CURRENT_TRACK = 3;
		OpenSelectedTrack();
	}

	public void OnButtonClickTrack5()
	{
		GP8UtilityAdvertisement.RemoveBannerAds();

		Constants.SELECTED_TRACK = TrackNumber.Track4;
		Constants.SELECTED_RACE_MODE = RaceModes.EliminationMode;
		Constants.CURRENT_TRACK = 4;
		_selectRaceUI.SetActive(false);
		_comicUI.SetActive(true);
		_comicUI.GetComponentInChildren<ComicStripAnimation>().InitializeComicStrip();
		StartCoroutine(OpenSelectedTrackComics());
	}



	public void OnButtonClickTrack6()
	{
		Constants.SELECTED_TRACK = TrackNumber.Track3;
		Constants.SELECTED_RACE_MODE = RaceModes.ClassicMode;
		Constants.CURRENT_TRACK = 5;
		OpenSelectedTrack();
	}

	public void OnButtonClickTrack7()
	{
		Constants.SELECTED_TRACK = TrackNumber.Track1;
		Constants.SELECTED_RACE_MODE = RaceModes.ClassicMode;
		Constants.CURRENT_TRACK = 6;
		OpenSelectedTrack();
	}

	public void OnButtonClickTrack8()
	{
		Constants.SELECTED_TRACK = TrackNumber.Track5;
		Constants.SELECTED_RACE_MODE = RaceModes.EliminationMode;
		Constants.CURRENT_TRACK = 7;
		OpenSelectedTrack();
	}

	public void OnButtonClickTrack9()
	{
		GP8UtilityAdvertisement.RemoveBannerAds();

		Constants.SELECTED_TRACK = TrackNumber.Track2;
		Constants.SELECTED_RACE_MODE = RaceModes.EliminationMode;
		Constants.CURRENT_TRACK = 8;
		_selectRaceUI.SetActive(false);
		_comicUI.SetActive(true);
		_comicUI.GetComponentInChildren<ComicStripAnimation>().InitializeComicStrip();
		StartCoroutine(OpenSelectedTrackComics());
	}

	public void OnButtonClickTrack10()
	{
		Constants.SELECTED_TRACK = TrackNumber.Track4;
		Constants.SELECTED_RACE_MODE = RaceModes.ClassicMode;
		Constants.CURRENT_TRACK = 9;
		OpenSelectedTrack();
	}

	/// <summary>
	/// Reads the "RaceUnlocked" count and deactivates _unlockedTracks entries from index 0 upward.
	/// The condition inside passes for every index the loop visits, so each visited entry is
	/// deactivated.
	/// </summary>
	void CheckForProgression()
	{

	
		int raceUnlocked = PlayerPrefsUtility.GetInt("RaceUnlocked");
		print("ascnascnasncals  " + raceUnlocked);
		if(raceUnlocked == Constants.TOTAL_TRACKS)
		{

			// When every track is unlocked, indices 0 through TOTAL_TRACKS are visited, so the
			// array needs TOTAL_TRACKS + 1 entries.
			for (int i = 0; i < (raceUnlocked+1) ; i++) 
			{
				if(i != 0 || i <= Constants.TOTAL_TRACKS)
				{
					_unlockedTracks[i].SetActive(false);
				}
			}
			
		}
		else
		{

			// Otherwise, indices 0 through raceUnlocked + 1 are visited. For example, raceUnlocked
			// = 2 deactivates entries 0 to 3.
			for ( int i = 0; i <= raceUnlocked+1 ; i++) 
			{
				if( i != 0 || i <= Constants.TOTAL_TRACKS)
				{
					_unlockedTracks[i].SetActive(false);
				}
			}
		}

	}

	/// <summary>
	/// The comic path only records NEXT_SCENE_TO_LOAD. Skipping reaches OpenSelectedTrack, which
	/// recomputes the scene name and loads the transition scene.
	/// </summary>
	public void SkipComic()
	{
		OpenSelectedTrack();

		GP8UtilityAnalytics.AnalyticsLogEvent ("Comic Strip Skipped");
	}

	/// <summary>
	/// Runs once and finishes after a single yield. It hides the top bar, resolves the selected
	/// track's scene name into NEXT_SCENE_TO_LOAD and logs the comic start, without loading a
	/// level.
	/// </summary>
	IEnumerator OpenSelectedTrackComics()
	{
		_topBar.SetActive(false);

		print("CONSTANT NUMBER IS "  + Constants.CURRENT_TRACK);
		Track selectedTrackTemp = SingletonBase<TracksInfoProvider>.Instance.getTrackInfo(Constants.SELECTED_TRACK);
		Constants.NEXT_SCENE_TO_LOAD = selectedTrackTemp._sceneName;
		
		
		GP8UtilityAnalytics.AnalyticsLogEvent ("Comic Strip Started");
		yield return null;
	}

	/// <summary>
	/// The transition scene is expected to load NEXT_SCENE_TO_LOAD, so that value must be set
	/// before LoadLevel is called.
	/// </summary>
	void OpenSelectedTrack()
	{
		print("CONSTANT NUMBER IS "  + Constants.CURRENT_TRACK);
		Track selectedTrackTemp = SingletonBase<TracksInfoProvider>.Instance.getTrackInfo(Constants.SELECTED_TRACK);
		Constants.NEXT_SCENE_TO_LOAD = selectedTrackTemp._sceneName;

		GP8UtilityAnalytics.AnalyticsLogEvent (Constants.SELECTED_TRACK + " " + Constants.SELECTED_RACE_MODE);
		Application.LoadLevel("SceneTransition");
	}

	/// <summary>
	/// Saves the displayed car before going straight to track selection. Unlike OnButtonClickPlay,
	/// this skips the mode panel.
	/// </summary>
	public void OnButtonClickPlayGarage()
	{
		PlayerPrefsUtility.SetInt("CurrentCarID" , _currentCarIndex );
		selectTrackActive();
		_garageUI.SetActive(false);
		
	}
	
	/// <summary>
	/// A single tap in view mode dismisses both rotate-hint overlays.
	/// </summary>
	public void onSingleTapViewMode()
	{
		_rotateTutorialUI.SetActive(false);
		_rotateTutorialUI_2.SetActive(false);
	}
}
