/*
 * Drives a computer-controlled hovering ship with Rigidbody forces. Each physics step reads a
 * forward raycast to decide braking, updates the boost state, then applies hover drag, thrust,
 * steering torque, side force and roll. Boost is a meter in boostValue that one coroutine fills
 * while not boosting and another drains while boosting; onBoost and OnBoostRelease swap between
 * them, and HandleBoost ends boost when the meter reaches zero. When the downward raycast finds no
 * floor, a delayed coroutine raises the static ShipRespawnListener event with this ship's index,
 * which Start parses from the object name.
 */
using UnityEngine;
using System.Collections;

public class AIController2 : MonoBehaviour
{
    public delegate void ShipRespawnDelegate(ShipIndexes shipIndex);
    /// <summary>
    /// Static, so one subscription hears every ship; it is raised only from CheckForShipOnTrack.
    /// </summary>
    public static event ShipRespawnDelegate ShipRespawnListener;

    public UISprite sprite1;

    public float normalAccelaration;
    public float boostAccelaration;

    public float turnRotationAngle;
    public float turnRotationSeekSpeed;

    public GameObject particleEffectsNormal;
    public GameObject particleEffectsBoost;

    public GameObject raycastObjectFrontTop;
    public GameObject raycastObjectRight;
    public GameObject raycastObjectLeft;
    public GameObject raycastObjectTopRight;
    public GameObject raycastObjectTopLeft;

    [HideInInspector]
    public float rotationRateMult = 0.5f;
    [HideInInspector]
    public float horizontalInput;
    [HideInInspector]
    public float verticalInput;
    [HideInInspector]
    public float rotationRate;
    
    float _accelaration;

    /// <summary>
    /// True while boost is active: StartBoost sets it, StopBoost clears it, and HandleCarPhysics
    /// reads it to pick the Boost camera state.
    /// </summary>
    bool _shouldStartBoostTimer;

    float _rotationVelocity;
    float _groundAngleVelocity;

    /// <summary>
    /// Set by any collision enter, not only walls, and cleared by any exit; while it is true
    /// HandleBoost will not start a boost.
    /// </summary>
    bool _isCollidingWithTheWall;

    /// <summary>
    /// Per-step input passed to ControlThrottle: negative while braking, otherwise climbing by 0.1
    /// a step up to 1. Side force and banking also depend on it being above zero.
    /// </summary>
    float _verticalInputValue;

    float _accelarationToApply;

    float trailOriginalTime;

    ProtectCameraFromWallClip cameraClipScript;

    private string soundTurbo = "car_turbo";

    /// <summary>
    /// Boost meter from 0 to 1, raised by BoostBarFill and lowered by BoostBarEmpty.
    /// </summary>
    float boostValue = 0.0f;

    private enum CarStatus
    {
        Normal, Boost, Brake
    }
    bool isBoost;
    bool boostInput;
    Camera mainCamera;
    float throttle;

    float automaticBreaks;
    /// <summary>
    /// Indexed by the CarStatus values cast to int, so the length must match the enum's three
    /// members.
    /// </summary>
    float[] cameraFovValues = new float[3];
    float[] closestCameraDistances = new float[3];

    ConstantForce _constantForceComponent;
    ShipIndexes shipIndex;
    // Use this for initialization
    void Start()
    {
        // May be null; HandleCarPhysics checks for that before toggling it.
        _constantForceComponent = gameObject.GetComponent<ConstantForce>();
        cameraFovValues[(int)CarStatus.Normal] = 82f;
        cameraFovValues[(int)CarStatus.Boost] = 114f;
        cameraFovValues[(int)CarStatus.Brake] = 45f;
        closestCameraDistances[(int)CarStatus.Normal] = 0.68f;
        closestCameraDistances[(int)CarStatus.Boost] = -0.2f;
        closestCameraDistances[(int)CarStatus.Brake] = 2f;
        _accelaration = normalAccelaration;

        // The meter starts filling at once, and it only fills while isBoost is false.
        StartCoroutine(BoostBarFill());	
        
        Application.targetFrameRate = 60;

        // Only opponent ships get a parsed index; all others keep the enum's default value.
        if(gameObject.tag == StringConstants.TAG_FOR_OPPONENT_CAR_COLLIDER)
        {
            string shipIndexString = gameObject.name.Replace("(Clone)", string.Empty);
            shipIndexString = shipIndexString.Replace(StringConstants.PREFIX_FOR_OPPONENTS_NAME, string.Empty);
            
            // The name must reduce to an integer once "(Clone)" and the prefix are removed, or
            // int.Parse throws; for example, the prefix followed by "3(Clone)" yields ship index
            // 3.
            shipIndex = (ShipIndexes) int.Parse(shipIndexString);

        }

    }
    void FixedUpdate()
    {
        // Order matters: input sets verticalInput, boost then settles _accelaration, and the
        // physics step reads both in the same step.
        GetIntelligentInput();
        HandleBoost();
        HandleCarPhysics();
    }

