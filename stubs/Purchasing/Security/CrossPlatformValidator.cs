// Stand-in for Unity IAP's UnityEngine.Purchasing.Security.CrossPlatformValidator: no store keys or certificates exist here, so no receipt ever validates.
namespace UnityEngine.Purchasing.Security
{
    public class CrossPlatformValidator
    {
        private readonly bool hasKeys;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            hasKeys = googlePublicKey != null && googlePublicKey.Length > 0 && appleRootCert != null && appleRootCert.Length > 0;
        }

        /// <summary>Always refuses: without store keys, and no receipt here carries a store signature.</summary>
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            throw new IAPSecurityException(hasKeys ? "Receipt is not signed by a store." : "No store keys: the receipt cannot be validated.");
        }
    }
}
