/*
 * Destroys its own GameObject once the attached particle system is no longer alive.
 */
using UnityEngine;

public class ParticleSystemAutoDestroy : MonoBehaviour
{
    private ParticleSystem ps;

    public void Start()
    {
        ps = GetComponent<ParticleSystem>();
    }

    public void Update() {
        // If no ParticleSystem was found, ps is null and the object stays.
        if (ps && !ps.IsAlive())
        {
            Destroy(gameObject);
        }
    }
}
