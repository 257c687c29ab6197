using Newtonsoft.Json.Linq;
using UnityEngine.Purchasing;

/// <summary>
/// Store data read through Unity IAP's codeless store listener.
/// </summary>
public class UnityIAP
{
    public static readonly UnityIAP Instance = new UnityIAP();

    /// <summary>
    /// The product's price as the store shows it, or null when the store does not know it.
    /// </summary>
    public string GetPrice(string productId)
    {
        return CodelessIAPStoreListener.Instance.GetProduct(productId)?.metadata?.localizedPriceString;
    }

    /// <summary>
    /// Unity IAP wraps each receipt as {"Store", "TransactionID", "Payload"}. A Google Play payload
    /// holds its own JSON with the purchase token; other stores give the transaction id.
    /// </summary>
    public string GetTokenID(string receipt)
    {
        if (string.IsNullOrEmpty(receipt))
        {
            return null;
        }
        var wrapper = JObject.Parse(receipt);
        var payload = (string)wrapper["Payload"];
        if (payload != null && payload.TrimStart().StartsWith("{"))
        {
            var json = (string)JObject.Parse(payload)["json"];
            var token = json == null ? null : (string)JObject.Parse(json)["purchaseToken"];
            if (token != null)
            {
                return token;
            }
        }
        return (string)wrapper["TransactionID"];
    }
}
