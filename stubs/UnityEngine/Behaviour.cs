// Stand-in for the Unity engine (UnityEngine.Behaviour). Not Unity's code.
namespace UnityEngine
{
    /// <summary>
    /// A component that can be turned on and off; a change on an active object raises OnEnable or
    /// OnDisable.
    /// </summary>
    public class Behaviour : Component
    {
        internal bool _enabled = true;
        internal bool _awakened;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (_gameObject != null && _gameObject.activeInHierarchy && _awakened)
                {
                    EngineLoop.CallMessage(this, value ? "OnEnable" : "OnDisable", null, false);
                }
            }
        }
    }
}
