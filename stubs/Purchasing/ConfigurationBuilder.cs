// Stand-in for Unity IAP's UnityEngine.Purchasing.ConfigurationBuilder: the product list given to UnityPurchasing.Initialize.
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>The store-specific id is the one storeIDs gives for the running platform's store, else id.</summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string store = Application.platform == RuntimePlatform.IPhonePlayer ? "AppleAppStore" : Application.platform == RuntimePlatform.Android ? "GooglePlay" : null;
            string storeId = storeIDs != null && store != null ? storeIDs.For(store) : null;
            definitions.RemoveAll(d => d.id == id);
            definitions.Add(new ProductDefinition(id, storeId ?? id, type));
            return this;
        }
    }
}
