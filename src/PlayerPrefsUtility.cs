using UnityEngine;

/// <summary>
/// The player's settings and progress, kept in PlayerPrefs.
/// </summary>
public static class PlayerPrefsUtility
{
	/// <summary>
	/// The rank a track never finished reads as: past the last position, so any finish beats it.
	/// </summary>
	public const int UNRANKED = Constants.TOTAL_OPPONENTS + 2;

	private const string SFX_VOLUME = "SFXVolume";
	private const string BACKGROUND_MUSIC_VOLUME = "BackgroundMusicVolume";
	private const string STEERING_SENSITIVITY = "SteeringSensitivity";
	private const string ACCELERATION_TYPE = "AccelerationType";
	private const string SELECTED_CAR = "CurrentCarID";

	/// <summary>
	/// A stored int, 0 when unset; a track's rank ("Track&lt;n&gt;Rank") reads UNRANKED until the
	/// track is finished.
	/// </summary>
	public static int GetInt (string key)
	{
		bool isRank = key.StartsWith ("Track") && key.EndsWith ("Rank");
		return PlayerPrefs.GetInt (key, isRank ? UNRANKED : 0);
	}

	public static void SetInt (string key, int value)
	{
		PlayerPrefs.SetInt (key, value);
	}

	public static float GetSFXVolume ()
	{
		return PlayerPrefs.GetFloat (SFX_VOLUME, 1f);
	}

	public static void SetSFXVolume (float volume)
	{
		PlayerPrefs.SetFloat (SFX_VOLUME, volume);
	}

	public static float GetBackgroundMusicVolume ()
	{
		return PlayerPrefs.GetFloat (BACKGROUND_MUSIC_VOLUME, 1f);
	}

	public static void SetBackgroundMusicVolume (float volume)
	{
		PlayerPrefs.SetFloat (BACKGROUND_MUSIC_VOLUME, volume);
	}

	public static float GetSteeringSensivity ()
	{
		return PlayerPrefs.GetFloat (STEERING_SENSITIVITY, 0.5f);
	}

	public static void SetSteeringSensivity (float sensitivity)
	{
		PlayerPrefs.SetFloat (STEERING_SENSITIVITY, sensitivity);
	}

	public static AccelerationType GetAccelarationType ()
	{
		return (AccelerationType)PlayerPrefs.GetInt (ACCELERATION_TYPE, (int)AccelerationType.AutoAcceleration);
	}

	public static void SetAccelarationType (AccelerationType type)
	{
		PlayerPrefs.SetInt (ACCELERATION_TYPE, (int)type);
	}

	/// <summary>
	/// The car the garage last selected.
	/// </summary>
	public static int GetSelectedCarID ()
	{
		return PlayerPrefs.GetInt (SELECTED_CAR, 0);
	}

	/// <summary>
	/// The body colour painted on a car, as Color.ToString gives it ("RGBA(r, g, b, a)"); empty
	/// when the car keeps its own colour.
	/// </summary>
	public static string GetBodyColorForCarId (int carId)
	{
		return PlayerPrefs.GetString ("Car" + carId + "BodyColor", string.Empty);
	}

	public static void SetBodyColorForCarId (int carId, string colorRGBA)
	{
		PlayerPrefs.SetString ("Car" + carId + "BodyColor", colorRGBA);
	}
}