    public float GetThrottleValue()
    {
        return throttle;
    }

    public void SetPaused(bool isPaused)
    {
        isBoost = isPaused;
    }

    /// <summary>
    /// Only the front-top probe is cast here. A Wall or Pillers hit within 4 units sets
    /// verticalInput to Constants.AI_BREAK_VALUE, which HandleCarPhysics treats as braking when it
    /// is negative. A hit on anything else leaves verticalInput unchanged, and no hit resets it to
    /// 0.
    /// </summary>
    void GetIntelligentInput()
    {
        float rayTravelDistanceFacingFront = 1.5f; 
        float rayCastFrontTopDistance = 5f;
        float raycastFrontDistance = 4f;
        RaycastHit hit;
        float turnVelocity = 0;
        if (Physics.Raycast(raycastObjectFrontTop.transform.position, raycastObjectFrontTop.transform.forward, out hit, raycastFrontDistance)) // front horizontal
        {
            if(hit.collider.tag == "Wall" || hit.collider.tag == "Pillers")
            {
                Debug.DrawLine(raycastObjectFrontTop.transform.position, hit.point, Color.magenta);
                automaticBreaks = Constants.AI_BREAK_VALUE;
                verticalInput = automaticBreaks;
            }
        }
        else
        {

            automaticBreaks = 0f;
            automaticBreaks = Mathf.Clamp(automaticBreaks, -1f, 0f);
            verticalInput = automaticBreaks;
        }
    }

    void GetUserInput()
    {
        horizontalInput = Input.acceleration.x * 1.5f;

        horizontalInput = Mathf.Clamp(horizontalInput, -1f, 1f);
    }

    void SetCameraFieldOfView(CarStatus status)
    {
    }
    
    void HandleBoost()
    {
        // StartBoost clears boostInput, so one press starts at most one boost.
        if (boostInput && !_shouldStartBoostTimer && !_isCollidingWithTheWall)
        {
            StartBoost();
        }
        // Ends boost once the meter is drained, even if the button is still held.
        if (_shouldStartBoostTimer && boostValue <= 0.0f)
        {
            StopBoost();
        }
    }

    void HandleCarPhysics()
    {
        // A new check starts every step, and any one that is not stopped within 3 seconds raises
        // the respawn event.
        StartCoroutine("CheckForShipOnTrack");

        RaycastHit hit;

        // Probes 8 units straight down; only a hit tagged Floor stops the pending checks and
        // applies thrust.
        if (Physics.Raycast(transform.position, transform.up * -1f, out hit, 8f))
        {
            if(hit.collider.tag == "Floor")
            {
                StopCoroutine("CheckForShipOnTrack");
                
                // Above 1.5 units the ship has no drag and the ConstantForce acts; at or below
                // that height, drag is 1 and the ConstantForce is off.
                if (hit.distance > 1.5f)
                {
                    rigidbody.drag = 0f;

                    if(_constantForceComponent != null)
                        _constantForceComponent.enabled = true;
                }
                else
                {
                    rigidbody.drag = 1f;

                    if(_constantForceComponent != null)
                        _constantForceComponent.enabled = false;

                }
                if (hit.distance > 2)
                {
                    rigidbody.drag = 0f;
                }

                // Negative input means braking: no thrust is applied, and ControlThrottle drives
                // the throttle down.
                if (verticalInput < 0)
                {
                    _verticalInputValue = verticalInput;
                    _accelarationToApply = 0f;
                    SetCameraFieldOfView(CarStatus.Brake);
                    ControlThrottle(_verticalInputValue);
                }
                else
                {
                    // Recovery from braking: the clamp sends any negative value to 0 first, then
                    // ten steps of 0.1 bring the input to 1.
                    _verticalInputValue += 0.1f;
                    _verticalInputValue = Mathf.Clamp(_verticalInputValue, 0f, 1f);
                    _accelarationToApply = _accelaration;
                    ControlThrottle(_verticalInputValue);

                    SetCameraFieldOfView(_shouldStartBoostTimer ? CarStatus.Boost : CarStatus.Normal);
                }

                if (_isCollidingWithTheWall)
                {
                    if (_accelarationToApply > 0f)
                    {
                    }
                }

                    Vector3 force = transform.forward * _accelarationToApply * throttle;

                    // AddForce in the default Force mode divides by mass, so multiplying by mass
                    // makes the resulting acceleration independent of the ship's mass.
                    force = force * Time.deltaTime * rigidbody.mass;

                    rigidbody.AddForce(force);
                
            }
        }

        // Steering torque is applied whether or not the floor was found.
        Vector3 torque = Vector3.up * rotationRate * horizontalInput * rotationRateMult;

        torque = torque * Time.deltaTime * rigidbody.mass;

        rigidbody.AddTorque(torque);

        // Side force and banking are applied only while not braking.
        if(_verticalInputValue > 0f)
        {

            // The sideways push is the forward acceleration divided by 1.6, times steering input;
            // for example, an acceleration of 80 and full input of 1 give 50 before time and mass
            // scaling.
            Vector3 sideForce = transform.right * (_accelaration / 1.6f) * horizontalInput;

            sideForce = sideForce * Time.deltaTime * rigidbody.mass;

            rigidbody.AddForce(sideForce);

            Vector3 angles = transform.eulerAngles;

            // Banks toward minus turnRotationAngle times input, smoothed over
            // turnRotationSeekSpeed seconds; for example, input 0.5 and an angle of 30 target -15
            // degrees.
            angles.z = Mathf.SmoothDampAngle(angles.z, horizontalInput * -turnRotationAngle, ref _rotationVelocity, turnRotationSeekSpeed);

            transform.eulerAngles = angles;
        }
    }

