// Stand-in for the Unity engine (UnityEngine.ConstantForce): its forces reach the Rigidbody each
// fixed step while it is enabled.
namespace UnityEngine
{
    public class ConstantForce : Behaviour
    {
        public Vector3 force;
        public Vector3 relativeForce;
        public Vector3 torque;

        internal void Apply(Rigidbody body)
        {
            body.AddForce(force);
            body.AddRelativeForce(relativeForce);
            body.AddTorque(torque);
        }
    }
}
