/*
 * Drives an AI racer from three forward raycast sensors. Update samples them every 0.05 seconds
 * and turns wall distances into a steering value. FixedUpdate turns that value, plus the boost and
 * brake state, into force, torque and a visual bank. Start applies per-track tuning to sensor
 * range, thresholds and turn rate before the first sample. A downward ray keeps a one-second
 * respawn countdown running only while no floor lies below, and the static ShipRespawnListener
 * event reports the car's ShipIndexes value when the countdown expires.
 */
using UnityEngine;
using System.Collections;
using System;

public class AICarController : MonoBehaviour
{
    private enum CarStatus
    {
        Normal,
        Boost,
        Brake
    }
    /// <summary>
    /// Subscribers receive the index parsed in Start; the event is static, so every subscriber
    /// hears respawns from all cars.
    /// </summary>
    public delegate void ShipRespawnDelegate(ShipIndexes shipIndex);
	public static event ShipRespawnDelegate ShipRespawnListener;
	
	private string soundTurbo = "car_turbo";

	private float horizontalInput;
	private float verticalInput;

	/// <summary>
	/// True while a boost runs; HandleBoost uses it both to avoid restarting a boost and to decide
	/// when to stop one.
	/// </summary>
	private bool shouldStartBoostTimer;

    private float rotationVelocity;

	/// <summary>
	/// Multiplies torque in HandleCarPhysics; reset to 1 on each sensor sample, set to 5 near a
	/// front obstacle and to 2 while touching something.
	/// </summary>
	private float rotationRateMult = 1f;
    
    private float groundAngleVelocity;

    private bool isCollidingWithTheWall;

    /// <summary>
    /// Ramps up by 0.1 per physics step, clamped to 0..1, when not braking, then feeds
    /// ControlThrottle; collisions subtract from it.
    /// </summary>
    private float verticalInputValue;

    private float accelarationToApply;

    private float trailOriginalTime;

    private float dragIncreaseFactor = 0.001f;

    private float boostValue;

    private bool isBoost;
    private bool boostInput;

    /// <summary>
    /// Kept in 0..1 by ControlThrottle and scales the forward force.
    /// </summary>
    private float throttle;

	public bool shouldRotate;

	/// <summary>
	/// Prevents a second respawn countdown from starting; cleared only when the ground ray hits the
	/// floor.
	/// </summary>
	public bool isCheckingForRespawn;

	public UISprite sprite1;

    public float normalAccelaration;
    public float boostAccelaration;
    public float rotationRate;
    public float turnRotationAngle;

    public float turnRotationSeekSpeed;
    
    public GameObject centerOfMass;
    public GameObject particleEffectsNormal;
    public GameObject particleEffectsBoost;

    public AudioClip boostSound;
    public AudioClip normalSound;

    public GameObject raycastFront;
    public GameObject raycastFrontRight;
    public GameObject raycastFrontLeft;
    public GameObject raycastCenter;

    [HideInInspector]
    public float raycastDistanceFront = 40f;
    [HideInInspector]
    public float raycastDistanceFrontRight = 40f;
    [HideInInspector]
    public float raycastDistanceFrontLeft = 40f;
    [HideInInspector]
    public float raycastDistanceCenter = 10f;

    private float originalDrag;
    private float originalAngularDrag;
    private float aerodynamicEffect = 0.02f;
    private float airBrakesEffect = 3f;

    private bool brake;

    private ConstantForce _constantForceComponent;
    private ParticleSystem _afterBurnerNormal;
    private ParticleSystem _afterBurnerBoost;

    /// <summary>
    /// Active forward acceleration; boost start copies boostAccelaration into it and StopBoost
    /// copies normalAccelaration back.
    /// </summary>
    [HideInInspector]
    public float accelaration;

	private ShipIndexes shipIndex;

	//variables for AI Raycast system
	public bool inputToggle = false;

	/// <summary>
	/// A value of 0 means no relevant hit in the latest sample, so every steering check requires a
	/// distance above zero.
	/// </summary>
	private float frontHitDistance = 0f;
	private float rightHitDistance = 0f;
	private float leftHitDistance = 0f;

	/// <summary>
	/// Seconds since the last sensor sample.
	/// </summary>
	private float timer = 0f; 
	[HideInInspector]
	public float extraThresholdInRaycasting;

	private float extraAngleForRaycasting;

	/// <summary>
	/// Lets a Floor hit count as an obstacle for one ray on Track3 and Track8; cleared as soon as
	/// that hit is recorded.
	/// </summary>
	private bool shouldUseFloorInRaycasting;

