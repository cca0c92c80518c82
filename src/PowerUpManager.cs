/*
 * Persistent singleton that decides which power-up a level may spawn. Thresholds are sorted by
 * level and compared with the saved count of finished patterns, skipping types the player already
 * unlocked. Collecting a listed power-up unlocks its upgrade at level 1 and reports its
 * achievement. Finishing a pattern bumps the count and saves it.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PowerUpManager : MonoBehaviour
{
    private static PowerUpManager m_instance;
    public List<PowerupThreshold> Thresolds;
    private int m_patternFinished;

    public static PowerUpManager instance
    {

        get
        {
            if (m_instance == null)
            {
                // Lazily instantiated from the Resources prefab and kept across scene loads.
                m_instance = Instantiate(Resources.Load<PowerUpManager>("PUP/PowerUpManager"));
                DontDestroyOnLoad(m_instance.gameObject);
            }
            return m_instance;
        }
    }


    public void Awake()
    {
    }

    public void Build()
    {
        // Reloaded on every call so the count matches the saved value.
        m_patternFinished = ObscuredPrefs.GetInt("PatternFinished", 0);
        Comparison<PowerupThreshold> comp = delegate (PowerupThreshold c1, PowerupThreshold c2)
        {
            // Ascending level, so the lowest-level eligible type is picked first.
            return c1.level - c2.level;
        };
        Thresolds.Sort(comp);
    }

    public PowerUpType GetPowerUpToSpawn(Player player)
    {
        Build();
        for (int i = 0; i < Thresolds.Count; i++)
        {
            PowerupThreshold t = Thresolds[i];
            UpgradeButtonType upgradeType = PlanetTools.PowerUpToUpgrade(t.type);
            // Types whose upgrade is already above zero are never offered again.
            if (player.Charac.GetUpgradeLevel(upgradeType) > 0)
                continue;
            // E.g. with levels 2 and 5 and 3 finished patterns, level 2 spawns if still locked;
            // otherwise the result is None, since 5 is not below 3.
            if (t.level < m_patternFinished)
                return Thresolds[i].type;
        }

        return PowerUpType.None;
    }

    public void OnCollectPowerUp(PowerUpType type, Player player)
    {

        for (int i = 0; i < Thresolds.Count; i++)
        {
            if (type == Thresolds[i].type)
            {
                UpgradeButtonType upgradeType = PlanetTools.PowerUpToUpgrade(type);
                int currentLevel = player.Charac.GetUpgradeLevel(upgradeType);
                // Max keeps higher upgrade levels, so a first pickup only raises 0 to 1.
                player.Charac.SetLevel(upgradeType, Mathf.Max(currentLevel, 1));

                // Reports 100 for each listed type; other types are only unlocked.
                switch (type)
                {
                    case PowerUpType.Magnetor:
                        SocialManager.Instance.ReportAchievement("ACHIEVEMENT_MAGNETOR_ID", 100);
                        break;
                    case PowerUpType.Destructor:
                        SocialManager.Instance.ReportAchievement("ACHIEVEMENT_DESTRUCTOR_ID", 100);
                        break;
                    case PowerUpType.Meteor:
                        SocialManager.Instance.ReportAchievement("ACHIEVEMENT_METEOR_ID", 100);
                        break;
                    case PowerUpType.Propulsor:
                        SocialManager.Instance.ReportAchievement("ACHIEVEMENT_PROPULSOR_ID", 100);
                        break;
                    case PowerUpType.esquivator:
                        SocialManager.Instance.ReportAchievement("ACHIEVEMENT_ESQUIVATOR_ID", 100);
                        break;
                }
                    
            }
        }
    }

    public void OnPatternFinished()
    {
        m_patternFinished++;
        ObscuredPrefs.SetInt("PatternFinished", m_patternFinished);
    }
}
