/*
 * Plain data record describing one purchase attempt, with its price, currency, transaction and
 * error details, and item amounts by type.
 */
using System.Collections.Generic;
using UnityEngine;

public class PurchaseData
{
    public string ActionTake;
    public string UserToken;
    public decimal ItemPrice;
    public string ItemType;
    public string PriceCurrency;
    public string ErrorMessage;
    public string TransactionId;

    public Dictionary<string, int> ItemTypeAmount = new Dictionary<string, int>();
}
