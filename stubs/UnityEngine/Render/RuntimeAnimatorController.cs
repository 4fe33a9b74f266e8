// Stand-in for Unity's UnityEngine.RuntimeAnimatorController (headless engine): a named controller asset.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }
}
