// Stand-in for Unity IAP's UnityEngine.Purchasing.Security.IPurchaseReceipt (a validated receipt; none is ever produced here).
namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string transactionID { get; }
        string productID { get; }
    }
}
