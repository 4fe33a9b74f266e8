using System;
using UnityEngine.Purchasing;

namespace ALLATRO.Sdk.Services.Interfaces
{
    /// <summary>
    /// In-app purchase service as the game uses it (SdkManager.PaymentManager).
    /// </summary>
    public interface IPaymentManager
    {
        /// <summary>
        /// Sets the store initialization and purchase result callbacks.
        /// </summary>
        void RegisterListener(Action onInitializeSuccess, Action<InitializationFailureReason> onInitializeFail, Action<Product> onPurchaseSuccess, Action<string, PurchaseFailureReason, string> onPurchaseFail);

        /// <summary>
        /// Initializes the store with the configured products.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Starts buying a product; the result arrives through the registered callbacks.
        /// </summary>
        void PurchaseProduct(string productId, string payload = "", long userId = 0);

        /// <summary>
        /// Restores earlier purchases where the store supports it.
        /// </summary>
        void RestorePurchases();

        /// <summary>
        /// All store products, or null before initialization.
        /// </summary>
        Product[] GetAllProducts();

        /// <summary>
        /// True once the store is initialized.
        /// </summary>
        bool IsInitialized();
    }
}
