/*
 * Collectable tile that holds a coin reward. Start loads its coin range from the config entry for
 * its chest type, and Explose hands the tile to the Collect subscriber. PlayCollect rolls the
 * coins and credits them once the chest popup closes.
 */
using System.Linq;
using Game.Core;
using UnityEngine;
using Random = UnityEngine.Random;

public class Chest : TileCollect
{
    public int CoinsMin;
    public int CoinsMax;

    public ChestType ChestType;

    protected override void Start()
    {
        base.Start();
        if (Config.Instance != null)
        {
            var chestCoins =  Config.Instance.gameSettings.ChestEconomy
                .FirstOrDefault(c => c.Type == ChestType);
            // Inspector values stay unless an entry of this chest type was found.
            if (chestCoins.Type == ChestType)
            {
                CoinsMax = chestCoins.MaxCoins;
                CoinsMin = chestCoins.MinCoins;
            }
        }
    }

    public override void Explose(ICheckNeighbor checker, System.Action onComplete = null)
    {
        if (IsExplosed)
        {
            return;
        }

        IsExplosed = true;
        onComplete?.Invoke();
        Collect.Invoke(this);
        ReturnToPool();
    }

    public override void PlayCollect<T>(BaseScene scene, T toMove, System.Action onComplete)
    {
        Debug.Log("CheckTilePulled Chest");

        // Unity's integer Random.Range excludes the maximum, so a range of 10 and 20 yields 10 to
        // 19.
        var addCoins = Random.Range(CoinsMin, CoinsMax);

        scene.OpenPopup<ChestPopup>("Popups/ChestPopup", popup =>
        {
            popup.SetPopup(addCoins,ChestType);
            popup.onClose.AddListener(() =>
            {
                // Credits popup.Coins rather than the rolled amount, and only then lets the caller
                // continue.
                Config.Instance.coinsSystem.BuyCoins(popup.Coins);
                onComplete?.Invoke();
            });
        },false);
    }
}
