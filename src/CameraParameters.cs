using UnityEngine;

/// <summary>
/// One intro camera move: start and end positions and angles, and its time in seconds.
/// </summary>
public class CameraParameters
{
	public Vector3 positionStart;
	public Vector3 positionEnd;
	public Vector3 angleStart;
	public Vector3 angleEnd;
	public float time;

	public CameraParameters(Vector3 posStart, Vector3 posEnd, Vector3 angStart, Vector3 angEnd, float moveTime)
	{
		SetParameters(posStart, posEnd, angStart, angEnd, moveTime);
	}

	public void SetParameters(Vector3 posStart, Vector3 posEnd, Vector3 angStart, Vector3 angEnd, float moveTime)
	{
		positionStart = posStart;
		positionEnd = posEnd;
		angleStart = angStart;
		angleEnd = angEnd;
		time = moveTime;
	}
}
