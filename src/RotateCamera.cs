/*
 * Orbits this object around a fixed point about the downward axis every frame, keeping it facing
 * that point.
 */
using UnityEngine;

public class RotateCamera : MonoBehaviour
{
    public Vector3 RotateAroundThePoint;
    public float RotationSpeed;
    private float angle;
    private void Start()
    {
        Application.targetFrameRate = 60;
    }
    private void Update()
    {
        // The angle is in degrees per frame, so at 60 frames per second a speed of 1 gives 60
        // degrees per second.
        angle = RotationSpeed;
        transform.LookAt(RotateAroundThePoint);
        transform.RotateAround(RotateAroundThePoint, Vector3.down, angle);
    }
}
