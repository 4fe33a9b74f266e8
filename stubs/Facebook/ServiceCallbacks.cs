// Stand-in helper shared by the service stand-ins (Facebook, Firebase, Unity IAP, Unity Ads, BestHTTP): runs their callbacks on a later engine frame, as the real SDKs answer asynchronously.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Headless;

namespace StandIns
{
    internal static class ServiceCallbacks
    {
        private class Item { public Action action; public float queuedAt; public float delay; public bool fromThread; }

        private static readonly List<Item> items = new List<Item>();
        private static bool hooked;

        /// <summary>Runs action on the next engine frame (or once delay seconds of unscaled engine time have passed).</summary>
        public static void Later(Action action, float delay = 0f)
        {
            Hook();
            lock (items) { items.Add(new Item { action = action, queuedAt = Time.unscaledTime, delay = delay }); }
        }

        /// <summary>From any thread: runs action on the next engine frame.</summary>
        public static void Post(Action action)
        {
            Hook();
            lock (items) { items.Add(new Item { action = action, fromThread = true }); }
        }

        private static void Hook()
        {
            lock (items)
            {
                if (hooked) return;
                hooked = true;
            }
            Engine.FrameUpdate += Run;
            Engine.OnReset += () => { lock (items) { items.Clear(); } };
        }

        private static void Run()
        {
            float now = Time.unscaledTime;
            List<Item> due = new List<Item>();
            lock (items)
            {
                foreach (Item item in items)
                {
                    if (item.fromThread || (now > item.queuedAt && now >= item.queuedAt + item.delay - 0.0001f)) due.Add(item);
                }
                foreach (Item item in due) items.Remove(item);
            }
            foreach (Item item in due)
            {
                try { item.action(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
