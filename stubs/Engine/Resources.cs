// Plain stand-in for the game engine's API: Resources (text files, host-registered prefabs,
// blank placeholders) and JsonUtility (fields only, handed on to Newtonsoft.Json).
using System;
using System.Collections;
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
        static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(string, Type), Object> _cache = new Dictionary<(string, Type), Object>();

        // TextAsset: Resources/<path>.txt beside the game's assembly (null if missing).
        // GameObject: the registered prefab, else a blank placeholder asset. Other types: a blank placeholder.
        public static T Load<T>(string path) where T : Object
        {
            if (path == null) return null;
            var type = typeof(T);
            if (typeof(Component).IsAssignableFrom(type))
                return _prefabs.TryGetValue(path, out var owner) && owner ? owner.GetComponent<T>() : null;
            if (type == typeof(GameObject) && _prefabs.TryGetValue(path, out var prefab) && prefab) return prefab as T;
            if (_cache.TryGetValue((path, type), out var cached) && cached) return (T)cached;

            Object made;
            if (type == typeof(TextAsset))
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
                if (!File.Exists(file)) return null;
                made = new TextAsset(File.ReadAllText(file));
                made.name = Path.GetFileName(path);
            }
            else if (type == typeof(GameObject)) made = new GameObject(path, true);
            else if (type.IsAbstract) return null;
            else { made = (Object)Activator.CreateInstance(type, true); made.name = path; }
            _cache[(path, type)] = made;
            return (T)made;
        }

        // Host: a new prefab root (an asset: it and everything under it get no life-cycle calls and are
        // not found by GameObject.Find). Registered under path so Load<GameObject>(path) returns it.
        public static GameObject NewPrefab(string path)
        {
            var name = path == null ? "Prefab" : path.Substring(path.LastIndexOf('/') + 1);
            var go = new GameObject(name, true);
            if (path != null) _prefabs[path] = go;
            return go;
        }

        internal static void ResetAssets()
        {
            _prefabs.Clear();
            _cache.Clear();
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnlyResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, Settings);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type) =>
            string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject(json, type, Settings);

        // Public and [SerializeField] instance fields (inherited too); never properties.
        sealed class FieldsOnlyResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var list = new List<MemberInfo>();
                var chain = new List<Type>();
                for (var t = objectType; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
                foreach (var t in chain)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly
                            && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !typeof(IDictionary).IsAssignableFrom(f.FieldType))
                            list.Add(f);
                return list;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }
    }
}
