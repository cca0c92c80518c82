/*
 * Holds the background and completed images for one challenge star.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeStarUI : MonoBehaviour
{
    public Image BG;
    public Image Completed;
}
