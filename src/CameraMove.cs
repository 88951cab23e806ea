using UnityEngine;

/// <summary>
/// The view-mode camera: while enabled it orbits its target, looking at it; with
/// shouldResetPosition set it first goes back to where it started.
/// </summary>
public class CameraMove : MonoBehaviour
{
	public Transform target;
	public bool shouldResetPosition;
	public float orbitSpeed = 20f;
	private Vector3 _initialPosition;

	void Awake ()
	{
		_initialPosition = transform.position;
	}

	void Update ()
	{
		if (shouldResetPosition)
		{
			transform.position = _initialPosition;
			shouldResetPosition = false;
		}
		if (target != null)
		{
			transform.RotateAround (target.position, Vector3.up, orbitSpeed * Time.deltaTime);
			transform.LookAt (target);
		}
	}
}
