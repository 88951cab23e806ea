/*
 * Sets up a race when the scene starts: spawns the player's selected car with its upgrade values
 * and saved body colour, aims the camera rig at it, resolves this scene's track layout, and places
 * the player and any AI opponents on that track's starting grid. Opponents spawn kinematic, and
 * EnableShipPhysics releases all cars when GameUIController raises its game-start event, which
 * Start subscribes to and OnDisable unsubscribes from.
 */
using UnityEngine;

public class RaceSceneInitializer : MonoBehaviour
{
		private GameObject _startingPointsParent;
		public GameObject _cameraRig;
		public GameObject EliminationController;
		public TrackNumber _selectedTrackNumber = TrackNumber.None;
		public bool _shouldIncludeAI = true;
		/// <summary>
		/// Set from Constants.TOTAL_OPPONENTS in GetSelectedTrack; it sizes _opponents and bounds
		/// the spawn loop.
		/// </summary>
		private int _numberOfOpponents;
		private Transform[] _startingPoints;
		[HideInInspector]
		public GameObject[] _opponents;
		[HideInInspector]
		public GameObject _userCar;
		[HideInInspector]
		public int _noOfLaps;

		void OnDisable ()
		{
				GameUIController._onGameStartEvent -= EnableShipPhysics;
		}

		void Start ()
		{
				GP8UtilityAdvertisement.RemoveBannerAds ();
				GameUIController._onGameStartEvent += EnableShipPhysics;
				int carId = PlayerPrefsUtility.GetSelectedCarID ();
				Car carDetails = SingletonBase<CarInfoProvider>.Instance.GetCarDetailsById (carId);
				Debug.Log ("Selected car prefab path is :" + carDetails._prefabName + "  and index is: " + carDetails._id);
				_userCar = Instantiate (ResourceUtility.GetObjectFromResources (StringConstants.RESOURCE_PATH_FOR_USER_CAR_PREFABS + carDetails._prefabName)) as GameObject;

				// Upgrade values map onto controller fields: TopSpeed becomes the normal
				// acceleration, Handling the rotation rate and Nos the boost acceleration.
				float topSpeed = SingletonBase<CarInfoProvider>.Instance.GetCurrentUpgradeValue (carId, UpgradeType.TopSpeed);
				float nos = SingletonBase<CarInfoProvider>.Instance.GetCurrentUpgradeValue (carId, UpgradeType.Nos);
				CarController carController = _userCar.GetComponent<CarController> ();
				carController.normalAccelaration = topSpeed;
				carController.rotationRate = SingletonBase<CarInfoProvider>.Instance.GetCurrentUpgradeValue (carId, UpgradeType.Handling);
				carController.boostAccelaration = nos;

				// A colour is applied only when one is stored; it goes onto the first shared
				// material named as the car's body material, so every renderer using that material
				// asset shows it.
				string colorValueRGBA = PlayerPrefsUtility.GetBodyColorForCarId (carId);
				if (!string.IsNullOrEmpty (colorValueRGBA)) {
						Color currentColor = colorValueRGBA.ParseColor ();
						GameObject model = _userCar.transform.Find ("VehicleModel/Model").gameObject;
						Material[] childrenMaterial = model.renderer.sharedMaterials;
						foreach (Material item in childrenMaterial) {
								if (item.name == carDetails._bodyMaterialName) {
										item.SetColor ("_DiffuseColor", currentColor);

										break;
								}
						}
				}

				_cameraRig.GetComponent<AutoCam> ().SetTargetVelocityLowerLimit (8.0f);
				_cameraRig.GetComponent<AutoCam> ().SetTarget (_userCar.transform);
				_cameraRig.GetComponentInChildren<SmoothRandomMovement> ().SetTarget (_userCar.transform);
		
				if (Constants.SELECTED_RACE_MODE == RaceModes.EliminationMode) {
						EliminationController.SetActive (true);
				}
				// This must run before the grid is read below, because it sets
				// _startingPointsParent and _numberOfOpponents and activates the grid, and
				// GetComponentsInChildren skips inactive children by default.
				GetSelectedTrack ();
		
				// GetComponentsInChildren includes the parent's own Transform at index 0, so grid
				// slots start at index 1.
				_startingPoints = _startingPointsParent.transform.GetComponentsInChildren<Transform> ();
				Debug.Log ("lenght :" + _startingPoints.Length);
				_opponents = new GameObject[_numberOfOpponents];
				_userCar.transform.localPosition = _startingPoints [1].position;
				_userCar.transform.localEulerAngles = _startingPoints [1].localEulerAngles;
				// The race UI reads the track's progression, with or without AI.
				GameObject progressionInfoInstance = Instantiate (Resources.Load ("Prefabs/ProgressionInfo")) as GameObject;
				progressionInfoInstance.transform.parent = this.transform;
				Progression progression = progressionInfoInstance.GetComponent<Progression> ();
				// Without AI, _opponents stays an array of nulls, which EnableShipPhysics skips.
				if (!_shouldIncludeAI) {
						return;
				}
				// Opponent k (0-based) uses grid slot k+2 and AI prefab suffix k+1; with three
				// opponents, i runs 2 to 4 and fills _opponents[0..2] from prefabs 1 to 3. The
				// grid therefore needs at least _numberOfOpponents + 2 transforms, counting the
				// parent.
				for (int i = 2; i <= _numberOfOpponents + 1; i++) {
						string aiPath = StringConstants.RESOURCE_PATH_FOR_AISHIPS_PREFABS + StringConstants.RESOURCE_PATH_FOR_AISHIP + (i - 1);
						_opponents [i - 2] = Instantiate (ResourceUtility.GetObjectFromResources (aiPath)) as GameObject;
						_opponents [i - 2].transform.localPosition = _startingPoints [i].position;
						_opponents [i - 2].transform.localEulerAngles = _startingPoints [i].localEulerAngles;
						// Held kinematic so the AI car stays on its slot until EnableShipPhysics
						// runs at game start.
						_opponents [i - 2].rigidbody.isKinematic = true;
						AICarController ai_Cont = _opponents [i - 2].GetComponent<AICarController> ();
						// Rotation rate falls with grid order: 20 for the first opponent, 15 for
						// the second and 10 for every later one.
						if (i == 2) {
								ai_Cont.rotationRate = 20;
						} else if (i == 3) {
								ai_Cont.rotationRate = 15;
						} else {
								ai_Cont.rotationRate = 10;
						}
				}
		
				// Per-opponent acceleration for the current track is applied in array order, so
				// this array must not be longer than _opponents; opponents beyond its length keep
				// their prefab acceleration.
				float[] aiCarAccelaration = progression._tracksProgression [Constants.CURRENT_TRACK]._aiCarAcceleration;
				int index = 0;
				foreach (float item in aiCarAccelaration) {
						AICarController ai_carController = _opponents [index].GetComponent<AICarController> ();
						ai_carController.normalAccelaration = item;
						index++;
				}
		}

