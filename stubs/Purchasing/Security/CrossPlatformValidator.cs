// Stand-in for Unity IAP's UnityEngine.Purchasing.Security.CrossPlatformValidator: no store keys or certificates exist here, so no validator can be built and no receipt ever validates.
namespace UnityEngine.Purchasing.Security
{
    public class CrossPlatformValidator
    {
        /// <summary>Refuses at once: the key holders are empty, and a validator needs the stores' keys.</summary>
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            throw new IAPSecurityException("No store keys: the receipt cannot be validated.");
        }

        /// <summary>Always refuses: no receipt here carries a store signature.</summary>
        public void Validate(string unityIAPReceipt)
        {
            throw new IAPSecurityException("No store keys: the receipt cannot be validated.");
        }
    }
}
