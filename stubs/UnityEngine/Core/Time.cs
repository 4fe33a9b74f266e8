// Stand-in for Unity's UnityEngine.Time (headless engine): a simulated clock advanced by Engine.Step.
namespace UnityEngine
{
    public static class Time
    {
        static double clock, unscaledClock, fixedClock;
        static float frameDelta, unscaledFrameDelta;
        static bool inFixed;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        /// <summary>Inside FixedUpdate this is the fixed step's time, as in Unity.</summary>
        public static float time { get { return (float)(inFixed ? fixedClock : clock); } }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
        public static float unscaledTime { get { return (float)unscaledClock; } }
        public static float unscaledDeltaTime { get { return unscaledFrameDelta; } }
        public static float realtimeSinceStartup { get { return (float)unscaledClock; } }

        internal static void Advance(float frame)
        {
            frameCount++;
            unscaledFrameDelta = frame;
            frameDelta = frame * timeScale;
            unscaledClock += frame;
            clock += frameDelta;
        }

        /// <summary>Moves the fixed clock one step if the frame clock has reached it.</summary>
        internal static bool NextFixedStep()
        {
            if (fixedDeltaTime <= 0f || fixedClock + fixedDeltaTime > clock + 1e-7) return false;
            fixedClock += fixedDeltaTime;
            inFixed = true;
            return true;
        }

        internal static void EndFixed() { inFixed = false; }

        internal static void ResetClock()
        {
            clock = unscaledClock = fixedClock = 0;
            frameDelta = unscaledFrameDelta = 0f;
            frameCount = 0;
            inFixed = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
