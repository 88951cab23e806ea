// Stand-in for the Unity engine: the deep copy behind Object.Instantiate. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Clones a GameObject hierarchy as Unity serializes it: the scripts' public and
    /// [SerializeField] fields (the engine's own components whole), with references to objects
    /// inside the hierarchy pointed at their clones, also inside [Serializable] objects and arrays.
    /// </summary>
    internal static class Cloner
    {
        private static readonly Assembly _engine = typeof(Object).Assembly;

        internal static GameObject Clone(GameObject source)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> sources = new List<GameObject>();
            source.CollectHierarchy(sources);
            foreach (GameObject original in sources)
            {
                GameObject copy = new GameObject(original.name, true);
                copy.tag = original.tag;
                copy.layer = original.layer;
                copy._activeSelf = original._activeSelf;
                map[original] = copy;
                map[original.transform] = copy.transform;
                foreach (Component component in original._components)
                {
                    if (component is Transform || component._destroyed)
                    {
                        continue;
                    }
                    Component added = (Component)Activator.CreateInstance(component.GetType(), true);
                    copy.Attach(added);
                    map[component] = added;
                }
            }
            foreach (GameObject original in sources)
            {
                GameObject copy = (GameObject)map[original];
                Transform from = original.transform;
                Transform to = copy.transform;
                if (original != source)
                {
                    to.SetParent((Transform)map[from.parent], false);
                }
                to.localPosition = from.localPosition;
                to.localRotation = from.localRotation;
                to.localScale = from.localScale;
                foreach (Component component in original._components)
                {
                    if (!(component is Transform) && map.TryGetValue(component, out object added))
                    {
                        CopyFields(component, added, map);
                        if (component is Behaviour behaviour)
                        {
                            ((Behaviour)added)._enabled = behaviour._enabled;
                        }
                    }
                }
            }
            GameObject root = (GameObject)map[source];
            root.name = source.name + "(Clone)";
            foreach (GameObject original in sources)
            {
                GameObject copy = (GameObject)map[original];
                copy._isAsset = false;
                EngineLoop.Register(copy);
            }
            foreach (GameObject original in sources)
            {
                GameObject copy = (GameObject)map[original];
                if (copy.activeInHierarchy)
                {
                    EngineLoop.Activate(copy);
                }
            }
            return root;
        }

        private static bool IsEngineBookkeeping(Type declaring)
        {
            return declaring == typeof(Object) || declaring == typeof(Component) || declaring == typeof(Behaviour)
                || declaring == typeof(MonoBehaviour);
        }

        /// <summary>
        /// The fields Unity would serialize for a type: public or [SerializeField] ones, or every
        /// field of the engine's own types.
        /// </summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && !IsEngineBookkeeping(t); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engineOwn = t.Assembly == _engine && !typeof(MonoBehaviour).IsAssignableFrom(t);
                    if (engineOwn || field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    {
                        if (!field.IsDefined(typeof(NonSerializedAttribute)) && !field.IsInitOnly)
                        {
                            yield return field;
                        }
                    }
                }
            }
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo field in SerializedFields(from.GetType()))
            {
                field.SetValue(to, Remap(field.GetValue(from), map));
            }
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            // A null field stays null here, whereas Unity's serializer fills a null field of a
            // [Serializable] class type with a new instance.
            if (value == null || value is string || value.GetType().IsValueType || value is Delegate)
            {
                return value;
            }
            if (map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            if (value is Object)
            {
                return value;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copy;
            }
            Type type = value.GetType();
            if (value is IList list && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                // The map entry lets fields that share one [Serializable] object keep sharing its
                // single copy; Unity's serializer gives each such field its own separate copy.
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
