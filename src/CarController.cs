/*
 * Drives a player-controlled hovering car on a Rigidbody. Touch buttons and device tilt set input
 * fields, Update turns tilt into steering and clears or sets the brake flag, and FixedUpdate turns
 * those fields into boost state, forward force, yaw torque and a visual bank. Settings and game UI
 * events, subscribed in OnEnable, reset the acceleration mode, steering sensitivity, pause state
 * and audio volume. Start must run before physics, because it caches the camera rig, camera,
 * afterburner particle systems and original drag that FixedUpdate and the collision callbacks use.
 * Boost and brake changes are announced through public delegates.
 */
using UnityEngine;

public class CarController : MonoBehaviour
{

    /// <summary>
    /// The values double as indexes into cameraFovValues and closestCameraDistances, so the order
    /// Normal, Boost, Brake must match the size-3 arrays filled in Start.
    /// </summary>
    private enum CarStatus { Normal, Boost, Brake };
	
    public float normalAccelaration;
    public float boostAccelaration;
    public float rotationRate;
    public float turnRotationAngle;
    public float turnRotationSeekSpeed;
    public GameObject particleEffectsNormal;
    public GameObject particleEffectsBoost;
    public GameObject afterBurner;
    public GameObject tailLights;

    [HideInInspector]
    public float boostValue;
    private GameObject cameraRig;

    /// <summary>
    /// Current forward acceleration, eased every physics step toward boostAccelaration or
    /// normalAccelaration.
    /// </summary>
    private float accelaration;
    public string cameraRigGameObjectName = "Multipurpose Camera Rig";
    private float horizontalInput;
    /// <summary>
    /// Raw pedal input: -1 while braking, 0 to 1 from the accelerator buttons, or set to 1 under
    /// auto acceleration and while boosting in manual mode.
    /// </summary>
    private float verticalInput;
    private float rotationVelocity;
    private float groundAngleVelocity;
    /// <summary>
    /// Processed pedal value fed to ControlThrottle. It is clamped to 0..1 except while braking,
    /// when it copies the -1 pedal, and during contact, when OnCollisionStay lowers it.
    /// </summary>
    private float verticalInputValue;
    private float accelarationToApply;
    /// <summary>
    /// True means the next ChangeCameraPosition call switches to the pulled-back view with walls
    /// exempt from clipping.
    /// </summary>
    private bool camToggle = true;
    private float trailOriginalTime;
    private ProtectCameraFromWallClip cameraClipScript;

    /// <summary>
    /// Set to 2 during any collision contact and back to 1 on exit, doubling steering torque in
    /// between.
    /// </summary>
    private float rotationRateMult = 1f;
    
    [HideInInspector]
    public bool isUserUsingBoost = false;
    private bool boostInput = false;
    private Camera mainCamera;
    /// <summary>
    /// Throttle in 0..1 that scales forward force; it rises with positive input, falls with
    /// negative input, and drops to 0 on zero input in manual mode.
    /// </summary>
    private float throttle;
    /// <summary>
    /// Both arrays are indexed by CarStatus and filled in Start.
    /// </summary>
    private float[] cameraFovValues = new float[3];
    private float[] closestCameraDistances = new float[3];
    public bool shouldRotate;
    private float originalDrag;
    private float originalAngularDrag;

    [HideInInspector]
    public bool brake = false;
    [HideInInspector]
    public bool isCollidingWithTheWall;
    /// <summary>
    /// Used by CalculateDrag, where braking drag is (originalDrag + speed × 0.001) × 3.
    /// </summary>
    private float dragIncreaseFactor = 0.001f;
    private float airBrakesEffect = 3f;
    /// <summary>
    /// Divides the applied acceleration to get the camera move speed; e.g. 750 / 19 gives about
    /// 39.5.
    /// </summary>
    private float cameraSpeedCalculationFactor = 19f;

    private ConstantForce _constantForceComponent;
    private ParticleSystem _afterBurnerNormal;
    private ParticleSystem _afterBurnerBoost;

    /// <summary>
    /// Enabled while braking over the floor and disabled otherwise; null entries are skipped.
    /// </summary>
    public FlareFlickering[] _flareFlickeringOnBrake;

    /// <summary>
    /// Hooks for other scripts; each delegate field is invoked only when it is non-null.
    /// </summary>
    public delegate void OnBoostPressEvent();
    public delegate void OnBoostFinishEvent();
    public delegate void OnBoostReleaseEvent();

