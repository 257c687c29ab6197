/*
 * Shows the player's level and experience progress. Start reads level and xp from PlayerPrefs and
 * sizes the bar against the current level's xp requirement. Later level system updates replace
 * these values with a short fill tween and a particle burst.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class LevelBar : MonoBehaviour
{
    [SerializeField] private Text _levelText;
    [SerializeField] private Text _progressText;
    [SerializeField] private Image _fillImage;
    [SerializeField] private ParticleSystem _particle;

    private int _currentLevel = 0;

    void Start()
    {
        if (Config.Instance)
        {
            Config.Instance.levelSystem.Subscribe(LevelChanged);
        }

        var level = PlayerPrefs.GetInt("Level");
        Debug.Log("currentLevel  " + level);
        _currentLevel = level;
        var xp = PlayerPrefs.GetInt("Xp");
        _levelText.text = level.ToString();
        if (Config.Instance)
        {
            // The float cast avoids integer division: 30 xp of 120 fills a quarter of the bar.
            _fillImage.fillAmount = (float) xp / Config.Instance.levelSystem.Level.Xp;
            _progressText.text = xp + "/" + Config.Instance.levelSystem.Level.Xp;
        }
    }

    private void LevelChanged(int level, int xp, int levelXp)
    {
        _particle.Play();
        _levelText.text = level.ToString();
        // Uses the requirement passed with the update rather than re-reading the level system.
        _fillImage.DOFillAmount((float) xp / levelXp, 0.3f);
        _progressText.text = xp + "/" + levelXp;
    }
}
