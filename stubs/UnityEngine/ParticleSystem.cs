// Stand-in for the Unity engine (UnityEngine.ParticleSystem): its start values, and alive for its
// duration plus a particle's lifetime unless it loops. Draws nothing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float startSize = 1f;
        public float startLifetime = 5f;
        public float startSpeed = 5f;
        public Color startColor = Color.white;
        public float duration = 5f;
        public bool loop = true;
        private float _startTime = -1f;

        public bool IsAlive()
        {
            if (_startTime < 0f)
            {
                _startTime = Time.time;
            }
            return loop || Time.time - _startTime < duration + startLifetime;
        }
    }
}
