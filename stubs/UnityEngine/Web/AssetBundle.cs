// Stand-in for Unity's UnityEngine.AssetBundle (headless engine). A bundle here is a UTF-8 JSON file:
// {"name": "levels", "assets": [{"name": "Level 1", "type": "LevelSetting", "data": {...public fields...}}]};
// ScriptableObject assets are made from their "data" on first load, read as Resources reads data files (then Awake/OnEnable), other kinds are not held.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        JArray entries;
        readonly Dictionary<int, Object> loaded = new Dictionary<int, Object>();

        /// <summary>The bundle in the file, or null (with an error logged) when it is missing or not a bundle.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            AssetBundle bundle = File.Exists(path) ? Read(File.ReadAllBytes(path)) : null;
            if (bundle == null) { Debug.LogError("Unable to open archive file: " + path); return null; }
            if (bundle.name.Length == 0) bundle.name = Path.GetFileNameWithoutExtension(path);
            return bundle;
        }

        internal static AssetBundle Read(byte[] data)
        {
            try
            {
                JObject root = JObject.Parse(Encoding.UTF8.GetString(data));
                JArray assets = root["assets"] as JArray;
                if (assets == null) return null;
                return new AssetBundle { entries = assets, name = (string)root["name"] ?? "" };
            }
            catch (JsonException) { return null; }
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            List<T> list = new List<T>();
            for (int i = 0; i < entries.Count; i++)
            {
                T asset = Load(i, typeof(T)) as T;
                if (asset != null) list.Add(asset);
            }
            return list.ToArray();
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            for (int i = 0; i < entries.Count; i++)
                if ((string)entries[i]["name"] == name)
                {
                    T asset = Load(i, typeof(T)) as T;
                    if (asset != null) return asset;
                }
            return null;
        }

        /// <summary>Frees the bundle; with unloadAllLoadedObjects its loaded assets are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (Object o in loaded.Values) DestroyImmediate(o);
            loaded.Clear();
            DestroyImmediate(this);
        }

        Object Load(int index, Type wanted)
        {
            if (this == null) return null;
            Object asset;
            if (loaded.TryGetValue(index, out asset)) return wanted.IsInstanceOfType(asset) ? asset : null;
            Type type = FindType((string)entries[index]["type"]);
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || !wanted.IsAssignableFrom(type)) return null;
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            JToken data = entries[index]["data"];
            if (data != null) using (JsonReader reader = data.CreateReader()) Resources.serializer.Populate(reader, so);
            so.name = (string)entries[index]["name"] ?? "";
            ScriptableObject.Awaken(so);
            loaded[index] = so;
            return so;
        }

        static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type t in a.GetTypes())
                    if ((t.FullName == name || t.Name == name) && typeof(Object).IsAssignableFrom(t)) return t;
            return null;
        }
    }
}
