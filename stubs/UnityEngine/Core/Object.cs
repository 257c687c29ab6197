// Stand-in for the Unity engine: Object (identity, fake null once destroyed, Destroy, Instantiate as a
// deep clone of the hierarchy, FindObjectsOfType) and HideFlags.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Only two flags exist here, while Unity's HideFlags also has HideInInspector, DontSave and
    /// others.
    /// </summary>
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1
    }

    public class Object
    {
        private static int _nextId;
        private readonly int _id = ++_nextId;
        private string _name = "";
        internal bool _destroyed;

        public string name
        {
            get => this is Component c && c.gameObject != null ? c.gameObject.name : _name;
            set
            {
                if (this is Component c && c.gameObject != null)
                {
                    c.gameObject.name = value;
                }
                else
                {
                    _name = value;
                }
            }
        }

        public HideFlags hideFlags { get; set; }

        public override int GetHashCode() => _id;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && _destroyed;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        // As Unity: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            if (a is null)
            {
                return b is null || b._destroyed;
            }
            return b is null ? a._destroyed : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o is null) && !o._destroyed;

        public static void Destroy(Object obj, float t = 0f) => Engine.QueueDestroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            // A child object here moves its whole root hierarchy into the DontDestroyOnLoad scene,
            // while Unity accepts only root objects or components on them and warns for others.
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.SetScene(SceneManagement.SceneManager.DontDestroyHandle);
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        // Components of active, live (not prefab) objects, in creation order.
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in Engine.Objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    found.AddRange(go.Components.Where(type.IsInstanceOfType));
                }
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null, false);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            var clone = Clone(original, out var root);
            if (root != null)
            {
                root.transform.SetParent(parent, worldPositionStays);
                Engine.Join(root);
            }
            return clone;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Instantiate(original, position, rotation, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var clone = Clone(original, out var root);
            if (root != null)
            {
                root.transform.SetParent(parent, false);
                root.transform.position = position;
                root.transform.rotation = rotation;
                Engine.Join(root);
            }
            return clone;
        }

        // Copies the whole hierarchy of original (a GameObject or a component's object), or an asset.
        // References into the copied hierarchy point at the copy; others are kept.
        private static T Clone<T>(T original, out GameObject root) where T : Object
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                root = null;
                var asset = (T)Activator.CreateInstance(original.GetType(), true);
                map[original] = asset;
                CopyFields(original, asset, map);
                asset.name = original.name + "(Clone)";
                return asset;
            }
            root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, map);
                    if (from is Behaviour behaviour)
                    {
                        ((Behaviour)pair.Value).enabled = behaviour.enabled;
                    }
                }
            }
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var clone = new GameObject(source.name) { tag = source.tag, layer = source.layer, hideFlags = source.hideFlags };
            clone.SetActive(source.activeSelf);
            if (source.transform is RectTransform)
            {
                clone.AddComponent<RectTransform>();
                CopyFields(source.transform, clone.transform, map);
            }
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (var component in source.Components)
            {
                if (!(component is Transform))
                {
                    map[component] = clone.Attach((Component)Activator.CreateInstance(component.GetType(), true));
                }
            }
            foreach (Transform child in source.transform)
            {
                CloneTree(child.gameObject, map).transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        // Instance fields declared below the engine's own base classes; [NonSerialized] ones keep the
        // value the constructor gave them, as Unity's serializer leaves them.
        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var type = from.GetType(); type != null && !IsEngineBase(type); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field not marked [NonSerialized] is copied, including private
                    // ones without [SerializeField]. Unity's Instantiate copies only serialized
                    // fields, so in Unity those private fields keep the clone's constructor
                    // values.
                    if (!field.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        field.SetValue(to, CopyValue(field.GetValue(from), map));
                    }
                }
            }
        }

        private static bool IsEngineBase(Type type) =>
            type == typeof(object) || type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour)
            || type == typeof(MonoBehaviour) || type == typeof(Transform) || type == typeof(ScriptableObject);

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value is Delegate || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return value;
            }
            if (map.TryGetValue(value, out var mapped))
            {
                return mapped;
            }
            var type = value.GetType();
            if (value is Object)
            {
                return value;
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                map[value] = copy;
                if (array.Rank == 1)
                {
                    for (var i = 0; i < array.Length; i++)
                    {
                        copy.SetValue(CopyValue(array.GetValue(i), map), i);
                    }
                }
                return copy;
            }
            if (value is IList list && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (var item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            // Dictionaries are copied entry by entry here, while Unity's serializer does not
            // serialize dictionaries, so a Unity clone keeps the constructor's value.
            if (value is IDictionary dictionary && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (DictionaryEntry entry in dictionary)
                {
                    copy.Add(CopyValue(entry.Key, map), CopyValue(entry.Value, map));
                }
                return copy;
            }
            if (type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false))
            {
                var copy = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                    ? RuntimeHelpers.GetUninitializedObject(type) : Activator.CreateInstance(type, true);
                if (!type.IsValueType)
                {
                    map[value] = copy;
                }
                CopyFields(value, copy, map);
                return copy;
            }
            // Here a reference to any other class is shared between original and clone, while
            // Unity does not serialize fields whose class lacks [Serializable] and so does not
            // carry them over.
            return value;
        }
    }
}
