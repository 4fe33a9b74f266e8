// Stand-in for Unity IAP's UnityEngine.Purchasing.IExtensionProvider.
namespace UnityEngine.Purchasing
{
    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }
}