    public delegate void OnBrakePressEvent();
    public delegate void OnBrakeReleaseEvent();

    public OnBoostPressEvent _onBoostPressDelegate;
    public OnBoostFinishEvent _onBoostFinishDelegate;
    public OnBoostReleaseEvent _onBoostReleaseDelegate;

    public OnBrakePressEvent _onBrakePressDelegate;
    public OnBrakeReleaseEvent _onBrakeReleaseDelegate;

    private AutoCam _cameraMoveScript;
    private AccelerationType _selectedAccelarationType;
    private float _steeringSensitivity;
    
    void OnEnable()
    {
        // OnDisable removes the same handlers, so a disabled or destroyed car stops receiving
        // settings and UI events.
        SettingsController._OnRaceControlsChange += OnRaceControlsChange;
        SettingsController._OnSteeringSensitivityChange += OnSteeringSensitivityChange;

        GameUIController.OnPauseEvent += OnPause;
        GameUIController.OnResumeEvent += OnResume;
        GameUIController.OnFinishEvent += OnRaceFinish;
    }

    void OnDisable()
    {
        SettingsController._OnRaceControlsChange -= OnRaceControlsChange;
        SettingsController._OnSteeringSensitivityChange -= OnSteeringSensitivityChange;

        GameUIController.OnPauseEvent -= OnPause;
        GameUIController.OnResumeEvent -= OnResume;
        GameUIController.OnFinishEvent -= OnRaceFinish;
    }

    /// <summary>
    /// Called from Start and whenever race controls change. It clears braking and sets the pedal to
    /// 0 for manual or 1 for auto acceleration, so the new mode starts from a known input.
    /// </summary>
    public void OnRaceControlsChange()
    {
        StopCoroutine("IncreaseAccelarationInput");
        StopCoroutine("DecreaseAccelarationInput");
        brake = false;

        _selectedAccelarationType = PlayerPrefsUtility.GetAccelarationType();
        if (_selectedAccelarationType == AccelerationType.ManualAcceleration)
        {
            verticalInput = 0;
            verticalInputValue = 0f;
        }
        else
        {
            verticalInput = 1f;
            verticalInputValue = 1f;
        }
    }

    public void OnSteeringSensitivityChange()
    {
        // Stored as the setting plus one, so a setting of 0 still multiplies tilt by 1 instead of
        // zeroing steering.
        _steeringSensitivity = PlayerPrefsUtility.GetSteeringSensivity() + 1;
    }

    /// <summary>
    /// Must run before the first FixedUpdate, which uses the cached camera script, clip script,
    /// camera and particle systems. If no object has the name in cameraRigGameObjectName,
    /// GameObject.Find returns null and the following GetComponent call throws.
    /// </summary>
    void Start ()
    {
        OnRaceControlsChange();
        OnSteeringSensitivityChange();
        cameraRig = GameObject.Find(cameraRigGameObjectName);
        _cameraMoveScript = cameraRig.GetComponent<AutoCam>();

        // Each effect object needs a child named Afterburner. Those children are hidden, and their
        // ParticleSystem settings serve only as the normal and boost targets for the afterburner's
        // look.
        GameObject normal = particleEffectsNormal.transform.FindChild("Afterburner").gameObject;
        GameObject boost = particleEffectsBoost.transform.FindChild("Afterburner").gameObject;

        _afterBurnerNormal = normal.GetComponent<ParticleSystem>();
        _afterBurnerBoost = boost.GetComponent<ParticleSystem>();
        normal.SetActive(false);
        boost.SetActive(false);

        _constantForceComponent = gameObject.GetComponent<ConstantForce>();
        // Kept as the baseline for CalculateDrag.
        originalDrag = rigidbody.drag;
        originalAngularDrag = rigidbody.angularDrag;

        // Boost widens the view to 90 degrees; normal driving and braking both use 45.
        cameraFovValues[(int)CarStatus.Normal] = 45f;
        cameraFovValues[(int)CarStatus.Boost] = 90f;
        cameraFovValues[(int)CarStatus.Brake] = 45f;

        // Braking pulls the camera's closest distance out to 1.4, and boosting brings it in to
        // 0.4.
        closestCameraDistances[(int)CarStatus.Normal] = 0.8f;
        closestCameraDistances[(int)CarStatus.Boost] = 0.4f;
        closestCameraDistances[(int)CarStatus.Brake] = 1.4f;
        accelaration = normalAccelaration;
        Application.targetFrameRate = 90;

        cameraClipScript = cameraRig.GetComponent<ProtectCameraFromWallClip>();
        mainCamera = cameraRig.transform.FindChild("Pivot").FindChild("Main Camera").GetComponent<Camera>();

        // Because && binds tighter than ||, track 8 always gets the 750 and 800 values, while
        // track 1 gets them only when acceleration is above 750.
        if (Constants.CURRENT_TRACK == 8 || Constants.CURRENT_TRACK == 1 && accelaration > 750)
        {
            accelaration = 750;
            normalAccelaration = 750;
            boostAccelaration = 800;
        }
    }

