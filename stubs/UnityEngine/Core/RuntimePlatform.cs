// Stand-in for Unity's UnityEngine.RuntimePlatform enum (headless engine).
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }
}
