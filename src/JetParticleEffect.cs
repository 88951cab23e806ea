using UnityEngine;

/// <summary>
/// The live afterburner: the start values of the ParticleSystem on its object, which CarController
/// eases toward the hidden normal or boost afterburner.
/// </summary>
public class JetParticleEffect : MonoBehaviour
{
	private ParticleSystem _particles;

	void Awake ()
	{
		_particles = GetComponent<ParticleSystem> ();
	}

	public float GetOriginalStartSize ()
	{
		return _particles.startSize;
	}

	public void SetOriginalStartSize (float size)
	{
		_particles.startSize = size;
	}

	public float GetOriginalLifetime ()
	{
		return _particles.startLifetime;
	}

	public void SetOriginalLifetime (float lifetime)
	{
		_particles.startLifetime = lifetime;
	}

	public float GetOriginalSpeed ()
	{
		return _particles.startSpeed;
	}

	public void SetOriginalSpeed (float speed)
	{
		_particles.startSpeed = speed;
	}

	public Color GetOriginalStartColor ()
	{
		return _particles.startColor;
	}

	public void SetOriginalStartColor (Color color)
	{
		_particles.startColor = color;
	}
}
