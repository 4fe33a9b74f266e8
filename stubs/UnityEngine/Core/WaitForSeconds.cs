// Stand-in for Unity's UnityEngine.WaitForSeconds (headless engine): waits on the simulated, scaled clock.
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
