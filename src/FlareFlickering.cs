using UnityEngine;

/// <summary>
/// Flickers the flare on its object while enabled (the brake lights): its material's alpha jumps
/// between the two limits; turned off, the flare keeps its own alpha again.
/// </summary>
public class FlareFlickering : MonoBehaviour
{
	public float minAlpha = 0.4f;
	public float maxAlpha = 1f;
	private float _originalAlpha = -1f;

	void Update ()
	{
		Material flare = GetComponent<Renderer> ().material;
		Color color = flare.color;
		if (_originalAlpha < 0f)
		{
			_originalAlpha = color.a;
		}
		color.a = Random.Range (minAlpha, maxAlpha);
		flare.color = color;
	}

	void OnDisable ()
	{
		if (_originalAlpha >= 0f)
		{
			Material flare = GetComponent<Renderer> ().material;
			Color color = flare.color;
			color.a = _originalAlpha;
			flare.color = color;
		}
	}
}
