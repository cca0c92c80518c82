/*
 * Animates a rate-the-app popup in and out and closes it by unloading its own scene. Awake hides
 * the hand, clears the fader and shrinks the panel to zero so nothing flashes before Start fades
 * and scales them in on unscaled time. Update counts down a timer that periodically replays a
 * staggered reveal of the shuriken objects. Both answer buttons play a sound and go through
 * ClosePopup, which records the rating in the save, tweens everything out and unloads the scene
 * half a second later.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using FMODUnity;

using Random = UnityEngine.Random;

using CodeStage.AntiCheat.ObscuredTypes;


public class CosmoRateUsPopup : MonoBehaviour
{
    public static bool IsOpen = false;

    public Image Fader;
    public GameObject Panel;
    public GameObject Hand;

    public List<GameObject> Shurikens;

    float m_AnimationTimer;

    public void Awake()
    {
        Hand.SetActive(false);
        Fader.color = new Color(0, 0, 0, 0);
        Panel.transform.localScale = Vector3.zero;
    }

    IEnumerator Start()
    {
        m_AnimationTimer = 1.2f;

        yield return new WaitForSeconds(0.3f);

        IsOpen = true;
        TweenAlpha.AddTween(Fader.gameObject, 0, 0.75f, 0.2f).UnscaledTime = true;

        float goalScale = 1;
        TweenScale.AddTween(Panel, Vector3.zero, Vector3.one*goalScale, 0.2f, TweenTools.GetBumpFrames()).UnscaledTime = true;

        yield return new WaitForSecondsRealtime(0.5f);

        Hand.SetActive(true);
    }

    public void Update()
    {
        m_AnimationTimer -= Time.deltaTime;

        // StartCoroutine runs PlayAnimation up to its first yield at once, so the timer is reset
        // to 3.5 in the same frame and each cycle starts the coroutine only once.
        if(m_AnimationTimer < 0)
        {
           StartCoroutine(PlayAnimation());
        }
    }


    IEnumerator PlayAnimation()
    {
        m_AnimationTimer = 3.5f;

        for (int i = 0; i < Shurikens.Count; i++)
        {
            Shurikens[i].SetActive(false);
        }

        for (int i = 0; i < Shurikens.Count; i++)
        {
            Shurikens[i].SetActive(true);

            // Each shuriken waits a little longer than the one before: 0.3, then 0.35, then 0.4
            // seconds, and so on.
            yield return new WaitForSeconds(0.3f + i * 0.05f);
        }

        yield return  new WaitForSeconds(1.5f);
        
    }

    public void RateAccept()
    {
        Application.OpenURL("market://details?id=com.pelnerix.cosmobot");

        RuntimeManager.PlayOneShot("event:/UI/UI_Gen_Clic");

        ClosePopup();
    }
   
    public void RateCanceled()
    {
        RuntimeManager.PlayOneShot("event:/UI/UI_Gen_NO_Clic");

        ClosePopup();
    }

    public void ClosePopup()
    {
        SaveManager.instance.SetRate();

        TweenScale.AddTween(Panel, Vector3.one, Vector3.zero, 0.2f).UnscaledTime = true;
        TweenAlpha.AddTween(Fader.gameObject, 0.5f, 0, 0.2f).UnscaledTime = true;
        TweenAlpha.AddTween(Hand.gameObject, 0.5f, 0, 0.2f).UnscaledTime = true;

        StartCoroutine(RemoveSceneCoroutine());
        IsOpen = false;
    }

    private IEnumerator RemoveSceneCoroutine()
    {
        yield return new WaitForSeconds(0.5f);
        SceneManager.UnloadSceneAsync("RateUs");
    }

}
