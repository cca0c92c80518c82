/*
 * Per-run state: gold earned, chains of coins collected in order, lootboxes, run time and whether
 * a continue remains. Callbacks tell listeners about gold changes, perfect chains and lootboxes.
 * The run time is passed to AdManager when the run stops.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;

public class RunInformation
{
    private float m_gold = 0;

    public System.Action OnGoldChange;
    public System.Action OnPerfect;
    public System.Action OnCollectLootbox;
    public string DeathrReason;

    private int m_previouseCoinId;
    private int m_patternID;
    public bool CanContinue = true;
    private int m_lootboxCount = 0;
    private float m_runTime = 0;

    public RunInformation()
    {

    }

    public int GetRunGold()
    {
        // Gold is kept as a float and truncated here, e.g. 12.7 reads as 12.
        return (int)m_gold;
    }


    public void ModifyGold(float variation, bool isPerfect = false)
    {
        m_gold += variation;

        if (OnGoldChange != null)
            OnGoldChange();

        if (isPerfect)
        {

        }
    }

    public void AttractGold(Coin coin, int coinID = -1, int patternID = -1, bool isEndOfPattern = false)
    {
        // Coins without a pattern never affect the chain.
        if (patternID == -1)
            return;
        if (m_patternID == patternID || m_patternID == -1)
        {
            // After OnLand, the chain holds only while coin ids arrive as 0, 1, 2 and so on within
            // one pattern; reaching the end coin this way marks that coin perfect.
            if (coinID == m_previouseCoinId + 1)
            {
                m_previouseCoinId = coinID;
                if (isEndOfPattern)
                {
                    coin.IsPerfect = true;
                    if (OnPerfect != null)
                        OnPerfect();
                }
            }
            else
                m_previouseCoinId = -1;

        }
        else
        {
            // A coin from another pattern resets the chain, and since m_patternID then holds the
            // new pattern, its next coin needs id 0 to restart.
            m_previouseCoinId = -1;
        }
        m_patternID = patternID;
    }

    public void OnLand()
    {
        m_previouseCoinId = -1;
        // -1 lets the next pattern's coin 0 start a fresh chain.
        m_patternID = -1;
    }

    public int HasLootbox()
    {
        return m_lootboxCount;
    }

    public void CollectLootbox()
    {
        // Sets the count to one, rather than incrementing it, before notifying.
        m_lootboxCount = 1;
        OnCollectLootbox();
        LootboxManager.instance.OnCollectLootbox();
    }
    public void AddLootBox()
    {
        m_lootboxCount++;
    }

    public void OnContinue()
    {
        // Only one continue per run; the run's gold and lootboxes are cleared.
        CanContinue = false;
        m_lootboxCount = 0;
        m_gold = 0;
    }

    public string GetKillReason(KillReason reason)
    {
        string id = string.Empty;
        // A random variant from Random.value * 4 truncated, e.g. 0.62 gives 2, so ASTEROID yields
        // GO_ASTEROID_002.
        int planetFlavorID = (int)(UnityEngine.Random.value * 4);
        switch (reason)
        {
            case KillReason.ASTEROID:
                id += "GO_ASTEROID_";
                break;
            case KillReason.BIGMOB:
                id += "GO_BIGMOB_";
                break;
            case KillReason.LASER:
                id += "GO_LASER_";
                break;
            case KillReason.MOB:
                id += "GO_MOB_";
                break;
            case KillReason.MOBMOVE:
                id += "GO_MOBMOVE_";
                break;
            case KillReason.SPACE:
                id += "GO_SPACE_";
                break;
        }

        // Unlisted reasons leave the id empty and skip the suffix.
        if (id.Length > 0)
            id += string.Format("{0:D3}", planetFlavorID);
        return TranslationBase.Instance.GetTranslationFor(id);
    }

    public static string GetDailyFinished()
    {
        return TranslationBase.Instance.GetTranslationFor("GO_DAILY_OVER");


    }

    public void OnStartRun()
    {
        m_runTime = 0f;
    }

    public void OnStopRun()
    {
        Debug.Log("Run time: "+m_runTime);
        // The run time is only reported when an AdManager exists.
        if (AdManager.Instance != null)
        {
            AdManager.Instance.OnRunFinished(m_runTime);
        }
    }

    public void AdvanceLocalPlayTime(float dt)
    {
        m_runTime += dt;
    }
}
