// Stand-in for the Unity engine: the player loop (Engine, the host's fixed API), simulated Time and the
// MonoBehaviour lifecycle called by reflection, as Unity calls its messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        internal static double _time, _unscaledTime;
        internal static bool _inFixedUpdate;
        private static float _deltaTime;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float deltaTime => _inFixedUpdate ? fixedDeltaTime : _deltaTime;
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This stays at the frame's time even inside FixedUpdate, where Unity returns
        /// Time.fixedTime instead.
        /// </summary>
        public static float time => (float)_time;
        /// <summary>
        /// In this stub this is the sum of the simulated frame lengths, not real elapsed time as in
        /// Unity.
        /// </summary>
        public static float realtimeSinceStartup => (float)_unscaledTime;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            // In this stub every frame lasts exactly 1/60 s, whatever Application.targetFrameRate
            // says; in Unity deltaTime comes from the real time elapsed since the last frame.
            unscaledDeltaTime = 1f / Engine.FramesPerSecond;
            _deltaTime = unscaledDeltaTime * timeScale;
            _time += _deltaTime;
            _unscaledTime += unscaledDeltaTime;
        }

        internal static void Reset()
        {
            _time = _unscaledTime = 0;
            _deltaTime = unscaledDeltaTime = 0;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    public static class Engine
    {
        public const int FramesPerSecond = 60;

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<(Object target, double time)> _destroyQueue = new List<(Object, double)>();
        private static readonly List<(MonoBehaviour owner, string method, double time)> _invokes = new List<(MonoBehaviour, string, double)>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static int _buildDepth;
        private static double _fixedTime;
        internal static int PrefabDepth;

        public static event Action Updated;

        internal static List<GameObject> Objects => _objects;

        // Live objects only: a prefab factory's objects stay out of the world.
        internal static void Register(GameObject go)
        {
            go._prefab = PrefabDepth > 0;
            if (!go._prefab)
            {
                go._scene = SceneManager.CurrentHandle;
                _objects.Add(go);
            }
        }

        internal static void Join(GameObject root)
        {
            foreach (var component in root.GetComponentsInChildren<Component>(true))
            {
                Join(component);
            }
        }

        // A new live behaviour joins the loop: Awake/OnEnable now, or when the running Build returns
        // (which brings every behaviour in line, in creation order).
        internal static void Join(Component component)
        {
            if (component is MonoBehaviour behaviour && !component.gameObject._prefab)
            {
                behaviour._registered = true;
                _behaviours.Add(behaviour);
                Refresh(behaviour);
            }
        }

        public static void Build(Action builder)
        {
            _buildDepth++;
            try
            {
                builder();
            }
            finally
            {
                if (--_buildDepth == 0)
                {
                    foreach (var behaviour in _behaviours.ToArray())
                    {
                        Refresh(behaviour);
                    }
                }
            }
        }

        // Brings the behaviour's Awake/OnEnable/OnDisable calls in line with its object's state.
        internal static void Refresh(MonoBehaviour behaviour)
        {
            var go = behaviour.gameObject;
            if (!behaviour._registered || _buildDepth > 0 || behaviour._destroyed || go._dying)
            {
                return;
            }
            if (go.activeInHierarchy && !behaviour._awoken)
            {
                behaviour._awoken = true;
                Send(behaviour, "Awake");
            }
            var live = behaviour._awoken && behaviour.enabled && go.activeInHierarchy && !behaviour._destroyed && !go._dying;
            if (live && !behaviour._live)
            {
                behaviour._live = true;
                Send(behaviour, "OnEnable");
            }
            else if (!live && behaviour._live)
            {
                behaviour._live = false;
                Send(behaviour, "OnDisable");
            }
            if (!go.activeInHierarchy)
            {
                Coroutine.StopAll(behaviour);
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            if (go._prefab || _buildDepth > 0)
            {
                return;
            }
            foreach (var behaviour in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                Refresh(behaviour);
            }
        }

        // The message method as the most derived type declares it (any access), or null.
        private static MethodInfo Method(Type type, string name, Type[] parameters)
        {
            if (!_methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, parameters, null);
                }
                _methods[(type, name)] = method;
            }
            return method;
        }

        private static bool Send(MonoBehaviour behaviour, string name, params object[] args)
        {
            var method = Method(behaviour.GetType(), name, args.Length == 0 ? Type.EmptyTypes : args.Select(a => a.GetType()).ToArray());
            if (method != null)
            {
                try
                {
                    // Here any message that returns an IEnumerator runs as a coroutine; Unity does
                    // this for Start and some event messages, but reports an error for Awake or
                    // Update written as coroutines.
                    if (method.Invoke(behaviour, args) is IEnumerator routine)
                    {
                        behaviour.StartCoroutine(routine);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return method != null;
        }

        internal static void Safe(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        public static void Step()
        {
            // What was destroyed since the last frame (a scene load's Awake, a host command) is gone
            // before this frame: an object destroyed before its first frame never gets Start.
            DestroyDue();
            Time.Advance();
            foreach (var behaviour in _behaviours.ToArray())
            {
                if (behaviour._live && !behaviour._started)
                {
                    behaviour._started = true;
                    Send(behaviour, "Start");
                }
            }
            Time._inFixedUpdate = true;
            for (; _fixedTime + Time.fixedDeltaTime <= Time._time; _fixedTime += Time.fixedDeltaTime)
            {
                Loop("FixedUpdate");
            }
            Time._inFixedUpdate = false;
            Loop("Update");
            Coroutine.Run(false);
            RunInvokes();
            Safe(() => Updated?.Invoke());
            Loop("LateUpdate");
            Coroutine.Run(true);
            DestroyDue();
            SceneManager.EndOfFrame();
        }

        private static void Loop(string message)
        {
            foreach (var behaviour in _behaviours.ToArray())
            {
                if (behaviour._live && behaviour._started)
                {
                    Send(behaviour, message);
                }
            }
        }

        public static void Advance(float seconds)
        {
            for (var i = (int)Math.Round(seconds * FramesPerSecond); i > 0; i--)
            {
                Step();
            }
        }

        public static void Pause(bool paused)
        {
            foreach (var behaviour in _behaviours.Where(b => b._awoken && b.gameObject.activeInHierarchy).ToArray())
            {
                Send(behaviour, "OnApplicationPause", paused);
            }
        }

        public static void Quit()
        {
            // This stub sends only OnApplicationQuit; after it, Unity also disables and destroys
            // every object, sending OnDisable and OnDestroy.
            foreach (var behaviour in _behaviours.Where(b => b._awoken).ToArray())
            {
                Send(behaviour, "OnApplicationQuit");
            }
            PlayerPrefs.Save();
        }

        // Runs every static [RuntimeInitializeOnLoadMethod] method of the assemblies built on the engine.
        public static void Boot()
        {
            var engine = typeof(Engine).Assembly;
            var seen = new HashSet<string>();
            var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (queue.Count > 0)
            {
                var assembly = queue.Dequeue();
                var references = assembly.GetReferencedAssemblies();
                if (!seen.Add(assembly.FullName) || (assembly != engine && references.All(r => r.Name != engine.GetName().Name)))
                {
                    continue;
                }
                foreach (var reference in references)
                {
                    try
                    {
                        queue.Enqueue(Assembly.Load(reference));
                    }
                    catch (Exception)
                    {
                        // Not every reference needs to load; only those on the engine are searched.
                    }
                }
                foreach (var method in assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)))
                {
                    // This stub runs every marked method in this one pass, in discovery order;
                    // Unity runs each one at the moment its load type names, by default after the
                    // first scene loads.
                    if (method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false))
                    {
                        Safe(() => method.Invoke(null, null));
                    }
                }
            }
        }

        // A fresh world: everything destroyed without callbacks, scenes, prefabs, time, coroutines,
        // invokes, input and the engine's event handlers cleared.
        public static void Reset()
        {
            foreach (var go in _objects)
            {
                go._destroyed = true;
                foreach (var component in go.Components)
                {
                    component._destroyed = true;
                }
            }
            _objects.Clear();
            _behaviours.Clear();
            _destroyQueue.Clear();
            _invokes.Clear();
            _buildDepth = PrefabDepth = 0;
            _fixedTime = 0;
            Updated = null;
            Coroutine.Reset();
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            SceneManager.Reset();
            Application.Reset();
        }

        internal static void QueueDestroy(Object target, float delay)
        {
            if (!(target is null))
            {
                _destroyQueue.Add((target, Time._time + delay));
            }
        }

        private static void DestroyDue()
        {
            for (var due = _destroyQueue.Where(d => d.time <= Time._time).ToArray(); due.Length > 0; due = _destroyQueue.Where(d => d.time <= Time._time).ToArray())
            {
                _destroyQueue.RemoveAll(d => d.time <= Time._time);
                foreach (var (target, _) in due)
                {
                    DestroyNow(target);
                }
            }
        }

        internal static void DestroyNow(Object target)
        {
            if (!target || (target as GameObject)?._dying == true)
            {
                return;
            }
            if (target is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed (" + target.name + ").");
                return;
            }
            var go = target as GameObject;
            if (go == null && !(target is Component))
            {
                target._destroyed = true;
                return;
            }
            var components = go != null ? go.GetComponentsInChildren<Component>(true) : new[] { (Component)target };
            var objects = components.Select(c => c.gameObject).Distinct().ToArray();
            if (go != null)
            {
                Array.ForEach(objects, o => o._dying = true);
            }
            foreach (var behaviour in components.OfType<MonoBehaviour>().Where(b => b._live))
            {
                behaviour._live = false;
                Send(behaviour, "OnDisable");
            }
            foreach (var behaviour in components.OfType<MonoBehaviour>().Where(b => b._awoken))
            {
                Send(behaviour, "OnDestroy");
            }
            foreach (var component in components)
            {
                component._destroyed = true;
                if (component is MonoBehaviour behaviour)
                {
                    Coroutine.StopAll(behaviour);
                }
            }
            if (go == null)
            {
                components[0].gameObject.Detach(components[0]);
            }
            else
            {
                Array.ForEach(objects, o => o._destroyed = true);
                go.transform._parent?._children.Remove(go.transform);
                _objects.RemoveAll(o => o._destroyed);
            }
            _behaviours.RemoveAll(b => b._destroyed);
        }

        // Scene unloading: every live root object that matches, at once, with OnDisable/OnDestroy.
        internal static void DestroyAll(Func<GameObject, bool> match)
        {
            foreach (var go in _objects.Where(o => o.transform.parent == null && match(o)).ToArray())
            {
                DestroyNow(go);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay) => _invokes.Add((owner, method, Time._time + delay));

        internal static void CancelInvoke(MonoBehaviour owner) => _invokes.RemoveAll(i => i.owner == owner);

        private static void RunInvokes()
        {
            foreach (var invoke in _invokes.Where(i => i.time <= Time._time).ToArray())
            {
                _invokes.Remove(invoke);
                if (invoke.owner && !Send(invoke.owner, invoke.method))
                {
                    Debug.LogError("Trying to Invoke method: " + invoke.owner.GetType().Name + "." + invoke.method + " couldn't be called.");
                }
            }
        }
    }
}
