/*
 * Runs the in-race HUD and menus for one race. Start caches scene references, and Update then
 * depends on them. Start also plays the first start light; the green light's finish handler
 * reveals the HUD and opens the race, though TouchCheck can also set the start flag on the first
 * touch. Each frame Update advances the race clock (counting up in classic mode, down from 30
 * seconds per round in elimination mode), drives the speedometer and shows a reset button when the
 * car is stuck. Button handlers forward input to the user's CarController and play NGUI tweens,
 * while two coroutines move the boost bar. GameplayProgressManager finish events build the result
 * screen, pay coins, save rank and unlock progress, post to leaderboards and show an ad.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameUIController : MonoBehaviour {

	/// <summary>
	/// Delegate for OnGameStart,New Game Listener.
	/// </summary>
	public delegate void OnGameStartDelegate();
	/// <summary>
	/// A public static delegate field rather than an event, so any script can assign or invoke it;
	/// this class raises it once when the green start light finishes.
	/// </summary>
	public static OnGameStartDelegate _onGameStartEvent;
	
	public GameObject MainUICamera;
    public GameObject FinishUI;
	public GameObject GameUI;
	public GameObject PauseMenuUI;
	public GameObject ResultScreenUI;
	public GameObject TutorialUI;
	public GameObject ClassicModeResultUI;
	public GameObject EliminationModeResultUI;
	private TracksProgression _progression;
	/// <summary>
	/// Found with FindObjectOfType in Start and indexed by Constants.CURRENT_TRACK for the unlock
	/// rank and leaderboard id.
	/// </summary>
	private Progression _progressionInfo;
	
	
	public GameObject EliminationUI;

	//Settings UI
	public GameObject SettingsUI;

	//Randering Elements for User Ship.
	public UISprite SpeedoMeterFilledSprite;
	public UISprite SpeedoMeterNeedle;
	public RaceSceneInitializer raceSceneInitializer;
	public UISprite boostBarFillSprite;
	public UISprite RaceWinSprite;
	public UISprite RaceLostSprite;
	public UISprite NosSprite;
	public UISprite BrakeSprite;
	public UISprite AccelarationSprite;
	public UILabel TimeLabel;
	public UILabel TimeTextLabel;
	public UILabel TimeLabelFinish;
	public UILabel UserPosition;
	public UILabel WrongWayLabel;
	public UILabel UserLapsLabel;
	public UILabel UserLapsTextLabel;
	public UILabel EliminationLabel;
	public UILabel SpeedLabel;
	public GameObject ShipResetButton;

	//Randering Elements for Results Screen UI
	public UILabel ResultsPositionLabel;
	public UILabel ResultsRewardLabel;
	public UILabel ResultsFastestLapTimeLabel;
	public UILabel ResultsTotalLapTimeLabel;
	public UILabel ResultsPositionLabelElimination;
	public UILabel ResultsRewardLabelElimination;

	//Randering Elements for Pause Menu UI
	public GameObject PauseCamera;
	public GameObject MultipurposeCameraRig;


	//Intorucing New Class To Handle New Added Features
	public GameObject raceControlsAutoAccelaration;
	public GameObject raceControlsManualAccelaration;
	public GameObject exitPopup;


	//Tween For NOS Suitable Sprite
	private TweenAlpha tweenForNosSprite;
	private TweenAlpha tweenForBrakeSprite;
	private TweenAlpha tweenForAccelarationSprite;

	
	//Array contain the light sprites for start of the race
	public GameObject[] _raceStartLights;
	/// <summary>
	/// Index of the next start light to fade in; it starts at 0 and goes up by one per
	/// PlayTweenForRaceStartLight call.
	/// </summary>
	private int _currentLightIndex;

	/// <summary>
	/// Shared parent of the start lights; it holds the start sound and the TweenPosition that
	/// slides the lights away at race start.
	/// </summary>
	private GameObject _raceStartLightsParent;
	
	//Rendering Ship 
	private GameObject UserShip;

	//Race Duration
	private float timer = 0;
	private int totalLaps;
	private int bestTrackRank;
	private int totalOpponents;
	
	//Controlling User Ship.
	private CarController carController;
	private Camera CameraScript;
	private UICamera uiCameraScript;

	/// <summary>
	/// Number of ships eliminated so far; it sets the position denominator and the elimination-mode
	/// finishing place.
	/// </summary>
	private int EliminationCount = 0;
	
	/// <summary>
	/// Base seconds for refilling the boost bar; BoostBarFill adds the current boost value to it to
	/// get its rate divisor.
	/// </summary>
	private float boostBarFillTime = 10f;
	/// <summary>
	/// Base seconds for draining the boost bar; BoostBarEmpty adds the current boost value to it to
	/// get its rate divisor.
	/// </summary>
	private float boostBarUsageTime = 5f;
	/// <summary>
	/// Set by onPause and cleared by OnPauseMenuResume; while set, Update skips the race logic and
	/// Escape opens the exit popup.
	/// </summary>
	private bool isPaused;
	/// <summary>
	/// True during the 2-second gap between elimination rounds, which freezes the countdown until
	/// ResetEliminationTimer runs.
	/// </summary>
	private bool isEliminatingShip;
	
	private Transform cameraPivotPoint;
	private RaceModes raceMode;
	private ArrayList lapTimeArray;
	private string leaderboardID;
	
	//Timer Variables
	private float spriteShowDuration = 0.01f;
	/// <summary>
	/// Fade-out time used for the brake and boost sprites; the show duration above makes the
	/// fade-in near instant.
	/// </summary>
	private float spriteHideDuration = 1.4f;

	/// <summary>
	/// Needle degrees per mph; BoostBarEmpty raises it toward 3 while boosting and BoostBarFill
	/// lowers it back to 2.4, so the needle swings further under boost.
	/// </summary>
	private float speedometerNeedleRotationFactor = 2.4f;
	/// <summary>
	/// Multiplier from velocity to the speed label; it rises toward 20 under boost and falls back
	/// to 16 as the bar refills.
	/// </summary>
	private float speedometerLabelFactor = 16f;

	private float resetButtonTimer = 0;
	/// <summary>
	/// Scale tween on the time label, used to pulse the countdown in its last seconds and rewound
	/// when an elimination round ends.
	/// </summary>
	private TweenScale timeTween;

	public delegate void UserShipRespawnDelegate(ShipIndexes shipIndex);
	/// <summary>
	/// Raised with ShipIndexes.UserShip when the player presses the reset button.
	/// </summary>
	public static event UserShipRespawnDelegate UserShipRespawnListener;
	
	/// <summary>
	/// Set either when the green light finishes or by TouchCheck on the first touch or click, and
	/// it gates all per-frame race logic in Update.
	/// </summary>
	[HideInInspector]
	public bool isGameStarted;
	//flag to check if the game has started

	public delegate void OnPauseDelegate();
	public static event OnPauseDelegate OnPauseEvent;

	public delegate void OnResumeDelegate();
	public static event OnResumeDelegate OnResumeEvent;

	public delegate void OnFinishDelegate();
	public static event OnFinishDelegate OnFinishEvent;


	//Required Position to Unlock Next Race
	private int _requiredPositiontoUnlockNextRace;
	/// <summary>
	/// Refreshed by OnRaceControlsChange; onBrakePressed shows the brake sprite only in manual
	/// acceleration mode.
	/// </summary>
	private AccelerationType selectedAccelerationType;

	private string descriptionForFBShare = string.Empty;
	private string captionForFBShare = string.Empty;
	/// <summary>
	/// Built when the green light finishes and reused to end the timed "Gameplay" analytics event
	/// on restart, quit or finish.
	/// </summary>
	private Dictionary<string, string> _logEventRaceInfo;

	/// <summary>
	/// Toggled by ChangeCameraPosition together with the car controller's camera switch.
	/// </summary>
	private SmoothRandomMovement cameraShakeScript;

	/// <summary>
	/// Set by CreateFinishUI so that Escape on the result screen goes on to the garage instead of
	/// pausing.
	/// </summary>
	private bool isGameFinished;


	/// <summary>
	/// The finish and controls-change events are static, so OnDisable removes exactly the handlers
	/// added here to keep a disabled controller from receiving them.
	/// </summary>
	private void OnEnable(){
		GameplayProgressManager.ClassicModeRaceFinishListener+=OnRaceFinish;
		GameplayProgressManager.EliminationModeRaceFinishListener+=OnEliminationRaceFinish;
		
		SettingsController._OnRaceControlsChange+=OnRaceControlsChange;
	}
	
	private void OnDisable(){
		GameplayProgressManager.ClassicModeRaceFinishListener-=OnRaceFinish;
		GameplayProgressManager.EliminationModeRaceFinishListener-=OnEliminationRaceFinish;
		
		SettingsController._OnRaceControlsChange-=OnRaceControlsChange;
	}

	
	/// <summary>
	/// Cacheing Interstitial Ads for every state of the game 
	/// </summary>
	private void CacheInterstitialAdsForAllScenes() {
		// One interstitial is cached for each of six game states, keyed by the state's enum name.
		GP8UtilityAdvertisement.CacheInterstitial(GameStates.MainMenu.ToString());
		GP8UtilityAdvertisement.CacheInterstitial(GameStates.Garage.ToString());
		GP8UtilityAdvertisement.CacheInterstitial(GameStates.Upgrades.ToString());
		GP8UtilityAdvertisement.CacheInterstitial(GameStates.SelectRace.ToString());
		GP8UtilityAdvertisement.CacheInterstitial(GameStates.Settings.ToString());
		GP8UtilityAdvertisement.CacheInterstitial(GameStates.CarPaint.ToString());
	}
	
	/// <summary>
	/// Reads the saved acceleration type and activates exactly one of the two control layouts; it
	/// runs in Start and again whenever the settings change it.
	/// </summary>
	public void OnRaceControlsChange(){
		selectedAccelerationType = PlayerPrefsUtility.GetAccelarationType ();
		if(selectedAccelerationType == AccelerationType.ManualAcceleration){
			raceControlsManualAccelaration.SetActive(true);
			raceControlsAutoAccelaration.SetActive(false);
		}else{
			raceControlsManualAccelaration.SetActive(false);
			raceControlsAutoAccelaration.SetActive(true);
		}
	}
	
	/// <summary>
	/// NGUI event listener for Play Tween By Index for Race Starting Lights
	/// </summary>
	public void PlayTweenForRaceStartLight() {
		// Hides every light before the current one and fades the current one in, so the third call
		// (index 2) hides lights 0 and 1 and fades in light 2.
		for (int i = 0; i < _currentLightIndex; i++) {
			_raceStartLights[i].SetActive(false);
		}
		_raceStartLights[_currentLightIndex].GetComponent<TweenAlpha>().PlayForward();
		_currentLightIndex++;
	}
	
	/// <summary>
	/// NGUI event listener for OnGreenLightAlphaAnimationFinish Animation
	/// </summary>
	public void OnGreenLightAlphaAnimationFinish() {

		// Reveals the HUD, slides the lights away, opens the race and widens the field of view
		// from the 35 set in Start to 45 while the camera pivot eases back.
		GameUI.SetActive(true);
		_raceStartLightsParent.GetComponent<TweenPosition>().PlayForward();
		isGameStarted = true;
		Camera.main.fieldOfView = 45;
		StartCoroutine("ChangeCameraPivot");
		
		/// Trigger any subscribers for OnGameStart 
		if(_onGameStartEvent != null){
			_onGameStartEvent();
		}

		// A new map is built for each race start, recording mode, track, control type, car id and
		// body colour for the timed analytics event.
		_logEventRaceInfo = new Dictionary<string, string>();
		_logEventRaceInfo.Add("Mode", Constants.SELECTED_RACE_MODE.ToString());
		_logEventRaceInfo.Add("Track", Constants.SELECTED_TRACK.ToString());
		_logEventRaceInfo.Add("Control", PlayerPrefsUtility.GetAccelarationType().ToString());
		_logEventRaceInfo.Add("Selected Car Id", PlayerPrefsUtility.GetSelectedCarID().ToString());
		_logEventRaceInfo.Add("Car Color Id", PlayerPrefsUtility.GetBodyColorForCarId(PlayerPrefsUtility.GetSelectedCarID()));

		GP8UtilityAnalytics.AnalyticsLogTimedEventWithParameters("Gameplay", _logEventRaceInfo);
	}

	/// <summary>
	/// Coroutine for Changing the CAMEREA Pivot Z Position 
	/// </summary>
	IEnumerator ChangeCameraPivot()
	{
		// Each pass moves the pivot's z toward 0 by the fraction Time.deltaTime, waits 0.01
		// seconds and restarts itself until z rounds to 0 at two decimals, then snaps it to 0.
		// From -0.88 with deltaTime 0.02, the next z is -0.8624. WaitForSeconds uses scaled time,
		// so the easing stalls while paused.
		cameraPivotPoint.localPosition = new Vector3(cameraPivotPoint.localPosition.x, cameraPivotPoint.localPosition.y, Mathf.Lerp(cameraPivotPoint.localPosition.z, 0f, Time.deltaTime));
		yield return new WaitForSeconds(0.01f);
		if (System.Math.Round(cameraPivotPoint.localPosition.z, 2) != 0) {
			StopCoroutine("ChangeCameraPivot");
			StartCoroutine("ChangeCameraPivot");
		}
		else {
			cameraPivotPoint.localPosition = new Vector3(cameraPivotPoint.localPosition.x, cameraPivotPoint.localPosition.y, 0f);
			StopCoroutine("ChangeCameraPivot");
		}
		
	}

	#region LEVEL_METHODS
	// Use this for initialization
	void Start () {
		// Ad setup runs first so that a full-screen ad is cached but hidden during the race.
		GP8UtilityAdvertisement.CacheFullScreenAd ();
		GP8UtilityAdvertisement.FullScreen.Hide ();
		CacheInterstitialAdsForAllScenes();
		isGameFinished = false;

		//retrieving the best rank on this track so far
		bestTrackRank=PlayerPrefsUtility.GetInt("Track"+Constants.CURRENT_TRACK+"Rank");

		//retrieving the championship information
		_progressionInfo=FindObjectOfType<Progression>();
		// A finishing position at or below this value unlocks progress in both finish handlers.
		_requiredPositiontoUnlockNextRace = _progressionInfo._tracksProgression[Constants.CURRENT_TRACK]._rankToUnlockNext;

		Debug.Log("LeaderboardId for Current Track: "+_progressionInfo._tracksProgression[Constants.CURRENT_TRACK]._leaderboardId);
		leaderboardID = _progressionInfo._tracksProgression[Constants.CURRENT_TRACK]._leaderboardId;

		// Applied before the race so that the correct control layout is visible from the start.
		OnRaceControlsChange(); 

		/// Check game mode to initialize timer appropriately
		raceMode = Constants.SELECTED_RACE_MODE;
		// Elimination mode hides the lap and total-time labels and starts a 30-second countdown
		// instead of a rising clock.
		if (raceMode == RaceModes.EliminationMode) {
			UserLapsLabel.gameObject.SetActive(false);
			UserLapsTextLabel.gameObject.SetActive(false);
			TimeTextLabel.gameObject.SetActive(false);
			timer = 30f;
		}

		
		tweenForNosSprite = NosSprite.GetComponent<TweenAlpha>();
		tweenForBrakeSprite = BrakeSprite.GetComponent<TweenAlpha>();
		tweenForAccelarationSprite = AccelarationSprite.GetComponent<TweenAlpha>();

		lapTimeArray = new ArrayList();
		
		CameraScript = MainUICamera.GetComponent<Camera>();
		uiCameraScript = MainUICamera.GetComponent<UICamera>();
		
		// The user's car comes from RaceSceneInitializer, so that component must have created it
		// before this Start runs.
		UserShip = raceSceneInitializer._userCar;
		// The HUD stays hidden until the green light's finish handler turns it on.
		GameUI.SetActive(false);
		
		//fetching the gameobject for race starting lights 
		_raceStartLightsParent = _raceStartLights[0].transform.parent.gameObject;
		// Enabling the lights' AudioSource here plays the start sequence sound with the first
		// light.
		_raceStartLightsParent.GetComponent<AudioSource>().enabled = true;
		timeTween=TimeLabel.gameObject.GetComponent<TweenScale>();
		
		// Lights the first start light at once; the later lights advance through further calls to
		// the same listener.
		PlayTweenForRaceStartLight();

		// Lap total is shared by the lap label and the lap split records.
		totalLaps = Constants.CLASSIC_MODE_TOTAL_LAPS;
		Debug.Log("laps : " + totalLaps);
		totalOpponents = Constants.TOTAL_OPPONENTS;
	    	
		//Retrieving the ships outfitting
		carController= UserShip.GetComponent<CarController>();

		// Lets an early touch start the race before the lights finish.
		StartCoroutine("TouchCheck");
		// Shows "1/N" laps. In classic mode it also records the first lap split while the timer is
		// 0, so the lap-time list always begins with a 0 entry.
		UpdateUserLaps(1);
		
		// The pivot is pushed back to -0.88 and the view narrowed to 35 for the start, and
		// ChangeCameraPivot later eases both back.
		cameraPivotPoint=MultipurposeCameraRig.transform.Find("Pivot");	
		cameraPivotPoint.localPosition=new Vector3(cameraPivotPoint.localPosition.x,cameraPivotPoint.localPosition.y,-0.88f);
		Camera.main.fieldOfView = 35;
		// The boost bar starts refilling from whatever value the car controller holds.
		StartCoroutine("BoostBarFill");

		// GameObject.Find searches the whole scene by name, so the first object named "Pivot"
		// supplies the shake component.
		cameraShakeScript = GameObject.Find ("Pivot").GetComponent<SmoothRandomMovement>();
	}
	

	/// <summary>
	/// The orbit is 0.2 degrees per frame rather than per second, because Time.deltaTime is 0 while
	/// the time scale is 0.
	/// </summary>
	void LateUpdate(){
		//Rotating Pause Camera During Race Pause; frames still run at a time scale of 0.
		if(isPaused){
			PauseCamera.transform.RotateAround(UserShip.transform.localPosition,Vector3.up, 0.2f);
		}
	}
	

	/// <summary>
	/// After a 1-second scaled wait, any touch or left click marks the race as started; the loop
	/// ends as soon as either path sets the flag.
	/// </summary>
	IEnumerator TouchCheck() {
		yield return new WaitForSeconds(1f);
		
		while(!isGameStarted) {
			if(Input.touchCount > 0 || Input.GetMouseButtonDown(0)) {
				isGameStarted = true;
			}
			yield return null;
		}
	}

	public void onExitPopupYES(){
		Application.Quit();
	}

	public void onExitPopupNO(){
		exitPopup.SetActive(false);
	}

	/// <summary>
	/// Escape while paused asks to quit the app, on the result screen it moves on to the garage,
	/// and otherwise it pauses the race.
	/// </summary>
	void Update() {
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(isPaused){
				exitPopup.SetActive(true);
			}else if(isGameFinished){
				OnResultScreenNextButtonPressed();
			}else{
				onPause();
			}
			
		}
		
		// The timer counts in seconds: classic mode counts up from race start, and elimination
		// mode counts down through each 30-second round.
		if (isGameStarted && !isPaused && !isEliminatingShip) {
			
			if (raceMode == RaceModes.EliminationMode) {
				
				// When a round runs out, the clock freezes at 0, ResetEliminationTimer is
				// scheduled 2 scaled seconds later, and the label's colour and pulse are reset.
				if (timer <= 0) {
					Invoke("ResetEliminationTimer", 2);
					isEliminatingShip = true;
					timer = 0;
					TimeLabel.color = Color.white;
					timeTween.ResetToBeginning();
				}
				else {
				
					// When 4 to 5 seconds remain, the label turns red and the pulse starts once;
					// the enabled check stops it restarting every frame, and the label stays red
					// until the round ends.
					if (timer <= 5 && timer >=4) {
						TimeLabel.color = Color.red;
					
						if (! timeTween.enabled) {
							timeTween.enabled = true;
							timeTween.PlayForward();
						}
					}
					timer -= Time.deltaTime;
				}
			} else {
				timer += Time.deltaTime;
			}
			TimeLabel.text = SplitTime(timer);

			/// Reporting speedometer value. 21 is the max speed of carController
			float vel = carController.GetUserShipVelocity();

			/// Calculating Speed to Show Speedometer Label and Needle
			float speed = vel * speedometerLabelFactor;
			
			// At the base factor 16, a velocity of 10 shows "160"; the "000" format pads to three
			// digits.
			SpeedLabel.text = speed.ToString("000");
			// The dial fills in proportion to velocity, so 10.5 fills half of it.
			SpeedoMeterFilledSprite.fillAmount = vel/21f;
			
			// Velocity is converted to mph with 2.237, the metres-per-second to miles-per-hour
			// factor.
			float MPH = vel * 2.237f;
			
			// The needle rests at 60 degrees and turns clockwise with speed: vel 10 gives 22.37
			// mph and 60 - 53.69 = 6.31 degrees. Angles below -60 leave the needle where it was.
			float angleZ = 60 - (MPH * speedometerNeedleRotationFactor);
			if(angleZ < -60){
				Debug.Log("Needle Angle Z: "+ angleZ);
			}else{
				SpeedoMeterNeedle.gameObject.transform.localEulerAngles = new Vector3(0, 0, angleZ);
			}
			
			// The reset button appears only when the displayed speed is under 50 (velocity below
			// 3.125 at factor 16), physics is active and the car reports wall contact.
			if(speed < 50 && !carController.gameObject.rigidbody.isKinematic && carController.isCollidingWithTheWall){
				ShipResetButton.SetActive(true);
			}else{
				ShipResetButton.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Coroutine to add tween scale to Time Label on Eliminiation mode whenever 
	/// time label color changes to red
	/// </summary>
	IEnumerator TimerLabelScaleForEliminationMode() {
		TweenScale timeTween = TimeLabel.gameObject.GetComponent<TweenScale>();
		timeTween.enabled = true;
		StopCoroutine("TimerLabelScaleForEliminationMode");
		yield return null;
	}

#endregion
	///// Button Events/////
	public void onBrakePressed() {
		// The car handles the brake itself; the sprite feedback below is shown only in manual
		// acceleration mode, at the last touch mapped into the UI camera's world space.
		carController.onBrakePressed();

		if (selectedAccelerationType == AccelerationType.ManualAcceleration) {
			if (Input.touchCount > 0) {
				Vector3 pointerPos = Input.touches[Input.touchCount - 1].position;
				
				Vector3 touchPos = CameraScript.ScreenToWorldPoint (pointerPos);

				if (carController.brake) {
					BrakeSprite.transform.position = touchPos;
					tweenForBrakeSprite.duration = spriteShowDuration;
					tweenForBrakeSprite.PlayForward();
				}
			}
		}
	}
	
	/// <summary>
	/// Fades the brake sprite out over the slow hide duration.
	/// </summary>
	public void onBrakeReleased() {
		tweenForBrakeSprite.duration = spriteHideDuration;
		tweenForBrakeSprite.PlayReverse();
		carController.onBrakeReleased();
	}

	
	public void onBoost() {
		GP8UtilityAnalytics.AnalyticsLogEvent("Boost button Pressed");

		// Drain starts alongside any running refill; BoostBarFill only adds while the car is not
		// boosting, so the two do not fight.
		StartCoroutine("BoostBarEmpty");
		carController.onBoost();
		
		if (Input.touchCount > 0) {
			Vector3 pointerPos = Input.touches[Input.touchCount - 1].position;
			
			Vector3 touchPos = CameraScript.ScreenToWorldPoint (pointerPos);

			if (carController.isUserUsingBoost) {
				// The NOS sprite jumps to full at the touch point with zero duration, then fades
				// out over 1.4 seconds.
				NosSprite.transform.position = touchPos;
				tweenForNosSprite.duration = 0f;
				tweenForNosSprite.PlayForward();
				tweenForNosSprite.duration = spriteHideDuration;
				tweenForNosSprite.PlayReverse();
			}
		}
	}

	public void OnBoostRelease() {
		// Only the boost bar's coroutines stop; TouchCheck and ChangeCameraPivot run on.
		StopCoroutine("BoostBarEmpty");
		StopCoroutine("BoostBarFill");
		// Restarting the refill recomputes its rate divisor from the boost value left at release.
		StartCoroutine("BoostBarFill");
		carController.OnBoostRelease();
		tweenForNosSprite.duration = spriteHideDuration;
		tweenForNosSprite.PlayReverse();
	}
	
	public void onAccelaratorPressed() {
		carController.onAccelaratorPressed();
	}

	public void onAccelaratorReleased() {
		carController.onAccelaratorReleased();
	}
	
	IEnumerator BoostBarFill() {
		// The divisor is fixed at coroutine start: an empty bar fills at 0.1 per second and takes
		// about 10 seconds, while from 0.5 it fills at 1/10.5 per second and takes about 5.25
		// seconds.
		float Divider = 1f/(boostBarFillTime + carController.boostValue);

		// The coroutine ends once the bar reaches 1, so a later refill needs a new start, which
		// OnBoostRelease provides.
		while (carController.boostValue < 1) {
			if (!carController.isUserUsingBoost) {
				carController.boostValue += Time.deltaTime * Divider;
				
				if (boostBarFillSprite != null) {
					boostBarFillSprite.fillAmount = carController.boostValue;
				}
				// A bar above 90% shows the NOS sprite as a ready cue; otherwise the sprite fades
				// out.
				if (boostBarFillSprite.fillAmount > 0.9) {
					tweenForNosSprite.duration = 0f;
					tweenForNosSprite.PlayForward();
				}
				else {
					tweenForNosSprite.duration = spriteHideDuration;
					tweenForNosSprite.PlayReverse();
				}
				// Each frame of refilling eases the boost speed exaggeration back toward its base
				// values.
				if (speedometerNeedleRotationFactor > 2.4f) {
					speedometerNeedleRotationFactor -= 0.05f;
				}
				if (speedometerLabelFactor > 16) {
					speedometerLabelFactor -= 0.1f;
				}
			}
			yield return null;
		}
	}
	
	IEnumerator BoostBarEmpty() {
		
		// A full bar drains at 1/6 per second and empties in about 6 seconds of boosting; the loop
		// ends at 0.
		float Divider = 1f/(boostBarUsageTime + carController.boostValue);
		while (carController.boostValue > 0) {
			if (carController.isUserUsingBoost) {
				carController.boostValue -= Time.deltaTime * Divider;
				
				if (boostBarFillSprite != null) {
					boostBarFillSprite.fillAmount = carController.boostValue;
				}
				if (boostBarFillSprite.fillAmount > 0.9) {
					tweenForNosSprite.duration = 0f;
					tweenForNosSprite.PlayForward();
				}
				else {
					tweenForNosSprite.duration = spriteHideDuration;
					tweenForNosSprite.PlayReverse();
				}
				// Each boosting frame raises both speed factors, so the same velocity reads up to
				// about 25% higher on the label.
				if (speedometerNeedleRotationFactor < 3) {
					speedometerNeedleRotationFactor += 0.05f;
				}
				if (speedometerLabelFactor < 20) {
					speedometerLabelFactor += 0.1f;
				}
			}
			
			yield return null;
		}
	}
	
	
	/// <summary>
	/// Runs 1 second after a finish, hiding the HUD, showing the results and switching Escape to
	/// the "next" action.
	/// </summary>
	void CreateFinishUI(){
		GameUI.SetActive(false);
		ResultScreenUI.SetActive(true);
		isGameFinished = true;
	}
	
	#region SHIP RESET EVENT HANDLER

	/// <summary>
	/// Subscribers do the actual respawn; this handler only raises the event and logs it.
	/// </summary>
	public void OnUserShipResetButtonPressed(){
		resetButtonTimer = 0;
		if(UserShipRespawnListener != null){
			UserShipRespawnListener(ShipIndexes.UserShip);
		}

		//Reporting Analytics
		GP8UtilityAnalytics.AnalyticsLogEvent("UserShip Reset Button Clicked");

	}
	#endregion

	#region PAUSE MENU EVENT HANDLER
	
	/// <summary>
	/// A disabled car controller is told to pause directly. Then the pause camera is placed on the
	/// ship facing it, time is stopped and the ship made kinematic, and every tween in the pause
	/// menu plays forward.
	/// </summary>
	public void onPause(){

		//Trigger the any listeners for Game Pause Event.
		if(!carController.enabled){
			carController.SetPaused(true);
		}
		if(OnPauseEvent != null){
			OnPauseEvent();
		}

		//Reporting Analytics
		GP8UtilityAnalytics.AnalyticsLogEvent("Pause Button Clicked");
		
		isPaused = true;
		PauseCamera.transform.position = UserShip.transform.position;
		PauseCamera.transform.eulerAngles = UserShip.transform.eulerAngles;
		PauseCamera.transform.LookAt(UserShip.transform);
		
		PauseCamera.SetActive(true);
		
		// A time scale of 0 stops physics and scaled timers, including the race clock, Invoke
		// calls and the boost coroutines' progress.
		Time.timeScale = 0;
		GameUI.SetActive(false);
		UserShip.rigidbody.isKinematic = true;
		
		//Playing Tween Animations to make Pause Screen Visible
		UITweener[] tweens = PauseMenuUI.GetComponentsInChildren<UITweener>();
		foreach (UITweener tween in tweens) {
			tween.PlayForward();
		}
	}

	/// <summary>
	/// The time scale is restored before leaving because it persists across scene loads; the
	/// transition scene then reloads the current level from NEXT_SCENE_TO_LOAD.
	/// </summary>
	public void OnPauseMenuReset(){

		Time.timeScale = 1;

		Constants.NEXT_SCENE_TO_LOAD = Application.loadedLevelName;

		//Reporting Analytics
		GP8UtilityAnalytics.AnalyticsLogEvent("Restart Race From Pause");
		GP8UtilityAnalytics.AnalyticsEndTimedEventWithParameters("Gameplay", _logEventRaceInfo);

		Application.LoadLevelAsync("SceneTransition");

	}

	/// <summary>
	/// Ends the timed analytics event and loads the transition scene, which then goes to the garage
	/// with the game state set to Result.
	/// </summary>
	public void OnPauseMenuQuit(){

		Time.timeScale = 1;

		Constants.CURRENT_GAMESTATE = GameStates.Result.ToString();
		Constants.NEXT_SCENE_TO_LOAD = "Garage_Vertigo";

		//Reporting Analytics
		GP8UtilityAnalytics.AnalyticsLogEvent("Quit Race From Pause");
		GP8UtilityAnalytics.AnalyticsEndTimedEventWithParameters("Gameplay", _logEventRaceInfo);

		Application.LoadLevel("SceneTransition");

	}

	/// <summary>
	/// With the controller disabled, SetPaused(false) resumes it; otherwise the rigidbody that
	/// onPause made kinematic gets physics back.
	/// </summary>
	public void OnPauseMenuResume(){
		if(!carController.enabled){
			carController.SetPaused(false);
		}else{
			UserShip.rigidbody.isKinematic = false;
		}

		//Trigger the any listeners for Game Resume Event.
		if(OnResumeEvent != null){
			OnResumeEvent();
		}

		//Reporting Analytics
		GP8UtilityAnalytics.AnalyticsLogEvent("Resume Race From Pause");

		
		isPaused = false;
		
		UserShip.GetComponent<AudioSource>().Play();
		PauseCamera.SetActive(false);
		// The time scale returns to 1 before the HUD and the reversed pause tweens, so the race
		// resumes as the menu closes.
		Time.timeScale = 1;
		GameUI.SetActive(true);
		
		UITweener[] tweens = PauseMenuUI.GetComponentsInChildren<UITweener>();
		foreach (UITweener tween in tweens) {
			tween.PlayReverse();
		}
	}

	/// <summary>
	/// Swaps the pause menu for the settings panel; OnSettingBackButtonPressed swaps them back.
	/// </summary>
	public void OnPauseMenuSettings() {

		PauseMenuUI.SetActive(false);
		SettingsUI.SetActive(true);

		//Reporting Analytics
		GP8UtilityAnalytics.AnalyticsLogEvent("Settings From Pause");


	}
	
	/// <summary>
	/// The tutorial is shown and hidden by playing the same alpha tween forward and in reverse.
	/// </summary>
	public void OnInfoButtonClick() {
		TweenAlpha tween = TutorialUI.GetComponent<TweenAlpha>();
		tween.PlayForward();

		//Reporting Analytics
		GP8UtilityAnalytics.AnalyticsLogEvent("Tutorial From Pause");

	}

	public void OnTutorialExit() {
		TweenAlpha tween = TutorialUI.GetComponent<TweenAlpha>();
		tween.PlayReverse();
	}

	#endregion
	
	#region TIMER METHODS
	
	string SplitTime(float TotalTime) {
		
		if (TotalTime < 0 ) {
			TotalTime = 0;
		}
		
		// Negative input is clamped to 0, so it shows as "00:00:00". For 75.5 seconds, minutes is
		// "01" and seconds is "15".
		string minutes =  Mathf.Floor(TotalTime / 60).ToString("00");
		string seconds =  Mathf.Floor(TotalTime % 60).ToString("00");
		// TotalTime * 60 % 60 equals 60 times the fractional second, so 75.5 gives 4530 % 60 = 30,
		// and the full result is "01:15:30".
		string milliseconds= (TotalTime * 60 % 60).ToString("00");
		
		return minutes + ":" + seconds + ":" + milliseconds;
	}
	
	public void ResetTimer() {
		timer = 0;
	}
	
	#endregion
	
	public void UpdateUserPosition(int pos) {		
		// The denominator counts ships still racing: with 5 opponents and 2 eliminated, position 3
		// shows "3/4".
		int displayPos = totalOpponents - EliminationCount;
		displayPos ++;
		
		UserPosition.text = pos.ToString() + "/" + displayPos;
	}
	
	/// <summary>
	/// Showing the alert is suppressed while the car controller is disabled, but hiding it always
	/// goes through.
	/// </summary>
	public void ShowWrongWayAlert(bool shouldShow) {
		if (shouldShow && !carController.enabled) {
			return;
		}
		WrongWayLabel.gameObject.SetActive(shouldShow);
	}

	/// <summary>
	/// Lap splits are recorded only in classic mode; elimination mode hides the lap labels.
	/// </summary>
	public void UpdateUserLaps(int lap) {
		UserLapsLabel.text = string.Empty + lap + "/" + totalLaps;
		
		if (raceMode != RaceModes.EliminationMode) {
			CalculateLapTimings(lap);
		}
	}

	/// <summary>
	/// Toggle the Camera focus from behind to front of user ship
	/// </summary>
	public void ChangeCameraPosition() {
		// Toggles the camera shake along with the car controller's camera side switch, so repeated
		// calls flip both together.
		cameraShakeScript.ToggleScript();
		carController.ChangeCameraPosition ();
	}
	
	void CalculateLapTimings(int lap) {
        float totalTime = timer;
        float lastLapTime;

        float sum = 0;
        foreach (float n in lapTimeArray)
        {
            sum += n;
        }
        // Each split is the current timer minus all earlier splits: with entries [0, 40] and a
        // timer of 85, it appends 45.
        lastLapTime = totalTime - sum;


        lapTimeArray.Add(lastLapTime);

        for (int i = 0; i < lapTimeArray.Count; i++) {
            Debug.Log("Lap " + i.ToString() + " Time : " + lapTimeArray[i]);
        }
	}

	/// <summary>
	/// OnRaceFinish  called when race finishes
	/// </summary>
	/// <param name="userPosition">Player position on race completion</param>
	void OnRaceFinish(int userPosition) {

		//Trigger the any listeners for OnGameFinish Event.
		if(OnFinishEvent != null){
			OnFinishEvent();
		}
		
		ClassicModeResultUI.SetActive(true);
		EliminationModeResultUI.SetActive(false);
		
		// Records the final lap split before the totals below are read from the list.
		CalculateLapTimings(Constants.CLASSIC_MODE_TOTAL_LAPS + 1);
		
		Invoke("CreateFinishUI", 1);
		TimeLabelFinish.text = TimeLabel.text;
		
		float totalLapTime = 0;		
		float fastestLap = 0;

       
        // Only entries 1 and 2 are summed and compared, because entry 0 is the zero recorded at
        // Start; a fastestLap of 0 means no lap has been seen yet. For [0, 42.1, 39.8], the total
        // is 81.9 and the fastest lap is 39.8.
        for (int i = 1; i < 3;i++ )
        {
            totalLapTime += (float)lapTimeArray[i];
            if ((float)lapTimeArray[i] <= fastestLap || fastestLap == 0)
            {
                fastestLap = (float)lapTimeArray[i];
                Debug.Log("Fastest Lap Time: " + fastestLap);
            }
        }
		
		ResultsPositionLabel.text = AppendOrdinalIndicator(userPosition);
		ResultsTotalLapTimeLabel.text = SplitTime(totalLapTime);
		ResultsFastestLapTimeLabel.text = SplitTime(fastestLap);

        GiveReward(userPosition, RaceModes.ClassicMode);
			// First place shows the win sprite and stores the winning share caption; any other
			// place shows the loss sprite and caption.
			if(userPosition == 1){
				descriptionForFBShare = string.Empty;
				captionForFBShare = "I just won a race on Vertigo, a free and futuristic racing game. Think you can match my skills?";
				RaceWinSprite.gameObject.SetActive(true);
				RaceLostSprite.gameObject.SetActive(false);
			}else{
				descriptionForFBShare = string.Empty;
				captionForFBShare = "Aw man, I just lost a race on Vertigo, a free and futuristic racing game. Think you can do better?";
				RaceWinSprite.gameObject.SetActive(false);
				RaceLostSprite.gameObject.SetActive(true);
			}

        // Lower positions are better, so finishing at or above the required rank unlocks progress.
        if (userPosition <= _requiredPositiontoUnlockNextRace) {
			
			/// Check to see if next track has already been unlocked, if not, then only unlock it
			int raceUnlocked = PlayerPrefsUtility.GetInt("RaceUnlocked");
			// RaceUnlocked is written only when it is not already above the current track, so
			// saved progress never decreases here.
			if(raceUnlocked <= Constants.CURRENT_TRACK){
				PlayerPrefsUtility.SetInt("RaceUnlocked",Constants.CURRENT_TRACK);
			}	
		}
		
		//Storing the Progress so far in the Player prefs
		if(userPosition < bestTrackRank){
			// Stored only when this finish beats the best rank saved for the track.
			PlayerPrefsUtility.SetInt("Track"+Constants.CURRENT_TRACK+"Rank",userPosition);
		}
		
        // The total time is posted to the track's leaderboard as the formatted label text.
        GP8UtilityLeaderboardsAndAchievements.PostTimeToLeaderboards(ResultsTotalLapTimeLabel.text, leaderboardID);

		//Reporting Analytics
		GP8UtilityAnalytics.AnalyticsEndTimedEventWithParameters("Gameplay", _logEventRaceInfo);

		// The ad is shown 1 second after the finish, at the same time CreateFinishUI opens the
		// results.
		Invoke ("ShowFullScreenAd", 1f);
	}
	
	void OnEliminationRaceFinish(RaceStatus raceStatus) {

		//Trigger the any listeners for OnGameFinish Event.
		if(OnFinishEvent != null){
			OnFinishEvent();
		}
		
		ClassicModeResultUI.SetActive(false);
		EliminationModeResultUI.SetActive(true);
		Invoke("CreateFinishUI", 1);
		
		// The place is derived from eliminations so far: with 5 opponents and 3 eliminated, the
		// user finishes 3rd.
		int userPosition = (totalOpponents + 1) - EliminationCount;
		
		ResultsPositionLabelElimination.text = AppendOrdinalIndicator(userPosition);
		GiveReward(userPosition, RaceModes.EliminationMode);

			if(raceStatus == RaceStatus.won){
				descriptionForFBShare = string.Empty;
				captionForFBShare = "I just won a race on Vertigo, a free and futuristic racing game. Think you can match my skills?";
				RaceWinSprite.gameObject.SetActive(true);
				RaceLostSprite.gameObject.SetActive(false);
			}else{
				descriptionForFBShare = string.Empty;
				captionForFBShare = "Aw man, I just lost a race on Vertigo, a free and futuristic racing game. Think you can do better?";
				RaceWinSprite.gameObject.SetActive(false);
				RaceLostSprite.gameObject.SetActive(true);
			}
		
		// The label text comes from the RaceStatus name, for example "You won!".
		EliminationLabel.text = "You " + raceStatus.ToString() + "!";
			
		// The tween is rewound before playing so that the label fades in again even if a previous
		// elimination message already used it.
		EliminationLabel.GetComponent<TweenAlpha>().ResetToBeginning();
		EliminationLabel.GetComponent<TweenAlpha>().Play();
		EliminationLabel.gameObject.SetActive(true);
		
		if (userPosition <= _requiredPositiontoUnlockNextRace) {
			/// Check to see if next track has already been unlocked, if not, then only unlock it
			int raceUnlocked = PlayerPrefsUtility.GetInt("RaceUnlocked");
			// Same unlock rule as classic mode: stored progress is raised to the current track
			// only if it is not already past it.
			if(raceUnlocked <= Constants.CURRENT_TRACK){
				PlayerPrefsUtility.SetInt("RaceUnlocked",Constants.CURRENT_TRACK);
			}	
		}
		
		//Storing the User's Rank for Current Track in Player Prefs
		if(userPosition < bestTrackRank){
			PlayerPrefsUtility.SetInt("Track"+Constants.CURRENT_TRACK+"Rank",userPosition);
		}
		
        // Elimination leaderboards receive the numeric finishing position rather than a time.
        GP8UtilityLeaderboardsAndAchievements.PostDataToLeaderboards(userPosition, leaderboardID);
		
		//Reporting Analytics
		GP8UtilityAnalytics.AnalyticsEndTimedEventWithParameters("Gameplay", _logEventRaceInfo);

		Invoke ("ShowFullScreenAd", 1f);
	}

	/// <summary>
	/// Invoked 1 second after either finish, showing the full-screen ad cached in Start.
	/// </summary>
	private void ShowFullScreenAd () {
		GP8UtilityAdvertisement.FullScreen.Show ();
	}
	
	void GiveReward(int userPosition, RaceModes mode) {
		// The coin table is indexed by zero-based position, so 1st place reads index 0.
		int reward = SingletonBase<RewardsInfoProvider>.Instance.getCoins(Constants.CURRENT_TRACK, userPosition-1);
		
		if (mode == RaceModes.ClassicMode) {
			// The "n0" format adds group separators with no decimals, so 1500 shows as "1,500"
			// under an English culture.
			ResultsRewardLabel.text = string.Format("{0:n0}", reward);
		}
		else {
			ResultsRewardLabelElimination.text = string.Format("{0:n0}", reward);
		}
		
		CashFlow.AddCashToTotal (reward);
	}

	public void ShowElimination(int shipNum) {
		EliminationUI.SetActive(true);
		// The place is computed before the count goes up: with 5 opponents and 1 already
		// eliminated, this ship is "5th Eliminated!" and the count becomes 2.
		int playerPosition = totalOpponents + 1 - EliminationCount; // elimination count starts from 0
		EliminationCount ++;
		
		string ordinalNumeral = AppendOrdinalIndicator(playerPosition);
		
		// call ordinal numeral method
		EliminationLabel.text = ordinalNumeral + " Eliminated!";
		EliminationLabel.GetComponent<TweenAlpha>().ResetToBeginning();
		EliminationLabel.GetComponent<TweenAlpha>().Play();
		EliminationLabel.gameObject.SetActive(true);
		
		// Pulses the position label so that the player notices the shrinking field.
		TweenScale tween = UserPosition.GetComponent<TweenScale>();
		tween.enabled = true;
		tween.ResetToBeginning();
		tween.Play();
	}
	
	/// <summary>
	/// Runs 2 seconds after a round ends, starting the next 30-second round and unfreezing the
	/// clock.
	/// </summary>
	void ResetEliminationTimer() {
		timer = 30f;
		isEliminatingShip = false;
		Debug.Log("timer : " + timer);
	}
	
	/// returns exact ordinal numeral i.e 1st, 2nd, ... for 1, 2, ....
	string AppendOrdinalIndicator(int num) {
		// Only 1 through 5 get a suffix; any other number, including 0, comes back as plain
		// digits.
		string s = num.ToString();
		switch (num) {
		case 1:
			s = "1st";
			break;
				
		case 2:
			s = "2nd";
			break;
				
		case 3:
			s = "3rd";
			break;
		case 4:
			s = "4th";
			break;
				
		case 5:
			s = "5th";
			break;
		}
		return s;
	}
	
    #region RACE RESULTS
    //Race Restart
	public void OnResultScreenRestartButtonPressed(){
		// Reloads the current race through the transition scene.
		Constants.NEXT_SCENE_TO_LOAD = Application.loadedLevelName;
		Application.LoadLevelAsync("SceneTransition");
	}
	
    //Share Race Results on Facebook
	public void OnResultScreenShareButtonPressed(){
		// When the player is not logged in, only a login is requested; pressing again afterwards
		// shares the caption chosen at race finish.
		if(!FB.IsLoggedIn){
			//Login Request
			GP8UtilitySocialNetworks.SocialLogin();
		}else{
			//Share to Facebook
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("FacebookInviteMessage", "https://itunes.apple.com/us/app/vertigo-overdrive/id953033042?ls=1&mt=8");
			parameters.Add("FacebookInviteFilters", "Vertigo Overdrive");
			parameters.Add("FacebookInviteData", captionForFBShare);
			parameters.Add("FacebookInviteExcludeIds", descriptionForFBShare);
			parameters.Add("FacebookInviteMaxFriends", "http://media.example/gamefb_img/vertigo_114_fb.png");
			GP8UtilitySocialNetworks.SocialShare(parameters);
		}
	}
	
    //Show Results Leaderboard on Game Center Login
	public void OnResultScreenLeaderboardButtonPressed(){
        // Opens the leaderboard for the current track, using the id read in Start.
        GP8UtilityLeaderboardsAndAchievements.LoadLeaderboardById(leaderboardID);
	}
	
    //Next Button Pressed from Result Screen
	public void OnResultScreenNextButtonPressed(){
		// Sets the game state to Result before the transition scene loads the garage.
		Constants.CURRENT_GAMESTATE = GameStates.Result.ToString();
		Constants.NEXT_SCENE_TO_LOAD = "Garage_Vertigo";
		Application.LoadLevel("SceneTransition");
	}
	#endregion


	//Back Button Pressed From Settings Panel
	public void OnSettingBackButtonPressed(){
		// Returns from the settings panel to the pause menu.
		SettingsUI.SetActive(false);
		PauseMenuUI.SetActive(true);
	}

}
