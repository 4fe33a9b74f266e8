// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager (headless engine): scenes are host-registered builders, loaded at the end of the frame.
using System;
using System.Collections.Generic;
using UnityEngine.Headless;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly SortedDictionary<int, KeyValuePair<string, Action>> scenes = new SortedDictionary<int, KeyValuePair<string, Action>>();
        static readonly List<SceneLoadOperation> asyncLoads = new List<SceneLoadOperation>();
        /// <summary>
        /// Until a load runs, the active scene has build index -1 and a null name, while a Unity
        /// player starts with its first build scene already loaded.
        /// </summary>
        static Scene active = new Scene(-1, null);
        static int pending = -1;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (Check(sceneBuildIndex)) pending = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName) { LoadScene(IndexOf(sceneName)); }

        /// <summary>Loads over a few frames; progress holds at 0.9 while allowSceneActivation is false.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (!Check(sceneBuildIndex)) return null;
            SceneLoadOperation op = new SceneLoadOperation(sceneBuildIndex);
            asyncLoads.Add(op);
            return op;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(IndexOf(sceneName)); }

        internal static bool IsLoading { get { return pending >= 0 || asyncLoads.Count > 0; } }

        static int IndexOf(string name)
        {
            foreach (KeyValuePair<int, KeyValuePair<string, Action>> s in scenes) if (s.Value.Key == name) return s.Key;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            return -1;
        }

        static bool Check(int index)
        {
            if (scenes.ContainsKey(index)) return true;
            if (index >= 0) Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
            return false;
        }

        /// <summary>
        /// Scenes come from this host call as a name and a builder action, where Unity takes them
        /// from the build settings.
        /// </summary>
        internal static void Register(int buildIndex, string name, Action build)
        {
            scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
        }

        internal static void ResetState()
        {
            scenes.Clear();
            asyncLoads.Clear();
            pending = -1;
            active = new Scene(-1, null);
        }

        /// <summary>Called by Engine.Step last: runs a pending load, or moves the async loads on.</summary>
        internal static void EndOfFrame()
        {
            if (pending >= 0)
            {
                int index = pending;
                pending = -1;
                LoadNow(index);
                return;
            }
            if (asyncLoads.Count == 0) return;
            SceneLoadOperation op = asyncLoads[0];
            // Only the first queued async load moves each frame, and always by 0.1, so it needs
            // nine frames to reach 0.9; in Unity the progress follows the real loading work.
            if (!op.Tick()) return;
            asyncLoads.RemoveAt(0);
            op.Complete();
            LoadNow(op.buildIndex);
        }

        /// <summary>Destroys the scene objects not kept by DontDestroyOnLoad, builds the new scene, fills placeholders, wakes it, then sends OnLevelWasLoaded.</summary>
        internal static void LoadNow(int index)
        {
            if (!Check(index)) return;
            foreach (GameObject go in Engine.objects.ToArray())
                if (!go.destroyed && !go.keep && go.transform.parentTransform == null) Engine.DestroyNow(go);
            KeyValuePair<string, Action> scene = scenes[index];
            active = new Scene(index, scene.Key);
            HashSet<GameObject> before = new HashSet<GameObject>(Engine.objects);
            Engine.BeginBuild();
            try
            {
                try { scene.Value(); }
                catch (Exception e) { Debug.LogException(e); }
                foreach (GameObject go in Engine.objects.ToArray())
                    if (!go.destroyed && !before.Contains(go) && go.transform.parentTransform == null) Placeholders.Fill(go);
            }
            finally { Engine.EndBuild(); }
            Engine.Broadcast("OnLevelWasLoaded", index);
        }
    }
}
