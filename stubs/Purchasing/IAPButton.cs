// Stand-in for Unity IAP's IAPButton: clicking its Button buys productId through the codeless store
// listener, which answers through onPurchaseComplete or onPurchaseFailed.
using System;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public class IAPButton : MonoBehaviour
    {
        // Runtime listeners only, like the engine stand-in's UnityEvent.
        [Serializable]
        public class OnPurchaseCompletedEvent
        {
            [NonSerialized] private Action<Product> _calls;

            public void AddListener(Action<Product> call)
            {
                _calls += call;
            }

            public void Invoke(Product product)
            {
                _calls?.Invoke(product);
            }
        }

        [Serializable]
        public class OnPurchaseFailedEvent
        {
            [NonSerialized] private Action<Product, PurchaseFailureReason> _calls;

            public void AddListener(Action<Product, PurchaseFailureReason> call)
            {
                _calls += call;
            }

            public void Invoke(Product product, PurchaseFailureReason reason)
            {
                _calls?.Invoke(product, reason);
            }
        }

        /// <summary>
        /// Unity IAP's IAPButton also has a button type (purchase or restore), consumePurchase and
        /// text fields filled from the product's metadata; only productId exists here.
        /// </summary>
        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        private void Start()
        {
            var button = GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(PurchaseProduct);
            }
        }

        private void OnEnable()
        {
            CodelessIAPStoreListener.Instance.AddButton(this);
        }

        private void OnDisable()
        {
            CodelessIAPStoreListener.Instance.RemoveButton(this);
        }

        public void PurchaseProduct()
        {
            CodelessIAPStoreListener.Instance.InitiatePurchase(productId);
        }
    }
}
