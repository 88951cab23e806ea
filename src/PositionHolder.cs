using UnityEngine;

/// <summary>
/// A stored position and rotation (euler angles) of the car, for rewinding after a crash.
/// </summary>
public class PositionHolder
{
	public Vector3 Position { get; set; }
	public Vector3 Rotation { get; set; }
}
