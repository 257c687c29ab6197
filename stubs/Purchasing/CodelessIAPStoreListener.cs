// Stand-in for Unity IAP's codeless store listener over a store that answers unpaid: every purchase
// fails (PaymentDeclined) on the next frame. Only tests set TestPaid, which makes purchases complete
// with a Google Play style receipt instead.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public class CodelessIAPStoreListener
    {
        public const string Buy_pack4 = "buy_pack4";
        public const string Buy_pack5 = "buy_pack5";
        public const string Buy_pack6 = "buy_pack6";

        public static bool TestPaid;

        private static CodelessIAPStoreListener _instance;

        /// <summary>
        /// A fixed catalog of three products with fixed USD prices, whereas Unity IAP builds its
        /// products from the IAP catalog and the store's answer.
        /// </summary>
        private readonly List<Product> _products = new List<Product>
        {
            new Product(new ProductDefinition(Buy_pack4), new ProductMetadata("$1.99", 1.99m, "USD")),
            new Product(new ProductDefinition(Buy_pack5), new ProductMetadata("$4.99", 4.99m, "USD")),
            new Product(new ProductDefinition(Buy_pack6), new ProductMetadata("$9.99", 9.99m, "USD"))
        };
        private readonly List<IAPButton> _buttons = new List<IAPButton>();

        public static CodelessIAPStoreListener Instance => _instance ?? (_instance = new CodelessIAPStoreListener());

        public Product GetProduct(string productId)
        {
            return _products.Find(p => p.definition.id == productId);
        }

        public void AddButton(IAPButton button)
        {
            _buttons.Add(button);
        }

        public void RemoveButton(IAPButton button)
        {
            _buttons.Remove(button);
        }

        public void InitiatePurchase(string productId)
        {
            Debug.Log("IAP: purchase " + productId);
            var product = GetProduct(productId);
            if (product == null)
            {
                Fail(new Product(new ProductDefinition(productId), null),
                    new PurchaseFailureDescription(productId, PurchaseFailureReason.ProductUnavailable, "unknown product"));
                return;
            }
            Action answer = null;
            answer = () =>
            {
                Engine.Updated -= answer;
                if (TestPaid)
                {
                    Complete(product);
                }
                else
                {
                    Fail(product, new PurchaseFailureDescription(productId, PurchaseFailureReason.PaymentDeclined, "not paid"));
                }
            };
            Engine.Updated += answer;
        }

        private void Complete(Product product)
        {
            product.transactionID = "GPA." + Guid.NewGuid().ToString("N");
            var purchase = new JObject
            {
                ["orderId"] = product.transactionID,
                ["productId"] = product.definition.id,
                ["purchaseToken"] = Guid.NewGuid().ToString("N")
            };
            // The signature is left empty, while a real Google Play receipt carries the store's
            // signature of the json.
            var payload = new JObject { ["json"] = purchase.ToString(Newtonsoft.Json.Formatting.None), ["signature"] = "" };
            product.receipt = new JObject
            {
                ["Store"] = "GooglePlay",
                ["TransactionID"] = product.transactionID,
                ["Payload"] = payload.ToString(Newtonsoft.Json.Formatting.None)
            }.ToString(Newtonsoft.Json.Formatting.None);
            Debug.Log("IAP: purchased " + product.definition.id + " " + product.transactionID);
            foreach (var button in _buttons.ToArray())
            {
                if (button != null && button.productId == product.definition.id)
                {
                    // Completion goes straight to the buttons; in Unity IAP it goes through
                    // ProcessPurchase, whose result decides whether the purchase is confirmed or
                    // stays pending.
                    button.onPurchaseComplete.Invoke(product);
                }
            }
        }

        private void Fail(Product product, PurchaseFailureDescription failure)
        {
            Debug.Log("IAP: purchase failed " + failure.productId + " " + failure.reason + " (" + failure.message + ")");
            foreach (var button in _buttons.ToArray())
            {
                if (button != null && button.productId == failure.productId)
                {
                    button.onPurchaseFailed.Invoke(product, failure.reason);
                }
            }
        }
    }
}
