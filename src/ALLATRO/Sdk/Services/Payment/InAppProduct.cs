using System;
using UnityEngine.Purchasing;

namespace ALLATRO.Sdk.Services.Payment
{
    /// <summary>
    /// One store product as set in the inspector of PaymentManager.
    /// </summary>
    [Serializable]
    public class InAppProduct
    {
        /// <summary>
        /// Product id in the store (Google Play id).
        /// </summary>
        public string productId;

        /// <summary>
        /// Product id in the Apple stores.
        /// </summary>
        public string iosAppStoreId;

        /// <summary>
        /// Consumable, non-consumable or subscription.
        /// </summary>
        public ProductType productType;
    }
}
