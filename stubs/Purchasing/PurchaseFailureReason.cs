// Stand-in for Unity IAP's UnityEngine.Purchasing.PurchaseFailureReason.
namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Unity IAP also defines UserCancelled and Unknown; this stub lacks them.
    /// </summary>
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        PaymentDeclined,
    }
}
