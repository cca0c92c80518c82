/*
 * Drives the challenge screen. Each child ChallengeCard is bound to the player's challenge at the
 * same index, and the screen shows the player's level, the stars toward the next level and a
 * blazon chosen by level thresholds. ChallengeCompletRoutine walks the cards in order. For each
 * finished challenge it plays the card animations, advances the level display star by star, grants
 * gold, collects the challenge and shrinks the card. The emptied slots are then rebuilt and grown
 * back. A mouse click during that routine sets a shared skip flag, and a reject confirmed through
 * OnRejectAsked restarts the card.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ChallengeUIRoot : MonoBehaviour
{
	/// <summary>
	/// Pairs a sprite with the level from which it applies; GetBlasonIndex expects entries ordered
	/// by ascending level.
	/// </summary>
	[Serializable]
	public struct Blazon
	{
		public Sprite sprite;
		public int level;
	}
	
	[Header("Level")]
	public Text LevelText;
	public GameObject StarRoot;
	public GameObject LevelStarFX;
	public ParticleSystem[] LevelUpFX;
	public ParticleSystem[] LevelUpNumberFX;
	public ParticleSystem[] BlazonFX;
	public Blazon[] Blazons;
	public Image blazonL;
	public Image blazonR;

	public List<ChallengeToSprite> SpriteList;
	
	/// <summary>
	/// Invoked with the player once a rejected card has been replaced and shown again.
	/// </summary>
	public Action<Player> OnChallengeChange;
	/// <summary>
	/// Receives a message, a confirm action and a cancel action; ReloadRequest invokes it without a
	/// null check, so it has to be assigned before any reload request.
	/// </summary>
	public Action<string, Action, Action> OnRejectAsked;
	[HideInInspector] public bool CanReload;
	
	/// <summary>
	/// Card waiting for reject confirmation, set by ReloadRequest and cleared by OnRejectConfirmed.
	/// </summary>
	ChallengeCard m_rejectCard;
	Player m_player;
	List<ChallengeCard> m_cards;
	
	ChallengeStarUI[] m_stars;
	
	/// <summary>
	/// Set by a click while m_inEnding is true, and read by SkipableWaitCoroutine to cut waits
	/// short.
	/// </summary>
	bool m_skipped;
	bool m_inEnding;

	public void Initialise(Player player)
	{
		m_player = player;
		// Card i is matched to challenge i, so the order of the children in the hierarchy decides
		// which challenge each card shows.
		m_cards = GetComponentsInChildren<ChallengeCard>().ToList();
		for(int i=0;i<m_cards.Count;i++)
			m_cards[i].Initialise(this);

		// Stars must be cached before InitializeLevel, which toggles them.
		m_stars = StarRoot.GetComponentsInChildren<ChallengeStarUI>();
		m_inEnding = false;
		m_skipped = false;
		
		BuildCards();
		InitializeLevel();
	}

	public void RebuildCards(bool initialValue = false)
	{
		BuildCards(initialValue);
	}
	
	void BuildCards(bool initialValue = false)
	{
		for (int i = 0; i < m_cards.Count; i++)
		{
			BuildCard(i, initialValue);
		}
	}

	void BuildCard(int i, bool initialValue = false)
	{
		m_cards[i].SetData(m_player.ChallengeManager.GetChallengeAt(i), initialValue);
		m_cards[i].ResetVisual();
		m_cards[i].AllowReload(CanReload);
	}

	public Sprite GetChallengeVisual(ChallengeAction Action)
	{
		foreach (ChallengeToSprite t in SpriteList)
		{
			if (t.Action == Action)
			{
				return t.Sprite;
			}
		}
		// Falls back to the first entry when no mapping matches the action.
		return SpriteList[0].Sprite;
	}

	void InitializeBlazon(int level)
	{
		int blazonIndex = GetBlasonIndex(level);
		if (Blazons[blazonIndex].sprite != null)
		{
			blazonL.enabled = blazonR.enabled = true;
			blazonL.sprite = blazonR.sprite = Blazons[blazonIndex].sprite;
		}
		else
			blazonL.enabled = blazonR.enabled = false;
	}

	IEnumerator SetBlazon(int level, bool playFX)
	{
		int blazonIndex = GetBlasonIndex(level);
		if (Blazons[blazonIndex].sprite != null)
		{
			blazonL.enabled = blazonR.enabled = true;
			blazonL.sprite = blazonR.sprite = Blazons[blazonIndex].sprite;
		}
		else
			blazonL.enabled = blazonR.enabled = false;

		if (playFX)
		{
			// The effect plays only when this level reaches a higher blazon than the level before
			// it.
			if (blazonIndex > GetBlasonIndex(level - 1))
			{
				yield return SkipableWaitCoroutine(0.25f);
				FXsUtilities.Play(BlazonFX);
			}
		}
	}
	
	/// <summary>
	/// Returns the last entry whose level is at most the given level, ignoring Blazons[0].level;
	/// with levels [0,5,10], level 3 gives 0, level 7 gives 1 and level 12 runs past the loop to
	/// give 2.
	/// </summary>
	int GetBlasonIndex(int level)
	{
		int index = -1;
		for (int i = 1; i < Blazons.Length; i++)
		{
			if (level < Blazons[i].level)
			{
				index = i - 1;
				break;
			}
		}
		if (index < 0)
			index = Blazons.Length - 1;
		return index;
	}

	void InitializeLevel()
	{
		int star;
		int level = m_player.ChallengeManager.GetLevel(out star);
		
		InitializeBlazon(level);
		
		LevelText.text = level.ToString();
		int starToNextLevel = m_player.ChallengeManager.GetStarForLevel(level);
		InitializeStars(starToNextLevel, star);
	}
	
	/// <summary>
	/// Lights starToAdd stars starting at previousLevelStar and rolls over on each level-up; with 3
	/// stars per level, 1 already lit and 4 to add, stars 1 and 2 light, the level rises, and stars
	/// 0 and 1 light in the new row.
	/// </summary>
	IEnumerator BuildLevelCoroutine(int level, int previousLevelStar, int starToAdd)
	{
		int starToNextLevel = m_player.ChallengeManager.GetStarForLevel(level);
		InitializeStars(starToNextLevel, previousLevelStar);

		int starAdded = 0;
		for (int i = 0; i < starToAdd; i++)
		{
			// starAdded is the number of stars spent before the last level-up, which restarts j at
			// 0 in the new row.
			int j = previousLevelStar + i - starAdded;
			m_stars[j].Completed.gameObject.SetActive(true);
			Instantiate(LevelStarFX, m_stars[j].transform.position, Quaternion.identity);
			FMODUnity.RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_Achievement_BigStar_01");
			yield return new WaitForSeconds(0.15f);

			if (j == starToNextLevel - 1)
			{
				level++;
				starToNextLevel = m_player.ChallengeManager.GetStarForLevel(level);
				previousLevelStar = 0;
				starAdded = i + 1;
				
				FMODUnity.RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_Achievement_LevelUp_01");
				FXsUtilities.Play(LevelUpFX);
				yield return new WaitForSecondsRealtime(1);
				FMODUnity.RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_Achievement_Square_Apparition_01");
				FXsUtilities.Play(LevelUpNumberFX);
				LevelText.text = level.ToString();
				yield return SetBlazon(level, true);
				yield return new WaitForSecondsRealtime(0.5f);
				// One loot box is granted for each level gained.
				m_player.OnConsumeItem(ItemConsumeType.LOOTBOX);
				m_player.RunInformation.AddLootBox();
				yield return new WaitForSecondsRealtime(1f);
				
				// Shows the new level's star count with none completed.
				InitializeStars(starToNextLevel, previousLevelStar);
			}
		}
	}

	/// <summary>
	/// startCount is how many stars are visible; the rest are hidden.
	/// </summary>
	void InitializeStars(int startCount, int completedStarCount)
	{
		for (int i = 0; i < m_stars.Length; i++)
		{
			ChallengeStarUI star = m_stars[i];
			star.gameObject.SetActive(i < startCount);
			star.Completed.gameObject.SetActive(i < completedStarCount);
		}
	}

	public IEnumerator ChallengeCompletRoutine()
	{
		m_inEnding = true;
		m_skipped = false;
		WaitForEndOfFrame fin = new WaitForEndOfFrame();

		// Star count before any collection, so the level animation starts from what the player
		// last saw.
		int starCount = m_player.ChallengeManager.StarCount;

		List<int> emptyCards = new List<int>();

		for (int i = 0; i < m_cards.Count; i++)
		{
			ChallengeCard card = m_cards[i];
			Challenge challenge = m_player.ChallengeManager.GetChallengeAt(i);
			
			yield return card.FillGauge();
			
			if (challenge.curentDataCount >= challenge.Data.Datatreshold)
			{
				int rewardStarCount = challenge.Data.StarReward;
				int starCountToEndShow = 0;
				// Level and partial stars are derived from the running count, which is refreshed
				// after each collection.
				int beginLevel = m_player.ChallengeManager.GetLevel( out starCountToEndShow, starCount);

				yield return card.CompletionAnim();
				
				yield return BuildLevelCoroutine(beginLevel, starCountToEndShow, rewardStarCount);

				yield return card.GoldTextCoroutine();

				m_player.Charac.AddGold(challenge.Data.RewardGold);
				m_player.ChallengeManager.CollectChallengeAt(i);
				starCount = m_player.ChallengeManager.StarCount;
				
				Transform trans = card.transform;

				// Shrinks over about 0.2 s of unscaled time; the loop stops short of t = 1, so the
				// scale is snapped to zero afterward.
				for (float t = 0; t < 1; t += Time.unscaledDeltaTime / 0.2f)
				{
					trans.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, t);
					yield return fin;
				}
				trans.localScale = Vector3.zero;
				FMODUnity.RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_Achievement_Square_Disparition_01");

				emptyCards.Add(i);
			}
		}

		// Refills the emptied slots only after every card has been processed, growing each one
		// back in turn.
		for (int i = 0; i < emptyCards.Count; i++)
		{
			int j = emptyCards[i];
			BuildCard(j);
			
			FMODUnity.RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_Achievement_Square_Apparition_01");

			Transform trans = m_cards[j].transform;
			for (float t = 0; t < 1; t += Time.unscaledDeltaTime / 0.2f)
			{
				trans.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, t);
				yield return fin;
			}
			trans.localScale = Vector3.one;
		}

		m_inEnding = false;
	}
	
	/// <summary>
	/// Waits in unscaled time and ends early once the skip flag is set.
	/// </summary>
	public IEnumerator SkipableWaitCoroutine(float duration)
	{
		WaitForEndOfFrame fin = new WaitForEndOfFrame();
		float t = 0;
		while (t < duration)
		{
			if ( m_skipped)
				break;
			yield return fin;
			t += Time.unscaledDeltaTime;
		}
	}

	public void ReloadRequest(ChallengeCard challengeCard)
	{
		m_rejectCard = challengeCard;
		OnRejectAsked("你想要重置挑战吗？", OnRejectConfirmed, null);
	}

	public void OnRejectConfirmed()
	{
		// A missing key defaults to the minimum date, so the first reject is treated as free.
		var resetTimeString = ObscuredPrefs.GetString("NextReject", DateTime.MinValue.ToString());
		DateTime resetTime = DateTime.Parse(resetTimeString);

		// Analytics are logged only when the next free reject is still in the future.
		if (resetTime > DateTime.Now)
		{
			var adEvents = new Dictionary<string, object>
			{
				{
					"BotCount",
					ObscuredPrefs.GetInt("BotCount",0).ToString()
				},
				{"Accepted", false},
				{"Source", "Challenge"},
				{"Gold", m_player.Charac.CurrentGold},
				{"level", m_player.Charac.GetBestWave()},
				{"ChallengeSwap", String.Empty}
			};

			Analytics.CustomEvent("OnAd", adEvents);
			var eventParameters = new Dictionary<string, object> {
				{ AppEventParameterName.ContentID, "OnAd" },
				{ AppEventParameterName.Description, "Rewarded Ad accepted" },
				{ AppEventParameterName.Success, "false" }
			};
			FB.LogAppEvent("ad_accepted", null, eventParameters);
		}
		
		// Finds the index of the card that asked, because RejectChallenge works by index.
		for (int i = 0; i < m_cards.Count; i++)
		{
			ChallengeCard card = m_cards[i];
			if (m_rejectCard == card)
				StartCoroutine(RejectChallenge(i));
		}
		m_rejectCard = null;
	}

	private IEnumerator RejectChallenge(int i)
	{
		string resetTimeString = ObscuredPrefs.GetString("NextReject", DateTime.MinValue.ToString());
		DateTime resetTime = DateTime.Parse(resetTimeString);

		// The one-day timer restarts only if the previous one has expired.
		if (resetTime < DateTime.Now)
		{
			ObscuredPrefs.SetString("NextReject", DateTime.Now.AddDays(1).ToString());
		}
		
		m_player.ChallengeManager.RejectChallenge(i);

		ChallengeCard challengeCard = m_cards[i];
		TweenScale.AddTween(challengeCard.gameObject, Vector3.one, Vector3.zero, 0.2f);
		yield return new WaitForSecondsRealtime(0.2f);
		
		// The level is refreshed because rejecting may change the player's level or stars.
		InitializeLevel();

		challengeCard.SetComplete(false);

		BuildCards();
		
		TweenScale.AddTween(challengeCard.gameObject, Vector3.zero, Vector3.one, 0.2f);
		yield return new WaitForSecondsRealtime(0.3f);
		
		if (OnChallengeChange != null)
			OnChallengeChange(m_player);
	}

	void Update()
	{
		// Clicks are listened for only during the completion routine.
		if (m_inEnding)
		{
			if ( Input.GetMouseButtonDown(0))
				m_skipped = true;
		}
	}

	public bool GetSkiped()
	{
		return m_skipped;
	}
}
