/*
 * Keeps every AudioSource on this object at the saved SFX volume: it applies it on enable and on
 * start, and again whenever SettingsController raises its SFX volume event while this object is
 * enabled.
 */
using UnityEngine;

public class SFXVolumeController : MonoBehaviour {

    void OnEnable()
    {
        this.OnSFXVolumeChange();
        SettingsController._OnSFXVolumeChange += this.OnSFXVolumeChange;
    }

    void OnDisable()
    {
        SettingsController._OnSFXVolumeChange -= this.OnSFXVolumeChange;
    }

	void Start () {
	     this.OnSFXVolumeChange();
	}

    void OnSFXVolumeChange()
    {
        float SFXVolume = PlayerPrefsUtility.GetSFXVolume();
        Debug.Log("SFX volume is: " + SFXVolume);
        // This reads only the sources on this object, not on its children.
        AudioSource[] sfxSources = this.gameObject.GetComponents<AudioSource>();
        foreach(AudioSource sfxSource in sfxSources)
        {
            sfxSource.volume = SFXVolume;
        }
    }
}
