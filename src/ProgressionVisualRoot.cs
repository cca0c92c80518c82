/*
 * Draws the progression track. On Awake it marks the markers up to the best wave reached and
 * places a pointer by best distance; BuildDaily instead shows three stars per challenge day and
 * points at today. While the saved mode is the daily challenge, Update replaces the best-distance
 * text with a countdown to the next day.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProgressionVisualRoot : MonoBehaviour
{
	public void Awake()
	{		
		this.BuildProgression();
	}

	private void Update()
	{
		if (LocalSaveData.instance.GameMode == LevelState.DailyChallenge)
		{
			DateTime utc7Date = DailyChallengeManager.GetUTC7Date();
			// Time left until the next midnight of the date from GetUTC7Date, shown as two-digit
			// fields; 5 h 3 min 9 s reads 05:03:09.
			DateTime nextMidnight = utc7Date.Date.AddDays(1.0);
			TimeSpan timeLeft = nextMidnight - utc7Date;
			this.BestText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeLeft.Hours,timeLeft.Minutes,timeLeft.Seconds);
		}
	}

    public void BuildProgression()
	{
		this.TopRenderer.sprite = this.MeteorSprite;
		this.StarRoot.SetActive(false);
		float bestRun = ObscuredPrefs.GetFloat("BestRun", 0f);
        this.BestText.text = PlanetTools.GetReadableInt((int)bestRun) + " m";
        // The saved wave plus one is the number of markers treated as reached; marker 0 always is,
        // and the last renderer is left unchanged.
        int reachedCount  = ObscuredPrefs.GetInt("BestWave")+1;
		this.Renderers[0].sprite = this.ReachedSprite;
		for (int i = 1; i < this.Renderers.Count-1; i++)
		{
			if (reachedCount > i)
			{
				this.Renderers[i].sprite = this.ReachedSprite;
			}
			else
			{
				this.Renderers[i].sprite = this.LockedSprite;
			}
		}
		// With no best run recorded, the pointer is hidden.
		if (bestRun == 0f)
		{
			this.ProgressionRoot.SetActive(false);
		}
		else
		{
			int minMeter = PlanetTools.MeterfromPattern(reachedCount - 1,0,0);
			int maxMeter = PlanetTools.MeterfromPattern(reachedCount,0,0);
			// t is the fraction of the way from the current wave's starting distance to the next;
			// bounds of 100 and 300 with a best of 250 give t = 0.75.
			float t = 1f -  (maxMeter - bestRun) / (maxMeter - minMeter);
			this.ProgressionRoot.transform.position = Vector3.Lerp(this.Renderers[reachedCount-1].transform.position, this.Renderers[reachedCount].transform.position, t);
		}
	}

	public void BuildDaily(List<int> dailySucces, int todayID)
	{
		this.StarRoot.SetActive(true);
		this.TopRenderer.sprite = this.BoulonSprite;
		this.ProgressionRoot.SetActive(true);
		this.Renderers[0].sprite = this.ReachedSprite;
		for (int i = 0; i < this.Renderers.Count - 1; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				// dailySucces[i] is how many of day i's three stars are lit; star j of day i is
				// Stars[i * 3 + j], so day 2's second star is index 7.
				if (dailySucces[i] > j)
				{
					this.Stars[i * 3 + j].gameObject.SetActive(true);
				}
				else
				{
					this.Stars[i * 3 + j].gameObject.SetActive(false);
				}
				// Days after todayID show as locked; earlier days and today use StarRootSprite.
				if (i > todayID)
				{
					this.Renderers[i].sprite = this.LockedSprite;
				}
				else
				{
					this.Renderers[i].sprite = this.StarRootSprite;
				}
			}
		}
		this.ProgressionRoot.transform.position = this.Renderers[todayID].transform.position;
	}


	public Sprite ReachedSprite;

	public Sprite LockedSprite;

	public List<SpriteRenderer> Renderers;

	public Text BestText;

	public GameObject ProgressionRoot;

	public GameObject BestRoot;

	[Header("Daily")]
	public List<SpriteRenderer> Stars;

	public GameObject StarRoot;

	public Sprite StarRootSprite;

	[Header("Top")]
	public SpriteRenderer TopRenderer;

	public Sprite MeteorSprite;

	public Sprite BoulonSprite;

}
