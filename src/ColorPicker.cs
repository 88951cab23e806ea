using UnityEngine;

/// <summary>
/// The car paint: the colour picked is stored for the shown car, and a race paints the car's body
/// with it; reset gives the car back its own colour.
/// </summary>
public class ColorPicker : MonoBehaviour
{
	private int _carId;

	public void SetCurrentlySelectedCar (int carId)
	{
		_carId = carId;
	}

	/// <summary>
	/// Handler of the palette's swatches.
	/// </summary>
	public void OnColorSelected (Color color)
	{
		PlayerPrefsUtility.SetBodyColorForCarId (_carId, color.ToString ());
	}

	public void ResetCarColor ()
	{
		PlayerPrefsUtility.SetBodyColorForCarId (_carId, string.Empty);
	}
}
