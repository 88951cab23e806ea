/*
 * Plays engine, boost, brake and collision sounds for a car by listening to CarController's
 * delegates, subscribed in OnEnable and removed in OnDisable. Start adds four AudioSources to this
 * object: a looping engine source and non-looping sources for boost, brake and collisions. Boost
 * press plays a start clip and brake press just waits; each arms a flag by Invoke after a delay,
 * and Update then swaps in a looping hold clip once the source is idle. Release events play a
 * release clip only if the hold clip was reached; otherwise they stop the source.
 */
using UnityEngine;

public class CarAudioController : MonoBehaviour {
    public AudioClip _engineSound;
    public AudioClip _boostStartSound;
    public AudioClip _boostHoldSound;
    public AudioClip _boostReleaseSound;
    public AudioClip _boostBarEmptySound;
    public AudioClip _brakeStartSound;
    public AudioClip _brakeHoldSound;
    public AudioClip _brakeReleaseSound;
    public AudioClip _collisionEnterSound;
    public AudioClip _collisionStaySound;
    CarController _carControllerScript;
    AudioSource _engineSoundAudioSource;
    AudioSource _boostSoundAudioSource;
    AudioSource _brakeSoundAudioSource;
    AudioSource _collisionSoundAudioSource;
    /// <summary>
    /// Set by delayed Invoke calls and read in Update to switch to the looping hold clips.
    /// </summary>
    bool _shouldPlayBoostHoldSound;
    bool _shouldPlayBrakeHoldSound;
    /// <summary>
    /// True once the meter has run out, so a later release does not play the release clip.
    /// </summary>
    bool _isBoostBarFinished;
    bool _shouldPlayCollisionStaySound;

    void OnEnable()
    {
        // Needs a CarController on the same object; the subscriptions happen here, before Start
        // creates the audio sources.
        _carControllerScript = gameObject.GetComponent<CarController>();
        _carControllerScript._onBoostPressDelegate += new CarController.OnBoostPressEvent(OnBoostPressEvent);
        _carControllerScript._onBoostReleaseDelegate += new CarController.OnBoostReleaseEvent(OnBoostReleaseEvent);
        _carControllerScript._onBrakePressDelegate += new CarController.OnBrakePressEvent(OnBrakePressEvent);
        _carControllerScript._onBrakeReleaseDelegate += new CarController.OnBrakeReleaseEvent(OnBrakeReleaseEvent);
        _carControllerScript._onBoostFinishDelegate += new CarController.OnBoostFinishEvent(OnBoostFinishEvent);
    }

    void OnDisable()
    {
        // Removes exactly the handlers that OnEnable added, one for one.
        _carControllerScript._onBoostPressDelegate -= new CarController.OnBoostPressEvent(OnBoostPressEvent);
        _carControllerScript._onBoostReleaseDelegate -= new CarController.OnBoostReleaseEvent(OnBoostReleaseEvent);
        _carControllerScript._onBrakePressDelegate -= new CarController.OnBrakePressEvent(OnBrakePressEvent);
        _carControllerScript._onBrakeReleaseDelegate -= new CarController.OnBrakeReleaseEvent(OnBrakeReleaseEvent);
        _carControllerScript._onBoostFinishDelegate -= new CarController.OnBoostFinishEvent(OnBoostFinishEvent);
    }

	// Use this for initialization
	void Start () {
        _engineSoundAudioSource = gameObject.AddComponent<AudioSource>();

        _engineSoundAudioSource.dopplerLevel = 0.0f;
        _engineSoundAudioSource.rolloffMode = AudioRolloffMode.Linear;
        _engineSoundAudioSource.priority = 140;

        _engineSoundAudioSource.loop = true;
        _engineSoundAudioSource.clip = _engineSound;
        // The engine loops from here on; boost events disable and re-enable this source rather
        // than stopping its clip.
        _engineSoundAudioSource.Play();

        _boostSoundAudioSource = gameObject.AddComponent<AudioSource>();

        _boostSoundAudioSource.priority = 140;
        _boostSoundAudioSource.loop = false;

        _boostSoundAudioSource.volume = 0.6f;

        _boostSoundAudioSource.dopplerLevel = 0.0f;
        _boostSoundAudioSource.rolloffMode = AudioRolloffMode.Linear;

        _brakeSoundAudioSource = gameObject.AddComponent<AudioSource>();

        _brakeSoundAudioSource.priority = 140;
        _brakeSoundAudioSource.loop = false;

        _brakeSoundAudioSource.dopplerLevel = 0.0f;
        _brakeSoundAudioSource.rolloffMode = AudioRolloffMode.Linear;

        _collisionSoundAudioSource = gameObject.AddComponent<AudioSource>();

        // Priority 200 ranks this source below the others at 140, since lower numbers take
        // precedence in Unity.
        _collisionSoundAudioSource.priority = 200;
        _collisionSoundAudioSource.loop = false;

        _collisionSoundAudioSource.dopplerLevel = 0.0f;
        _collisionSoundAudioSource.rolloffMode = AudioRolloffMode.Linear;

        _collisionSoundAudioSource.volume = 0.05f;

        gameObject.AddComponent<SFXVolumeController>();
	}
    void OnBoostPressEvent()
    {
        _isBoostBarFinished = false;
        // The engine is silenced by disabling its source for the length of the boost.
        _engineSoundAudioSource.enabled = false;
        _shouldPlayBoostHoldSound = false;
        _boostSoundAudioSource.loop = false;
        SetBoostAudioClip(_boostStartSound);
        // The hold loop is armed only after the start clip's length, so the start clip plays
        // through first.
        Invoke("SetShouldPlayBoostHoldSound",_boostStartSound.length);
    }

