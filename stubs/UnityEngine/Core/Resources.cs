// Stand-in for Unity's UnityEngine.Resources (headless engine): host-registered prefabs/assets, else JSON data files, else blank art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine.Headless;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>Fills data assets as Unity deserializes them (the AssetBundle stand-in reads its assets with it too).</summary>
        internal static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace
        });

        /// <summary>Folder of the data files (default: Resources beside the program).</summary>
        public static string DataRoot = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Makes asset (a prefab made with Engine.CreatePrefab, a ScriptableObject, a Sprite ...) loadable under path.</summary>
        public static void Register(string path, Object asset) { assets[Normal(path)] = asset; }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            path = Normal(path);
            Object asset;
            if (assets.TryGetValue(path, out asset)) return Match(asset, type);
            string file = Path.Combine(DataRoot, path + ".json");
            if (typeof(ScriptableObject).IsAssignableFrom(type) && File.Exists(file)) return Keep(path, ReadData(file, type));
            if (Placeholders.IsAsset(type)) return Keep(path, Placeholders.NewAsset(type, Path.GetFileName(path)));
            return null;
        }

        /// <summary>Every asset of type T under the folder (registered ones and data files), sorted by name.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Normal(path);
            SortedDictionary<string, T> found = new SortedDictionary<string, T>(StringComparer.Ordinal);
            foreach (KeyValuePair<string, Object> a in assets)
                if (folder.Length == 0 || a.Key.StartsWith(folder + "/", StringComparison.Ordinal) || a.Key == folder)
                {
                    T t = Match(a.Value, typeof(T)) as T;
                    if (t != null) found[a.Key] = t;
                }
            string dir = Path.Combine(DataRoot, folder);
            if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)) && Directory.Exists(dir))
                foreach (string file in Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories))
                {
                    string key = Normal(Path.GetRelativePath(DataRoot, file));
                    if (!found.ContainsKey(key)) found[key] = (T)Load(key, typeof(T));
                }
            List<T> list = new List<T>(found.Values);
            list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
            return list.ToArray();
        }

        static Object Keep(string path, Object asset) { assets[path] = asset; return asset; }

        static Object Match(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset)) return asset;
            GameObject go = asset as GameObject;
            return go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }

        static string Normal(string path)
        {
            path = path.Replace('\\', '/').Trim('/');
            return path.EndsWith(".json", StringComparison.OrdinalIgnoreCase) ? path.Substring(0, path.Length - 5) : path;
        }

        /// <summary>A ScriptableObject filled from the JSON file's serialized fields, then sent Awake/OnEnable.</summary>
        static Object ReadData(string file, Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            using (StreamReader reader = File.OpenText(file))
                serializer.Populate(reader, so);
            so.name = Path.GetFileNameWithoutExtension(file);
            ScriptableObject.Awaken(so);
            return so;
        }

        internal static void ResetState() { assets.Clear(); }

        /// <summary>Reads and writes what Unity would serialize: public and [SerializeField] fields, no properties, no engine object references.</summary>
        sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (Placeholders.IsSerialized(f) && !typeof(Object).IsAssignableFrom(f.FieldType))
                            members.Add(f);
                return members;
            }

            /// <summary>Like the engine's serializer, a class without a parameterless constructor is still created (fields filled from the data).</summary>
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (!objectType.IsValueType && !objectType.IsAbstract && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                {
                    contract.DefaultCreator = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(objectType);
                    contract.OverrideCreator = null;
                }
                return contract;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                return p;
            }
        }
    }
}