		void GetSelectedTrack ()
		{
				TrackNumber selectedTrackNumber = Constants.SELECTED_TRACK;
				Track selectedTrack = SingletonBase<TracksInfoProvider>.Instance.getTrackInfo (selectedTrackNumber);
				// Falls back to the scene's default track when nothing is selected, the track is
				// unknown, or it belongs to another scene, and it stores that choice back in
				// Constants.SELECTED_TRACK; the scene must have a matching track because the
				// result is used directly.
				if (selectedTrack == null || selectedTrack._sceneName != Application.loadedLevelName || selectedTrackNumber == TrackNumber.None) {
						selectedTrack = SingletonBase<TracksInfoProvider>.Instance.getDefaultTrackForScene (Application.loadedLevelName);
						Constants.SELECTED_TRACK = selectedTrack._trackNumber;
				}

				// Named objects that this track layout does not use are destroyed, and names with
				// no match in the scene are ignored.
				foreach (string nameOfObjectToTurnOff in selectedTrack._gameObjectsToTurnOff) {
						GameObject foundGameObject = GameObject.Find (nameOfObjectToTurnOff);
						if (foundGameObject != null) {
								Destroy (foundGameObject);
						}
				}
				_noOfLaps = Constants.CLASSIC_MODE_TOTAL_LAPS;
				_numberOfOpponents = Constants.TOTAL_OPPONENTS;
				_startingPointsParent = selectedTrack._startPositions;

				_startingPointsParent.SetActive (true);
		}

		private void EnableShipPhysics ()
		{
				Debug.Log ("enable physics called");
				_userCar.rigidbody.isKinematic = false;
				for (int i = 0; _shouldIncludeAI && i < _numberOfOpponents; i++) {
						_opponents [i].rigidbody.isKinematic = false;
				}
		}
}
