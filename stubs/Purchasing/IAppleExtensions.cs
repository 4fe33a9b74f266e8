// Stand-in for Unity IAP's UnityEngine.Purchasing.IAppleExtensions.
using System;

namespace UnityEngine.Purchasing
{
    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }
}
