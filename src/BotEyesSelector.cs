/*
 * Shows one randomly chosen eye object when the bot starts.
 */
using UnityEngine;

public class BotEyesSelector : MonoBehaviour
{
    [Header("Eyes Sprites")]
    public GameObject[] Eyes;

    private int activeEye;

    private void Start()
    {
        NewEyes();
    }

    private void NewEyes()
    {
        // The int overload excludes the upper bound, so the index runs from 0 to Length-1.
        activeEye = Random.Range(0, Eyes.Length);
        Eyes[activeEye].SetActive(true);
    }
}