    void Update()
    {
        // Input is sampled once per rendered frame, while forces are applied in FixedUpdate.
        GetUserInput();
    }

    private void FixedUpdate()
    {
        // SetPaused makes the body kinematic while paused or disabled, so no forces or camera
        // easing run then.
        if (rigidbody.isKinematic)
        {
            return;
        }

        HandleBoost();
        HandleCarPhysics();

        // Gives the camera's target velocity lower limit 0 only while braking away from walls, and
        // 8 otherwise.
        if (brake && !isCollidingWithTheWall)
        {
            _cameraMoveScript.SetTargetVelocityLowerLimit(0);
        }
        else
        {
            _cameraMoveScript.SetTargetVelocityLowerLimit(8f);
        }
    }

    public float GetThrottleValue()
    {
        return throttle;
    }

    private void OnPause()
    {
        SetPaused(true);
    }

    private void OnResume()
    {
        SetPaused(false);
    }

    private void OnRaceFinish()
    {
        // The race finish only mutes audio. Unlike a pause, it does not freeze the body.
        PauseAllAudioSources(true);
    }

    public void SetPaused(bool isPaused)
    {
        // Holds the car still while paused; a disabled car (crashed, finished or eliminated) is
        // already held still and stays so on resume.
        rigidbody.isKinematic = isPaused || !enabled;
        PauseAllAudioSources(isPaused);
    }

    private void PauseAllAudioSources(bool shouldPause)
    {
        // Pausing sets every AudioSource on this object to volume 0, and resuming restores the
        // saved SFX volume. Only the volume changes.
        AudioSource[] sources = gameObject.GetComponents<AudioSource>();
        foreach(AudioSource source in sources)
        {
            if (shouldPause)
            {
                source.volume = 0;
            }
            else
            {
                source.volume = PlayerPrefsUtility.GetSFXVolume();
            }
        }
    }

    //Get user input based on settings
    private void GetUserInput()
    {
        AccelerationType type = _selectedAccelarationType;

        // Tilt times sensitivity is clamped to ±2; e.g. tilt 0.5 with sensitivity 3 gives 1.5, and
        // tilt 0.9 gives 2.7, clamped to 2.
        horizontalInput = Mathf.Clamp(Input.acceleration.x * _steeringSensitivity, -2f, 2f);

        //Unity keeps the previous brake values so we need to clean them
        brake = false;

        //Brake input if set
        if (verticalInput < 0)
        {
            // The brake flag is rebuilt every frame, so it stays true only while onBrakePressed's
            // -1 pedal is held.
            brake = true;
        }
    }

    //Set camera status and change FOV values
    private void SetCameraFieldOfView(CarStatus status)
    {
        if (rigidbody.isKinematic) return;

        //If user first breaking and then using boost
        if (isUserUsingBoost && status == CarStatus.Brake) return;

        // Each call closes deltaTime × 0.6 of the remaining gap; at a 0.02 s step that is 1.2%, so
        // the view changes gradually over several seconds.
        float lerpSpeed = 0.6f;
        cameraClipScript.SetClosestDistance(Mathf.Lerp(cameraClipScript.closestDistance, closestCameraDistances[(int)status], Time.deltaTime * lerpSpeed));
        mainCamera.fieldOfView = Mathf.Lerp(mainCamera.fieldOfView, cameraFovValues[(int)status], Time.deltaTime * lerpSpeed);
    }

    /// <summary>
    /// Runs before HandleCarPhysics, so boost state is settled before acceleration and effects read
    /// it. A pending boostInput is consumed by StartBoost unless the car is in contact, and boost
    /// ends with the finish delegate once boostValue is used up.
    /// </summary>
    private void HandleBoost()
    {
        //In case boost button pressed and finished boost earlier
        //then we have to update trigger for future boost usage
        if (boostInput && !isUserUsingBoost && !isCollidingWithTheWall)
        {
            StartBoost();
        }

        if (isUserUsingBoost && boostValue <= 0)
        {
            if (_onBoostFinishDelegate != null)
            {
                _onBoostFinishDelegate();
            }

            StopBoost();
        }
    }

