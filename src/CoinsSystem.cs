using UnityEngine;

public class CoinsSystem : MonoBehaviour
{
    System.Action<int> _onCoinsUpdated;

    /// <summary>
    /// Add coins to user balance and save to prefs
    /// </summary>
    /// <param name="amount"></param>
    public void BuyCoins(int amount)
    {
        // A missing key reads as 0, so the first purchase starts from an empty balance.
        var balance = PlayerPrefs.GetInt("Coins");
        balance += amount;
        PlayerPrefs.SetInt("Coins", balance);

        // Trigger subscribsers
        _onCoinsUpdated?.Invoke(balance);
    }

    /// <summary>
    /// Remove coins from user balance and save to prefs
    /// </summary>
    /// <param name="amount"></param>
    public void SpendCoins(int amount)
    {
        var balance = PlayerPrefs.GetInt("Coins");
        balance -= amount;
        // Spending more than the balance clamps to zero instead of going negative; the caller is
        // not told about the shortfall.
        if(balance < 0) balance = 0;
        PlayerPrefs.SetInt("Coins", balance);

        // Trigger subscribsers
        _onCoinsUpdated?.Invoke(balance);
    }

    /// <summary>
    /// Add callback to update balance
    /// </summary>
    /// <param name="callback"></param>
    public void Subscribe(System.Action<int> callback)
    {
        _onCoinsUpdated += callback;
    }

    /// <summary>
    /// Remove callback to update balance
    /// </summary>
    /// <param name="callback"></param>
    public void Unsubscribe(System.Action<int> callback)
    {
        if(_onCoinsUpdated != null)
            _onCoinsUpdated -= callback;
    }
}
