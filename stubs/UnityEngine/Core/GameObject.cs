// Stand-in for the Unity engine: GameObject (components, active state, tag, layer, scene, Find).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();
        private bool _activeSelf = true;
        internal bool _prefab;
        internal bool _dying;
        internal int _scene;

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            _transform = (Transform)Attach(new Transform());
            Engine.Register(this);
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        internal Transform _transform;
        public Transform transform => _transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted here, while Unity throws when the tag is not one of the project's
        /// defined tags.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy);
        internal IEnumerable<Component> Components => _components;

        public void SetActive(bool value)
        {
            if (_activeSelf != value)
            {
                _activeSelf = value;
                Engine.RefreshTree(this);
            }
        }

        internal void SetScene(int handle)
        {
            _scene = handle;
            foreach (Transform child in _transform)
            {
                child.gameObject.SetScene(handle);
            }
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            _components.Add(component);
            return component;
        }

        internal void Detach(Component component) => _components.Remove(component);

        internal void ReplaceTransform(Transform transform)
        {
            _components[_components.IndexOf(_transform)] = transform;
            _transform = transform;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) && !(_transform is RectTransform))
            {
                var rect = new RectTransform { gameObject = this };
                rect.TakeOver(_transform);
                return rect;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return _transform;
            }
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }
            var component = Attach((Component)Activator.CreateInstance(type, true));
            Engine.Join(component);
            return component;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => _components.FirstOrDefault(type.IsInstanceOfType);

        public T[] GetComponents<T>() => _components.OfType<T>().ToArray();

        // Depth first, this object first; objects inactive in the hierarchy are skipped unless asked for.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                Collect(found, includeInactive);
            }
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive)
        {
            found.AddRange(_components.OfType<T>());
            foreach (Transform child in _transform)
            {
                if (includeInactive || child.gameObject._activeSelf)
                {
                    child.gameObject.Collect(found, includeInactive);
                }
            }
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = _transform; t != null; t = t._parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    var found = t.gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default;
        }

        /// <summary>
        /// Only a whole name matches here, while Unity's Find also reads a name that contains '/'
        /// as a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws a
        /// UnityException.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Objects.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
    }
}
