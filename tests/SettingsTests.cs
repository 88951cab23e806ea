/*
 * Checks the settings screen against live objects: slider changes are stored in player prefs and
 * pushed to enabled volume controllers, the two control buttons switch a running race between
 * manual and automatic throttle, and the Facebook buttons follow the sign-in state. Each test
 * wires the screen's fields by hand through BuildSettings.
 */
using UnityEngine;
using Xunit;

public class SettingsTests : RaceTest
{
    /// <summary>
    /// Every field the screen touches is set to a fresh object, so tests can read each object's
    /// active state afterwards.
    /// </summary>
    private SettingsController BuildSettings()
    {
        SettingsController settings = Make<SettingsController>();
        settings._musicSlider = Make<UISlider>();
        settings._sfxSlider = Make<UISlider>();
        settings._sensitivitySlider = Make<UISlider>();
        settings.ControlA = new GameObject("ControlA");
        settings.ControlASelected = new GameObject("ControlASelected");
        settings.ControlB = new GameObject("ControlB");
        settings.ControlBSelected = new GameObject("ControlBSelected");
        settings.facebookLoginButton = new GameObject("Login");
        settings.facebookLogoutButton = new GameObject("Logout");
        settings.SettingsContainer = new GameObject("Container");
        return settings;
    }

    [Fact]
    public void SlidersStoreTheVolumesAndTheSourcesFollow()
    {
        SettingsController settings = BuildSettings();
        GameObject sounds = new GameObject("Sounds");
        AudioSource effect = sounds.AddComponent<AudioSource>();
        sounds.AddComponent<SFXVolumeController>();
        GameObject music = new GameObject("Music");
        AudioSource song = music.AddComponent<AudioSource>();
        music.AddComponent<BackgroundMusicVolumeController>();
        // Turning the sounds object off and on applies the stored 0.8 to the effect source when it
        // enables again.
        PlayerPrefsUtility.SetSFXVolume(0.8f);
        sounds.SetActive(false);
        sounds.SetActive(true);
        Assert.Equal(0.8f, effect.volume);
        EngineLoop.Step(1f / 60f);

        // Each slider handler stores its value, and enabled controllers pass the new volume on to
        // their source.
        settings._sfxSlider.value = 0.3f;
        settings.OnSliderValueChangeSFX();
        settings._musicSlider.value = 0.6f;
        settings.OnSliderValueChangeBackgroundMusic();
        settings._sensitivitySlider.value = 0.9f;
        settings.OnSliderValueChangeSensitivity();

        Assert.Equal(0.3f, PlayerPrefsUtility.GetSFXVolume());
        Assert.Equal(0.6f, PlayerPrefsUtility.GetBackgroundMusicVolume());
        Assert.Equal(0.9f, PlayerPrefsUtility.GetSteeringSensivity());
        Assert.Equal(0.3f, effect.volume);
        Assert.Equal(0.6f, song.volume);

        // A disabled controller and an inactive music object don't follow later changes, so the
        // sources keep 0.3 and 0.6.
        sounds.GetComponent<SFXVolumeController>().enabled = false;
        music.SetActive(false);
        settings._sfxSlider.value = 0.1f;
        settings.OnSliderValueChangeSFX();
        settings._musicSlider.value = 0.2f;
        settings.OnSliderValueChangeBackgroundMusic();
        Assert.Equal(0.3f, effect.volume);
        Assert.Equal(0.6f, song.volume);
    }

    [Fact]
    public void ControlsAAndBSetTheRacesLayoutAndThrottle()
    {
        LoadRace(RaceModes.ClassicMode);
        SettingsController settings = BuildSettings();
        // Settings are changed after the green light, so the throttle checks run in a race that
        // has started.
        RunToGreen();
        CarController car = Ship(0).GetComponent<CarController>();

        // Control B stores manual acceleration and shows the manual controls; the throttle stays
        // at 0 until the accelerator is pressed.
        settings.onSettingsControlB();
        Assert.Equal(AccelerationType.ManualAcceleration, PlayerPrefsUtility.GetAccelarationType());
        Assert.True(settings.ControlBSelected.activeSelf);
        Assert.True(UI.raceControlsManualAccelaration.activeSelf);
        Assert.False(UI.raceControlsAutoAccelaration.activeSelf);
        EngineLoop.Run(0.5f);
        Assert.Equal(0f, car.GetThrottleValue());
        UI.onAccelaratorPressed();
        EngineLoop.Run(0.5f);
        Assert.True(car.GetThrottleValue() > 0f);

        // Control A switches back to automatic acceleration, which holds the throttle at 1.
        settings.onSettingsControlA();
        Assert.Equal(AccelerationType.AutoAcceleration, PlayerPrefsUtility.GetAccelarationType());
        Assert.True(settings.ControlASelected.activeSelf);
        Assert.True(UI.raceControlsAutoAccelaration.activeSelf);
        EngineLoop.Run(0.5f);
        Assert.Equal(1f, car.GetThrottleValue());
    }

    [Fact]
    public void FacebookButtonsFollowTheSignIn()
    {
        SettingsController settings = BuildSettings();
        // The first step shows only the login button while no one is signed in.
        EngineLoop.Step(1f / 60f);
        Assert.True(settings.facebookLoginButton.activeSelf);
        Assert.False(settings.facebookLogoutButton.activeSelf);

        settings.OnSocialLogin();
        EngineLoop.Run(0.2f);
        Assert.True(FB.IsLoggedIn);
        Assert.True(settings.facebookLogoutButton.activeSelf);
        Assert.False(settings.facebookLoginButton.activeSelf);

        settings.OnSocialLogout();
        EngineLoop.Run(0.2f);
        Assert.True(settings.facebookLoginButton.activeSelf);

        // A login started directly through FB, not through the screen, still swaps the buttons
        // within 2.1 s.
        FB.Login("email", null);
        EngineLoop.Run(2.1f);
        Assert.True(settings.facebookLogoutButton.activeSelf);
        Assert.False(settings.facebookLoginButton.activeSelf);
    }
}