    void OnBoostFinishEvent()
    {
        // Cancelling the pending Invoke keeps a late timer from re-arming the hold loop after
        // boost ends.
        CancelInvoke("SetShouldPlayBoostHoldSound");
        _isBoostBarFinished = true;
        _shouldPlayBoostHoldSound = false;
        _engineSoundAudioSource.enabled = true;
        _boostSoundAudioSource.Stop();
    }

    void OnBoostReleaseEvent()
    {
        CancelInvoke("SetShouldPlayBoostHoldSound");
        Debug.Log("boost release event called");
        _shouldPlayBoostHoldSound = false;

        // The release clip plays only if the hold loop was reached and the meter did not run out.
        if(!_isBoostBarFinished && _boostSoundAudioSource.clip == _boostHoldSound)
        {
            SetBoostAudioClip(_boostReleaseSound);
            _boostSoundAudioSource.loop = false;
        }
        else if(_boostSoundAudioSource.clip != _boostStartSound)
        {
            _boostSoundAudioSource.Stop();
        }
        
        _engineSoundAudioSource.enabled = true;
    }

    void OnBrakePressEvent()
    {
        _shouldPlayBrakeHoldSound = false;
        _brakeSoundAudioSource.loop = false;
        // After 0.5 s, Update starts the hold loop once the brake source is idle.
        Invoke("SetShouldPlayBrakeHoldSound",0.5f);
    }

    void OnBrakeReleaseEvent()
    {
        CancelInvoke("SetShouldPlayBrakeHoldSound");
        _engineSoundAudioSource.enabled = true;
        _shouldPlayBrakeHoldSound = false;

        // The release clip plays only if the hold clip was reached; otherwise the source is
        // stopped.
        if(_brakeSoundAudioSource.clip == _brakeHoldSound)
        {
            SetBrakeAudioClip(_brakeReleaseSound);
            _brakeSoundAudioSource.loop = false;
        }
        else
        {
            _brakeSoundAudioSource.Stop();
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        _shouldPlayCollisionStaySound = false;
        // The 0.01 s delay keeps a contact that ends almost at once from starting the stay loop.
        Invoke("SetShouldPlayCollisionStaySound",0.01f);
    }

    void OnCollisionStay(Collision collision)
    {
        // Starts the looping stay clip once, then skips while it plays.
        if(_shouldPlayCollisionStaySound && !_collisionSoundAudioSource.isPlaying)
        { 
            _collisionSoundAudioSource.loop = true;
            SetCollisionAudioClip(_collisionStaySound);
        }
    }

    void OnCollisionExit(Collision collision)
    {
        _shouldPlayCollisionStaySound = false;
        CancelInvoke("SetShouldPlayCollisionStaySound");
        // Exit cancels any pending flag and stops the stay loop.
        _collisionSoundAudioSource.Stop();
    }

    void SetShouldPlayCollisionStaySound()
    {
        _shouldPlayCollisionStaySound = true;
    }

    void SetShouldPlayBoostHoldSound()
    {
        _shouldPlayBoostHoldSound = true;
    }

    void SetShouldPlayBrakeHoldSound()
    {
        _shouldPlayBrakeHoldSound = true;
    }

    void SetBoostAudioClip(AudioClip clip)
    {
        _boostSoundAudioSource.clip = clip;
        _boostSoundAudioSource.Play();
    }

    void SetCollisionAudioClip(AudioClip clip)
    {
        _collisionSoundAudioSource.clip = clip;
        _collisionSoundAudioSource.Play();
    }

    void SetBrakeAudioClip(AudioClip clip)
    {
        _brakeSoundAudioSource.clip = clip;
        _brakeSoundAudioSource.Play();
    }

	// Update is called once per frame
	void Update () {
        // Runs once per armed flag, because the flag is cleared as the hold clip starts looping.
        if(_shouldPlayBoostHoldSound && !_boostSoundAudioSource.isPlaying)
        {
            _shouldPlayBoostHoldSound = false;
            SetBoostAudioClip(_boostHoldSound);
            _boostSoundAudioSource.loop = true;
        }

        if(_shouldPlayBrakeHoldSound && !_brakeSoundAudioSource.isPlaying)
        {
            _shouldPlayBrakeHoldSound = false;
            SetBrakeAudioClip(_brakeHoldSound);
            _brakeSoundAudioSource.loop = true;
        }
	}
}