    void onBrakePressed()
    {
        verticalInput = -1f;
    }

    void onBrakeReleased()
    {
        verticalInput = 0f;
    }

    public void onBoost()
    {   // called when the boost button is clicked
        isBoost = true;
        boostInput = true;
        // Stops every coroutine on this component, including any pending CheckForShipOnTrack, so
        // only the draining coroutine runs.
        StopAllCoroutines();
        StartCoroutine(BoostBarEmpty());
    }

    public void OnBoostRelease()
    {   // called when the boost button is released
        isBoost = false;
        // Boost ends on release even with meter left, and filling resumes from the current value.
        StopBoost();
        StopAllCoroutines();
        StartCoroutine(BoostBarFill());
    }

    void ControlThrottle(float verticalInput)
    {
        // Throttle moves by input times 0.6 per second, clamped to 0 through 1. At input 1 and a
        // 0.02 s step it rises by 0.012, reaching 1 from 0 in about 84 steps.
        throttle = Mathf.Clamp01(throttle + verticalInput * Time.deltaTime * 0.6f);
    }

    void OnCollisionEnter(Collision collision)
    {
        _isCollidingWithTheWall = true;

        if (collision.collider.tag == "Wall")
        {
        }
    }

    void OnCollisionStay(Collision collision)
    {
        if (collision.collider.tag == "Wall")
        {

        }
    }

    void OnCollisionExit(Collision collision)
    {
        _isCollidingWithTheWall = false;
        // Any collision exit restores full steering torque.
        rotationRateMult = 1f;
    }

    public void StartBoost()
    {
        isBoost = true;
		boostInput = false;
        _shouldStartBoostTimer = true;
        // Thrust and side force use boostAccelaration until StopBoost restores normalAccelaration.
        _accelaration = boostAccelaration;

        particleEffectsNormal.SetActive(false);
        particleEffectsBoost.SetActive(true);

    }

    public void StopBoost()
    {
        boostInput = false;

        _shouldStartBoostTimer = false;
        _accelaration = normalAccelaration;

        particleEffectsNormal.SetActive(true);
        particleEffectsBoost.SetActive(false);
    }

    IEnumerator BoostBarFill()
    {
        // The rate is fixed when the coroutine starts. From an empty meter it is 1/10 per second,
        // so a full fill takes 10 seconds; a partly filled meter fills a little slower.
        float Divider = 1.0f / (10.0f + boostValue);

        while (boostValue < 1.0f)
        {
            if (!isBoost)
            {
                boostValue += Time.deltaTime * Divider;
            }
            yield return null;
        }
    }

    IEnumerator BoostBarEmpty()
    {
        // From a full meter the drain rate is 1/6 per second, about 6 seconds to empty. The loop
        // ends at or below zero, which HandleBoost then detects.
        float Divider = 1.0f / (5.0f + boostValue);

        while (boostValue > 0.0f)
        {
            if (isBoost)
            {
                boostValue -= Time.deltaTime * Divider;
            }
            yield return null;
        }
    }

    IEnumerator CheckForShipOnTrack()
    {
        // HandleCarPhysics stops this coroutine whenever the floor is found within this delay.
        yield return new WaitForSeconds(3f);

        Debug.Log(name + " : shipIndex" + shipIndex.ToString());
        
        if(ShipRespawnListener != null)
        {
            ShipRespawnListener(shipIndex);
        }
    }

}