    /// <summary>
    /// Eases acceleration first. If a ray along the car's own down axis hits a Floor-tagged
    /// collider within 8 units, it sets drag, throttle, camera, lights and afterburner and pushes
    /// forward. Steering torque and banking apply whether or not the floor was hit.
    /// </summary>
    private void HandleCarPhysics()
    {
        if (isUserUsingBoost)
        {
            // Lerp with deltaTime as the factor: at 0.02 s each step covers 2% of the gap, e.g.
            // from 750 toward 800 it gains 1 unit in the first step.
            accelaration = Mathf.Lerp(accelaration, boostAccelaration, Time.deltaTime);

            if (_selectedAccelarationType == AccelerationType.ManualAcceleration)
            {
                verticalInput = 1f;
            }
        }
        else
        {
            // Outside boost, a pedal at exactly 1, as boosting in manual mode leaves it, starts
            // DecreaseAccelarationInput by name.
            if (verticalInput == 1f)
            {
                StartCoroutine("DecreaseAccelarationInput");
            }

            accelaration = Mathf.Lerp(accelaration, normalAccelaration, Time.deltaTime);
        }

        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.up * -1, out hit, 8f) && hit.collider.tag == "Floor")
        {
            //If car is too close to ground increase drag
            if (hit.distance > 1f)
            {
                // Above 1 unit the ConstantForce stays on with no drag. At 1 unit or closer, the
                // ConstantForce is turned off and drag becomes 1.
                rigidbody.drag = 0f;
                if (_constantForceComponent != null)
                {
                    _constantForceComponent.enabled = true;
                }
            }
            else
            {
                rigidbody.drag = 1f;
                if (_constantForceComponent != null)
                {
                    _constantForceComponent.enabled = false;
                }
            }

            if (brake)
            {
                // Braking passes the raw -1, so ControlThrottle lowers throttle by 2 × deltaTime
                // per step, e.g. from 1 to 0 in 0.5 s.
                verticalInputValue = verticalInput;
                SetCameraFieldOfView(CarStatus.Brake);
                accelarationToApply = accelaration;
                ControlThrottle(verticalInputValue);
                
                if (tailLights != null)
                {
                    tailLights.SetActive(true);
                }
                
                foreach (FlareFlickering flare in _flareFlickeringOnBrake)
                {
                    if (flare != null)
                    {
                        flare.enabled = true;
                    }
                }
            }
            else
            {
                 // In auto mode, a negative value left from braking or contact jumps back to 1;
                 // otherwise it grows by 0.1, and the clamp below holds it at 1.
                 if (_selectedAccelarationType == AccelerationType.AutoAcceleration)
                 {
                    if (verticalInputValue < 0)
                    {
                        verticalInputValue = 1;
                    }

                     verticalInputValue += 0.1f;
                     Debug.Log("SELECTED TYPE IS AUTO");
                 }
                 else
                 {
                     verticalInputValue = verticalInput;
                 }
                
                verticalInputValue = Mathf.Clamp(verticalInputValue, 0f, 1f);
                accelarationToApply = accelaration;
                ControlThrottle(verticalInputValue);

                // Below 1 unit per second the camera eases to the brake view even when not
                // braking.
                if (rigidbody.velocity.magnitude < 1f)
                {
                    SetCameraFieldOfView(CarStatus.Brake);
                }
                else
                {
                    SetCameraFieldOfView(isUserUsingBoost ? CarStatus.Boost : CarStatus.Normal);
                }

                if (tailLights != null)
                {
                    tailLights.SetActive(false);
                }

                foreach (FlareFlickering flare in _flareFlickeringOnBrake)
                {
                    if (flare != null)
                    {
                        flare.enabled = false;
                    }
                }
            }
            
            if (particleEffectsNormal != null)
            {
                particleEffectsNormal.SetActive(!isUserUsingBoost);
            }

            if (particleEffectsBoost != null)
            {
                particleEffectsBoost.SetActive(isUserUsingBoost);
            }
            
            // Looked up among afterBurner's children on every physics step that hits the floor.
            JetParticleEffect afterBurnerScript = null;
            if (afterBurner != null)
            {
                afterBurnerScript = afterBurner.GetComponentInChildren<JetParticleEffect>();
            }

            // The afterburner's size, lifetime, speed and color ease toward the hidden boost or
            // normal particle settings at 2 × deltaTime per step.
            float lerpSpeed = 2f;
            if (afterBurnerScript != null)
            {
                if (isUserUsingBoost)
                {
                    afterBurnerScript.SetOriginalStartSize(Mathf.Lerp(
                        afterBurnerScript.GetOriginalStartSize(), _afterBurnerBoost.startSize, lerpSpeed * Time.deltaTime));

                    afterBurnerScript.SetOriginalLifetime(Mathf.Lerp(
                        afterBurnerScript.GetOriginalLifetime(), _afterBurnerBoost.startLifetime, lerpSpeed * Time.deltaTime));

                    afterBurnerScript.SetOriginalSpeed(Mathf.Lerp(
                        afterBurnerScript.GetOriginalSpeed(), _afterBurnerBoost.startSpeed, lerpSpeed * Time.deltaTime));

                    afterBurnerScript.SetOriginalStartColor(Color.Lerp(
                        afterBurnerScript.GetOriginalStartColor(), _afterBurnerBoost.startColor, lerpSpeed * Time.deltaTime));
                }
                else
                {
                    afterBurnerScript.SetOriginalStartSize(Mathf.Lerp(
                        afterBurnerScript.GetOriginalStartSize(), _afterBurnerNormal.startSize, lerpSpeed * Time.deltaTime));

                    afterBurnerScript.SetOriginalLifetime(Mathf.Lerp(
                        afterBurnerScript.GetOriginalLifetime(), _afterBurnerNormal.startLifetime, lerpSpeed * Time.deltaTime));

                    afterBurnerScript.SetOriginalSpeed(Mathf.Lerp(
                        afterBurnerScript.GetOriginalSpeed(), _afterBurnerNormal.startSpeed, lerpSpeed * Time.deltaTime));

                    afterBurnerScript.SetOriginalStartColor(Color.Lerp(
                        afterBurnerScript.GetOriginalStartColor(), _afterBurnerNormal.startColor, lerpSpeed * Time.deltaTime));
                }
            }

            // Force is forward × acceleration × throttle × deltaTime × mass; e.g. 750 × 0.5 × 0.02
            // × mass 10 gives 75 this step.
            Vector3 accelerationVector = transform.forward * accelarationToApply * throttle;
            accelerationVector = accelerationVector * Time.deltaTime * rigidbody.mass;
            rigidbody.AddForce(accelerationVector);

            _cameraMoveScript.setMoveSpeed(accelarationToApply / cameraSpeedCalculationFactor);
        }

        // Yaw torque uses the same deltaTime × mass scaling, so an input of 2 during contact gives
        // four times the torque of an input of 1 in open space.
        Vector3 rotationVector = Vector3.up * rotationRate * horizontalInput * rotationRateMult;
        rotationVector = rotationVector * Time.deltaTime * rigidbody.mass;
        rigidbody.AddTorque(rotationVector);

        // Banks the body toward a roll of -turnRotationAngle × horizontalInput. For example, angle
        // 20 and input 1.5 aim for -30 degrees, reached smoothly over roughly
        // turnRotationSeekSpeed seconds. This is skipped while braking.
        if (!brake &&!rigidbody.isKinematic)
        {
            Vector3 angle = transform.eulerAngles;
            angle.z = Mathf.SmoothDampAngle(angle.z, horizontalInput * -turnRotationAngle, ref rotationVelocity, turnRotationSeekSpeed);
            transform.eulerAngles = angle;
        }
    }

    //UI Buttons for mobile interactions
    public void onBrakePressed()
    {
        if (isUserUsingBoost) return;

        verticalInput = -1f;
        brake = true;
        verticalInput = Mathf.Clamp(verticalInput, -1f, 1f);

        if (_onBrakePressDelegate != null)
        {
            _onBrakePressDelegate();
        }
    }

    public void onBrakeReleased()
    {
        brake = false;
        verticalInput = 0f;

        if (_onBrakeReleaseDelegate != null)
        {
            _onBrakeReleaseDelegate();
        }
    }

    /// <summary>
    /// Each press or release changes the pedal once: a press adds 0.1 and a release subtracts 0.01,
    /// both clamped to 0..1, so ten presses take it from 0 to 1.
    /// </summary>
    public void onAccelaratorPressed()
    {
        IncreaseAccelarationInput();
    }

    public void onAccelaratorReleased()
    {
        DecreaseAccelarationInput();
    }

    private void IncreaseAccelarationInput()
    {
        if (verticalInput <= 1f)
        {
            verticalInput += 0.1f;
            verticalInput = Mathf.Clamp(verticalInput, 0f, 1f);
        }
    }

    private void DecreaseAccelarationInput()
    {
        if (verticalInput > 0f)
        {
            verticalInput -= 0.01f;
            verticalInput = Mathf.Clamp(verticalInput, 0f, 1f);
        }
    }

    /// <summary>
    /// Ignored while braking. Sets boosting at once and raises the press delegate; HandleBoost then
    /// consumes boostInput.
    /// </summary>
    public void onBoost()
    {
        if (brake) return;
        isUserUsingBoost = true;
        boostInput = true;
        if (_onBoostPressDelegate != null)
        {
            _onBoostPressDelegate();
        }
	}

    /// <summary>
    /// Ends boost at once, whatever boostValue remains.
    /// </summary>
    public void OnBoostRelease()
    {
        isUserUsingBoost = false;
        StopBoost();
        if (_onBoostReleaseDelegate != null)
        {
            _onBoostReleaseDelegate();
        }
    }

    /// <summary>
    /// Zero input in manual mode cuts throttle to 0 at once. Otherwise throttle changes by input ×
    /// 2 × deltaTime, clamped to 0..1; e.g. input 1 at 0.02 s adds 0.04, reaching full in 25 steps.
    /// </summary>
    private void ControlThrottle(float input)
    {
        if (input == 0 && _selectedAccelarationType == AccelerationType.ManualAcceleration)
        {
            throttle = 0;
        }

        throttle = Mathf.Clamp01(throttle + input * Time.deltaTime * 2f);       
    }

    /// <summary>
    /// Matches the trigger by object name; this class only writes shouldRotate and never reads it.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if(other.name == "BarrelRollTrigger")
        {
            shouldRotate = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.name == "BarrelRollTrigger")
        {
            shouldRotate = false;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(collision.collider.tag == "Wall")
        {
        }
    }

    /// <summary>
    /// No tag is checked, so contact with any collider counts. Each step of contact lowers the
    /// pedal value by 0.1, feeds it to ControlThrottle, doubles steering torque, and blocks
    /// StartBoost in HandleBoost.
    /// </summary>
    private void OnCollisionStay(Collision collision)
    {
        isCollidingWithTheWall = true;
        verticalInputValue -= 0.1f;
        SetCameraFieldOfView(CarStatus.Brake);
        ControlThrottle(verticalInputValue);
        rotationRateMult = 2f;
    }
    
    private void OnCollisionExit(Collision collision)
    {
        isCollidingWithTheWall = false;
        rotationRateMult = 1f;
    }

    /// <summary>
    /// StartBoost and StopBoost both clear boostInput, so a pending press is consumed.
    /// </summary>
    public void StartBoost()
    {
        isUserUsingBoost = true;
        boostInput = false;
    }

    public void StopBoost()
    {
        boostInput = false;
        isUserUsingBoost = false;
    }

    /// <summary>
    /// Braking drag grows with speed; e.g. speed 100 with originalDrag 0.5 gives (0.5 + 0.1) × 3 =
    /// 1.8.
    /// </summary>
    void CalculateDrag()
    {
        float dragIncrease = rigidbody.velocity.magnitude * dragIncreaseFactor;
        rigidbody.drag = brake ? (originalDrag + dragIncrease) * airBrakesEffect : originalDrag;
    }

    /// <summary>
    /// Alternates on each call. One setting puts the pivot at z 2.8 and sets the clip script's
    /// dontClipTag to Wall; the other puts the pivot at z 0 with Player. The pivot's x and y are
    /// kept.
    /// </summary>
    public void ChangeCameraPosition()
    {
        Transform pivotCamera = cameraRig.transform.Find("Pivot");
        Vector3 cameraPos = pivotCamera.localPosition;

        //Wall
        if (camToggle)
        {
            cameraClipScript.dontClipTag = "Wall";
            cameraPos.z = 2.8f;
            
            pivotCamera.transform.localPosition = cameraPos;
            camToggle = false;
        }

        //Player
        else
        {
            cameraClipScript.dontClipTag = "Player";
            cameraPos.z = 0f;

            pivotCamera.transform.localPosition = cameraPos;
            camToggle = true;
        }
    }

    public float GetUserShipVelocity()
    {
        return rigidbody.velocity.magnitude;
    }
}
