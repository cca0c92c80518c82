/*
 * Plans the pattern sequence of a daily challenge wave. Initialise draws a fuel count and places
 * FUEL and NONE bonuses at random positions, adding NONE at both ends. It then picks one pattern
 * for each Difficulties entry from PatternManager, drawing every choice from the given
 * System.Random. GetNextPatternID reads that plan by index, while GetNextPatternBonus picks fuel
 * separately from a running chance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DailyChallengeDifficultyRange {
	public int MinDifficulty;
	public int MaxDifficulty;
}

[System.Serializable]
public class DailyChallengeWave  {
	[HideInInspector]
	public int CoinValue = 1;
	[HideInInspector]
	public int CollectibleCount = 0;
	[Header("Patterns")]
	public List<DailyChallengeDifficultyRange> Difficulties;

	// Extra
	[Header("Fuel")]
	public int minCollectible = 2;
	public int maxCollectible = 8;
	

	// Internal
	private List<PatternInfo> m_bonusByPatternID;

	private float m_fuelCurrentPercent;
	private float m_fuelSpawned;

	public void Initialise(System.Random r, PatternManager manager)
	{
		if (Difficulties.Count == 0)
			return;
		// Only the entries between the first and last can carry a bonus, so 10 ranges give 8
		// slots.
		int patternCount = Difficulties.Count - 2;

		List<BonusType> patternBonus = new List<BonusType> ();
		// With min 2, max 8 and a draw of 0.5 this gives 5 fuel patterns, capped at patternCount.
		int fuelCount = Mathf.Min(patternCount, (int)(minCollectible + r.NextDouble() * (maxCollectible - minCollectible)));

		int nbNoBonus = patternCount - fuelCount;
		for (int i = 0; i < nbNoBonus; ++i) {
			BonusType bonus = BonusType.NONE;
			patternBonus.Insert ((int)(r.NextDouble() * patternBonus.Count), bonus);
		}

		for (int i = 0; i < fuelCount; ++i) {
			BonusType bonus = BonusType.FUEL;
			int index =(int)(r.NextDouble() * patternBonus.Count); 
			CollectibleCount += 3;
			patternBonus.Insert (index, bonus);
		}

		// Padding makes the list one entry per range: 3 NONE + 5 FUEL + 1 at the front + 1 at the
		// back = 10.
		patternBonus.Insert(0,BonusType.NONE);
		for (int i = 0; i < Difficulties.Count - patternCount - 1; ++i)
			patternBonus.Add (BonusType.NONE);

		m_bonusByPatternID = new List<PatternInfo> ();
		for (int i = 0; i < patternBonus.Count; ++i) {
			
			// Next excludes its upper bound, so the +1 makes MaxDifficulty reachable.
			int diff = r.Next(Difficulties [i].MinDifficulty, Difficulties [i].MaxDifficulty + 1);
			m_bonusByPatternID.Add(manager.GetSpecificPattern(diff, r, patternBonus [i]));
		}
		
	}

	public PatternInfo GetNextPatternID(int patternID)
	{
		// An index past the end reuses the last planned pattern.
		if (patternID >= m_bonusByPatternID.Count)
			return m_bonusByPatternID[m_bonusByPatternID.Count -1];
		return m_bonusByPatternID[patternID];
	}

	public BonusType GetNextPatternBonus(System.Random r)
	{
		int patternCount = Difficulties.Count - 2;
		m_fuelCurrentPercent += 1.0f *  ((minCollectible + maxCollectible) / 2f) * (1f/ patternCount);
		float fuelChoice =  (float)(m_fuelCurrentPercent +  r.NextDouble());
		if (fuelChoice >= 1f && m_fuelSpawned < maxCollectible)
		{
			m_fuelCurrentPercent = 0f;
			m_fuelSpawned++;
			return BonusType.FUEL;
		}
		return BonusType.NONE;
	}
}
