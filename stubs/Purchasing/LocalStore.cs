// Stand-in for the store behind Unity IAP's IStoreController/IExtensionProvider/IAppleExtensions: a local store that takes no payment.
using System;
using System.Collections.Generic;
using StandIns;

namespace UnityEngine.Purchasing
{
    internal class LocalStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener listener;
        private bool purchasing;
        private int transactions;

        public ProductCollection products { get; private set; }

        public LocalStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            // Every product gets the same USD 0.99 metadata, unlike a real store, which supplies
            // each product's own localized price.
            products = new ProductCollection(definitions.ConvertAll(d => new Product(d, new ProductMetadata("USD", 0.99m))).ToArray());
        }

        public void InitiatePurchase(Product product, string payload)
        {
            Product p = product == null ? null : products.WithID(product.definition.id);
            if (p == null)
            {
                ServiceCallbacks.Later(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable));
                return;
            }
            UnityPurchasing.StandIn.PurchaseRequests.Add(p.definition.id);
            if (purchasing)
            {
                ServiceCallbacks.Later(() => listener.OnPurchaseFailed(p, PurchaseFailureReason.ExistingPurchasePending));
                return;
            }
            purchasing = true;
            ServiceCallbacks.Later(() =>
            {
                purchasing = false;
                if (!UnityPurchasing.StandIn.TakeAllowance())
                {
                    listener.OnPurchaseFailed(p, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                p.transactionID = "standin-" + (++transactions);
                p.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + p.transactionID + "\",\"Payload\":\"unsigned stand-in receipt\"}";
                // ProcessPurchase's result is ignored, so a Pending purchase is never redelivered,
                // as Unity IAP does until it is confirmed.
                listener.ProcessPurchase(new PurchaseEventArgs(p));
            });
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T ? (T)(object)this : default(T);
        }

        /// <summary>Nothing was ever paid here, so there is nothing to restore.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            ServiceCallbacks.Later(() => callback(true));
        }
    }
}
