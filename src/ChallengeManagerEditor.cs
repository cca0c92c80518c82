/*
 * Edit-mode helper whose inspector booleans work as one-shot buttons for sorting or renumbering
 * the ChallengeManager's definition list. Each flag is cleared once its action has run.
 */
using UnityEngine;


[ExecuteInEditMode]
public class ChallengeManagerEditor : MonoBehaviour {
    public ChallengeManager Challenges;
    public bool SortByName;
    public bool SortByID;
    public bool SetIdToOrder;

    public void Update()
    {
        if (SortByName)
        {
            // Clearing SortByID here means that setting both flags sorts by name only.
            SortByName = false;
            SortByID = false;

            System.Comparison<ChallengeData> com = delegate (ChallengeData c1, ChallengeData c2)
            {
                return string.Compare(c1.Definition, c2.Definition);
            };
            Challenges.Challenges.Sort(com);
        }
        if (SortByID)
        {
            SortByName = false;
            SortByID = false;
            System.Comparison<ChallengeData> com = delegate (ChallengeData c1, ChallengeData c2)
            {
                return c1.Id - c2.Id;
            };
            Challenges.Challenges.Sort(com);
        }

        if (SetIdToOrder)
        {
            SortByName = false;
            SortByID = false;
            SetIdToOrder = false;
            // Groups definitions by action name, then orders them by ascending threshold.
            System.Comparison<ChallengeData> com = delegate (ChallengeData c1, ChallengeData c2)
            {
                if (c1.Action != c2.Action)
                    return string.Compare(c1.Action.ToString(), c2.Action.ToString());
                return c1.Datatreshold - c2.Datatreshold;
            };
            Challenges.Challenges.Sort(com);
            // Ids become 0 to Count−1 in sorted order, the range InsertNewChallenge draws from.
            // Saved entries store ids, so renumbering changes which definitions they load.
            for (int i = 0; i < Challenges.Challenges.Count; ++i)
            {
                ChallengeData c = Challenges.Challenges[i];
                c.Id = i;
            }
        }
    }
}
