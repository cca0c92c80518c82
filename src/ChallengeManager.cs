/*
 * Keeps three active challenges drawn at random from the Challenges list, and tracks their
 * progress and the player's star total. Initialise must run first: it builds the action index,
 * restores saved challenges from the "CurentChallenge" string and fills any empty slots. Gameplay
 * events go through OnActionPerformed, which adds to each active challenge counting that action
 * and then saves. Collecting or rejecting a challenge draws a replacement into the same slot.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using ObscuredTypes = CodeStage.AntiCheat.ObscuredTypes;

[CreateAssetMenu(fileName = "ChallengeManager", menuName = "ScriptableObjects/ChallengeManager", order = 2)]
public class ChallengeManager : ScriptableObject
{
    public List<ChallengeData> Challenges;
    public const int CHALLENGE_COUNT = 3;

    [System.NonSerialized]
    [HideInInspector]
    public int StarCount;

    private List<Challenge> m_activeChallenges;

    /// <summary>
    /// Maps an active challenge's id to its slot in m_activeChallenges.
    /// </summary>
    private Dictionary<int, int> m_IdToOrder;
    private Dictionary<ChallengeAction, List<int>> m_actionToID;

    public void Initialise()
    {
        BuildDatas();

        m_IdToOrder = new Dictionary<int, int>();
        m_activeChallenges = new List<Challenge>();

        StarCount = ObscuredTypes.ObscuredPrefs.GetInt("ChallengeStar", 0);
        string savedChallenges = ObscuredTypes.ObscuredPrefs.GetString("CurentChallenge", "[]");
        System.StringSplitOptions options = System.StringSplitOptions.RemoveEmptyEntries;
        // The saved string holds "[id,count];" entries. "[4,12];" splits into "[4,12]" and then
        // into "", "4", "12", "", so fields[1] is the id and fields[2] the count. The default "[]"
        // gives an empty id, which fails to parse and is skipped.
        string[] entries = savedChallenges.Split(new[] { ';' }, options);

        for (int i = 0; i < entries.Length; i++)
        {
            string entry = entries[i];
            string[] fields = entry.Split(new[] { '[', ']', ',' });


            int id = 0;
            if (int.TryParse(fields[1], out id))
            {
                int data = 0;

                int.TryParse(fields[2], out data);
                Challenge c = GetChallenge(id);
                // Drops saved ids that have no matching definition.
                if (c == null)
                {
                    continue;
                }
                c.curentDataCount = data;
                c.OnStartRun();
                m_activeChallenges.Add(c);
                m_IdToOrder.Add(c.Data.Id, i);
            }

        }
        // Fills any slots still empty after loading, up to CHALLENGE_COUNT, with newly drawn
        // challenges.
        for (int i = m_activeChallenges.Count; i < CHALLENGE_COUNT; ++i)
        {
            InsertNewChallenge(i);
        }
    }

    private void BuildDatas()
    {
        // Groups definition ids by action, so one action can advance several definitions.
        m_actionToID = new Dictionary<ChallengeAction, List<int>>();
        foreach (var item in Challenges)
        {
            if (!m_actionToID.ContainsKey(item.Action))
                m_actionToID.Add(item.Action, new List<int>());
            m_actionToID[item.Action].Add(item.Id);
        }
    }

    private void InsertNewChallenge(int index)
    {
        int id = -1;
        bool hasPassCondition = false;

        int currentBestLevel = ObscuredTypes.ObscuredPrefs.GetInt("BestWave");

        // Keeps redrawing until the definition exists, the best wave reaches its LevelConstraint,
        // and no active challenge has the same action.
        while (id < 0 || !hasPassCondition)
        {
            hasPassCondition = true;
            // Random.value can be 1, so draws range from 0 to Count. Draws are used as ids, and
            // any without a definition are redrawn.
            id = (int)(Random.value * Challenges.Count);
            Challenge c = GetChallenge(id);
            if (c == null)
            {
                hasPassCondition = false;
                continue;
            }
            if (currentBestLevel < c.Data.LevelConstraint)
            {
                hasPassCondition = false;
                continue;
            }
            foreach (Challenge cc in m_activeChallenges)
            {
                if (c.Data.Action == cc.Data.Action)
                {
                    hasPassCondition = false;
                    continue;
                }
            }

        }

        AddChallenge(id, index);
    }


    public int GetLevel(out int localStarCount)
    {
        return GetLevel(out localStarCount, StarCount);
    }

    /// <summary>
    /// Spends stars level by level and returns the first level it can't pay for, with the remainder
    /// in localStarCount. With 7 stars, level 1 costs 3 (4 left) and level 2 costs 3 (1 left), so
    /// the result is level 3 with 1 star. Past level 100 the level wraps back to 1.
    /// </summary>
    public int GetLevel(out int localStarCount, int ownStars)
    {
        localStarCount = ownStars;

        int level = 1;

        while (localStarCount >= GetStarForLevel(level))
        {
            localStarCount -= GetStarForLevel(level);
            level++;
            if (level > 100)
            {
                level = 1;
            }
        }

        return level;
    }

    /// <summary>
    /// Same walk as above, but the remainder is not returned.
    /// </summary>
    public int GetLevel(int stars)
    {
        int level = 1;

        while (stars >= GetStarForLevel(level))
        {
            stars -= GetStarForLevel(level);
            level++;
            if (level > 100)
            {
                level = 1;
            }
        }

        return level;
    }

    public int GetStarForLevel(int level)
    {
        // Levels 1–5 cost 3 stars, rising by one every 5 levels to 10 at level 40. Levels 41–50
        // cost 11, and the cost then rises by one every 10 levels.
        if (level < 41)
        {
            return (level - 1) / 5 + 3;
        }
        return (level - 1) / 10 + 7;
    }


    private void AddChallenge(int challengeId, int index)
    {
        // Inserting shifts later challenges, so the id-to-slot map is rebuilt from scratch.
        m_activeChallenges.Insert(index, GetChallenge(challengeId));
        SaveChallenges();
        m_IdToOrder.Clear();
        for (int i = 0; i < m_activeChallenges.Count; ++i)
        {
            Challenge c = m_activeChallenges[i];
            m_IdToOrder.Add(c.Data.Id, i);
        }
    }

    public Challenge GetChallengeAt(int i)
    {
        return m_activeChallenges[i];
    }

    private void SaveChallenges()
    {
        StringBuilder builddata = new StringBuilder();
        foreach (Challenge c in m_activeChallenges)
        {
            builddata.Append('[');
            // Writes the same "[id,count];" format that Initialise parses.
            builddata.Append(c.Data.Id + "," + c.curentDataCount);
            builddata.Append(']');
            builddata.Append(';');
        }
        SaveManager.instance.SetString("CurentChallenge", builddata.ToString());
        SaveManager.instance.SetInt("ChallengeStar", StarCount);
    }

    public Challenge GetChallenge(int id)
    {
        foreach (ChallengeData cd in Challenges)
        {
            // Builds a new Challenge with zero progress on every call.
            if (cd.Id == id)
                return new Challenge(cd);
        }
        Debug.Log("can t find challenge: " + id);
        return null;
    }

    public Challenge GetActiveChallenge(int id)
    {
        if (m_IdToOrder.ContainsKey(id))
        {
            return m_activeChallenges[m_IdToOrder[id]];
        }
        return null;
    }

    private void OnActionPerformed(ChallengeAction action, int count)
    {
        // Daily challenge runs never advance challenges, and nothing advances while
        // StoryProgression is 2 or less.
        if (LocalSaveData.instance.GameMode == LevelState.DailyChallenge)
            return;

        int storyState = ObscuredTypes.ObscuredPrefs.GetInt("StoryProgression", 0);

        if (storyState <= 2)
            return;

        // The action must belong to at least one definition, because indexing the dictionary
        // throws otherwise.
        foreach (int i in m_actionToID[action])
        {
            AddDataToChallenge(i, count);
        }
    }

    private void AddDataToChallenge(int id, int count)
    {
        Challenge c = GetActiveChallenge(id);
        if (c != null)
        {
            c.AddData(count);
            SaveChallenges();
        }
    }

    private void OnActionCleared(ChallengeAction action)
    {
        // Unlike OnActionPerformed, clearing also happens in daily challenge mode.
        int storyState = ObscuredTypes.ObscuredPrefs.GetInt("StoryProgression", 0);

        if (storyState <= 2)
            return;

        foreach (int i in m_actionToID[action])
        {
            ClearDataToChallenge(i);
        }
    }

    private void ClearDataToChallenge(int id)
    {
        Challenge c = GetActiveChallenge(id);
        if (c != null)
        {
            c.SetData(0);
            SaveChallenges();
        }
    }




    public bool HasCompleteChallenge()
    {
        foreach (Challenge c in m_activeChallenges)
        {
            if (c.curentDataCount >= c.Data.Datatreshold)
                return true;
        }
        return false;
    }

    public void CollectChallengeAt(int i)
    {
        Challenge c = m_activeChallenges[i];
        int id = c.Data.Id;

        // Adds the stars before saving, so the new total is stored along with the replacement
        // challenge.
        StarCount += c.Data.StarReward;
        m_IdToOrder.Remove(c.Data.Id);
        m_activeChallenges.RemoveAt(i);

        InsertNewChallenge(i);

        SaveChallenges();

        string customEventName = "CollectChallenge";

        var eventData = new Dictionary<string, object>();

        eventData.Add("BotCount", ObscuredTypes.ObscuredPrefs.GetInt("BotCount", 0).ToString());
        eventData.Add("ChallengeID", id);
        eventData.Add("level", ObscuredTypes.ObscuredPrefs.GetInt("BestWave", 0));

        UnityEngine.Analytics.Analytics.CustomEvent(customEventName, eventData);
    }

    public void RejectChallenge(int i)
    {
        Challenge c = m_activeChallenges[i];
        m_IdToOrder.Remove(c.Data.Id);
        m_activeChallenges.RemoveAt(i);

        InsertNewChallenge(i);

        SaveChallenges();
    }

    public void OnMineDestroy()
    {
        OnActionPerformed(ChallengeAction.ECLATOR_MINE_DESTROY, 1);
    }

    public void OnBotKilled()
    {
        OnActionPerformed(ChallengeAction.BOT_KILL, 1);
    }

    public void OnMagnetorCollected()
    {
        OnActionPerformed(ChallengeAction.MAGNETOR_COLLECTED, 1);
    }

    public void OnPlanetDestroyed()
    {
        OnActionPerformed(ChallengeAction.PLANETE_DESTROYED, 1);
    }

    public void OnCoinCollected(int coin)
    {
        OnActionPerformed(ChallengeAction.COIN_COLLECTED, coin);
    }

    public void OnAsteroidDestroy()
    {
        OnActionPerformed(ChallengeAction.ASTEROID_DESTROYED, 1);
    }

    public void OnPerfect()
    {
        OnActionPerformed(ChallengeAction.PERFECT, 1);
    }

    public void OnPerfectStart()
    {
        OnActionPerformed(ChallengeAction.PERFECT_START, 1);
    }

    public void OnTakeOff()
    {
        OnActionPerformed(ChallengeAction.INITIAL_START, 1);
    }

    public void OnOpenLootBox()
    {
        OnActionPerformed(ChallengeAction.LOOTBOX, 1);
    }

    public void OnShieldConsume()
    {
        OnActionPerformed(ChallengeAction.SHIELD_BROKEN, 1);
    }

    public void OnReactorConsume()
    {
        OnActionPerformed(ChallengeAction.REACTOR_USED, 1);
    }

    public void OnLand()
    {
        OnActionPerformed(ChallengeAction.LANDING, 1);
    }

    public void OnBumperUsed()
    {
        OnActionPerformed(ChallengeAction.BUMPER, 1);
    }

    public void OnPowerupCollected()
    {
        OnActionPerformed(ChallengeAction.POWERUP_COLLECTED, 1);
        // Counts toward both the lifetime total and the single-run total that OnJumpStart resets.
        OnActionPerformed(ChallengeAction.ONE_RUN_POWERUP_COLLECTED, 1);
    }

    public void OnJumpStart()
    {
        OnActionCleared(ChallengeAction.ONE_RUN_POWERUP_COLLECTED);
    }

    public void OnFuelCollect()
    {
        OnActionPerformed(ChallengeAction.FUEL_COLLECTED, 1);
    }

    public void CheatChallenge()
    {
        foreach (Challenge c in m_activeChallenges)
        {
            // Sends each threshold through OnActionPerformed, so the same mode and story checks
            // apply.
            OnActionPerformed(c.Data.Action, c.Data.Datatreshold);
        }
    }
}
