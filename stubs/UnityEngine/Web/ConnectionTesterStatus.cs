// Stand-in for Unity's UnityEngine.ConnectionTesterStatus (legacy networking, headless engine).
namespace UnityEngine
{
    public enum ConnectionTesterStatus
    {
        Error = -2, Undetermined = -1, PublicIPIsConnectable = 5, PublicIPPortBlocked = 6, PublicIPNoServerStarted = 7,
        LimitedNATPunchthroughPortRestricted = 8, LimitedNATPunchthroughSymmetric = 9, NATpunchthroughFullCone = 10,
        NATpunchthroughAddressRestrictedCone = 11
    }
}
