// Stand-in for Unity's UnityEngine.WaitForSeconds (headless engine): waits on the simulated clock.
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
