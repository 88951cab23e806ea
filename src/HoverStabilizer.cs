using UnityEngine;

/// <summary>
/// Applies torque about the forward axis to roll the hull upright, aiming at the orientation
/// predicted from its current spin.
/// </summary>
public class HoverStabilizer : MonoBehaviour {

    public float stability = 0.3f;
    public float speed = 2f;


    private void FixedUpdate()
    {

        // Find by how much, and around which axis we need to rotate to align our "up" with the world's.
        Vector3 deltaRot = Quaternion.AngleAxis(rigidbody.angularVelocity.magnitude * Mathf.Rad2Deg * stability / speed, rigidbody.angularVelocity) * transform.up;
        Vector3 rotMove = Vector3.Cross(deltaRot, Vector3.up);

        // Project the torque vector of its current direction so we don't produce a spin.
        rotMove = Vector3.Project(rotMove, transform.forward);

        // Apply torque to hull RigidBody.
        rigidbody.AddTorque(rotMove * speed * speed);
    }
}
