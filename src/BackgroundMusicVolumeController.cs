using UnityEngine;

/// <summary>
/// The music counterpart of SFXVolumeController: every AudioSource on this object follows the
/// music volume, when enabled and on each change.
/// </summary>
public class BackgroundMusicVolumeController : MonoBehaviour
{
	void OnEnable ()
	{
		OnBackgroundMusicVolumeChange ();
		SettingsController._OnBackgroundMusicVolumeChange += OnBackgroundMusicVolumeChange;
	}

	void OnDisable ()
	{
		SettingsController._OnBackgroundMusicVolumeChange -= OnBackgroundMusicVolumeChange;
	}

	void OnBackgroundMusicVolumeChange ()
	{
		float musicVolume = PlayerPrefsUtility.GetBackgroundMusicVolume ();
		foreach (AudioSource musicSource in gameObject.GetComponents<AudioSource> ())
		{
			musicSource.volume = musicVolume;
		}
	}
}
