/*
 * Builds the credits list at Awake by cloning the EntryPrefab template under its own parent for
 * each entry, in reverse list order, then hides the template. Entries that have a bot sprite also
 * spawn a Deadbot under this object's parent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class CreditControler : MonoBehaviour
{
    public CreditVisualEntry EntryPrefab;
    public List<CreditEntry> entries;
    public Deadbot dead;
    public void Awake()
    {
        for (int i = entries.Count - 1; i >= 0; --i)
        {
            CreditEntry entry = entries[i];
            CreditVisualEntry ce = Instantiate(EntryPrefab, EntryPrefab.transform.parent);
            ce.JobText.text = entry.Job;
            ce.NameText.text = entry.Identity;

            if (entry.BotVisual != null)
            {
                Deadbot deadbot = Instantiate(dead, transform.parent);
                // x falls within ±2, and y is 3 per entry index plus up to ±0.5 of jitter.
                deadbot.transform.localPosition = new Vector3(4 * (Random.value - .5f), 3 * i + Random.value - .5f, 0);

                deadbot.Visual.sprite = entry.BotVisual;
            }

            if (entry.IsTitle)
            {
                ce.JobText.fontSize = 10;
                ce.JobText.alignment = TextAnchor.MiddleCenter;
            }
        }
        EntryPrefab.gameObject.SetActive(false);
    }
}
