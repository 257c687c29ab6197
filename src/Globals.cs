/// <summary>
/// Shared enums and serializable structs for the game: tile colors, egg and chest rarities, combos,
/// and game and UI states. Its structs pair a type with a ChanceSuccsess value, coin bounds or a
/// column.
/// </summary>
public enum BoosterType
{
    Bomb,
}

public enum ChestType
{
    /// <summary>
    /// Starting at 1 makes Silver 2 and Gold 3, so the value 0 matches no chest type.
    /// </summary>
    Bronze=1,
    Silver,
    Gold
}
public enum CollectType
{
    CommonEgg,
    CommonChest,
    SilverChest,
    GoldChest,

}

public enum ComboType
{ 
   Nice,
   Amazing,
   Wonderful,
   HeadStart,
   LastMove,
   MatchFour
}


public enum EggType
{
    /// <summary>
    /// Also starts at 1, so Legendary is 5.
    /// </summary>
    Common=1,
    Uncommon,
    Rare,
    Epic,
    Legendary
}

public enum GameState
{
    Play,
    Pause,
    Start,
    Win,
    Fail,
    Busy,
    OpenSlot,
    HeadStart
}
[System.Serializable]
public enum StepType
{
    Tile,
    EggReady,
    PlayButton,
    None
}


[System.Serializable]
public enum TileType
{
    Blue,
    Yellow,
    Red,
    Orange,
    Green,
    Pink,
    Purple,
    /// <summary>
    /// Empty comes last, so the seven colors keep the values 0 to 6.
    /// </summary>
    Empty,
}

public enum UIMode
{
    Game,
    Lobby
}

[System.Serializable]
public struct EggSuccsess
{
    public EggType Type;
    public int ChanceSuccsess;
    
}

[System.Serializable]
public struct CollectSuccsess
{
    public CollectType Type;
    public int ChanceSuccsess;
    
}

[System.Serializable]
public struct ChestSuccsess   
{
    public ChestType Type;
    public int ChanceSuccsess;
    
} 
[System.Serializable]
public struct Boosters
{
    public BoosterType Type;
    public int ChanceSuccsess;	
    
}
[System.Serializable]
public struct ChestCoins
{
    public ChestType Type;
    public int MinCoins;    
    public int MaxCoins;
    
}

public struct EggTutorial
{
    public EggType Type;
    public int Column;
}
public struct ChestTutorial
{
    public ChestType Type;
    public int Column;
}
