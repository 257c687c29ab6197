/*
 * Holds scene-wide references to the game systems and settings behind a static Instance; any later
 * copy destroys its own GameObject so the first one stays.
 */
using UnityEngine;

public class Config : MonoBehaviour
{
    public static Config Instance;

    public EnergySystem energySystem;
    public CoinsSystem coinsSystem;
    public LevelSystem levelSystem;
    public Settings gameSettings;
    public EconomySettings economy;

    void Awake()
    {
        if(Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }
}
