// Stand-in for the Unity engine (UnityEngine.GameObject): plain, no renderer. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A scene object: a name, tag, layer, active state and its components, the Transform first.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _isAsset;
        internal bool _dontDestroyOnLoad;
        private Transform _transform;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            _isAsset = isAsset;
            _transform = new Transform();
            Attach(_transform);
            if (!isAsset)
            {
                EngineLoop.Register(this);
            }
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (_isAsset || _destroyed || !_activeSelf)
                {
                    return false;
                }
                Transform parent = _transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public Rigidbody rigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }

        /// <summary>
        /// Turns the object on or off; the components of every object whose active state in the
        /// hierarchy changes get OnEnable (with Awake first, the first time) or OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            List<GameObject> affected = new List<GameObject>();
            CollectHierarchy(affected);
            List<bool> before = affected.ConvertAll(go => go.activeInHierarchy);
            _activeSelf = value;
            for (int i = 0; i < affected.Count; i++)
            {
                bool now = affected[i].activeInHierarchy;
                if (now && !before[i])
                {
                    EngineLoop.Activate(affected[i]);
                }
                else if (!now && before[i])
                {
                    EngineLoop.Deactivate(affected[i]);
                }
            }
        }

        internal void CollectHierarchy(List<GameObject> into)
        {
            into.Add(this);
            foreach (Transform child in _transform._children)
            {
                child.gameObject.CollectHierarchy(into);
            }
        }

        internal void Attach(Component component)
        {
            component._gameObject = this;
            _components.Add(component);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (activeInHierarchy)
            {
                EngineLoop.Awaken(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in _components)
            {
                if (!component._destroyed && type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in _components)
            {
                if (!component._destroyed && component is T match)
                {
                    found.Add(match);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// The first component of the type on this object or its children, depth first; inactive
        /// objects are skipped.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectComponents(found, includeInactive);
            return found.ToArray();
        }

        private void CollectComponents<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            found.AddRange(GetComponents<T>());
            foreach (Transform child in _transform._children)
            {
                child.gameObject.CollectComponents(found, includeInactive);
            }
        }

        /// <summary>
        /// Calls the named method on every component of this object that has it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in _components.ToArray())
            {
                if (!component._destroyed)
                {
                    EngineLoop.CallMessage(component, methodName, value, value != null);
                }
            }
        }

        /// <summary>
        /// An active object in the scene by name, or by a path of names from a root ("a/b").
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1])
                {
                    continue;
                }
                Transform current = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    current = current.parent;
                    match = current != null && current.name == parts[i];
                }
                if (match)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
