// Stand-in for Unity IAP's generated UnityEngine.Purchasing.Security.AppleTangle (the Apple root certificate holder): no certificate is held here.
namespace UnityEngine.Purchasing.Security
{
    public class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }
}
