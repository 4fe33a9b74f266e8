// Stand-in for Unity IAP's UnityEngine.Purchasing.ProductMetadata: the store's localized price and currency.
namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public string isoCurrencyCode { get; private set; }
        public decimal localizedPrice { get; private set; }

        public ProductMetadata(string currencyCode, decimal localizedPrice)
        {
            isoCurrencyCode = currencyCode;
            this.localizedPrice = localizedPrice;
        }
    }
}
