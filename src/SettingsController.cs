/*
 * Drives a settings screen. Sliders and control buttons save their values through
 * PlayerPrefsUtility and then fire static delegates, so listeners such as SFXVolumeController can
 * read the new values again. Start loads the saved values into the widgets and starts a loop that,
 * every two seconds while SettingsContainer is active, shows either the Facebook login button or
 * the logout button to match FB.IsLoggedIn. Login and logout start coroutines that check
 * FB.IsLoggedIn every 0.1 seconds until the state flips, then swap the buttons.
 */
using UnityEngine;
using System.Collections;

public class SettingsController : MonoBehaviour {

    public delegate void OnBackgroundMusicVolumeChange();
    /// <summary>
    /// These are static, so subscribers register without a reference to this component. Each one is
    /// null while nobody has subscribed, which is why every call is guarded.
    /// </summary>
    public static OnBackgroundMusicVolumeChange _OnBackgroundMusicVolumeChange;
    public delegate void OnSFXVolumeChange();
    public static OnSFXVolumeChange _OnSFXVolumeChange;
    public delegate void OnSteeringSensitivityChange();
    public static OnSteeringSensitivityChange _OnSteeringSensitivityChange;
    public delegate void OnRaceControlsChange();
    public static OnRaceControlsChange _OnRaceControlsChange;

    public UISlider _musicSlider;
    public UISlider _sfxSlider;
    public UISlider _sensitivitySlider;

    public GameObject ControlA;
    public GameObject ControlASelected;
    public GameObject ControlB;
    public GameObject ControlBSelected;
    
    public GameObject facebookLoginButton;
    public GameObject facebookLogoutButton;
    public GameObject SettingsContainer;

    void Start()
    {
        this.getSettingsControlValues();

        if (FB.IsLoggedIn)
        {
            this.facebookLogoutButton.SetActive(true);
            this.facebookLoginButton.SetActive(false);
        }
        else
        {
            this.facebookLogoutButton.SetActive(false);
            this.facebookLoginButton.SetActive(true);
        }

        // The sliders open at the stored levels; each slider handler below writes back through the
        // same utility.
        this._musicSlider.value = PlayerPrefsUtility.GetBackgroundMusicVolume();
         this._sfxSlider.value = PlayerPrefsUtility.GetSFXVolume();
        this._sensitivitySlider.value = PlayerPrefsUtility.GetSteeringSensivity();

        // The coroutine is started by its string name, so only StopCoroutine with the same string
        // can stop it.
        this.StartCoroutine("CheckForSocialButtonUpdate");
    }

    public void OnSliderValueChangeBackgroundMusic()
    {
        // The value is saved before the event fires, so listeners that read PlayerPrefsUtility see
        // the new volume.
        PlayerPrefsUtility.SetBackgroundMusicVolume(this._musicSlider.value);
        if (_OnBackgroundMusicVolumeChange != null)
        {
            _OnBackgroundMusicVolumeChange();
        }
    }

    public void OnSliderValueChangeSFX()
    {
        PlayerPrefsUtility.SetSFXVolume(this._sfxSlider.value);

        if (_OnSFXVolumeChange != null)
        {
            _OnSFXVolumeChange();
        }
    }

    public void OnSliderValueChangeSensitivity()
    {
        PlayerPrefsUtility.SetSteeringSensivity(this._sensitivitySlider.value);

        if (_OnSteeringSensitivityChange != null)
        {
            _OnSteeringSensitivityChange();
        }
    }

    /// <summary>
    /// Exactly one of the two control buttons appears selected. Any stored type other than
    /// AutoAcceleration shows ControlB as selected.
    /// </summary>
    public void getSettingsControlValues()
    {
        // AutoAcceleration shows ControlA as selected, matching the layout onSettingsControlA sets.
        if (PlayerPrefsUtility.GetAccelarationType() == AccelerationType.AutoAcceleration)
        {
            this.ControlA.SetActive(false);
            this.ControlB.SetActive(true);
            this.ControlASelected.SetActive(true);
            this.ControlBSelected.SetActive(false);
        }
        else
        {
            this.ControlA.SetActive(true);
            this.ControlB.SetActive(false);
            this.ControlASelected.SetActive(false);
            this.ControlBSelected.SetActive(true);
       	}
    }

    /// <summary>
    /// Choosing ControlA stores AutoAcceleration and then notifies the race-control listeners.
    /// </summary>
    public void onSettingsControlA()
    {
        this.ControlA.SetActive(false);
        this.ControlB.SetActive(true);
        this.ControlASelected.SetActive(true);
        this.ControlBSelected.SetActive(false);

        PlayerPrefsUtility.SetAccelarationType(AccelerationType.AutoAcceleration);

        if (_OnRaceControlsChange != null)
        {
            _OnRaceControlsChange();
        }
    }

    public void onSettingsControlB()
    {
        this.ControlA.SetActive(true);
        this.ControlB.SetActive(false);
        this.ControlASelected.SetActive(false);
        this.ControlBSelected.SetActive(true);

        PlayerPrefsUtility.SetAccelarationType(AccelerationType.ManualAcceleration);

        if (_OnRaceControlsChange != null)
        {
            _OnRaceControlsChange();
        }
    }

    public void OnSocialLogin()
    {
        GP8UtilitySocialNetworks.SocialLogin();

        // The button swap waits for the coroutine to see FB.IsLoggedIn turn true; it does not
        // switch the buttons right away.
        this.StartCoroutine("ChangeSocialUIButtonToLogout");
    }

    public void OnSocialLogout()
    {
        GP8UtilitySocialNetworks.SocialLogout();

        this.StartCoroutine("ChangeSocialUIButtonToLogin");
    }

    /// <summary>
    /// Each pass waits 0.1 s. While still logged out, it starts a fresh copy of itself; otherwise
    /// it swaps the buttons. It keeps polling until FB.IsLoggedIn becomes true.
    /// </summary>
    IEnumerator ChangeSocialUIButtonToLogout()
    {
        yield return new WaitForSeconds(0.1f);

        if (!FB.IsLoggedIn)
        {
            this.StartCoroutine("ChangeSocialUIButtonToLogout");
        }
        else
        {
            this.facebookLoginButton.SetActive(false);
            this.facebookLogoutButton.SetActive(true);


            this.StopCoroutine("ChangeSocialUIButtonToLogout");
        }

    }

    /// <summary>
    /// This mirrors the login poll: it repeats every 0.1 s while FB.IsLoggedIn stays true, then
    /// shows the login button.
    /// </summary>
    IEnumerator ChangeSocialUIButtonToLogin()
    {
        yield return new WaitForSeconds(0.1f);

        if (FB.IsLoggedIn)
        {
            this.StartCoroutine("ChangeSocialUIButtonToLogin");
        }
        else
        {
            this.facebookLoginButton.SetActive(true);
            this.facebookLogoutButton.SetActive(false);

            this.StopCoroutine("ChangeSocialUIButtonToLogin");
        }

    }

    IEnumerator CheckForSocialButtonUpdate()
    {
        while (true)
        {

            // The buttons update only while the settings panel is visible; the two-second wait
            // runs either way.
            if (SettingsContainer.gameObject.activeSelf)
            {
				Debug.Log ("Fb: " + FB.IsLoggedIn);
                if (FB.IsLoggedIn)
                {
                    this.facebookLogoutButton.SetActive(true);
                    this.facebookLoginButton.SetActive(false);
                }
                else
                {
                    this.facebookLogoutButton.SetActive(false);
                    this.facebookLoginButton.SetActive(true);
                }
            }

            yield return new WaitForSeconds(2.0f);
        }
    }
}
