/*
 * Holds a hovering ship off the floor by casting one ray along each thruster's down axis every
 * physics step. A Floor-tagged hit pushes the ship up harder the closer the floor is, and damps
 * the up-and-down speed of that point. Start caches the ConstantForce and shortens the ray range
 * on Track4.
 */
using UnityEngine;

public class ThrusterScriptAI : MonoBehaviour
{

    public float thrusterStrength;
    public float thrusterDistance;
    public Transform[] thrusters;
    /// <summary>
    /// Ray range, which Start shortens to 2 on Track4, so only a very close floor pushes back.
    /// </summary>
    private float hitDistance  = 10f;

    ConstantForce constantForce;
    
    void Start()
    {
        constantForce = GetComponent<ConstantForce>();

        if(Constants.SELECTED_TRACK == TrackNumber.Track4)
        {
            hitDistance = 2;
        }
    }

    //Push the ship away from the floor when it is near
    void FixedUpdate()
    {
        RaycastHit hit;

        foreach(Transform thruster in thrusters)
        {
            //Calculate distance from floor
            if(Physics.Raycast(thruster.position, thruster.up * -1, out hit, hitDistance) && hit.collider.tag == "Floor")
            {
                Vector3 appliedImpactForce;

                //Reaction force of floor
                float localizedStrength = 1f - (hit.distance / thrusterDistance);
                // Strength falls linearly with distance: with thrusterDistance 4, a hit at 1 gives
                // 0.75, a hit at 4 gives 0, and a hit beyond 4 gives a negative value that pulls
                // toward the floor.
                appliedImpactForce = transform.up * thrusterStrength * localizedStrength;
                appliedImpactForce = appliedImpactForce * Time.deltaTime * rigidbody.mass;
                Debug.DrawLine(thruster.position, hit.point);


                //Slowdown when hit the floor
                Vector3 pointVelocity = rigidbody.GetPointVelocity(thruster.position);
                Vector3 localPointVelocity = transform.InverseTransformDirection(pointVelocity);
                // Keeps only the local up and down part of the point's velocity, so the opposing
                // force damps bobbing without slowing forward or sideways motion.
                localPointVelocity.z = localPointVelocity.x = 0;
                Vector3 thrusterForce = transform.TransformDirection(localPointVelocity) * -thrusterStrength;
                //Slowdown the ship so it does not hit the ground
                rigidbody.AddForceAtPosition(appliedImpactForce + thrusterForce, thruster.position);
            }
        }
    }

    /// <summary>
    /// Sets drag to 1 and disables the cached ConstantForce if one exists.
    /// </summary>
    void DisableConstantForce()
    {
        rigidbody.drag = 1f;

        if (constantForce != null)
        {
            constantForce.enabled = false;
        }
    }

}
