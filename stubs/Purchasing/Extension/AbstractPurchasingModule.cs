// Stand-in for Unity IAP's UnityEngine.Purchasing.Extension.AbstractPurchasingModule.
namespace UnityEngine.Purchasing.Extension
{
    public abstract class AbstractPurchasingModule : IPurchasingModule
    {
    }
}
