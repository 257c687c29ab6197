// Stand-in for Unity IAP (UnityEngine.Purchasing): a store product with its definition, price and receipt.
namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Unity IAP's Product also has availableToPurchase and hasReceipt.
    /// </summary>
    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }

        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }
    }

    public class ProductDefinition
    {
        public string id { get; }

        public ProductDefinition(string id)
        {
            this.id = id;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; }
        public decimal localizedPrice { get; }
        public string isoCurrencyCode { get; }

        public ProductMetadata(string localizedPriceString, decimal localizedPrice, string isoCurrencyCode)
        {
            this.localizedPriceString = localizedPriceString;
            this.localizedPrice = localizedPrice;
            this.isoCurrencyCode = isoCurrencyCode;
        }
    }

    /// <summary>
    /// Unity IAP also has UserCancelled, Unknown and further reasons.
    /// </summary>
    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        PaymentDeclined
    }
}
