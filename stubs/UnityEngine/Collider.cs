// Stand-in for the Unity engine's colliders: each is an axis-aligned box at its transform's
// position, its lossy scale as size. No contact detection: hosts send OnTriggerEnter and the like.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
    }

    public class CapsuleCollider : Collider
    {
    }

    public class SphereCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
    }

    public class WheelCollider : Collider
    {
    }

    /// <summary>
    /// What OnCollisionEnter and its kin receive: the other collider.
    /// </summary>
    public class Collision
    {
        public Collider collider;

        public Collision(Collider collider)
        {
            this.collider = collider;
        }
    }
}
