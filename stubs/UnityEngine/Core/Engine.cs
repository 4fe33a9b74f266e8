// Host API of the headless Unity stand-in (UnityEngine.Headless.Engine): the frame loop, life cycle, coroutines and object registry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.Headless
{
    public static class Engine
    {
        /// <summary>
        /// Each Step advances the simulated clock by exactly this 1/60 s, however much real time
        /// passes, unlike Unity, where a frame's delta time follows how long real frames take.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        /// <summary>Raised by Reset, after the engine's own state is cleared (stand-ins with static state clear theirs).</summary>
        public static event Action OnReset;
        /// <summary>Raised every frame after all Updates and coroutines, before LateUpdate.</summary>
        public static event Action FrameUpdate;
        /// <summary>Device-only calls as recorded: "OpenURL ...", "Quit", "PlayFullScreenMovie ...", "SetResolution ...".</summary>
        public static readonly List<string> DeviceCalls = new List<string>();
        /// <summary>Receives Debug.Log/LogWarning/LogError/LogException text.</summary>
        public static Action<string> LogHandler = Console.WriteLine;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<GameObject> templates = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> delayedDestroys = new List<KeyValuePair<float, Object>>();
        static int building;

        class Invocation
        {
            public MonoBehaviour target;
            public MethodInfo method;
            public float due, rate;
        }

        // ---- host API ----

        public static void Reset(string persistentDataPath, int seed)
        {
            // Objects left from the previous run are only marked destroyed, so their behaviours
            // get no OnDisable or OnDestroy, unlike Unity, which sends both to any awoken
            // behaviour it destroys.
            foreach (GameObject go in objects.ToArray()) Kill(go);
            foreach (GameObject go in templates.ToArray()) Kill(go);
            objects.Clear(); templates.Clear(); behaviours.Clear(); startQueue.Clear(); coroutines.Clear();
            invokes.Clear(); destroyQueue.Clear(); delayedDestroys.Clear(); DeviceCalls.Clear();
            building = 0;
            Time.ResetClock();
            SceneManager.ResetState();
            Resources.ResetState();
            Screen.ResetState();
            Random.InitState(seed);
            Application.persistentDataPath = persistentDataPath;
            PlayerPrefs.Load();
            if (OnReset != null) OnReset();
        }

        static void Kill(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
        }

        public static void RegisterScene(int buildIndex, string name, Action build) { SceneManager.Register(buildIndex, name, build); }

        /// <summary>Loads build index 0 now, as the player does at launch.</summary>
        public static void Start() { SceneManager.LoadNow(0); }

        /// <summary>One frame on the simulated clock.</summary>
        public static void Step()
        {
            Input.BeginFrame();
            Time.Advance(FrameTime);
            RunStarts();
            while (Time.NextFixedStep()) SendToRunning("FixedUpdate");
            Time.EndFixed();
            RunStarts();
            SendToRunning("Update");
            RunInvokes();
            foreach (Coroutine co in coroutines.ToArray()) if (co.Ready() && !co.owner.destroyed) co.Resume();
            if (FrameUpdate != null)
                foreach (Action a in FrameUpdate.GetInvocationList())
                {
                    try { a(); } catch (Exception e) { Debug.LogException(e); }
                }
            SendToRunning("LateUpdate");
            foreach (Coroutine co in coroutines.ToArray()) if (!co.done && co.wait == Coroutine.Wait.EndOfFrame) co.Resume();
            coroutines.RemoveAll(c => c.done);
            for (int i = 0; i < delayedDestroys.Count; i++)
                if (delayedDestroys[i].Key <= Time.time) { destroyQueue.Add(delayedDestroys[i].Value); delayedDestroys.RemoveAt(i--); }
            FlushDestroys();
            SceneManager.EndOfFrame();
        }

        /// <summary>Sends an update message to every started, enabled behaviour on an active object.</summary>
        static void SendToRunning(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.started && mb.enableSent && !mb.destroyed) Messages.Send(mb, message);
        }

        /// <summary>Steps until that much simulated time has passed.</summary>
        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>A template object outside every scene: no life cycle, not found, not destroyed by loads.</summary>
        public static GameObject CreatePrefab(string name)
        {
            GameObject go = new GameObject(name, false, true);
            templates.Add(go);
            return go;
        }

        /// <summary>Gives null serialized GameObject/Component/Sprite/Texture fields of root's hierarchy blank placeholders.</summary>
        public static void FillPlaceholders(GameObject root)
        {
            BeginBuild();
            try { Placeholders.Fill(root); }
            finally { EndBuild(); }
        }

        public static void SendApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }
        /// <summary>OnApplicationQuit, then PlayerPrefs are written, as Unity does at quit.</summary>
        public static void SendApplicationQuit() { Broadcast("OnApplicationQuit"); PlayerPrefs.Save(); }

        internal static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.awoken && mb.owner.activeInHierarchy) Messages.Send(mb, message, args);
        }

        // ---- registry ----

        internal static void RegisterObject(GameObject go) { if (!go.isTemplate) objects.Add(go); }

        internal static void UnregisterObject(GameObject go)
        {
            objects.Remove(go);
            foreach (Component c in go.components) if (c is MonoBehaviour) behaviours.Remove((MonoBehaviour)c);
        }

        internal static void RegisterComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || c.owner.isTemplate) return;
            behaviours.Add(mb);
            Activate(mb);
        }

        internal static IEnumerable<Object> FindLive(Type type, bool firstOnly)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { yield return go; if (firstOnly) yield break; }
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) { yield return c; if (firstOnly) yield break; }
            }
        }

        // ---- life cycle ----

        /// <summary>Scene and placeholder building hold the life cycle back until EndBuild.</summary>
        internal static void BeginBuild() { building++; }

        internal static void EndBuild()
        {
            if (--building > 0) return;
            foreach (MonoBehaviour mb in behaviours.ToArray()) Activate(mb);
        }

        /// <summary>Awake (once) then OnEnable, if the object is active; Start is queued for the next Update.</summary>
        internal static void Activate(MonoBehaviour mb)
        {
            if (building > 0 || mb.destroyed || mb.owner.isTemplate || !mb.owner.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Send(mb, "Awake");
                if (mb.destroyed || !mb.owner.activeInHierarchy) return;
            }
            if (mb.enabledSelf && !mb.enableSent)
            {
                mb.enableSent = true;
                Messages.Send(mb, "OnEnable");
                if (!mb.started && !mb.startQueued) { mb.startQueued = true; startQueue.Add(mb); }
            }
        }

        internal static void Deactivate(MonoBehaviour mb, bool objectGoesInactive)
        {
            if (mb.enableSent)
            {
                mb.enableSent = false;
                Messages.Send(mb, "OnDisable");
            }
            if (objectGoesInactive) StopCoroutines(mb);
        }

        /// <summary>The active state of go's hierarchy flipped: OnEnable/OnDisable down the tree.</summary>
        internal static void ActiveChanged(GameObject go)
        {
            if (go.isTemplate) return;
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                if (active) Activate(mb); else Deactivate(mb, true);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.owner.activeSelfFlag && !child.owner.destroyed) ActiveChanged(child.owner);
        }

        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                MonoBehaviour[] batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    mb.startQueued = false;
                    if (mb.destroyed || mb.started || !mb.enableSent) continue;
                    mb.started = true;
                    IEnumerator routine = Messages.Send(mb, "Start") as IEnumerator;
                    if (routine != null) StartCoroutine(mb, routine);
                }
            }
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (delay > 0f) delayedDestroys.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
            else if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null) DestroyObject(go);
            else if (comp is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (comp != null)
            {
                MonoBehaviour mb = comp as MonoBehaviour;
                if (mb != null) Retire(mb);
                comp.owner.components.Remove(comp);
                comp.destroyed = true;
            }
            else
            {
                if (obj is ScriptableObject) { Messages.Send(obj, "OnDisable"); Messages.Send(obj, "OnDestroy"); }
                obj.destroyed = true;
            }
        }

        static void DestroyObject(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            Gather(go, tree);
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour) Deactivate((MonoBehaviour)c, true);
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour) Retire((MonoBehaviour)c);
            Transform t = go.transform;
            if (t.parentTransform != null) t.parentTransform.children.Remove(t);
            t.parentTransform = null;
            foreach (GameObject g in tree)
            {
                objects.Remove(g);
                templates.Remove(g);
            }
            foreach (GameObject g in tree) Kill(g);
        }

        static void Gather(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform c in go.transform.children) Gather(c.owner, tree);
        }

        /// <summary>OnDisable, OnDestroy (if it ever woke), and no more coroutines, invokes or updates.</summary>
        static void Retire(MonoBehaviour mb)
        {
            Deactivate(mb, true);
            if (mb.awoken && !mb.destroyed) Messages.Send(mb, "OnDestroy");
            invokes.RemoveAll(i => i.target == mb);
            behaviours.Remove(mb);
            mb.destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (owner.destroyed || !owner.owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            co.Resume();
            return co;
        }

        /// <summary>Stops all of owner's coroutines.</summary>
        static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines) if (co.owner == owner) co.Stop();
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour target, string name, float time, float rate)
        {
            MethodInfo m = Messages.Find(target.GetType(), name);
            if (m == null) { Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + name + " couldn't be called."); return; }
            invokes.Add(new Invocation { target = target, method = m, due = Time.time + time, rate = rate });
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.due > Time.time || !invokes.Contains(inv)) continue;
                if (inv.target.destroyed) { invokes.Remove(inv); continue; }
                if (inv.rate > 0f) inv.due += inv.rate; else invokes.Remove(inv);
                Messages.Call(inv.target, inv.method, null);
            }
        }
    }
}
