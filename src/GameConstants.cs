using UnityEngine;

/// <summary>
/// The intro camera's four moves: where each starts and ends, its angles and its time in seconds.
/// </summary>
public static class GameConstants
{
	public static readonly Vector3[] CAMERA_POSITIONS_START =
	{
		new Vector3(-20f, 6f, -30f), new Vector3(20f, 4f, 10f), new Vector3(0f, 12f, 30f), new Vector3(-8f, 3f, -12f)
	};
	public static readonly Vector3[] CAMERA_POSITIONS_END =
	{
		new Vector3(20f, 6f, -30f), new Vector3(20f, 4f, 30f), new Vector3(0f, 6f, 10f), new Vector3(0f, 2f, -6f)
	};
	public static readonly Vector3[] CAMERA_ANGLES_START =
	{
		new Vector3(10f, 30f, 0f), new Vector3(5f, -90f, 0f), new Vector3(30f, 180f, 0f), new Vector3(10f, 30f, 0f)
	};
	public static readonly Vector3[] CAMERA_ANGLES_END =
	{
		new Vector3(10f, -30f, 0f), new Vector3(5f, -120f, 0f), new Vector3(20f, 180f, 0f), new Vector3(5f, 0f, 0f)
	};
	public static readonly float[] CAMERA_MOVEMENT_TIME = { 3f, 3f, 3f, 2f };
}
