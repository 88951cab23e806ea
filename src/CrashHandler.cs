/*
 * Records the car's position and Euler rotation into a 150-slot ring buffer while it drives
 * normally. After a crash it plays those samples back in reverse to rewind the car. CrashCar
 * freezes the car: the rigidbody becomes kinematic, thrusters and car controller are disabled and
 * colliders become triggers. It also shakes the camera and stores the buffer head as the rewind's
 * stop reference. Update waits TimeForAnimation seconds, then calls ReverseCar each frame until
 * 3.5 s or until StopReverse is set. At 4 s UnCrashCar restores physics and control.
 * GameUIController pause events halt all of this.
 */
using UnityEngine;
using System.Collections;

public class CrashHandler : MonoBehaviour {

    #region Variables and Experimental Stuff
	public GameObject EmpHandler;
	public GameObject BoostEffect;
	public GameObject OtherEffect;
	public GameObject CrashTrails;
    public AnimationCurve CameraBankCurve;

    /// <summary>
    /// A sample is stored at most once per frame and only after more than 0.01 s, so at 60 fps
    /// every frame stores one and the 150 slots hold about 2.5 s.
    /// </summary>
    private PositionHolder [] PositionPool = new PositionHolder[150]; //Storage of past Position Data
    private bool isPaused = false;
    /// <summary>
    /// Slot of the newest sample. StorePosition moves it forward and ReverseCar moves it back.
    /// </summary>
    private int headIndex = 0;
    //The crashHandler needs greater control over Thrusters and Carscript in order to stop movement and to fix some issues with visual effects.
    private ThrusterScriptAI thrusters;
    private CarController carScript;
    
    [HideInInspector] 
    public bool crashed = false; //Boolean used by CarController

    /// <summary>
    /// Serves as the sampling timer while driving and as the crash clock while crashed. CrashCar
    /// and UnCrashCar reset it to 0 at each switch.
    /// </summary>
    private float elapsedTimeSincePositionStore = 0.0f;
    private string cameraRigGameObjectName = "Multipurpose Camera Rig";
    private GameObject cameraRig; //For disabling the other camera
    private AutoCam _cameraMoveScript; //For disabling the other camera
    private ProtectCameraFromWallClip _cameraClipScript;
    /// <summary>
    /// Seconds of crash time before rewinding starts.
    /// </summary>
    private float TimeForAnimation = 1.5f;

    /// <summary>
    /// Set once the rewind reaches its stop index. Reversing then stays off until the 4 s uncrash,
    /// and CrashCar clears it.
    /// </summary>
    private bool StopReverse = false;
    #endregion

    #region Crash Implementation
    // The time effect of the reverse effect
    private float TimeScalingForReverse = 0.0f;
    // Last and First Positions to lerp between 
    private Vector3 lerpOldPos;
    private Vector3 lerpOldRot;

    private int PrevIndex = 0;
    //Keeping track of the index so that the reverse animation does not cover unlimited steps back
    private int firstIndex; 

    // Texture for Crash effect
    static Texture CrashTexture=null;
    #endregion 

    private float userShipVel;
    // Use this for initialization
    void Start () {
        // Entries are created up front so StorePosition overwrites them in place.
        for (int i = 0; i < PositionPool.Length; i++)
        {
            PositionPool[i] = new PositionHolder();
        }

        thrusters = gameObject.GetComponent<ThrusterScriptAI>();
        carScript = gameObject.GetComponent<CarController>();
        // The rig is looked up by name, and its components are read straight away, so it must
        // exist when Start runs.
        cameraRig = GameObject.Find(cameraRigGameObjectName);
        _cameraMoveScript = cameraRig.GetComponent<AutoCam>();
        _cameraClipScript = cameraRig.GetComponent<ProtectCameraFromWallClip>();
        


        // The texture is static, so it is loaded once and shared by every instance.
        if(CrashTexture==null)
        {
            CrashTexture = (Texture)Resources.Load("Windscreen damage");
        }

    }
	