	/// <summary>
	/// Read at the end of Start, after any tilt from IncreaseRaycastObjectsAngle, so on tracks 2
	/// and 5 it holds the tilted pitch.
	/// </summary>
	private float defaultRaycastAngle;



	// Use this for initialization
	private void Start()
	{
        _constantForceComponent = gameObject.GetComponent<ConstantForce>();
        originalDrag = rigidbody.drag;
        originalAngularDrag = rigidbody.angularDrag;
        accelaration = normalAccelaration;
		// Opponent cars take their index from the object name: "(Clone)" and the opponent prefix
		// are stripped and the rest is parsed, so a name leaving anything but an integer makes
		// int.Parse throw.
		if(gameObject.tag == StringConstants.TAG_FOR_OPPONENT_CAR_COLLIDER)
		{
			string name = gameObject.name.Replace("(Clone)", string.Empty);
			name = name.Replace(StringConstants.PREFIX_FOR_OPPONENTS_NAME, string.Empty);
			shipIndex = (ShipIndexes)int.Parse(name);
		}
		//set extra threshold value for aggressiveness of AI car
		if(Constants.CURRENT_TRACK == 4 || Constants.CURRENT_TRACK == 9)
		{
			extraThresholdInRaycasting = 5f;
			extraAngleForRaycasting = 5f;
			rotationRate += 30f;
			turnRotationAngle = 45f;
			raycastDistanceFront = 50f;
			raycastDistanceFrontLeft = 50f;
			raycastDistanceFrontRight = 50f;
		}
		else if(Constants.CURRENT_TRACK == 2 || Constants.CURRENT_TRACK == 5)
		{
			extraThresholdInRaycasting = 7f;
			extraAngleForRaycasting = 7f;
			IncreaseRaycastObjectsAngle();
		}
		else if(Constants.CURRENT_TRACK == 8)
		{
			extraThresholdInRaycasting = 0f;
			extraAngleForRaycasting = 0f;
			rotationRate += 30f;
			turnRotationAngle = 45f;
			raycastDistanceFront = 50f;
			raycastDistanceFrontLeft = 50f;
			raycastDistanceFrontRight = 50f;
		}
		else
		{
			extraThresholdInRaycasting = 0f;
			extraAngleForRaycasting = 0f;
		}
		defaultRaycastAngle = raycastFront.transform.localEulerAngles.x;
	}

	public void IncreaseNormalAcceleration()
	{
		// Only raises the base value; the active accelaration changes when SetDefaultAcceleration
		// or StopBoost next copies it.
		normalAccelaration += 200f;
	}

	public void InvokeSetDefaultAcceleration()
	{
		// Invoke calls SetDefaultAcceleration by name after five seconds, so renaming that method
		// silently breaks this call.
		Invoke("SetDefaultAcceleration", 5f);
	}
	public void SetDefaultAcceleration()
	{
		// Sets acceleration 100 above the base, for example 1300 when normalAccelaration is 1200;
		// a later StopBoost drops it back to the base.
		accelaration = normalAccelaration + 100f;
	}
	public void IncreaseRaycastObjectsAngle()
	{
		// Lowers the local pitch of the three front sensors by extraAngleForRaycasting; the center
		// sensor is untouched, and each call tilts further.
		Vector3 angles = raycastFront.transform.localEulerAngles;
		raycastFront.transform.localEulerAngles = new Vector3(angles.x - extraAngleForRaycasting, angles.y, angles.z);
		angles = raycastFrontLeft.transform.localEulerAngles;
		raycastFrontLeft.transform.localEulerAngles = new Vector3(angles.x - extraAngleForRaycasting, angles.y, angles.z);
		angles = raycastFrontRight.transform.localEulerAngles;
		raycastFrontRight.transform.localEulerAngles = new Vector3(angles.x - extraAngleForRaycasting, angles.y, angles.z);
	}
	public void DefaultRaycastObjectsAngle()
	{
		// Restores the pitch recorded in Start while keeping yaw and roll.
		Vector3 angles = raycastFront.transform.localEulerAngles;
		raycastFront.transform.localEulerAngles = new Vector3(defaultRaycastAngle, angles.y, angles.z);
		angles = raycastFrontLeft.transform.localEulerAngles;
		raycastFrontLeft.transform.localEulerAngles = new Vector3(defaultRaycastAngle, angles.y, angles.z);
		angles = raycastFrontRight.transform.localEulerAngles;
		raycastFrontRight.transform.localEulerAngles = new Vector3(defaultRaycastAngle, angles.y, angles.z);
	}
	
	
	private void Update ()
    {
		timer += Time.deltaTime;
		//call input function after every 0.05 seconds
		if(timer >= 0.05)
			inputToggle = true;
        
		// Runs every frame, but rays are cast only when inputToggle is set; steering is recomputed
		// each frame from the cached distances.
		GetIntelligentInput();
		
		if(Input.GetKeyDown(KeyCode.I) && ShipRespawnListener != null)
		{
			ShipRespawnListener(shipIndex);
		}
	}
	
