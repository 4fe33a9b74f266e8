/*
 * Receives Unity IAP store callbacks and turns them into the delegates on a PaymentManager.
 * Initialization hands the store controller and extensions to the manager before reporting
 * success. Each purchase is stored in processingProduct and validated either locally with
 * CrossPlatformValidator or by posting store, user, price and currency, plus what
 * PaymentUtils.PrepareRequest adds, to the payment route through SdkManager. The success or
 * failure delegate then fires with the stored product. ProcessPurchase returns Complete at once,
 * so with remote validation the store completes the transaction before the server answers.
 */
namespace ALLATRO.Sdk.Services.Payment
{
    using System;
    using BestHTTP;
    using Manager;
    using UnityEngine;
    using UnityEngine.Purchasing;
    using UnityEngine.Purchasing.Extension;
    using UnityEngine.Purchasing.Security;
    
    public class PaymentListener : IStoreListener
    {
        private PaymentManager paymentManager;
        /// <summary>
        /// Set by ProcessPurchase and OnPurchaseFailed, and read when the success or fail event
        /// fires, not when validation starts.
        /// </summary>
        private Product processingProduct;
        public PaymentListener(PaymentManager paymentManager)
        {
            this.paymentManager = paymentManager;
        }
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // The controller is set on the manager before onInitializeSuccess runs its handlers.
            paymentManager.SetPaymentControlller(controller, extensions);
            if (paymentManager.onInitializeSuccess != null)
            {
                paymentManager.onInitializeSuccess();
            }
        }

        public void OnInitializeFailed(InitializationFailureReason reason)
        {
            if (paymentManager.onInitializeFail != null)
            {
                paymentManager.onInitializeFail(reason);
            }
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent)
        {
            processingProduct = purchaseEvent.purchasedProduct;
            if(paymentManager.purchaseValidationMethod == ValidationMethod.Local)
            {
                ValidateLocal(processingProduct);
            }
            else
            {
                ValidateRemote(processingProduct);
            }
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            processingProduct = product;
            // The message carries the reason's enum name, for example "Purchase failed:
            // UserCancelled".
            CallPurchaseFailEvent(reason, "Purchase failed: " + reason);
        }

        void ValidateLocal(Product product)
        {
            try
            {
                // Built from the store key data and the application identifier; a throw during
                // construction also lands in the catch below.
                var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

                // Receipts are checked only on Android and iOS; on any other platform, including
                // the editor, success is reported without validation.
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    validator.Validate(product.receipt);
                }

                // Reached only when Validate does not throw, because Validate signals an invalid
                // receipt by throwing an exception.
                CallPurchaseSuccessEvent();
            }
            catch (Exception e)
            {
                CallPurchaseFailEvent(PurchaseFailureReason.PaymentDeclined, "Receipt is invalid: " + e);
            }
        }

        void ValidateRemote(Product product)
        {
            HTTPRequest request;
            // When PrepareRequest returns false, nothing is sent and the purchase is reported as
            // declined.
            if (SdkManager.Instance.PrepareRequest(PaymentContants.PAYMENT_ROUTE, HTTPMethods.Post, OnValidateRequestCallback, out request))
            {
                try
                {
                    // Any exception while adding fields or sending is reported as PaymentDeclined;
                    // otherwise the result arrives later in OnValidateRequestCallback.
                    request.AddField(PaymentContants.STORE_FIELD, PaymentUtils.GetStore().ToString());
                    request.AddField(PaymentContants.USER_ID_FIELD, paymentManager.userId.ToString());
                    request.AddField(PaymentContants.PRICE_FIELD, product.metadata.localizedPrice.ToString());
                    request.AddField(PaymentContants.CURRENCY_FIELD, product.metadata.isoCurrencyCode);
                    PaymentUtils.PrepareRequest(request, product);
                    request.Send();
                }
                catch (Exception e)
                {
                    CallPurchaseFailEvent(PurchaseFailureReason.PaymentDeclined, "Error when validate by remote server: " + e);
                }
            }
            else
            {
                CallPurchaseFailEvent(PurchaseFailureReason.PaymentDeclined, "Error when validate by remote server: SdkManager is not initialized");
            }
        }

        /// <summary>
        /// A null response counts as a network problem (PurchasingUnavailable), a success status
        /// fires the success event, and any other status is declined with the server's message and
        /// body text.
        /// </summary>
        void OnValidateRequestCallback(HTTPRequest request, HTTPResponse response)
        {
            if(response == null)
            {
                CallPurchaseFailEvent(PurchaseFailureReason.PurchasingUnavailable, "Error when validate by remote server: Network connection problems");
            }
            else if(response.IsSuccess)
            {
                CallPurchaseSuccessEvent();
            } 
            else
            {
                CallPurchaseFailEvent(PurchaseFailureReason.PaymentDeclined, string.Format("Error when validate by remote server: {0} ({1})", response.Message, response.DataAsText));
            }
        }

        /// <summary>
        /// Exceptions thrown by subscribers are swallowed, so they never propagate back into the
        /// store or HTTP callback.
        /// </summary>
        void CallPurchaseSuccessEvent()
        {
            try
            {
                if (paymentManager.onPurchaseSuccess != null)
                {
                    paymentManager.onPurchaseSuccess(processingProduct);
                }
            }
            catch
            {
            }
        }

        void CallPurchaseFailEvent(PurchaseFailureReason reason, string message)
        {
            try
            {
                if (paymentManager.onPurchaseFail != null)
                {
                    // With no stored product, the product id is reported as an empty string.
                    if (processingProduct != null)
                    {
                        paymentManager.onPurchaseFail(processingProduct.definition.id, reason, message);
                    }
                    else
                    {
                        paymentManager.onPurchaseFail(string.Empty, reason, message);
                    }

                }
            }
            catch
            {
            }
        }
    }
}