	// Update is called once per frame
	void Update () 
	{
        // While paused, neither the crash clock nor sampling advances.
        if (isPaused)
        {
            return;
        }
        if (crashed)
        {
            // These camera settings are reapplied every crashed frame while the rig is active.
            if (cameraRig.activeSelf)
            {
                _cameraMoveScript.SetTargetVelocityLowerLimit(0.0f);
                _cameraMoveScript.setMoveSpeed(400.0f);
                _cameraClipScript.SetClosestDistance(0.8f);
                Camera.main.fieldOfView = 80;
                
            }
            elapsedTimeSincePositionStore += Time.deltaTime;
            // Timeline from a crash at 0 s: from 1.5 s to 3.5 s ReverseCar runs each frame unless
            // StopReverse is set. From 3.5 s to 4 s the car stays frozen. At 4 s it is released.
            if (elapsedTimeSincePositionStore > 4.0f)
            {
                UnCrashCar();
                return;
            }
            else if (elapsedTimeSincePositionStore > TimeForAnimation && elapsedTimeSincePositionStore < 3.5f && StopReverse == false)
            {
                // Re-enables the AutoCam that CrashCar disabled, once rewinding begins.
                if (!_cameraMoveScript.enabled)
                    _cameraMoveScript.enabled = true;

                if (EmpHandler.activeSelf == true)
                    EmpHandler.SetActive(false);
                
                ReverseCar();
                
            }
            
        }
        else
        {
            // Holding Space also satisfies CrashCar's own Space check, so the crash happens at any
            // speed.
            if (Input.GetKey(KeyCode.Space) == true)
            {
                CrashCar(true);
            }

            elapsedTimeSincePositionStore += Time.deltaTime;
            // The timer resets after each store, so when frames are longer than 0.01 s this
            // samples every frame.
            if (elapsedTimeSincePositionStore > 0.01f)
            {
                StorePosition(transform.position, transform.rotation.eulerAngles);
                elapsedTimeSincePositionStore = 0.0f;
            }
        }
    
    }
    void OnGUI()
    {
        if(crashed)
        {
            if(!CrashTexture)
            {
                Debug.Log("No Texture");
                return;
            }
            
            
        }
    }
    //##########################################################################
    void ReverseCar()
    {
        //To catch the index going out of bounds when it goes below the start of the array, it will wrap to the end again
        if (headIndex < 0)
        {
            headIndex = PositionPool.Length-1;
        }
        

        // Grows by deltaTime/0.01. At 60 fps one frame adds about 1.67, which passes 0.9 at once,
        // so the head steps back one slot per frame; Lerp clamps t to 1, so the car lands on the
        // sample.
        TimeScalingForReverse += Time.deltaTime / 0.010f;
        //For interpolating between 2 positions
        Vector3 TempPosition = new Vector3(0,0,0);
        Vector3 TempRotation= new Vector3(0,0,5);

        Debug.Log("Index: " + (headIndex-1) % PositionPool.Length);
        // The sample one older than the head, wrapped to the last slot when the head is 0.
        PrevIndex = headIndex - 1;
        if (PrevIndex < 0)
        {
            PrevIndex = PositionPool.Length-1;
        }
        //Interpolation for position
        TempPosition = Vector3.Lerp(lerpOldPos, PositionPool[PrevIndex].Position, TimeScalingForReverse);
        gameObject.transform.position = TempPosition;

        //Interpolation for the Rotation of the Vehicle.
        TempRotation.x = Mathf.Lerp(lerpOldRot.x, PositionPool[PrevIndex].Rotation.x, TimeScalingForReverse);
        TempRotation.y = Mathf.Lerp(lerpOldRot.y, PositionPool[PrevIndex].Rotation.y, TimeScalingForReverse);
        // Only x and y are interpolated; z stays 5, so the car holds a 5-degree roll during the
        // rewind.
        gameObject.transform.rotation = Quaternion.Euler(TempRotation);
        // At 0.9 the step counts as done: the head moves back one slot and the next lerp starts
        // from the current pose.
        if (TimeScalingForReverse >= 0.9f)
        {
            headIndex  -=  1;
            

            // In C#, % keeps the sign, so -1 stays -1 here; the check at the top of the next call
            // turns it into 149.
            headIndex = headIndex % PositionPool.Length;
            
            TimeScalingForReverse = 0.0f;
            lerpOldPos = gameObject.transform.position;
            lerpOldRot = gameObject.transform.rotation.eulerAngles;
        }
        
        //if the cars has reveresed an  a particular amount, stop the reverse    
        if((headIndex - 2 + PositionPool.Length) % PositionPool.Length == firstIndex)
        {
            StopReverse = true;
            return;
        }
    }
    void UnCrashCar()
    {
        // Zeroing the clock gives sampling a fresh timer once driving resumes.
        elapsedTimeSincePositionStore = 0.0f;
        TimeScalingForReverse = 0.0f;
        crashed = false;
        rigidbody.isKinematic = false;
        CrashTrails.SetActive(false);
        thrusters.enabled = true;
        carScript.enabled = true;
        GetComponent<CapsuleCollider>().isTrigger = false;
        WheelCollider[] cols = GetComponentsInChildren<WheelCollider>();
        foreach (WheelCollider col in cols)
            col.isTrigger = false;
    }

