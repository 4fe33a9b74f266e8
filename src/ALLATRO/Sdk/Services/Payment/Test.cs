/*
 * Exposes UI-callable methods that drive SdkManager's PaymentManager and writes each result into
 * one InputField. Start registers the four result handlers, so it must run before Init or a
 * purchase for their outcomes to appear. The public methods initialize the manager, purchase
 * productId with payload and userId, restore purchases, list products and report whether
 * initialization finished.
 */
namespace ALLATRO.Sdk.Services.Payment
{
    using Manager;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Purchasing;
    public class Test : MonoBehaviour
    {
        public string productId;
        public string payload;
        public long userId;
        public InputField status;
        private void Start()
        {
            SdkManager.Instance.PaymentManager.RegisterListener(OnInitializeSuccess, OnInitializeFail, OnPurchaseSuccess, OnPurchaseFail);
        }

        public void Init()
        {
            SdkManager.Instance.PaymentManager.Initialize();
        }

        public void PurchaseProduct()
        {
            SdkManager.Instance.PaymentManager.PurchaseProduct(productId, payload, userId);
        }

        public void RestorePurchase()
        {
            SdkManager.Instance.PaymentManager.RestorePurchases();
        }

        public void PrintAllProduct()
        {
            // A null result leaves the status text unchanged; otherwise the text is cleared and
            // one newline-prefixed line is appended per product.
            Product[] rs = SdkManager.Instance.PaymentManager.GetAllProducts();
            if (rs != null)
            {
                status.text = string.Empty;
                for (int i = 0; i < rs.Length; i++)
                {
                    status.text += string.Format("\nProduct: {0}, ProductType: {1}", rs[i].definition.id, rs[i].definition.type);
                }
            }
        }

        public void CheckInitialized()
        {
            status.text = "Payment Manager is initialized=" + SdkManager.Instance.PaymentManager.IsInitialized();
        }

        void OnInitializeSuccess()
        {
            status.text = "OnInitializeSuccess";
        }

        void OnInitializeFail(InitializationFailureReason reason)
        {
            status.text = "OnInitializeFail: " + reason;
        }

        void OnPurchaseSuccess(Product product)
        {
            // The full receipt string is written into the status field.
            status.text = string.Format("OnPurchaseSuccess: productId={0}, transactionId={1}, receipt={2}", product.definition.id, product.transactionID, product.receipt);
        }
        void OnPurchaseFail(string productName, PurchaseFailureReason reason, string message)
        {
            status.text = string.Format("OnPurchaseFail: Product={0}, Reason={1}, Message={2}", productName, reason, message);
        }
    }
}
