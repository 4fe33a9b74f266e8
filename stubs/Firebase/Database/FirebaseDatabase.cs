// Stand-in for the Firebase Unity SDK's Firebase.Database.FirebaseDatabase: a local Realtime Database kept as one JSON document in
// <Application.persistentDataPath>/firebase-db.json (loaded on first use, saved on every write, dropped on Engine.OnReset);
// on load it holds a plain save for each friend who plays in the Facebook stand-in (SeedFriends).
// API (what Cat.FirebaseDB may rely on; every task is already completed when returned):
//   FirebaseDatabase.DefaultInstance.RootReference
//   DatabaseReference: Key, Child(string path), SetRawJsonValueAsync(string json) : Task, GetValueAsync() : Task<DataSnapshot>
//   DataSnapshot: Exists, Key, Value (long/double/bool/string/Dictionary<string, object>/List<object>), GetRawJsonValue(),
//     ChildrenCount, Child(string path)
//   Firebase rules kept: null or empty values delete; arrays are stored as index-keyed objects and read back as arrays when dense.
//   Use Firebase.Extensions.TaskExtension.ContinueWithOnMainThread (or check task.IsCompleted) to stay on the engine thread.
using System.Collections.Generic;
using System.IO;
using Facebook.Unity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Headless;

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        private static FirebaseDatabase defaultInstance;
        private JObject root;

        static FirebaseDatabase()
        {
            Engine.OnReset += () => { if (defaultInstance != null) defaultInstance.root = null; };
        }

        public static FirebaseDatabase DefaultInstance
        {
            get { return defaultInstance ?? (defaultInstance = new FirebaseDatabase()); }
        }

        public DatabaseReference RootReference { get { return new DatabaseReference(this, new string[0]); } }

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "firebase-db.json"); } }

        private JObject Root
        {
            get
            {
                if (root == null)
                {
                    root = File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
                    SeedFriends(root);
                }
                return root;
            }
        }

        /// <summary>A plain cloud save (users/ID: fbid, name, levels cleared with a score and stars each) for each friend the Facebook stand-in says plays, unless the database holds one.</summary>
        private static void SeedFriends(JObject db)
        {
            if (!(db["users"] is JObject)) db["users"] = new JObject();
            foreach (FB.StandIn.Friend f in FB.StandIn.Friends)
            {
                if (!f.Installed || db["users"][f.Id] != null) continue;
                JObject levels = new JObject();
                for (int i = 0; i < f.Levels; i++) levels[i.ToString()] = new JObject { { "score", f.Score ?? 0 }, { "star", 2 } };
                db["users"][f.Id] = new JObject { { "fbid", f.Id }, { "name", f.Name }, { "levels", levels } };
            }
        }

        internal JToken Read(string[] path)
        {
            JToken node = Root;
            foreach (string key in path)
            {
                node = node is JObject ? ((JObject)node)[key] : null;
                if (node == null) return null;
            }
            return node;
        }

        /// <summary>Writes value (null deletes) at path, then prunes emptied parents and saves the file.</summary>
        internal void Write(string[] path, JToken value)
        {
            value = Normalize(value);
            if (path.Length == 0)
            {
                root = value as JObject ?? new JObject();
            }
            else
            {
                JObject node = Root;
                for (int i = 0; i < path.Length - 1; i++)
                {
                    JObject next = node[path[i]] as JObject;
                    if (next == null)
                    {
                        if (value == null) return;
                        node[path[i]] = next = new JObject();
                    }
                    node = next;
                }
                if (value == null) node.Remove(path[path.Length - 1]);
                else node[path[path.Length - 1]] = value;
                for (int i = path.Length - 1; i > 0; i--)
                {
                    JObject parent = (JObject)Read(Sub(path, i - 1));
                    JObject child = parent[path[i - 1]] as JObject;
                    if (child != null && child.Count == 0) parent.Remove(path[i - 1]);
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, Root.ToString(Formatting.None));
        }

        internal static string[] Sub(string[] path, int length)
        {
            string[] sub = new string[length];
            System.Array.Copy(path, sub, length);
            return sub;
        }

        /// <summary>Stored form: arrays become index-keyed objects; nulls and empty containers vanish.</summary>
        private static JToken Normalize(JToken value)
        {
            if (value == null || value.Type == JTokenType.Null || value.Type == JTokenType.Undefined) return null;
            if (value is JArray)
            {
                JObject o = new JObject();
                for (int i = 0; i < ((JArray)value).Count; i++) o[i.ToString()] = ((JArray)value)[i].DeepClone();
                value = o;
            }
            if (value is JObject)
            {
                JObject result = new JObject();
                foreach (JProperty p in ((JObject)value).Properties())
                {
                    JToken child = Normalize(p.Value);
                    if (child != null) result[p.Name] = child;
                }
                return result.Count == 0 ? null : result;
            }
            return value.DeepClone();
        }
    }
}
