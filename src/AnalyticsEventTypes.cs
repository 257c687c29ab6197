/*
 * Holds the fixed event-name strings for analytics reports, so each event is spelled one way
 * everywhere. Most values use underscores, but GameStart and GameEnd contain spaces and
 * NewItemUnlocked has none, so match the value exactly when querying reports.
 */
using UnityEngine;

public static class AnalyticsEventTypes 
{
    public const string SessionNumber = "SessionNumber";
    public const string LevelUp = "Level_Up";
    public const string RankUp = "Rank_Up";
    /// <summary>
    /// The value adds "_Clicked", which the constant name leaves out.
    /// </summary>
    public const string Notification = "Notification_Clicked";
    public const string AdShown = "Ad_Shown";
    public const string AdClicked = "Ad_Clicked";
    /// <summary>
    /// The name says Shown, but the sent value is "RV_Start"; RVCompleted marks the matching end.
    /// </summary>
    public const string RVShown = "RV_Start";
    public const string PopupOpened = "Popup_Opened";
    public const string PopupClosed = "Popup_Closed";
    public const string InApp = "InApp_Purchase";
    public const string RVCompleted = "RV_Completed";
    public const string PlayerAttribution = "Player_Attribution";
    public const string NewItemUnlocked = "NewItemUnlocked";
    public const string CoinsCollected = "Coins_Collected";
    public const string IngamePurchase = "Ingame_Purchase";
    public const string EggCollected = "Egg_Collected";
    public const string EggHatch = "Egg_Hatch";
    public const string SpeedUP = "Speed_UP";
    public const string TutorialEnd = "Tutorial_End";
    public const string EnergyUpdate = "Energy_Update";
    public const string GameStart = "Game Start";
    public const string GameEnd = "Game End";
    public const string OutOfMoves = "Out_Of_Moves";
    public const string OverLine = "Over_Line";
}
