/*
 * Wraps Unity IAP as one payment service that survives scene loads and registers itself with
 * SdkManager. A caller registers four callbacks, and Initialize then builds a purchasing
 * configuration from productList and hands a PaymentListener to UnityPurchasing. IsInitialized
 * turns true only once SetPaymentControlller has stored both a store controller and an extension
 * provider. Until then, purchases fail through onPurchaseFail and product lookups return null.
 * PurchaseProduct records the caller's userId before starting a purchase. Under REMOTE_SERVER
 * validation it refuses to start without a positive id.
 */
using ALLATRO.Sdk.Services.Interfaces;
using ALLATRO.Sdk.Services.Manager;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

namespace ALLATRO.Sdk.Services.Payment
{
    public class PaymentManager : MonoBehaviour, IPaymentManager, IG2Service
    {
        /// <summary>
        /// Holds the first instance to wake; Awake keeps it and destroys any later copy.
        /// </summary>
        public static PaymentManager instance;

        /// <summary>
        /// When set to REMOTE_SERVER, PurchaseProduct requires a positive userId before it starts a
        /// purchase.
        /// </summary>
        public PurchaseValidationMethod purchaseValidationMethod;

        public System.Action onInitializeSuccess { get; private set; }

        public System.Action<InitializationFailureReason> onInitializeFail { get; private set; }

        public System.Action<Product> onPurchaseSuccess { get; private set; }

        public System.Action<string, PurchaseFailureReason, string> onPurchaseFail { get; private set; }

        [SerializeField]
        public List<InAppProduct> productList;

        private IStoreController storeController;

        private IExtensionProvider extensionProvider;

        /// <summary>
        /// Last userId accepted by PurchaseProduct, kept so later purchase handling can read it; 0
        /// until a purchase starts.
        /// </summary>
        public long userId { get; private set; }

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
                // Keeping the object across scene loads keeps the registered service alive for the
                // whole run.
                DontDestroyOnLoad(gameObject);
                SdkManager.Instance.RegisterService(ServiceType.PAYMENT, this);
            }
            else
            {
                if (this != instance)
                {
                    // A second copy, for example from reloading the scene that holds this object,
                    // removes its whole GameObject so only one service stays registered.
                    Destroy(gameObject);
                }
            }
        }

        void OnDestroy()
        {
            SdkManager.Instance.UnregisterService(ServiceType.PAYMENT, this);
        }

        /// <summary>
        /// Replaces all four callbacks at once, so call it before Initialize. onPurchaseFail must
        /// be set before PurchaseProduct, which invokes it directly.
        /// </summary>
        public void RegisterListener(System.Action onInitializeSuccess, System.Action<InitializationFailureReason> onInitializeFail, System.Action<Product> onPurchaseSuccess, System.Action<String, PurchaseFailureReason, string> onPurchaseFail)
        {
            this.onInitializeSuccess = onInitializeSuccess;
            this.onInitializeFail = onInitializeFail;
            this.onPurchaseSuccess = onPurchaseSuccess;
            this.onPurchaseFail = onPurchaseFail;
        }

        public void Initialize()
        {
            // An already initialized service reports success at once instead of building a second
            // configuration.
            if (!IsInitialized())
            {
                try
                {
                    ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

                    for (int i = 0; i < productList.Count; i++)
                    {
                        // productId is the generic id, and iosAppStoreId is added as an override
                        // under the Mac App Store name.
                        builder.AddProduct(productList[i].productId, productList[i].productType, new IDs() { { productList[i].iosAppStoreId, MacAppStore.Name } });
                    }

                    // Initialization finishes asynchronously; its outcome arrives through the
                    // PaymentListener, which is given this manager.
                    UnityPurchasing.Initialize(new PaymentListener(this), builder);
                }
                catch (Exception)
                {
                    if (onInitializeFail != null)
                    {
                        // Any exception while building or starting is reported as
                        // PurchasingUnavailable instead of being thrown.
                        onInitializeFail(InitializationFailureReason.PurchasingUnavailable);
                    }
                }
            }
            else
            {
                if (onInitializeSuccess != null)
                {
                    onInitializeSuccess();
                }
            }
        }

        public void PurchaseProduct(String productId, String payload = "", long userId = 0)
        {
            if (IsInitialized())
            {
                Product product = storeController.products.WithID(productId);
                if (product != null && product.availableToPurchase)
                {
                    // Example: userId 0 under REMOTE_SERVER fails here with this product's id and
                    // no purchase starts; a positive id, or any other validation method, goes on.
                    if (userId <= 0 && purchaseValidationMethod == PurchaseValidationMethod.REMOTE_SERVER)
                    {
                        onPurchaseFail(product.definition.id, PurchaseFailureReason.PurchasingUnavailable, "In order to purchase product use remote server, you must pass userId as parameter");
                        return;
                    }

                    // Stored before InitiatePurchase so it is in place when the store reports the
                    // outcome.
                    this.userId = userId;

                    storeController.InitiatePurchase(product, payload);
                }
                else
                {
                    // Unknown ids and unavailable products both end here, reported with an empty
                    // product id.
                    onPurchaseFail(string.Empty, PurchaseFailureReason.ProductUnavailable, "Purchase product failed: product is not available for purchase");
                }
            }
            else
            {
                onPurchaseFail(string.Empty, PurchaseFailureReason.PurchasingUnavailable, "Purchase product failed: Payment service is not initialized");
            }
        }

        public void RestorePurchases()
        {
            if (IsInitialized())
            {
                // Only the iPhone player restores; other platforms and an uninitialized service
                // return without calling any listener.
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    var apple = extensionProvider.GetExtension<IAppleExtensions>();

                    apple.RestoreTransactions((bool isSuccess) =>
                    {
                    });
                }
            }
        }

        public Product GetProduct(String productId)
        {
            Product product = null;

            if (IsInitialized())
            {
                // Linear ordinal search, so matching is case-sensitive: "gem" does not find "Gem".
                // Returns null when not initialized or when nothing matches.
                for (int i = 0; i < storeController.products.all.Length; i++)
                {
                    if (string.Equals(productId, storeController.products.all[i].definition.id, System.StringComparison.Ordinal))
                    {
                        product = storeController.products.all[i];

                        return product;
                    }
                }
            }

            return null;
        }

        public Product[] GetAllProducts()
        {
            if (IsInitialized())
            {
                // Returns null before initialization instead of an empty array.
                return storeController.products.all;
            }

            return null;
        }

        public bool IsInitialized()
        {
            return (storeController != null) && (extensionProvider != null);
        }

        /// <summary>
        /// Marks the service initialized; both arguments must be non-null for IsInitialized to
        /// return true.
        /// </summary>
        public void SetPaymentControlller(IStoreController controller, IExtensionProvider extensions)
        {
            storeController = controller;
            extensionProvider = extensions;
        }
    }
}
