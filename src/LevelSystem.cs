/*
 * Tracks the player's level and XP in PlayerPrefs along with the matching Level asset. AddXp adds
 * points and, on reaching the level's Xp, loads the next asset, resets XP and schedules the
 * level-up popup; at the last level XP is held at the target. When the star effect is shown, its
 * animation time delays the change report. The report then hides the star and notifies subscribers
 * with the level Id, the XP and the level's Xp target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelSystem : MonoBehaviour
{
    System.Action<int, int, int> _onLevelChanged;
    [SerializeField] GameScene _baseScene;

    [SerializeField] GameObject _levelUpStar;

    public Level Level { get; private set; }

    void Awake()
    {
        var level = PlayerPrefs.GetInt("Level");

        // A missing key reads as 0, so a fresh install starts at level 1.
        if (level == 0)
        {
            PlayerPrefs.SetInt("Level", 1);
            level = 1;
        }

        Level = new Loader().GetLevel(level);

        if(Level == null)
        {
            Debug.Log("zorer Current LEVEL IS NULL");
        }
    }

    public void AddXpWithDelay(int amount, float delay)
    {
        StartCoroutine(AddXp(amount, delay));
    }

    IEnumerator AddXp(int amount, float delay)
    {
        yield return new WaitForSeconds(delay);
        AddXp(amount);
    }

    public void AddXp(int amount)
    {
        // Without a loaded asset nothing is saved; the call only logs.
        if(Level == null)
        {
            var savedLevel = PlayerPrefs.GetInt("Level");
            Debug.Log($"AddXp Level = {savedLevel} Amount =  {amount}");
            return;
        }

        Debug.Log("Add XP " + amount);

        var xp = PlayerPrefs.GetInt("Xp");
        xp += amount;

        var delayToInvokeChanged = 0f;

        // Example: with a target of 100 and 90 saved, adding 25 gives 115, so the player advances
        // and the extra 15 is dropped when XP resets to 0.
        if (xp >= Level.Xp)
        {
            var nextLevel = new Loader().GetLevel(Level.Id + 1);

            if (nextLevel != null)
            {
                Debug.Log("AddXP Up Level To " + (Level.Id + 1));
                Level = nextLevel;

                PlayerPrefs.SetInt("Level", Level.Id);
                PlayerPrefs.SetInt("Xp", 0);

                // Fill energy
                if (nextLevel.Id <= Config.Instance.gameSettings.FillEnergyUntilLevel)
                {
                    Config.Instance.energySystem.FillEnergy();
                }

                _levelUpStar.SetActive(true);
                delayToInvokeChanged = GameUtils.GetTimeEffect(_levelUpStar.GetComponent<Animator>());

                if (TutorialManager.Instance != null && TutorialManager.Instance.IsTutorialOn)
                {
                    // Invoke finds ShowLevelUp by name, so renaming that method breaks this call
                    // without a compile error.
                    Invoke("ShowLevelUp", 1.6f + 0.9f);
                }
                else
                {
                    Invoke("ShowLevelUp", 1.6f);

                }

                
                xp = 0;
            }
            else
            {
                Debug.Log("AddXP Max Level " + Level.Id);

                // At the last level no star is shown and the change is reported at once, with XP
                // equal to the target.
                PlayerPrefs.SetInt("Xp", Level.Xp);
                xp = Level.Xp;
            }
        }
        else
        {
            PlayerPrefs.SetInt("Xp", xp);
            _levelUpStar.SetActive(true);
            delayToInvokeChanged = GameUtils.GetTimeEffect(_levelUpStar.GetComponent<Animator>());
        }

        StartCoroutine(InvokeChanged(delayToInvokeChanged, xp));
    }

    IEnumerator InvokeChanged(float delay, int xp)
    {
        yield return new WaitForSeconds(delay);

        _levelUpStar.gameObject.SetActive(false);
        // Reads Level after the wait, which by then holds the new level when one was reached.
        _onLevelChanged?.Invoke(Level.Id, xp, Level.Xp);
    }

    void ShowLevelUp()
    {
        Debug.Log("ShowLevelUp " + GameUtils.GetTimeEffect(_levelUpStar.GetComponent<Animator>()));

        // The popup is shown only in the lobby (Start); in any other state it is skipped, not queued.
        if(GameScene.State == GameState.Start)
        {
            _baseScene.OpenPopup<LevelUpPopup>("Popups/LevelUpPopup", null, true);
        } else {
            Debug.Log("ShowLevelUp when game is not in lobby");
        }
    }

    public void Subscribe(System.Action<int, int, int> callbackXp)
    {
        _onLevelChanged += callbackXp;
    }

    public void Unsubscribe(System.Action<int, int, int> callbackXp)
    {
        if(_onLevelChanged != null)
            _onLevelChanged -= callbackXp;
    }
}
