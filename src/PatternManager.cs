/*
 * Indexes the Patterns list by difficulty and hands out patterns without replacement. Awake builds
 * two lookups keyed by difficulty 0–100, each with a full list and a consumable eligible copy. One
 * lookup is keyed by PowerUpType and holds patterns with no bonus. The other is keyed by every
 * BonusType except NONE and holds patterns of any power type. The Get methods fall back to the
 * nearest lower difficulty that has patterns, remove their pick from the eligible pool, and refill
 * the pool from the full list once it is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[ExecuteInEditMode]
public class PatternManager : MonoBehaviour {

	[Header("Patterns")]
	public bool RebuildPatternList;
	public string PatternFolder;
	public List<PatternInfo> Patterns;

	[Header("Patterns Special")]
	public PatternInfo ShipPattern;
	public PatternInfo PowerUpPattern;
	public PatternInfo MeteorPattern;
	public PatternInfo CreditPattern;

	[Header("Gamebricks")]
    public List<Planet> PlanetList;
	public List<BaseEnemy> EnemyList;
	public List<GameObject> CollectibleList;
	public Ship Ship;

	// Dictionnary
	private Dictionary<PowerUpType, Dictionary<int, List<PatternInfo>>> m_allPatternDictionnary;
	/// <summary>
	/// The eligible pools hold the patterns at each difficulty that have not been handed out yet,
	/// and the Get methods remove from them.
	/// </summary>
	private Dictionary<PowerUpType, Dictionary<int, List<PatternInfo>>> m_EligiblePatternDictionnary;

	/// <summary>
	/// Same layout keyed by bonus type. NONE has no entry, so callers route NONE to the power-type
	/// lookup.
	/// </summary>
	private Dictionary<BonusType, Dictionary<int, List<PatternInfo>>> m_conditionnalPatternDictionnary;
	private Dictionary<BonusType, Dictionary<int, List<PatternInfo>>> m_eligibleConditionnalPatternDictionnary;

	#region Runtime
	
	public void Awake () {
		// The component also runs in edit mode, but the lookups are built only in play mode.
		if (!Application.isPlaying)
        return;

		m_allPatternDictionnary = new Dictionary<PowerUpType, Dictionary<int, List<PatternInfo>>>();
		m_EligiblePatternDictionnary = new Dictionary<PowerUpType, Dictionary<int, List<PatternInfo>>>();

		foreach(PowerUpType type in System.Enum.GetValues(typeof(PowerUpType)))
		{
			Dictionary<int, List<PatternInfo>> allByDifficulty = new Dictionary<int, List<PatternInfo>>();
			Dictionary<int, List<PatternInfo>> eligibleByDifficulty = new Dictionary<int, List<PatternInfo>>();
			// Normal Pattern
			for (int difficulty = 0; difficulty <= 100; difficulty++)
			{
				// Only bonus-free patterns go here. A difficulty with no match gets no key, and
				// the fallback walk relies on that.
				List<PatternInfo> pList = Patterns.Where((p) => p.Difficulty == difficulty && p.PowerType == type && p.Bonus == BonusType.NONE).ToList();
				if(pList.Count > 0)
				{
					allByDifficulty.Add(difficulty, pList);
					// PointFToPoint returns its input, so ConvertAll yields a separate list of the
					// same references; removing from it leaves the full list intact.
					eligibleByDifficulty.Add(difficulty, pList.ConvertAll(p => PointFToPoint(p)));
				}
			}
			m_allPatternDictionnary.Add(type, allByDifficulty);
			m_EligiblePatternDictionnary.Add(type, eligibleByDifficulty);
		}

		m_conditionnalPatternDictionnary = new Dictionary<BonusType, Dictionary<int, List<PatternInfo>>>();
		m_eligibleConditionnalPatternDictionnary = new Dictionary<BonusType, Dictionary<int, List<PatternInfo>>>();

		foreach(BonusType type in System.Enum.GetValues(typeof(BonusType)))
		{
			if (type == BonusType.NONE)
				continue;
			Dictionary<int, List<PatternInfo>> allByDifficulty = new Dictionary<int, List<PatternInfo>>();
			Dictionary<int, List<PatternInfo>> eligibleByDifficulty = new Dictionary<int, List<PatternInfo>>();
			for (int difficulty = 0; difficulty <= 100; difficulty++)
			{
				// Bonus patterns are grouped regardless of PowerType, and patterns with a
				// difficulty outside 0–100 are never indexed.
				List<PatternInfo> pList = Patterns.Where((p) => p.Difficulty == difficulty && p.Bonus == type).ToList();
				if(pList.Count > 0)
				{
					allByDifficulty.Add(difficulty, pList);
					eligibleByDifficulty.Add(difficulty, pList.ConvertAll(p => PointFToPoint(p)));
				}
			}
			m_conditionnalPatternDictionnary.Add(type, allByDifficulty);
			m_eligibleConditionnalPatternDictionnary.Add(type, eligibleByDifficulty);
		}
	}

	public PatternInfo GetSpecificPattern(int difficulty, System.Random random) {
		// Walks down to the nearest difficulty that has patterns. With keys 3 and 5, a request for
		// 7 uses 5, while a request for 2 stops at 0 and fails.
		for (; difficulty > 0 && !m_allPatternDictionnary[PowerUpType.None].ContainsKey(difficulty); --difficulty);

		if (!m_allPatternDictionnary[PowerUpType.None].ContainsKey(difficulty))
		{
			Debug.LogError("No pattern for this diffculty = " + difficulty);
			return null;
		}

		// Once every pattern at this difficulty has been handed out, the pool is refilled, so
		// picks repeat only after a full cycle.
		if (m_EligiblePatternDictionnary[PowerUpType.None][difficulty].Count == 0)
			m_EligiblePatternDictionnary[PowerUpType.None][difficulty] = new List<PatternInfo>(m_allPatternDictionnary[PowerUpType.None][difficulty]).ConvertAll(p => PointFToPoint(p));

		List<PatternInfo> eligiblePatterns = m_EligiblePatternDictionnary[PowerUpType.None][difficulty];

		// The PowerUpType.None pools are shared with GetRandomPattern, so calls to either method
		// use up the same patterns.
		int n = random.Next(eligiblePatterns.Count);
		PatternInfo pInfo = eligiblePatterns[n];
		m_EligiblePatternDictionnary[PowerUpType.None][difficulty].RemoveAt(n);

		return pInfo;
	}

	public PatternInfo GetSpecificPattern(int difficulty, System.Random random, BonusType bonus){
		if (bonus == BonusType.NONE)
			return GetSpecificPattern(difficulty, random);
		// Kept for the log, because the walk below lowers difficulty.
		int currentDifficulty = difficulty;
		for (; difficulty > 0 && !m_conditionnalPatternDictionnary [bonus].ContainsKey (difficulty);--difficulty);

		if (!m_conditionnalPatternDictionnary[bonus].ContainsKey(difficulty))
		{
			Debug.Log("NO Pattern for: " + currentDifficulty + " : " + bonus);
			return null;
		}

		if (m_eligibleConditionnalPatternDictionnary[bonus][difficulty].Count == 0)
			m_eligibleConditionnalPatternDictionnary[bonus][difficulty] = new List<PatternInfo>(m_conditionnalPatternDictionnary[bonus][difficulty]).ConvertAll(p => PointFToPoint(p));

		List<PatternInfo> eligiblePatterns = m_eligibleConditionnalPatternDictionnary[bonus][difficulty];

        int n = random.Next(eligiblePatterns.Count);
		PatternInfo pInfo = eligiblePatterns[n];
		m_eligibleConditionnalPatternDictionnary [bonus] [difficulty].RemoveAt (n);

		return pInfo;
	}

	public PatternInfo GetRandomPattern(int difficulty)
	{
		return GetRandomPattern(difficulty, PowerUpType.None);
	}
	public PatternInfo GetRandomPattern(int difficulty, PowerUpType power)
	{
		int currentDifficulty = difficulty;
		for (; difficulty > 0 && !m_allPatternDictionnary[power].ContainsKey(difficulty); --difficulty);

		if (!m_allPatternDictionnary[power].ContainsKey(difficulty))
		{
			Debug.Log("NO Pattern for: " + currentDifficulty + " : " + power);
			return null;
		}

		if (m_EligiblePatternDictionnary[power][difficulty].Count == 0)
			m_EligiblePatternDictionnary[power][difficulty] = new List<PatternInfo>(m_allPatternDictionnary[power][difficulty]).ConvertAll(p => PointFToPoint(p));

		List<PatternInfo> eligiblePatterns = m_EligiblePatternDictionnary[power][difficulty];

		// Random.value can reach 1, so the clamp keeps n below Count: 3 entries and 1.0 give 3,
		// which is clamped to 2.
		int n = Mathf.Min((int)(eligiblePatterns.Count * Random.value), eligiblePatterns.Count - 1);
		PatternInfo pInfo = eligiblePatterns[n];
		m_EligiblePatternDictionnary[power][difficulty].RemoveAt(n);

		return pInfo;
	}
    /// <summary>
    /// Returns its argument unchanged and serves as the ConvertAll converter, so each pool becomes
    /// a new list.
    /// </summary>
    public static PatternInfo PointFToPoint(PatternInfo pf)
    {
        return pf;
    }
	public PatternInfo GetRandomPattern(int difficulty, BonusType bonus){
		// NONE has no conditional entry, so this falls back to bonus-free patterns with no
		// power-up.
		if (bonus == BonusType.NONE)
			return GetRandomPattern(difficulty, PowerUpType.None);

		int currentDifficulty = difficulty;
		for (; difficulty > 0 && !m_conditionnalPatternDictionnary[bonus].ContainsKey(difficulty); --difficulty);

		if (!m_conditionnalPatternDictionnary[bonus].ContainsKey(difficulty))
		{
			Debug.Log("NO Pattern for: " + currentDifficulty + " : " + bonus);
			return null;
		}

		if (m_eligibleConditionnalPatternDictionnary[bonus][difficulty].Count == 0)
			m_eligibleConditionnalPatternDictionnary[bonus][difficulty] = new List<PatternInfo>(m_conditionnalPatternDictionnary[bonus][difficulty]).ConvertAll(p => PointFToPoint(p));

		List<PatternInfo> eligiblePatterns = m_eligibleConditionnalPatternDictionnary[bonus][difficulty];

		int n = Mathf.Min((int)(eligiblePatterns.Count * Random.value), eligiblePatterns.Count - 1);
		PatternInfo pInfo = eligiblePatterns[n];
		m_eligibleConditionnalPatternDictionnary[bonus][difficulty].RemoveAt(n);

		return pInfo;
	}

	#endregion
	
	#region Editor

    public void Update () {
	}
    #endregion
}
