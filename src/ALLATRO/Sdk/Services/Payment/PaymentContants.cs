/*
 * The server route for remote purchase verification and the form field names posted to it by the
 * payment code.
 */
namespace ALLATRO.Sdk.Services.Payment
{
    public class PaymentContants
    {
        public const string PAYMENT_ROUTE = "/payment/iap/verify";
        
        public const string STORE_FIELD = "store";
        public const string USER_ID_FIELD = "user_id";
        public const string RECEIPT_FIELD = "receipt";
        public const string SIGNATURE_FIELD = "signature";
        public const string PRICE_FIELD = "price";
        public const string CURRENCY_FIELD = "currency";
    }
}
