// Stand-in for Unity Ads' legacy UnityEngine.Advertisements.Advertisement: initialises on a later engine frame; an ad is then ready,
// plays for PlaySeconds of unscaled engine time and reports ShowResult.Finished.
using System;
using System.Collections.Generic;
using StandIns;
using UnityEngine.Headless;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        [Flags]
        public enum DebugLevel
        {
            Error = 1,
        }

        /// <summary>How long an ad plays on the engine clock.</summary>
        private const float PlaySeconds = 1f;

        private static bool isShowing;

        /// <summary>Host/test helper: the placement of each ad that started playing, in order (cleared on Engine.Reset).</summary>
        public static readonly List<string> Shown = new List<string>();

        static Advertisement()
        {
            Engine.OnReset += () => { isInitialized = isShowing = false; Shown.Clear(); };
        }

        public static DebugLevel debugLevel { get; set; }

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode = false)
        {
            if (!isInitialized) ServiceCallbacks.Later(() => isInitialized = true);
        }

        public static bool IsReady()
        {
            return isInitialized && !isShowing;
        }

        public static void Show(string placementId = null, ShowOptions showOptions = null)
        {
            Action<ShowResult> callback = showOptions != null ? showOptions.resultCallback : null;
            if (!IsReady())
            {
                if (callback != null) ServiceCallbacks.Later(() => callback(ShowResult.Failed));
                return;
            }
            isShowing = true;
            Shown.Add(placementId);
            ServiceCallbacks.Later(() =>
            {
                isShowing = false;
                if (callback != null) callback(ShowResult.Finished);
            }, PlaySeconds);
        }
    }
}
