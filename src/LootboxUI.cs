/*
 * Fills a lootbox's cards. It shuffles the card positions, draws a weighted random content for
 * each card, reveals the cards one by one and credits the player for the paid ones. Each non-gold
 * type drawn is removed from the later cards' pools. Owned consumables and already unlocked skins
 * or eyes are swapped for default contents. IsOpen reports when a round has fully finished, and
 * Reset prepares the same cards for another round.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class LootboxUI : MonoBehaviour
{
	public GameObject CardRoot;

	List<LootboxCard> m_cards;

	bool m_opened = false;
	bool m_openningFinished;

	public void Initialise()
	{
        m_openningFinished = false;
        m_cards = CardRoot.GetComponentsInChildren<LootboxCard>().ToList();
		for (int i = 0; i < m_cards.Count; i++)
		{
			LootboxCard card = m_cards[i];
			card.Initialise(i);
		}
	}

	public void Reveal(Player player)
	{
		// The challenge hook fires on every call, while m_opened stops a round from starting
		// twice.
		player.ChallengeManager.OnOpenLootBox();
		if(!m_opened)
		{
			m_opened = true;
			StartCoroutine(RevealCoroutine(player));
		}
	}

	IEnumerator RevealCoroutine(Player player)
	{
		LootboxLevel box = LootboxManager.instance.Content;

		List<Lootbox_lootType> availlableTypesContents = new List<Lootbox_lootType>();
		// Four cards pay out, or six with turbo loot.
		int cardCount = 4 + (PurchaseSaver.HasTurboLoot() ? 2 : 0);
		List<int> cardIndex = new List<int>();
		// Inserting each index at the front or back at random shuffles the positions; choosing
		// back, front, back gives 1,0,2.
		for (int i = 0; i < cardCount; i++)
		{
			if (UnityEngine.Random.value > 0.5f)
			{
				cardIndex.Insert(0, i);
			}
			else
			{
				cardIndex.Add(i);
			}
		}
		// Without turbo loot, positions 4 and 5 come last, so they get the unpaid cards that are
		// never flipped.
		if (!PurchaseSaver.HasTurboLoot())
		{
			cardIndex.Add(4);
			cardIndex.Add(5);
		}

		for (int i = 0; i < m_cards.Count; i++)
		{
			List<Lootbox_lootType> availlableContents = new List<Lootbox_lootType>();
			// Slots are split by the box settings: the first ForcedItemCount draw consumables, the
			// next RandomITemCount also allow gold, skins and eyes, and the rest give gold only.
			if (i < box.ForcedItemCount)
			{
				availlableContents.Add(Lootbox_lootType.CASH_MACHINE);
				availlableContents.Add(Lootbox_lootType.DRINK);
				availlableContents.Add(Lootbox_lootType.FUEL);
				availlableContents.Add(Lootbox_lootType.SHIELD);
				if(availlableContents.Count == 0)
				{
					availlableContents.Add(Lootbox_lootType.GOLD);
				}
			}
			if(i < box.RandomITemCount + box.ForcedItemCount && i >= box.ForcedItemCount)
			{
				availlableContents.Add(Lootbox_lootType.CASH_MACHINE);
				availlableContents.Add(Lootbox_lootType.DRINK);
				availlableContents.Add(Lootbox_lootType.FUEL);
				availlableContents.Add(Lootbox_lootType.SHIELD);
				availlableContents.Add(Lootbox_lootType.GOLD);
				availlableContents.Add(Lootbox_lootType.SKIN);
                availlableContents.Add(Lootbox_lootType.EYE);
			}
			if(i >= box.RandomITemCount + box.ForcedItemCount)
			{
				availlableContents.Add(Lootbox_lootType.GOLD);
			}
			List<Lootbox_lootType> owned = new List<Lootbox_lootType>();
			// Holding more than 3 of a consumable makes a draw of it fall back to the default
			// content.
			if (player.Charac.CurrentCashMachin > 3)
			{
				owned.Add(Lootbox_lootType.CASH_MACHINE);
			}
			if (player.Charac.CurrentEnergyDrink > 3)
			{
				owned.Add(Lootbox_lootType.DRINK);
			}
			if (player.Charac.CurrentFuelBonus > 3)
			{
				owned.Add(Lootbox_lootType.FUEL);
			}
			if (player.Charac.CurrenShield > 3)
			{
				owned.Add(Lootbox_lootType.SHIELD);
			}

			foreach (var usedContent in availlableTypesContents)
			{
				availlableContents.Remove(usedContent);
			}

			LootboxCard card = m_cards[cardIndex[i]];

			LootboxContent content = GetContent(box, availlableContents, owned);
			if (content.Type != Lootbox_lootType.GOLD)
			{
				availlableTypesContents.Add(content.Type);
			}

			// Only the first cardCount cards are flipped and collected.
			card.Reveal(content, box, i < cardCount);
			if (i < cardCount)
			{
				box.CollectContent(player, content);
			}
			yield return new WaitForSecondsRealtime(0.1f);
		}
		// The extra second lets the last animations play before IsOpen turns true.
		yield return new WaitForSecondsRealtime(1.0f);
		m_openningFinished = true;
	}

	public LootboxContent GetContent(LootboxLevel box, List<Lootbox_lootType> availlableTypesContents,List<Lootbox_lootType> replacedContent)
	{
		// Weighted pick: rand falls in [0, total], and each content's weight is subtracted until
		// one covers it. With weights 3 and 1 and rand 3.5, the second is picked.
		float weightTotal = 0;
		List<LootboxContent> contents = new List<LootboxContent>();
		foreach (LootboxContent content in box.Content)
		{
			if (!availlableTypesContents.Contains(content.Type)) continue;
			contents.Add(content);
			weightTotal += content.Weight;
		}
		float rand = UnityEngine.Random.value * weightTotal;
		contents.Sort((c1, c2) => -(int)(c1.Weight - c2.Weight));

		foreach (LootboxContent content in contents)
		{
			if (rand < content.Weight)
			{
				if (replacedContent.Contains(content.Type))
				{
					return box.GetDefaultContent();
				}
				else
				{
					// Skins and eyes already unlocked, as their ObscuredPrefs keys show, are
					// replaced by the rare default content.
					if(content.Type == Lootbox_lootType.SKIN && CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool(string.Format("LootSkin{0:D3}", (int)content.Data)))
					{
						return box.GetRareDefaultContent();
					}
					if (content.Type == Lootbox_lootType.EYE && CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool(string.Format("Eyes_{0:D3}", (int)content.Data)))
					{
						return box.GetRareDefaultContent();
					}
					return content;
				}
			}
			else
			{
				rand -= content.Weight;
			}
		}
		// Reached when no content matches, as with an empty pool.
		Debug.LogError("CAN'T FIND LOOT ITEM");
		return box.Content[0];
	}

	public bool IsOpen()
	{
		return m_openningFinished;
	}
	public void OnClose()
	{
		m_openningFinished = false;
	}
    public void Reset()
	{
        m_openningFinished = false;
		m_opened = false;
		foreach(var card in m_cards)
		{
			card.Reset();
		}
    }
}
