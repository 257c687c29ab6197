// Stand-in for Unity IAP (UnityEngine.Purchasing.Extension): the store's account of a failed purchase.
namespace UnityEngine.Purchasing.Extension
{
    public class PurchaseFailureDescription
    {
        public string productId { get; }
        public PurchaseFailureReason reason { get; }
        public string message { get; }

        public PurchaseFailureDescription(string productId, PurchaseFailureReason reason, string message)
        {
            this.productId = productId;
            this.reason = reason;
            this.message = message;
        }
    }
}