    public void CrashCar(bool isPillar)
    {
        userShipVel = carScript.GetUserShipVelocity();
        Debug.Log("VELOCITY IS: " + carScript.GetUserShipVelocity());
        // && binds tighter than ||. A crash happens above speed 10 for ordinary hits, above 1 for
        // pillars, or whenever Space is held; at speed 5 only a pillar crashes.
        if (userShipVel > 10 && !isPillar || (userShipVel > 1 && isPillar) || Input.GetKey(KeyCode.Space))
        {
            crashed = true;
            thrusters.enabled = false;
            carScript.enabled = false;
            rigidbody.isKinematic = true;
            elapsedTimeSincePositionStore = 0.0f;
            _cameraMoveScript.enabled = false;
            // Shake intensity starts at 0.6 and falls by 0.02 per frame, so jitter lasts about 30
            // frames of the 1 s shake.
            StartCoroutine(Shake(0.6f, 0.02f, 1.0f));
            // The rewind's first lerp starts from the pose at impact.
            lerpOldPos = gameObject.transform.position;
            lerpOldRot = gameObject.transform.rotation.eulerAngles;
            // Spawns a copy at the car and also activates the original EmpHandler, which Update
            // hides again when rewinding starts.
            Instantiate(EmpHandler, gameObject.transform.position, Quaternion.identity);
            OtherEffect.SetActive(false);
            BoostEffect.SetActive(false);
            CrashTrails.SetActive(true);
            EmpHandler.SetActive(true);
            StopReverse = false;
            firstIndex = headIndex;
            // Trigger colliders produce no physical contacts, so the frozen car can be moved
            // through geometry during the rewind.
            GetComponent<CapsuleCollider>().isTrigger = true;
            WheelCollider[] cols = GetComponentsInChildren<WheelCollider>();
            foreach (WheelCollider col in cols)
                col.isTrigger = true;
        }
    }

    //Shake Function for used
    public IEnumerator Shake(float ShakeIntensity,float ShakeDecay, float duration)
    {
       
        float elapsed = 0f;
        Vector3 originalCamPos = Camera.main.transform.localPosition;
        Quaternion originalCamRot = Camera.main.transform.rotation;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            if (ShakeIntensity > 0)
            {

                // Position and raw quaternion components get random offsets from the original
                // values while the intensity is still positive.
                Camera.main.transform.localPosition = originalCamPos + Random.insideUnitSphere * ShakeIntensity;
                Camera.main.transform.rotation = new Quaternion(
                originalCamRot.x + Random.Range(-ShakeIntensity, ShakeIntensity) * .2f,
                originalCamRot.y + Random.Range(-ShakeIntensity, ShakeIntensity) * .2f,
                originalCamRot.z + Random.Range(-ShakeIntensity, ShakeIntensity) * .2f,
                originalCamRot.w + Random.Range(-ShakeIntensity, ShakeIntensity) * .2f);
                ShakeIntensity -= ShakeDecay;

            }
            
            Vector3 TempRotation = Camera.main.transform.rotation.eulerAngles;
            
            // Roll is added each frame from CameraBankCurve at the elapsed time, divided by
            // duration and scaled by 10. With duration 1 and a curve value of 0.5, that gives 5
            // degrees.
            TempRotation.z += CameraBankCurve.Evaluate(elapsed) / duration * 10.0f; // 10 is the maximum bank angle
            Camera.main.transform.rotation = Quaternion.Euler(TempRotation);

            yield return null;
        }

        // The position and rotation saved at the start are restored once the duration ends.
        Camera.main.transform.localPosition = originalCamPos;
        Camera.main.transform.rotation = originalCamRot;
    }

    //Function to store past positions and rotations in a ring buffer
    void StorePosition(Vector3 position, Vector3 rotation)
    {
        // Incrementing first keeps headIndex on the newest sample; after 149 it wraps to 0 and
        // overwrites the oldest.
        headIndex += 1;
        headIndex %= PositionPool.Length;
        PositionHolder pos = PositionPool[headIndex];
        pos.Position = position;
        pos.Rotation = rotation;

    }
    

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable stops the static events from calling a
    /// disabled handler.
    /// </summary>
    public void OnEnable()
    {
        GameUIController.OnPauseEvent += Paused;
        GameUIController.OnResumeEvent += Resume;
    }
    public void OnDisable()
    {
        GameUIController.OnPauseEvent -= Paused;
        GameUIController.OnResumeEvent -= Resume;
    }
    public void Paused()
    {
        isPaused = true;
    }
    public void Resume()
    {
        isPaused = false;
    }
}
