/*
 * Hides the loot gift panel until story progression reaches 1, and refreshes each child
 * GetLootCount label from a given player.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class LootGiftPanel : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
		// A missing key reads as 0, so the panel stays hidden on a fresh save.
		if(ObscuredPrefs.GetInt("StoryProgression", 0) < 1)
        {
            this.gameObject.SetActive(false);
        }
    }

    public void RefreshLootCount(Player player)
    {
        // This includes a GetLootCount on this object itself, but skips inactive children.
        var labels = this.GetComponentsInChildren<GetLootCount>();
        for (int i = 0; i < labels.Length; i++)
        {
            GetLootCount lootCount = labels[i];
            lootCount.LoadInfo(player);
        }
    }
}
