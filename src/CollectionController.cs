/*
 * Tracks the sticker collection items. It reports per-rarity sticker counts to analytics at start
 * and again on quit, reveals items when one is collected, and holds a looping white-flash preview.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class CollectionController : MonoBehaviour
{
    [SerializeField] List<CollectionItem> _items;
    [SerializeField][Title("Random between fade to fade", null, TitleAlignments.Left, true)] Vector2Int _randomTimeFade;
    [SerializeField] float _speedFade = 1;

    private void Start()
    {
        AnalyticsManager.SetStickers(GetStickersData());
    }

    Dictionary<string, object> GetStickersData()
    {
        var stickers = new Dictionary<string, object>();
        // Rarities are numbered from 1 to the count of EggType names; with five names, j runs from
        // 1 through 5.
        var rarityCount = System.Enum.GetNames(typeof(EggType)).Length;

        for (int j = 1; j <= rarityCount; j++)
        {
            var total = 0;
            Dictionary<int, int> counters = new Dictionary<int, int>();

            foreach (var item in _items)
            {
                if (item.sticker.Rarity == j)
                {
                    total += item.Count;
                    // Dictionary.Add throws if two items of the same rarity share an Id.
                    counters.Add(item.Id, item.Count);
                }
            }

            stickers.Add(GameUtils.GetNameByRarity(j), counters);
        }

        return stickers;
    }

    IEnumerator ShowFadePreviewLooping()
    {
        while (true)
        {
            // With the int overload the upper bound is excluded, so a range of (2, 5) waits 2, 3
            // or 4 seconds.
            var delay = Random.Range(_randomTimeFade.x, _randomTimeFade.y);

            yield return new WaitForSeconds(delay);

            foreach (var item in _items)
            {
                item.ShowFadeWhitePreview(_speedFade);
            }
        }
    }

    public void ItemCollected(int id)
    {
        foreach (var item in _items)
        {
            if(item.Id == id)
            {
                item.Show(0.3f, 0.8f);
            }
        }
    }

    private void OnApplicationQuit()
    {
        // Save analytics
        AnalyticsManager.SetStickers(GetStickersData());
    }
}
