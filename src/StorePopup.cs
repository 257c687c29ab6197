/*
 * Coin store popup. Set records what opened the store for analytics, and OnClickBuy disables every
 * purchase button while a purchase runs. The purchase callbacks credit coins and enable the
 * buttons again. A successful purchase maps the product id to a coin amount, records the price,
 * currency, transaction and token, and sends them to analytics.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Core;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class StorePopup : Popup
{
    [SerializeField]
    private List<Button> _iapButtons;

    private string _triggeredBy;


    private void Start()
    {
    }

    public void OnPurchaseFail(Product product, PurchaseFailureReason reason)
    {
        UnlockButtons();
    }

    public void OnPurchaseSuccsess(Product product)
    {
        PurchaseData purchaseData = new PurchaseData();
        purchaseData.ItemPrice = product.metadata.localizedPrice;
        purchaseData.ItemType = product.definition.id;
        purchaseData.PriceCurrency = product.metadata.isoCurrencyCode;
        purchaseData.TransactionId = product.transactionID;

        // An ordinal comparison on the product id picks the pack: pack4 gives 100,000 coins, pack5
        // gives 400,000 and pack6 gives 1,500,000.
        if (string.Equals(product.definition.id, CodelessIAPStoreListener.Buy_pack4,
                System.StringComparison.Ordinal))
        {
            Config.Instance.coinsSystem.BuyCoins(100000);

            purchaseData.ItemTypeAmount.Add("Coins", 100000);
        }
        else if (string.Equals(product.definition.id, CodelessIAPStoreListener.Buy_pack5,
                     System.StringComparison.Ordinal))
        {
            purchaseData.ItemTypeAmount.Add("Coins", 400000);
            Config.Instance.coinsSystem.BuyCoins(400000);
        }
        else if (string.Equals(product.definition.id, CodelessIAPStoreListener.Buy_pack6,
                     System.StringComparison.Ordinal))
        {
            purchaseData.ItemTypeAmount.Add("Coins", 1500000);
            Config.Instance.coinsSystem.BuyCoins(1500000);
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", product.definition.id));
        }

        // Every successful purchase, including an unrecognized product, sets the NoAds pref and
        // unlocks the buttons.
        PlayerPrefs.SetInt("NoAds", 1);
        UnlockButtons();
        purchaseData.UserToken = UnityIAP.Instance.GetTokenID(product.receipt);
        AnalyticsManager.SendInAppCompleted(purchaseData);
    }

    public void OnClickExit()
    {
        AnalyticsManager.SendPopupClosedEvent(_triggeredBy, "Store", "Exit Button");
        Close();
    }

    public void Set(string triggeredBy)
    {
        _triggeredBy = triggeredBy;
        AnalyticsManager.SetLastIapTrigger(_triggeredBy);
        AnalyticsManager.SendPopupOpenedEvent(_triggeredBy, "Store");
    }

    public void OnClickBuy(Button button)
    {
        // Clicks on a button that is already disabled are ignored. Otherwise all purchase buttons
        // lock, and they unlock after 10 seconds even if no store callback arrives.
        if (button.interactable)
        {
            button.interactable = false;
            foreach (var iapButton in _iapButtons)
            {
                iapButton.interactable = false;
            }

            StartCoroutine(UnlockButton(10));
        }
    }

    /// <summary>
    /// The time is in seconds. UnlockButtons may also run earlier from a purchase callback, and
    /// running it twice only sets interactable to true again.
    /// </summary>
    private IEnumerator UnlockButton(int time)
    {
        yield return new WaitForSeconds(time);
        UnlockButtons();
    }

    private void UnlockButtons()
    {
        foreach (var button in _iapButtons)
        {
            button.interactable = true;
        }
    }
}
