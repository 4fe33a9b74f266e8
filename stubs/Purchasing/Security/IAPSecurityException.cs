// Stand-in for Unity IAP's UnityEngine.Purchasing.Security.IAPSecurityException: thrown when a receipt fails validation.
using System;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }
}
