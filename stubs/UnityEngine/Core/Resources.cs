// Stand-in for the Unity engine: Resources. Prefabs come from factories the host registers; a
// ScriptableObject from "<path>.json" (fields as Unity serializes them, asset references as path
// strings); any other asset (Sprite, AudioClip...) from a placeholder file "<path>.*".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Func<GameObject>> _factories = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<(string, Type), Object> _assets = new Dictionary<(string, Type), Object>();

        private static readonly JsonSerializerSettings Json = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            Converters = { new AssetConverter() }
        };

        public static string RootPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static void RegisterPrefab(string path, Func<GameObject> factory)
        {
            _factories[Normalize(path)] = factory;
        }

        internal static void Reset()
        {
            foreach (var component in _prefabs.Values.SelectMany(go => go.GetComponentsInChildren<Component>(true)))
            {
                component._destroyed = component.gameObject._destroyed = true;
            }
            foreach (var asset in _assets.Values)
            {
                asset._destroyed = true;
            }
            _factories.Clear();
            _prefabs.Clear();
            _assets.Clear();
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            path = Normalize(path);
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var prefab = Prefab(path);
                if (prefab != null || type != typeof(Object))
                {
                    return type == typeof(GameObject) || type == typeof(Object) ? prefab : prefab?.GetComponent(type);
                }
            }
            if (_assets.TryGetValue((path, type), out var cached))
            {
                return cached;
            }
            var file = Path.Combine(RootPath, path);
            Object asset = null;
            if (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object))
            {
                // With no concrete ScriptableObject type asked for, the stub takes the class whose
                // name equals the file name, while Unity reads the asset's type from the asset
                // itself, whatever the file is called.
                var assetType = type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type) ? FindScriptableType(Path.GetFileName(path)) : type;
                if (File.Exists(file + ".json") && assetType != null && type.IsAssignableFrom(assetType))
                {
                    asset = ScriptableObject.CreateInstance(assetType);
                    JsonConvert.PopulateObject(File.ReadAllText(file + ".json"), asset, Json);
                }
            }
            else if (Directory.Exists(Path.GetDirectoryName(file))
                && Directory.EnumerateFiles(Path.GetDirectoryName(file), Path.GetFileName(file) + ".*").Any(f => !f.EndsWith(".json") && !f.EndsWith(".meta")))
            {
                // Any other asset comes out as a blank instance of the asked type that carries
                // only the file's name and none of its content, where Unity loads the real data.
                asset = (Object)Activator.CreateInstance(type, true);
            }
            if (asset != null)
            {
                asset.name = Path.GetFileName(path);
                _assets[(path, type)] = asset;
            }
            return asset;
        }

        // Everything of type T under the folder (subfolders too), in path order.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = Normalize(path);
            var prefix = folder.Length == 0 ? "" : folder + "/";
            var paths = new SortedSet<string>(_factories.Keys.Where(key => key.StartsWith(prefix)), StringComparer.Ordinal);
            var directory = Path.Combine(RootPath, folder);
            if (Directory.Exists(directory))
            {
                foreach (var file in Directory.GetFiles(directory, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta")))
                {
                    paths.Add(prefix + Path.ChangeExtension(Path.GetRelativePath(directory, file), null).Replace('\\', '/'));
                }
            }
            return paths.Select(p => Load(p, typeof(T)) as T).Where(asset => asset != null).ToArray();
        }

        // The factory runs once, making objects that get no lifecycle calls and stay out of the world.
        private static GameObject Prefab(string path)
        {
            if (!_prefabs.TryGetValue(path, out var prefab) && _factories.TryGetValue(path, out var factory))
            {
                Engine.PrefabDepth++;
                try
                {
                    prefab = _prefabs[path] = factory();
                }
                finally
                {
                    Engine.PrefabDepth--;
                }
            }
            return prefab;
        }

        private static string Normalize(string path) => path.Replace('\\', '/').Trim('/');

        private static Type FindScriptableType(string name)
        {
            var engine = typeof(Resources).Assembly.GetName().Name;
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetName().Name == engine || a.GetReferencedAssemblies().Any(r => r.Name == engine))
                .SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.Name == name && !t.IsAbstract && typeof(ScriptableObject).IsAssignableFrom(t));
        }

        // Unity's serialization rules: public fields and [SerializeField] private ones (base types too),
        // never [NonSerialized]; types the engine does not serialize this way keep Json.NET's rules.
        private sealed class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                // A class that is neither an engine object nor [Serializable] falls back to
                // Json.NET's default rules, which include public properties, while Unity's
                // serializer skips fields of such types entirely.
                if (!typeof(Object).IsAssignableFrom(type) && !type.IsDefined(typeof(SerializableAttribute), false))
                {
                    return base.GetSerializableMembers(type);
                }
                var members = new List<MemberInfo>();
                for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    members.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)
                            || f.GetCustomAttributes(true).Any(a => a.GetType().Name == "OdinSerializeAttribute"))));
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                if (member is FieldInfo)
                {
                    property.Readable = property.Writable = true;
                }
                return property;
            }
        }

        // An asset inside a ScriptableObject's JSON: a Resources path (a Sprite without a file is made
        // by name), or a nested ScriptableObject written out as an object.
        private sealed class AssetConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.String)
                {
                    var path = (string)reader.Value;
                    return Load(path, objectType) ?? (objectType == typeof(Sprite) ? new Sprite { name = Path.GetFileName(Normalize(path)) } : null);
                }
                if (reader.TokenType == JsonToken.StartObject && typeof(ScriptableObject).IsAssignableFrom(objectType) && !objectType.IsAbstract)
                {
                    var asset = ScriptableObject.CreateInstance(objectType);
                    serializer.Populate(reader, asset);
                    return asset;
                }
                reader.Skip();
                return null;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => writer.WriteValue(((Object)value).name);
        }
    }
}
