using UnityEngine;

/// <summary>
/// The garage menu camera: while enabled it circles the shown car, looking at it. Reset places it
/// for a long or a short car; setInitialCameraPosition brings back the pose it started in.
/// </summary>
public class CameraHandler : MonoBehaviour
{
	public GameObject lookAtObject;
	public float rotationSpeed = 10f;
	public Vector3 longCarOffset = new Vector3 (0f, 2f, -7f);
	public Vector3 shortCarOffset = new Vector3 (0f, 1.5f, -5f);
	private Vector3 _initialPosition;
	private Quaternion _initialRotation;

	void Awake ()
	{
		_initialPosition = transform.position;
		_initialRotation = transform.rotation;
	}

	void Update ()
	{
		if (lookAtObject != null)
		{
			transform.RotateAround (lookAtObject.transform.position, Vector3.up, rotationSpeed * Time.deltaTime);
			transform.LookAt (lookAtObject.transform);
		}
	}

	public void Reset (bool isLongCar)
	{
		transform.position = lookAtObject.transform.position + (isLongCar ? longCarOffset : shortCarOffset);
		transform.LookAt (lookAtObject.transform);
	}

	public void setInitialCameraPosition ()
	{
		transform.position = _initialPosition;
		transform.rotation = _initialRotation;
	}
}
