// Stand-in for Unity IAP's UnityEngine.Purchasing.MacAppStore (store name constant).
namespace UnityEngine.Purchasing
{
    public class MacAppStore
    {
        public const string Name = "MacAppStore";
    }
}
