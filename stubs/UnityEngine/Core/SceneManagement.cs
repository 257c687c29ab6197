// Stand-in for the Unity engine: scenes registered by the host (name, build index, builder), loaded and
// unloaded at the end of the frame; Single loads destroy all but DontDestroyOnLoad objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene : IEquatable<Scene>
    {
        private readonly int _handle;

        internal Scene(int handle)
        {
            _handle = handle;
        }

        internal int handle => _handle;
        public string name => SceneManager.Data(_handle)?.Name;
        public int buildIndex => SceneManager.Data(_handle)?.BuildIndex ?? -1;
        public bool isLoaded => SceneManager.Data(_handle)?.Loaded ?? false;

        public bool Equals(Scene other) => _handle == other._handle;
        public override bool Equals(object other) => other is Scene scene && Equals(scene);
        public override int GetHashCode() => _handle;
    }

    public static class SceneManager
    {
        internal sealed class SceneData
        {
            public string Name;
            public int BuildIndex;
            public bool Loaded;
        }

        internal const int DontDestroyHandle = -1;

        private static readonly List<(string name, int buildIndex, Action builder)> _registered = new List<(string, int, Action)>();
        private static readonly Dictionary<int, SceneData> _scenes = new Dictionary<int, SceneData>();
        private static readonly List<int> _loaded = new List<int>();
        private static readonly List<(int buildIndex, LoadSceneMode mode, AsyncOperation operation)> _loads = new List<(int, LoadSceneMode, AsyncOperation)>();
        private static readonly List<(int handle, AsyncOperation operation)> _unloads = new List<(int, AsyncOperation)>();
        private static int _active, _building, _nextHandle;

        /// <summary>
        /// Only activeSceneChanged is raised here, while Unity's SceneManager also raises
        /// sceneLoaded and sceneUnloaded.
        /// </summary>
        public static event Action<Scene, Scene> activeSceneChanged;

        static SceneManager() => Reset();

        // The scene new objects belong to: the one being built, else the active one.
        internal static int CurrentHandle => _building != 0 ? _building : _active;

        internal static SceneData Data(int handle) => _scenes.TryGetValue(handle, out var data) ? data : null;

        public static void RegisterScene(string name, int buildIndex, Action builder)
        {
            _registered.RemoveAll(s => s.name == name || s.buildIndex == buildIndex);
            _registered.Add((name, buildIndex, builder));
        }

        internal static void Reset()
        {
            _registered.Clear();
            _scenes.Clear();
            _loaded.Clear();
            _loads.Clear();
            _unloads.Clear();
            _active = _building = 0;
            _nextHandle = 1;
            _scenes[DontDestroyHandle] = new SceneData { Name = "DontDestroyOnLoad", BuildIndex = -1, Loaded = true };
            activeSceneChanged = null;
        }

        public static int sceneCount => _loaded.Count;
        public static int sceneCountInBuildSettings => _registered.Count;
        public static Scene GetActiveScene() => new Scene(_active);
        public static Scene GetSceneAt(int index) => new Scene(_loaded[index]);
        public static Scene GetSceneByBuildIndex(int buildIndex) => new Scene(_loaded.FirstOrDefault(h => _scenes[h].BuildIndex == buildIndex));

        public static bool SetActiveScene(Scene scene)
        {
            if (!_loaded.Contains(scene.handle))
            {
                return false;
            }
            SetActive(scene.handle);
            return true;
        }

        private static void SetActive(int handle)
        {
            var previous = GetActiveScene();
            _active = handle;
            if (previous.handle != handle)
            {
                Engine.Safe(() => activeSceneChanged?.Invoke(previous, new Scene(handle)));
            }
        }

        /// <summary>
        /// An unknown name becomes build index -1, so the logged error names index -1 instead of
        /// the scene name that Unity's message gives.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Queue(IndexOf(sceneName), mode, null);

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Queue(sceneBuildIndex, mode, null);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) =>
            Queue(sceneBuildIndex, mode, new AsyncOperation());

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => Unload(GetSceneByBuildIndex(sceneBuildIndex));

        private static AsyncOperation Unload(Scene scene)
        {
            // Unloading the only loaded scene is allowed here, and afterwards no scene is active,
            // while Unity refuses to unload the last loaded scene and returns null.
            if (!scene.isLoaded || scene.handle == DontDestroyHandle)
            {
                return null;
            }
            var operation = new AsyncOperation();
            _unloads.Add((scene.handle, operation));
            return operation;
        }

        private static int IndexOf(string name) => _registered.Where(s => s.name == name).Select(s => s.buildIndex).DefaultIfEmpty(-1).First();

        private static AsyncOperation Queue(int buildIndex, LoadSceneMode mode, AsyncOperation operation)
        {
            if (_registered.All(s => s.buildIndex != buildIndex))
            {
                Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            _loads.Add((buildIndex, mode, operation));
            return operation;
        }

        // Loads and unloads queued during the frame, in order.
        internal static void EndOfFrame()
        {
            foreach (var (handle, operation) in _unloads.ToArray())
            {
                _unloads.RemoveAt(0);
                if (_loaded.Contains(handle))
                {
                    Engine.DestroyAll(go => go._scene == handle);
                    Close(handle);
                    if (_active == handle)
                    {
                        SetActive(_loaded.FirstOrDefault());
                    }
                }
                operation.Finish();
            }
            while (_loads.Count > 0)
            {
                var (buildIndex, mode, operation) = _loads[0];
                _loads.RemoveAt(0);
                Load(_registered.First(s => s.buildIndex == buildIndex), mode);
                operation?.Finish();
            }
        }

        private static void Close(int handle)
        {
            _scenes[handle].Loaded = false;
            _loaded.Remove(handle);
        }

        private static void Load((string name, int buildIndex, Action builder) scene, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                Engine.DestroyAll(go => go._scene != DontDestroyHandle);
                _loaded.ToList().ForEach(Close);
            }
            var handle = _nextHandle++;
            _scenes[handle] = new SceneData { Name = scene.name, BuildIndex = scene.buildIndex, Loaded = true };
            _loaded.Add(handle);
            var building = _building;
            _building = handle;
            try
            {
                Engine.Build(scene.builder);
            }
            finally
            {
                _building = building;
            }
            if (mode == LoadSceneMode.Single || _active == 0)
            {
                SetActive(handle);
            }
        }
    }
}
