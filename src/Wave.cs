/*
 * Plans which bonus each pattern of a wave carries. Initialise draws power-up and fuel counts and
 * places them among NONE entries at random positions, adding NONE at both ends.
 * GetNextPatternBonus(int) reads that plan by index, while the parameterless overload decides on
 * each call from running chances. Daily challenge waves get no power-ups and leave
 * LootboxSpawnPercent unchanged; other waves raise it to at least 0.75.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Wave
{
	[Header("Reward")]
	public int CoinValue = 1;
	[Header("Patterns")]
	public List<int> Difficulties;

	// Extra
	[Header("Fuel")]
	public int minFuel = 2;
	public int maxFuel = 8;
	[Header("P UP")]
	public int minPup = 1;
	public int maxPup = 2;
	[Header("HyperJump")]
	public float FuelRemovedPerAsteroid = 1;
	public int BeltCount = 10;
	public int GoldPerLine = 2;
	public int MeteorPerLine = 12;

	[HideInInspector]
	public bool DailyChallenge;

	// Internal
	private List<BonusType> m_bonusByPatternID;

	private float m_fuelCurrentPercent;
	private float m_fuelSpawned;

	private float m_pUpCurrentPercent;
	private float m_pupSpawned;	


	public void Initialise(int unlockedPUpCount)
	{
		int patternCount = Difficulties.Count - 2;
		m_bonusByPatternID = new List<BonusType>();

		if (!DailyChallenge)
			LootboxManager.instance.LootboxSpawnPercent = Mathf.Max(LootboxManager.instance.LootboxSpawnPercent, 0.75f);

		// With minPup 1, maxPup 2 and a value of 0.6 this gives 1 + 1.2, so 2 power-ups.
		int ppupCount = DailyChallenge ? 0 : (int)(minPup + Random.value * (maxPup - minPup + 1));
		int fuelCount = (int)(minFuel + Random.value * (maxFuel - minFuel));

		// With 12 difficulties, 10 slots minus 2 power-ups and 5 fuel leaves 3 NONE, and the
		// padding brings the list back to 12.
		int nbNoBonus = patternCount - ppupCount - fuelCount;
        for (int i = 0; i < nbNoBonus; ++i)
		{
			BonusType bonus = BonusType.NONE;
			m_bonusByPatternID.Insert ((int)(Random.value * m_bonusByPatternID.Count),bonus);
		}

        for (int i = 0; i < fuelCount; ++i)
		{
			BonusType bonus = BonusType.FUEL;
			m_bonusByPatternID.Insert ((int)(Random.value * m_bonusByPatternID.Count),bonus);
		}

        for (int i = 0;i < ppupCount; ++i)
        {
			BonusType bonus = BonusType.POWERUP;
			// Only the first power-up can become a lootbox, and only if one is needed when
			// Initialise runs.
			if (LootboxManager.instance.NeedLootbox() && i == 0)
				bonus = BonusType.LOOTBOX;
			m_bonusByPatternID.Insert ((int)(Random.value * m_bonusByPatternID.Count),bonus);
        }

		m_bonusByPatternID.Insert(0,BonusType.NONE);
       for (int i = 0; i < Difficulties.Count - patternCount - 1; ++i)
            m_bonusByPatternID.Add (BonusType.NONE);
	}

	public BonusType GetNextPatternBonus(int patternID)
	{
		if (patternID >= m_bonusByPatternID.Count)
			return BonusType.NONE;
		// A planned lootbox becomes a power-up if it is no longer needed when read.
		if (!LootboxManager.instance.NeedLootbox() && m_bonusByPatternID[patternID] == BonusType.LOOTBOX)
			return BonusType.POWERUP;
		return m_bonusByPatternID[patternID];
	}
	
	public BonusType GetNextPatternBonus()
	{
		int patternCount = Difficulties.Count - 2;
		// Each call adds the average count divided by the slot count, e.g. (1+2)/2/10 = 0.15. A
		// bonus is given once this sum plus a random value reaches 1, up to the max counts.
		m_pUpCurrentPercent += 1.0f *  ((minPup + maxPup) / 2f) * (1f/ patternCount);
		float pUpChoice =  m_pUpCurrentPercent +  Random.value;
		if (pUpChoice >= 1f && m_pupSpawned < maxPup)
		{
			m_pupSpawned++;
			m_pUpCurrentPercent = 0f;
			m_fuelCurrentPercent += 1.0f *  ((minFuel + maxFuel) / 2f) * (1f/ patternCount);
			return BonusType.POWERUP;
		}
		
		m_fuelCurrentPercent += 1.0f *  ((minFuel + maxFuel) / 2f) * (1f/ patternCount);
		float fuelChoice =  m_fuelCurrentPercent +  Random.value;
		if (fuelChoice >= 1f && m_fuelSpawned < maxFuel)
		{
			m_fuelCurrentPercent = 0f;
			m_fuelSpawned++;
			return BonusType.FUEL;
		}
		return BonusType.NONE;
	}
}
