/*
 * Static loaders that fetch named background sprites from one Resources folder; each returns null
 * when no sprite exists at that path.
 */
using UnityEngine;

public class LoadBackgroundUtil : MonoBehaviour
{
    /// <summary>
    /// Ends with a slash because names are appended directly.
    /// </summary>
    private const string BackgroundsPath = "UI/Textures/Backgrounds/";

    public static Sprite LoadArmoryBackground()
    {
        return Resources.Load<Sprite>(BackgroundsPath + "Armory");
    }

    public static Sprite LoadMonstryBackground()
    {
        return Resources.Load<Sprite>(BackgroundsPath + "Monstery");
    }

    public static Sprite LoadArmySelectionBackground()
    {
        return Resources.Load<Sprite>(BackgroundsPath + "Selection Screen Army");
    }

    public static Sprite LoadMonsterSelectionBackground()
    {
        return Resources.Load<Sprite>(BackgroundsPath + "Selection Screen Monsters");
    }
}
