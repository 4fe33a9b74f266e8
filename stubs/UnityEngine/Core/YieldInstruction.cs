// Stand-in for Unity's UnityEngine.YieldInstruction (headless engine): base of the coroutine waits.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
