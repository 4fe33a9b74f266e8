// Stand-in for Unity's UnityEngine.Animator (headless engine): keeps parameters and the playing state; clips given by
// the host (AddClip) run on the engine clock and call their animation-event methods when they end.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Headless;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [Serializable]
        class Clip
        {
            public float length;
            public string[] events;
        }

        Dictionary<int, Clip> clips = new Dictionary<int, Clip>();
        Dictionary<int, bool> bools = new Dictionary<int, bool>();
        string state = "";
        Clip playing;
        float playedTime;
        int seenFrame = -1;

        static Animator() { Engine.FrameUpdate += Tick; }

        /// <summary>Unity hashes parameter and state names; here a stable FNV-1a hash of the name.</summary>
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name ?? "") h = (h ^ c) * 16777619;
            return (int)h;
        }

        /// <summary>
        /// Host: gives the animator a clip of that length (seconds) started by setting trigger triggerOrState, by setting the
        /// bool of that name true, or by Play(triggerOrState); "" is the default clip, played whenever the animator becomes
        /// enabled on an active object. When the clip ends each event method is called on every MonoBehaviour of the object.
        /// </summary>
        public void AddClip(string triggerOrState, float length, params string[] eventMethods)
        {
            clips[StringToHash(triggerOrState ?? "")] = new Clip { length = length, events = eventMethods ?? new string[0] };
        }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value)
        {
            bool old;
            bools.TryGetValue(id, out old);
            bools[id] = value;
            if (value && !old) StartClip(id);
        }
        public bool GetBool(string name) { bool v; bools.TryGetValue(StringToHash(name), out v); return v; }

        /// <summary>Starts the trigger's clip if the host gave one; nothing reads a trigger later, so none stays set.</summary>
        public void SetTrigger(int id) { StartClip(id); }

        /// <summary>Nothing to clear: SetTrigger keeps no pending trigger.</summary>
        public void ResetTrigger(int id) { }

        /// <summary>Switches to the state at once, starting its clip if the host gave one.</summary>
        public void Play(string stateName)
        {
            state = stateName;
            playing = null;
            StartClip(StringToHash(stateName));
        }

        /// <summary>Back to the defaults: parameters cleared, no state, the default clip starts again.</summary>
        public void Rebind()
        {
            bools.Clear();
            state = "";
            playing = null;
            if (isActiveAndEnabled) StartClip(StringToHash(""));
        }

        bool StartClip(int id)
        {
            Clip clip;
            if (!clips.TryGetValue(id, out clip)) return false;
            playing = clip;
            playedTime = 0f;
            return true;
        }

        /// <summary>Each frame: (re)enabled animators start their default clip; playing clips advance and fire events at the end.</summary>
        static void Tick()
        {
            foreach (Object o in Engine.FindLive(typeof(Animator), false))
            {
                Animator a = (Animator)o;
                if (!a.enabled) continue;
                if (a.seenFrame != Time.frameCount - 1) { a.playing = null; a.StartClip(StringToHash("")); }
                a.seenFrame = Time.frameCount;
                if (a.playing == null) continue;
                a.playedTime += Time.deltaTime;
                if (a.playedTime < a.playing.length) continue;
                Clip done = a.playing;
                a.playing = null;
                foreach (string e in done.events) a.Fire(e);
            }
        }

        void Fire(string method)
        {
            bool received = false;
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
            {
                MethodInfo m = Messages.Find(mb.GetType(), method);
                if (m == null) continue;
                received = true;
                Messages.Call(mb, m, null);
            }
            if (!received) Debug.LogError("AnimationEvent '" + method + "' on animation '" + state + "' has no receiver!");
        }
    }
}
