/*
 * Level-up popup that compares the stored current level with the level before it. It shows the new
 * level number, any extra moves, a head-start badge and the coin reward. Both levels are loaded in
 * Start, and the previous level's coin reward is credited only when the player closes the popup.
 */
using DG.Tweening;
using Game.Core;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpPopup : Popup
{
    [SerializeField]
    private Text _levelText;

    [SerializeField]
    private Text _extraMovesText;

    [SerializeField]
    private Text _coinsText;

    [SerializeField]
    private GameObject _coinsImage;

    [SerializeField]
    private GameObject _headStart;

    private Level _level;
    private Level _prevLevel;

    protected override void Start()
    {
        var levelNum = PlayerPrefs.GetInt("Level");
        _level = new Loader().GetLevel(levelNum);
        var prevLevelNum = levelNum - 1;
        _prevLevel = new Loader().GetLevel(prevLevelNum);
        _extraMovesText.text = "";

        Set(_prevLevel, _level);
        AnalyticsManager.SendPopupOpenedEvent("Added XP", "Level Up");
    }

    private void Set(Level prevLevel, Level level)
    {
        // If either level is missing, the texts are blanked and the head-start and coin objects
        // keep their editor state.
        if (prevLevel == null || level == null)
        {
            _coinsText.text = "";
            _extraMovesText.text = "";
            return;
        }

        if (level.HeadStart > prevLevel.HeadStart)
        {
            _headStart.SetActive(true);
        }
        else
        {
            _headStart.SetActive(false);
        }


        if (prevLevel.CoinsReward <= 0)
        {
            _coinsImage.SetActive(false);
        }
        else
        {
            _coinsText.text = GameUtils.ParseNumber(prevLevel.CoinsReward);
            _coinsImage.SetActive(true);
        }


        _levelText.text = level.Id.ToString();

        // For example, 25 moves against 20 before gives "+5 EXTRA MOVES"; zero or fewer leaves the
        // text empty, as cleared in Start.
        var extraMoves = level.Move - prevLevel.Move;

        if (extraMoves > 0)
        {
            _extraMovesText.text = "+" + extraMoves + " EXTRA MOVES";
        }
    }


    public void OnClickClose()
    {
        if (TutorialManager.Instance != null && TutorialManager.Instance.IsTutorialOn)
        {
            TutorialManager.Instance.NextStep();
        }

        // Coins come from the previous level's reward, which matches what Set displayed, and are
        // skipped when the config or that level is absent.
        if (Config.Instance != null && Config.Instance.coinsSystem != null && _prevLevel != null)
        {
            Config.Instance.coinsSystem.BuyCoins(_prevLevel.CoinsReward);
            Debug.Log("level Coins " + _prevLevel.CoinsReward);
        }

        AnalyticsManager.SendPopupClosedEvent("Added XP", "Level Up", "");
        Close();
    }
}
