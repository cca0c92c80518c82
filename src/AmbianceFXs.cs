/*
 * Switches effect objects by group number: every group whose index matches becomes active and
 * every other group is deactivated.
 */
using UnityEngine;

public class AmbianceFXs : MonoBehaviour
{
    [System.Serializable]
    struct FXsGroup
    {
        public int index;
        public GameObject[] gameObjects;
    }

    [SerializeField]
    private FXsGroup[] FXsGroups;

    /// <summary>
    /// Every group is visited; an index that matches no group deactivates everything, and several
    /// groups sharing the index are all enabled.
    /// </summary>
    public void SetFXsGroups(int index)
    {
        for (int i = 0; i < FXsGroups.Length; i++)
        {
            if (FXsGroups[i].index == index)
            {
                for (int j = 0; j < FXsGroups[i].gameObjects.Length; j++)
                {
                    FXsGroups[i].gameObjects[j].SetActive(true);
                }
            }
            else
            {
                for (int j = 0; j < FXsGroups[i].gameObjects.Length; j++)
                {
                    FXsGroups[i].gameObjects[j].SetActive(false);
                }
            }
        }
    }
}
