// Stand-in for Unity IAP's UnityEngine.Purchasing.ProductCollection: the initialised store's products.
using System;

namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        public Product[] all { get; private set; }

        internal ProductCollection(Product[] products)
        {
            all = products;
        }

        /// <summary>Matches the product id, else the store-specific id; null when neither matches.</summary>
        public Product WithID(string id)
        {
            return Array.Find(all, p => p.definition.id == id) ?? Array.Find(all, p => p.definition.storeSpecificId == id);
        }
    }
}