	private void FixedUpdate()
    {
        // Boost is resolved first so the acceleration it selects applies to this step's forward
        // force.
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
    
	void GetIntelligentInput()
	{
		//Raycast hit detection at front , left and right
		if(inputToggle)
		{
			RaycastHit hitInfo;
			RaycastHit hitInfoLeft;
			RaycastHit hitInfoRight;
			// Distances and steering are cleared before each sample, so a ray without a relevant
			// hit reads as 0.
			frontHitDistance = 0f;
			rightHitDistance = 0f;
			leftHitDistance = 0f;
			rotationRateMult = 1f;
			horizontalInput = 0f;
			if(Physics.Raycast(raycastFront.transform.position , raycastFront.transform.forward , out hitInfo , raycastDistanceFront))
			{
				if(Constants.SELECTED_TRACK == TrackNumber.Track3 || Constants.SELECTED_TRACK == TrackNumber.Track8 )
				{
					if(hitInfo.collider.tag == "Floor")
						shouldUseFloorInRaycasting = true;
				}
				// Only Wall or Pillers hits count, plus Floor on the two tracks above.
				if(hitInfo.collider.tag == "Wall" || hitInfo.collider.tag == "Pillers" || shouldUseFloorInRaycasting)
				{
					frontHitDistance = hitInfo.distance;
					Debug.DrawLine(raycastFront.transform.position,hitInfo.point,Color.red);
					shouldUseFloorInRaycasting = false;
				}
			}
			if(Physics.Raycast(raycastFrontRight.transform.position , raycastFrontRight.transform.forward , out hitInfoRight , raycastDistanceFrontRight))
			{
				if(Constants.SELECTED_TRACK == TrackNumber.Track3 || Constants.SELECTED_TRACK == TrackNumber.Track8 )
				{
					if(hitInfoRight.collider.tag == "Floor")
						shouldUseFloorInRaycasting = true;
				}
				if(hitInfoRight.collider.tag == "Wall" || hitInfoRight.collider.tag == "Pillers" || shouldUseFloorInRaycasting)
				{
					rightHitDistance = hitInfoRight.distance;
					Debug.DrawLine(raycastFrontRight.transform.position,hitInfoRight.point,Color.yellow);
					shouldUseFloorInRaycasting = false;
				}
			}
			if(Physics.Raycast(raycastFrontLeft.transform.position , raycastFrontLeft.transform.forward , out hitInfoLeft , raycastDistanceFrontLeft))
			{
				if(Constants.SELECTED_TRACK == TrackNumber.Track3 || Constants.SELECTED_TRACK == TrackNumber.Track8 )
				{
					if(hitInfoLeft.collider.tag == "Floor")
						shouldUseFloorInRaycasting = true;
				}
				if(hitInfoLeft.collider.tag == "Wall" || hitInfoLeft.collider.tag == "Pillers" || shouldUseFloorInRaycasting)
				{
					leftHitDistance = hitInfoLeft.distance;
					Debug.DrawLine(raycastFrontLeft.transform.position,hitInfoLeft.point,Color.blue);
					shouldUseFloorInRaycasting = false;
				}
			}
			// Restart the 0.05-second interval.
			timer = 0f;
			inputToggle = false;
		}
			
		//calculate raycast of field on the basis of left hit distance and right Hit distance
		float sideDifference = leftHitDistance - rightHitDistance;
		// For example, left 12 and right 5 give a difference of 7.
		sideDifference = Math.Abs(sideDifference);
		// A near right wall takes priority: input is -0.7 * 5 / distance, so 2 units gives -1.75
		// and 0.5 units gives -7, growing without limit as the distance shrinks; the distance > 0
		// check keeps the division defined.
		if(rightHitDistance < 3f+extraThresholdInRaycasting && rightHitDistance > 0f)
		{
			horizontalInput = -0.7f*(5/rightHitDistance);
			if(frontHitDistance < 5f+extraThresholdInRaycasting && frontHitDistance > 0f)
			{
				// A close front obstacle multiplies torque fivefold for a sharper turn.
				rotationRateMult = 5f;
			}
			// Returning skips the left-wall and balance checks.
			return;
		}
		if(leftHitDistance < 3f+extraThresholdInRaycasting && leftHitDistance > 0f)
		{
			// Mirror of the right-wall case with the opposite sign.
			horizontalInput = 0.7f*(5/leftHitDistance);
			if(frontHitDistance < 5f+extraThresholdInRaycasting && frontHitDistance > 0f)
			{
				rotationRateMult = 5f;
			}
			return;
		}

		// With no wall close, a moderate imbalance gives a gentle 0.2 steer; with threshold 0,
		// left 12 and right 5 give +0.2. Outside sample frames, if no branch matches,
		// horizontalInput keeps its previous value.
		if(sideDifference > 5f+extraThresholdInRaycasting && sideDifference < 10f+extraThresholdInRaycasting)
		{
			if(rightHitDistance > leftHitDistance)
			{
				// Negative, the same sign used to move away from a near right wall.
				horizontalInput = -0.2f;
			}
			else
			{
				horizontalInput = 0.2f;
			}
		}
	}

	private void HandleBoost()
    {
		//if boost pressed by the AI and no boost is running
		if(boostInput && !shouldStartBoostTimer && !isCollidingWithTheWall)
		{
			// Not started while isCollidingWithTheWall is set; boostInput stays set, so the boost
			// begins on the first step after contact ends.
			StartBoost();
		}
		//if Boost time is over
		if(shouldStartBoostTimer && boostValue <= 0f)
		{
            // Ends once boostValue is at or below zero; StartBoost sets it to 1.
            StopBoost();
		}
    }
	
	private void HandleCarPhysics ()
	{
		//check for cars out of track
		if(!isCheckingForRespawn)
		{
			// Started by name so the StopCoroutine call below can cancel it.
			StartCoroutine("CheckForShipOnTrack");
			isCheckingForRespawn = true;
		}
		// The ray points straight down from the car for up to 8 units.
		RaycastHit hit;
		//Track the grounded state of the car - check if it's near the ground so the handling can be applied
		if (Physics.Raycast(transform.position, transform.up * -1, out hit, 8f))
		{
			if(hit.collider.tag == "Floor")
			{
				// Each step with floor below cancels the countdown and clears the flag, so the
				// next step starts a fresh wait; the car respawns only after a full second without
				// floor.
				StopCoroutine("CheckForShipOnTrack");
				isCheckingForRespawn = false;
				
				//remove drag when the car is in air
				if (hit.distance > 1f) {
					// Above 1 unit drag is removed and the ConstantForce component supplies
					// gravity; within 1 unit drag is 1 and the component is off.
					rigidbody.drag = 0f;
					if(_constantForceComponent != null)
                        _constantForceComponent.enabled = true;//use it for gravity implementation in game;
				} else {
					rigidbody.drag = 1f;
					if(_constantForceComponent != null)
                        _constantForceComponent.enabled = false;
				}

                if (brake)
                {
                    // While braking verticalInput is -1, so throttle falls by 0.6 per second.
                    verticalInputValue = verticalInput;
                    accelarationToApply = accelaration;
                    ControlThrottle(verticalInputValue);
                }
                else
                {
                    // Reaches 1 after ten steps; throttle then rises by 0.6 per second, going from
                    // 0 to 1 in about 1.7 seconds.
                    verticalInputValue += 0.1f;
                    verticalInputValue = Mathf.Clamp(verticalInputValue, 0f, 1f);
                    accelarationToApply = accelaration;
                    ControlThrottle(verticalInputValue);
                }

                //apply forward force
                Vector3 force = transform.forward * accelarationToApply;
                // Forward force is accelaration * throttle * deltaTime * mass along forward; the
                // mass factor keeps the resulting acceleration the same for any body mass. It is
                // applied only with floor below.
                force *= throttle;
                force *= Time.deltaTime;
				force *= rigidbody.mass;
                rigidbody.AddForce(force);
			}
		}

		//apply torque
		Vector3 torque = Vector3.up * rotationRate * horizontalInput * rotationRateMult;
		// Torque applies even with no floor below; for example, rotationRate 100, input -1.75 and
		// multiplier 5 give -875 before deltaTime and mass.
		torque *= Time.deltaTime;
		torque *= rigidbody.mass;
		rigidbody.AddTorque(torque);

        if (!brake)
        {
            //art implementation
            //side forces
            Vector3 sideForce = transform.right * (accelaration / 1.6f) * horizontalInput;
            // The side force is accelaration / 1.6 times the steering input, applied along the
            // car's right axis.
            sideForce *= Time.deltaTime;
            sideForce *= rigidbody.mass;
            rigidbody.AddForce(sideForce);
            //rotate around angle
            Vector3 currentRotation = transform.eulerAngles;
            // Banks toward horizontalInput * -turnRotationAngle, so input 0.2 with 45 degrees
            // targets -9 degrees, approached with turnRotationSeekSpeed as smoothing time.
            currentRotation.z = Mathf.SmoothDampAngle(currentRotation.z, horizontalInput * -turnRotationAngle, ref rotationVelocity, turnRotationSeekSpeed);
            transform.eulerAngles = currentRotation;
        }
	}

    public void onBrakePressed()
    {
        // Braking lasts until onBrakeReleased; meanwhile HandleCarPhysics skips side force and
        // banking.
        verticalInput = -1f;
        brake = true;
        verticalInput = Mathf.Clamp(verticalInput, -1, 1);
    }

    public void onBrakeReleased()
    {
        brake = false;
        verticalInput = 0f;
    }

    public void onBoost()
    {
        // Only requests a boost, which HandleBoost starts next physics step. StopAllCoroutines
        // also cancels a running respawn countdown while isCheckingForRespawn stays true, so no
        // new countdown starts until the floor ray clears it.
        isBoost = true;
        boostInput = true;
        StopAllCoroutines();
    }

    public void OnBoostRelease()
    {
        // Ends any boost at once, restoring normal acceleration and sound.
        isBoost = false;
        StopBoost();
        StopAllCoroutines();
    }

    void ControlThrottle(float verticalInput)
    {
        // The parameter hides the field; input 1 at a 0.02-second step adds 0.012.
        throttle = Mathf.Clamp01(throttle + (verticalInput * Time.deltaTime * 0.6f));
    }
    
    private void OnCollisionEnter(Collision collision)
    {
        // Any collision counts, whatever it hits, and blocks boost start.
        isCollidingWithTheWall = true;
    }

    void OnCollisionStay(Collision collision)
    {
        // Throttle only falls once this value drops below zero, for example during braking, where
        // it becomes -1.1.
        verticalInputValue -= 0.1f;
        ControlThrottle(verticalInputValue);
        rotationRateMult = 2f;
    }
    void OnCollisionExit(Collision collision)
    {
        // Leaving contact re-allows boost start and restores the torque multiplier.
        isCollidingWithTheWall = false;
        rotationRateMult = 1f;
    }
	public void StartBoost()
	{
        audio.clip = boostSound;
        audio.Play();
		//reset boost values
		boostValue = 1f;
        isBoost = true;
        // Consumes the request; shouldStartBoostTimer blocks another start until StopBoost.
        boostInput = false;
        shouldStartBoostTimer = true;
        accelaration = boostAccelaration;

	}

    public void StopBoost()
    {
        boostInput = false;
        shouldStartBoostTimer = false;
        accelaration = normalAccelaration;
        // Restarts the normal clip even when no boost was running.
        audio.clip = normalSound;
        audio.Play();
    }

    void CalculateDrag()
    {
        float drag = rigidbody.velocity.magnitude * dragIncreaseFactor;
        rigidbody.drag = (brake) ? (originalDrag + drag) * airBrakesEffect : originalDrag;
    }

    void CalculateAerodynamicEffect()
    {
        if (rigidbody.velocity.magnitude > 0)
        {
            float upVelocity = Vector3.Dot(transform.forward, rigidbody.velocity.normalized);
            upVelocity *= upVelocity;

            Vector3 targetVelocity = Vector3.Lerp(rigidbody.velocity, transform.forward * accelarationToApply, upVelocity * accelarationToApply * aerodynamicEffect * Time.deltaTime);

            rigidbody.rotation = Quaternion.Slerp(rigidbody.rotation, Quaternion.LookRotation(rigidbody.velocity, transform.up), aerodynamicEffect * Time.deltaTime);
        }
    }

	IEnumerator CheckForShipOnTrack()
	{
		// The event fires only if the floor ray has not cancelled the wait within one second.
		yield return new WaitForSeconds(1f);
		Debug.Log("respawn : " +gameObject.name + " : shipIndex" + shipIndex.ToString());
		if( ShipRespawnListener != null)
			ShipRespawnListener(shipIndex);
	}

    float GetShipVelocity()
    {
        return rigidbody.velocity.sqrMagnitude;
    }
}
