/*
 * Shows how many distinct stickers the player owns out of the configured maximum. It keeps a copy
 * count for each sticker and the distinct total in PlayerPrefs, and notifies the collection
 * controller on each pickup.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionUi : MonoBehaviour, IHandleCollections
{
    [SerializeField] private Text _collectionText;
    [SerializeField] private CollectionController _collection;

    private void Start()
    {
        var collection = PlayerPrefs.GetInt("Collection");

        UpdateText(collection);
    }

    public void OnCollect(Sticker sticker)
    {
        var collection = PlayerPrefs.GetInt("Collection");

        collection = SaveCollect(sticker, collection);

        UpdateText(collection);
        _collection.ItemCollected(sticker.Id);
    }

    private int SaveCollect(Sticker sticker, int collection)
    {
        var stickerCount = PlayerPrefs.GetInt("Dragon_" + sticker.Id) + 1;
        PlayerPrefs.SetInt("Dragon_" + sticker.Id, stickerCount);

        // Only the first copy raises the total: collecting sticker 3 twice moves its count to 1
        // and then 2, but "Collection" rises once.
        if (stickerCount == 1)
        {
            PlayerPrefs.SetInt("Collection", ++collection);
        }

        return collection;
    }

    private void UpdateText(int collection)
    {
        _collectionText.text = collection + "/" + Config.Instance.gameSettings.MaxCollection;
    }
}
