// Stand-in for the Unity engine: the frame loop that calls the game's scripts as Unity would.
// EngineLoop itself is not Unity API: it is the control surface for hosts and tests (Step, Run,
// Reset, SceneLoaded).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the scene: Awake/OnEnable on activation, Start before the first Update, FixedUpdate in
    /// 0.02 s steps of scaled time, Update, coroutines, Invokes, LateUpdate, OnGUI; destruction and
    /// scene loads at the end of the frame.
    /// </summary>
    public static class EngineLoop
    {
        private sealed class PendingInvoke
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
        }

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<PendingInvoke> _invokes = new List<PendingInvoke>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<Object> _toDestroy = new List<Object>();
        private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        private static float _fixedAccumulator;
        private static bool _inFrame;
        private static string _levelToLoad;
        private static bool _resetting;

        internal static int FrameCount;

        /// <summary>
        /// Raised after a scene load has cleared the old scene, with the new scene's name, so that
        /// the host builds that scene.
        /// </summary>
        public static event Action<string> SceneLoaded;

        /// <summary>
        /// Runs one frame of deltaTime seconds.
        /// </summary>
        public static void Step(float deltaTime)
        {
            _inFrame = true;
            FrameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            try
            {
                ForEachBehaviour(StartIfNeeded);
                _fixedAccumulator += Time.deltaTime;
                float frameDelta = Time.deltaTime;
                // A long frame runs every fixed step that fits in it; Unity first cuts the frame's
                // time to Time.maximumDeltaTime, which this stub leaves out.
                while (_fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
                {
                    _fixedAccumulator -= Time.fixedDeltaTime;
                    Time.deltaTime = Time.fixedDeltaTime;
                    ForEachBehaviour(b => Call(b, "FixedUpdate"));
                    Physics.Simulate(Time.fixedDeltaTime);
                }
                Time.deltaTime = frameDelta;
                ForEachBehaviour(b => Call(b, "Update"));
                RunCoroutines();
                RunInvokes();
                ForEachBehaviour(b => Call(b, "LateUpdate"));
                // OnGUI runs once a frame here, while Unity calls it once per GUI event, at least
                // for layout and repaint.
                ForEachBehaviour(b => Call(b, "OnGUI"));
            }
            finally
            {
                _inFrame = false;
                FlushDestroy();
                if (_levelToLoad != null)
                {
                    string level = _levelToLoad;
                    _levelToLoad = null;
                    LoadLevelNow(level);
                }
            }
        }

        /// <summary>
        /// Runs frames of 1/60 s for the given time.
        /// </summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60f);
            for (int i = 0; i < frames; i++)
            {
                Step(1f / 60f);
            }
        }

        /// <summary>
        /// Clears every object, the pending calls, PlayerPrefs, Input, time and the scene, for a
        /// fresh start.
        /// </summary>
        public static void Reset()
        {
            _resetting = true;
            foreach (GameObject go in _objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            _resetting = false;
            _objects.Clear();
            _invokes.Clear();
            _coroutines.Clear();
            _toDestroy.Clear();
            _fixedAccumulator = 0f;
            _inFrame = false;
            _levelToLoad = null;
            SceneLoaded = null;
            FrameCount = 0;
            Time.Reset();
            PlayerPrefs.DeleteAll();
            Input.Reset();
            Resources.Reset();
            Application.Reset();
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return _objects.ToArray();
        }

        internal static void Register(GameObject go)
        {
            _objects.Add(go);
        }

        private static void ForEachBehaviour(Action<MonoBehaviour> action)
        {
            foreach (GameObject go in _objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in go._components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null && behaviour._enabled && !behaviour._destroyed && go.activeInHierarchy)
                    {
                        action(behaviour);
                    }
                }
            }
        }

        /// <summary>
        /// A frame message, with Start first for a script that has not started yet (one made
        /// during this frame).
        /// </summary>
        private static void Call(MonoBehaviour behaviour, string message)
        {
            StartIfNeeded(behaviour);
            if (behaviour._enabled && !behaviour._destroyed && behaviour.gameObject.activeInHierarchy)
            {
                CallMessage(behaviour, message, null, false);
            }
        }

        private static void StartIfNeeded(MonoBehaviour behaviour)
        {
            if (behaviour._started)
            {
                return;
            }
            behaviour._started = true;
            CallMessage(behaviour, "Start", null, false);
        }

        /// <summary>
        /// Awake (the first time) and OnEnable for the components of an object that became active.
        /// </summary>
        internal static void Activate(GameObject go)
        {
            foreach (Component component in go._components.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    Awaken(component);
                }
            }
        }

        internal static void Awaken(Component component)
        {
            Behaviour behaviour = component as Behaviour;
            if (behaviour == null)
            {
                return;
            }
            if (!behaviour._awakened)
            {
                behaviour._awakened = true;
                CallMessage(behaviour, "Awake", null, false);
            }
            if (behaviour._enabled && !behaviour._destroyed)
            {
                CallMessage(behaviour, "OnEnable", null, false);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component component in go._components.ToArray())
            {
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null && behaviour._awakened && behaviour._enabled)
                {
                    CallMessage(behaviour, "OnDisable", null, false);
                }
            }
            _coroutines.RemoveAll(c => c.Owner.gameObject == go);
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (_inFrame)
            {
                if (!_toDestroy.Contains(obj))
                {
                    _toDestroy.Add(obj);
                }
            }
            else
            {
                DestroyNow(obj);
            }
        }

        private static void FlushDestroy()
        {
            while (_toDestroy.Count > 0)
            {
                Object obj = _toDestroy[0];
                _toDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> hierarchy = new List<GameObject>();
                go.CollectHierarchy(hierarchy);
                foreach (GameObject member in hierarchy)
                {
                    bool wasActive = member.activeInHierarchy;
                    foreach (Component component in member._components.ToArray())
                    {
                        DestroyComponent(component, wasActive);
                    }
                }
                foreach (GameObject member in hierarchy)
                {
                    member._destroyed = true;
                    _objects.Remove(member);
                }
                go.transform.SetParent(null, false);
                return;
            }
            Component single = obj as Component;
            if (single != null)
            {
                DestroyComponent(single, single.gameObject.activeInHierarchy);
                single.gameObject._components.Remove(single);
                return;
            }
            obj._destroyed = true;
        }

        private static void DestroyComponent(Component component, bool wasActive)
        {
            Behaviour behaviour = component as Behaviour;
            if (behaviour != null && behaviour._awakened)
            {
                if (wasActive && behaviour._enabled)
                {
                    CallMessage(behaviour, "OnDisable", null, false);
                }
                CallMessage(behaviour, "OnDestroy", null, false);
            }
            component._destroyed = true;
            _coroutines.RemoveAll(c => c.Owner == component);
            _invokes.RemoveAll(i => i.Owner == component);
        }

        internal static void LoadLevel(string name)
        {
            if (_inFrame)
            {
                _levelToLoad = name;
            }
            else
            {
                LoadLevelNow(name);
            }
        }

        private static void LoadLevelNow(string name)
        {
            foreach (GameObject go in _objects.ToArray())
            {
                if (go.transform.parent == null && !go._dontDestroyOnLoad && !go._destroyed)
                {
                    DestroyNow(go);
                }
            }
            Application.loadedLevelName = name;
            if (SceneLoaded != null)
            {
                SceneLoaded(name);
            }
        }

        /// <summary>
        /// A method of the type or its base classes, public or not, by name and parameter count.
        /// </summary>
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            string key = type.FullName + ":" + name + ":" + parameters;
            MethodInfo found;
            if (_methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == name && method.GetParameters().Length == parameters)
                    {
                        found = method;
                        break;
                    }
                }
            }
            _methods[key] = found;
            return found;
        }

        /// <summary>
        /// Calls a message on a component if it has it; with an argument, a one-parameter method is
        /// preferred. A message that returns IEnumerator runs as a coroutine, as Unity's Start can.
        /// </summary>
        internal static void CallMessage(Component component, string name, object argument, bool hasArgument)
        {
            Type type = component.GetType();
            MethodInfo method = hasArgument ? FindMethod(type, name, 1) : null;
            object[] args = method != null ? new object[] { argument } : null;
            if (method == null)
            {
                method = FindMethod(type, name, 0);
            }
            if (method == null)
            {
                return;
            }
            object result;
            try
            {
                result = method.Invoke(component, args);
            }
            catch (TargetInvocationException e)
            {
                if (_resetting)
                {
                    return;
                }
                // The script's own exception is rethrown, ending the rest of the frame; Unity logs
                // such an exception and goes on calling the other scripts.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            // Any message that returns IEnumerator becomes a coroutine here, where Unity reports a
            // script error instead for Update.
            IEnumerator routine = result as IEnumerator;
            if (routine != null && component is MonoBehaviour owner)
            {
                StartCoroutine(owner, routine, name);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            _invokes.Add(new PendingInvoke { Owner = owner, Method = method, Time = Time.time + delay });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            _invokes.RemoveAll(i => i.Owner == owner && i.Method == method);
        }

        private static void RunInvokes()
        {
            foreach (PendingInvoke invoke in _invokes.ToArray())
            {
                if (invoke.Time <= Time.time + 1e-5f && _invokes.Remove(invoke) && !invoke.Owner._destroyed)
                {
                    CallMessage(invoke.Owner, invoke.Method, null, false);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine coroutine = new Coroutine(owner, routine, name);
            _coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine coroutine in _coroutines.ToArray())
            {
                if (coroutine.Owner == owner && (name == null || coroutine.Name == name))
                {
                    coroutine.Stop();
                    _coroutines.Remove(coroutine);
                }
            }
        }

        internal static void Finished(Coroutine coroutine)
        {
            _coroutines.Remove(coroutine);
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in _coroutines.ToArray())
            {
                if (_coroutines.Contains(coroutine) && coroutine.Ready())
                {
                    coroutine.Advance();
                }
            }
        }
    }
}
