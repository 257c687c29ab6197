using UnityEngine;

/// <summary>
/// A dino sticker hatched from an egg. Rarity runs from 1 (common) to 5 (legendary); Seconds is the
/// full hatch time and SpeedUpCost the coins to finish it at once.
/// </summary>
[CreateAssetMenu(fileName = "Sticker", menuName = "Create/Sticker", order = 5)]
public class Sticker : ScriptableObject
{
    public int Id;
    public string Name;
    public int Rarity;
    public int Seconds;
    public int SpeedUpCost;
    public int Xp;
    public Sprite EggSprite;
    public Sprite StickerSprite;
}
