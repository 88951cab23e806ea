// Stand-in for the Unity engine (UnityEngine.Rigidbody): plain integration of the forces added in
// a fixed step, with drag and no gravity. Not Unity's solver.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool isKinematic;
        private Vector3 _force;
        private Vector3 _torque;

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void AddForce(Vector3 force)
        {
            _force += force;
        }

        public void AddRelativeForce(Vector3 force)
        {
            _force += transform.TransformDirection(force);
        }

        public void AddTorque(Vector3 torque)
        {
            _torque += torque;
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            _force += force;
            _torque += Vector3.Cross(position - transform.position, force);
        }

        public Vector3 GetPointVelocity(Vector3 worldPoint)
        {
            // This is measured from the transform position here, while Unity measures from the
            // body's center of mass.
            return velocity + Vector3.Cross(angularVelocity, worldPoint - transform.position);
        }

        /// <summary>
        /// v += F/m·dt, then drag; the body moves and turns by its velocities.
        /// </summary>
        internal void Integrate(float dt)
        {
            if (!isKinematic)
            {
                velocity = (velocity + _force * (dt / mass)) * Mathf.Clamp01(1f - drag * dt);
                // Torque is divided by mass here, while Unity scales it by the body's inertia
                // tensor.
                angularVelocity = (angularVelocity + _torque * (dt / mass)) * Mathf.Clamp01(1f - angularDrag * dt);
                transform.position = transform.position + velocity * dt;
                float speed = angularVelocity.magnitude;
                if (speed > 0f)
                {
                    transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
                }
            }
            _force = Vector3.zero;
            _torque = Vector3.zero;
        }
    }
}
