// Stand-in for Unity's UnityEngine.Time (headless engine): a simulated clock advanced by Engine.Step.
namespace UnityEngine
{
    public static class Time
    {
        static double clock, fixedClock;
        static float frameDelta;
        static bool inFixed;

        public static float fixedDeltaTime { get { return 0.02f; } }
        public static int frameCount { get; private set; }

        /// <summary>Inside FixedUpdate this is the fixed step's time, as in Unity.</summary>
        public static float time { get { return (float)(inFixed ? fixedClock : clock); } }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
        public static float unscaledTime { get { return (float)clock; } }
        public static float unscaledDeltaTime { get { return frameDelta; } }
        /// <summary>Simulated seconds the earlier runs on the data folder used (PlayerPrefs keeps them), for a device clock to go on from.</summary>
        internal static double earlierRuns;

        internal static void Advance(float frame)
        {
            frameCount++;
            frameDelta = frame;
            clock += frame;
        }

        /// <summary>Moves the fixed clock one step if the frame clock has reached it.</summary>
        internal static bool NextFixedStep()
        {
            if (fixedClock + fixedDeltaTime > clock + 1e-7) return false;
            fixedClock += fixedDeltaTime;
            inFixed = true;
            return true;
        }

        internal static void EndFixed() { inFixed = false; }

        internal static void ResetClock()
        {
            clock = fixedClock = 0;
            frameDelta = 0f;
            frameCount = 0;
            inFixed = false;
        }
    }
}
