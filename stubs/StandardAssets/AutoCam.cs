// Replacement of the camera-rig script of Unity's Standard Assets, with the game's own setters,
// written from the game's calls: the rig follows its target at its move speed, and turns to the
// target's heading while the target moves faster than the lower limit. Not Unity's code.
using UnityEngine;

public class AutoCam : MonoBehaviour
{
    public Transform target;
    public float moveSpeed = 3f;
    public float turnSpeed = 1f;
    public float targetVelocityLowerLimit = 4f;

    public void SetTarget(Transform newTarget)
    {
        target = newTarget;
    }

    public void SetTargetVelocityLowerLimit(float limit)
    {
        targetVelocityLowerLimit = limit;
    }

    public void setMoveSpeed(float speed)
    {
        moveSpeed = speed;
    }

    void FixedUpdate()
    {
        if (target == null)
        {
            return;
        }
        float dt = Time.deltaTime;
        transform.position = Vector3.Lerp(transform.position, target.position, dt * moveSpeed);
        Rigidbody body = target.GetComponent<Rigidbody>();
        if (body != null && body.velocity.magnitude > targetVelocityLowerLimit)
        {
            Quaternion heading = Quaternion.LookRotation(target.forward, Vector3.up);
            transform.rotation = Quaternion.Slerp(transform.rotation, heading, dt * turnSpeed);
        }
    }
}
