// Stand-in for Unity IAP's UnityEngine.Purchasing.IStoreExtension (marker of store extensions).
namespace UnityEngine.Purchasing
{
    public interface IStoreExtension
    {
    }
}
