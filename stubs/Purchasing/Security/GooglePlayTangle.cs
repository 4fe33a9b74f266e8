// Stand-in for Unity IAP's generated UnityEngine.Purchasing.Security.GooglePlayTangle (the project's Google Play key holder): no key is held here.
namespace UnityEngine.Purchasing.Security
{
    public class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }
}
