/*
 * Button handler that pops its own scale and then opens the achievements view.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AchievementButton : MonoBehaviour
{

    // Use this for initialization
    public void Awake()
    {

    }

    public void OnClic()
    {
        // Unscaled time lets the 0.8-to-1 pop play even when Time.timeScale is zero.
        TweenScale.AddTween(gameObject, 0.8f * Vector3.one, 1.0f * Vector3.one, 0.15f).UnscaledTime = true;

        SocialManager.Instance.ShowAchievements();
    }
}
