// Stand-in for Unity's UnityEngine.WaitForEndOfFrame (headless engine): resumes after LateUpdate.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
