// Stand-in for Unity IAP's UnityEngine.Purchasing.UnityPurchasing: initialises a local store with the configured products on a later engine frame.
// Every purchase answers unpaid (OnPurchaseFailed with PaymentDeclined); only a test's own call to StandIn.AllowNextPurchaseForTest() lets one through.
using System.Collections.Generic;
using StandIns;
using UnityEngine.Headless;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<ProductDefinition> definitions = new List<ProductDefinition>(builder.definitions);
            ServiceCallbacks.Later(() =>
            {
                if (definitions.Count == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else
                {
                    LocalStore store = new LocalStore(listener, definitions);
                    listener.OnInitialized(store, store);
                }
            });
        }

        /// <summary>Test-only controls and records of the local store.</summary>
        public static class StandIn
        {
            private static int allowedPurchases;

            /// <summary>Product ids the game asked to buy, in order.</summary>
            public static readonly List<string> PurchaseRequests = new List<string>();

            static StandIn()
            {
                Engine.OnReset += () =>
                {
                    allowedPurchases = 0;
                    PurchaseRequests.Clear();
                };
            }

            /// <summary>For tests only: the next purchase is paid (ProcessPurchase gets the product with an unsigned stand-in receipt).</summary>
            public static void AllowNextPurchaseForTest()
            {
                allowedPurchases++;
            }

            internal static bool TakeAllowance()
            {
                if (allowedPurchases == 0) return false;
                allowedPurchases--;
                return true;
            }
        }
    }
}
