/*
 * Drives one challenge card. SetData fills in the text, counter, stars, icon and gold reward from
 * a Challenge. The coroutines FillGauge and CompletionAnim (or GoldTextCoroutine, which runs the
 * same sequence) animate progress and the gold payout. Initialise must run first, because SetData
 * and every coroutine read the root and the star list it stores. Each animation loop runs on
 * unscaled time and stops early once the root reports a skip, after which the end state is written
 * directly. Update shows or hides the reload button from the flag set by AllowReload, and reload
 * clicks are forwarded to the root.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeCard : MonoBehaviour
{
    public Image              BG;
    public Text               Description;
    public Text               Counter;
    [Header("Image")]
    public Image              GaugeFill;
    public GameObject         StarRoot;
    public Image              Icon;
    public Sprite             NeutralSprite;
    public Sprite             GoldSprite;
    [Header("Gold Text Animation")]
    public Text               GoldText;
    public Text               GoldGainText;
    public AnimationCurve     alphaCurve;
    public AnimationCurve     scaleCurve;
    public CanvasGroup        canvasGroup;
    [Header("FX")]
    public ParticleSystem[]   GoldFX; 
    public ParticleSystem[]   highlightFX; 
    [Header("Reload")]
    public GameObject Reload;
    
    private ChallengeUIRoot       m_root;
    /// <summary>
    /// Star widgets found under StarRoot, in hierarchy order. The star at index i is shown when i
    /// is below the challenge's star reward.
    /// </summary>
    private List<ChallengeStarUI> m_stars;
    private Challenge             m_challenge;
    /// <summary>
    /// Last visibility applied to Reload. Update compares it with m_allowReject so the button is
    /// toggled only when the requested state changes.
    /// </summary>
    private bool                  m_canReject = true;
    private bool                  m_allowReject = true;
    
    public void Initialise(ChallengeUIRoot root)
    {
        m_root  = root;
        // This overload of GetComponentsInChildren finds only active children, so the stars must
        // be active when Initialise runs. SetData deactivates some of them later.
        m_stars = StarRoot.GetComponentsInChildren<ChallengeStarUI>().ToList();
    }

    public void SetData(Challenge challenge, bool initialValue=false)
    {
        m_challenge = challenge;
        // Formats the id as three digits, e.g. id 7 gives CHALLENGE_007.
        Description.text = string.Format("CHALLENGE_{0:d3}", challenge.Data.Id);
        
        // With initialValue set, the card shows progress at run start instead of the current
        // count. The counter is clamped to 0..threshold: count 12 with threshold 10 shows 10/10,
        // and the fill ratio 1.2 clamps to 1.
        int currentData = Mathf.Clamp((!initialValue) ? challenge.curentDataCount : challenge.StartRunData, 0, challenge.Data.Datatreshold);
        float fill      = Mathf.Clamp01(((!initialValue) ? challenge.curentDataCount : challenge.StartRunData) / (float) challenge.Data.Datatreshold);
        
        Counter.text    = currentData + "/" + challenge.Data.Datatreshold;

        for (int i = 0; i < m_stars.Count; i++)
        {
            ChallengeStarUI star = m_stars[i];
            // Only the first StarReward stars stay visible, e.g. StarReward 2 shows stars 0 and 1.
            // Each Completed image is also reset to its rest position, scale and colour.
            star.gameObject.SetActive(i < challenge.Data.StarReward);
            
            star.Completed.gameObject.SetActive(true);
            star.Completed.transform.localPosition = Vector3.zero;
            star.Completed.transform.localScale    = Vector3.one;
            star.Completed.color                   = Color.white;
        }
        
        // The fill ratio goes in the blue channel. FillGauge later also uses red and green, so
        // both start at zero here.
        GaugeFill.color = new Color(0, 0, fill, 1);
        
        Icon.sprite = m_root.GetChallengeVisual(challenge.Data.Action);
        
        string val = challenge.Data.RewardGold.ToString();
        GoldText.text = val;
        GoldGainText.text = "+" + val;
    }

    public void ResetVisual()
    {
        // Undoes CompletionAnim: the card becomes visible again, the gain text is hidden and the
        // background returns to neutral.
        canvasGroup.alpha = 1;
        GoldGainText.gameObject.SetActive(false);
        SetComplete(false);
    }

    public IEnumerator FillGauge()
    {
        float initialValue = m_challenge.GetInitialCompletionRate();
        float finalValue = m_challenge.GetCompletionRate();
        float startFillValue = m_challenge.StartRunData;
        float endFillValue = m_challenge.Data.Datatreshold;
        float clampedCurrentData = Mathf.Clamp(m_challenge.curentDataCount, 0f, endFillValue);
        // No animation runs when completion did not rise; an unchanged count leaves the gauge as
        // SetData drew it.
        if (finalValue > initialValue)
        {
            WaitForEndOfFrame wfef = new WaitForEndOfFrame();
            FMODUnity.RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_Achievement_Jauge_Fill_01");

            Color initialColour = new Color(0, 0, initialValue, 1);
            Color finalColour   = new Color(1, 0, finalValue, 1);
            // Unscaled time keeps the loop running while the game is paused, and the factor 2
            // makes it last about half a second. A skip ends the loop, and the lines after it
            // write the final colour and count.
            for (float t = 0; t < 1f && !m_root.GetSkiped(); t += Time.unscaledDeltaTime * 2)
            {
                GaugeFill.color = Color.Lerp(initialColour, finalColour, t);
                // Counts up from the run-start value, truncated, e.g. start 3, end 8 and t 0.5
                // give 5.
                int currentData = (int)Mathf.Lerp(startFillValue, clampedCurrentData, t);
                Counter.text = currentData.ToString() + "/" + m_challenge.Data.Datatreshold;
                yield return wfef;
            }
            FXsUtilities.Play(highlightFX);
            Counter.text = clampedCurrentData.ToString() + "/" + m_challenge.Data.Datatreshold;
            
            GaugeFill.color = finalColour;


            // When the threshold is reached, green rises to full and then red and green drop back,
            // about a quarter second each, leaving only the blue fill.
            if (finalValue >= 1)
            {
                Color completeColour = new Color(1, 1, finalValue, 1);

                for (float t = 0; t < 1f && !m_root.GetSkiped(); t += Time.unscaledDeltaTime * 4)
                {
                    GaugeFill.color = Color.Lerp(finalColour, completeColour, t);
                    yield return wfef;
                }

                GaugeFill.color = completeColour;
                Color blackColour = new Color(0, 0, finalValue, 1);

                for (float t = 0; t < 1f && !m_root.GetSkiped(); t += Time.unscaledDeltaTime * 4)
                {
                    GaugeFill.color = Color.Lerp(completeColour, blackColour, t);
                    yield return wfef;
                }

                GaugeFill.color = blackColour;
            }
            else
            {
                // Short of completion, only red fades back to zero.
                Color finalBlackColour = new Color(0, 0, finalValue, 1);

                for (float t = 0; t < 1f && !m_root.GetSkiped(); t += Time.unscaledDeltaTime * 4)
                {
                    GaugeFill.color = Color.Lerp(finalColour, finalBlackColour, t);
                    yield return wfef;
                }

                GaugeFill.color = finalBlackColour;
            }
        }
    }

    public IEnumerator CompletionAnim()
    {
        WaitForEndOfFrame wfef = new WaitForEndOfFrame();
        float             f    = 1;

        // Fades the card out over about a quarter second before the reward appears.
        while (f > 0 && !m_root.GetSkiped())
        {
            canvasGroup.alpha = f;
            yield return wfef;
            f -= Time.unscaledDeltaTime*4;
        }

        canvasGroup.alpha = 0;
        // Swaps in the gold background and plays GoldFX.
        SetComplete(true);
        
        FMODUnity.RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_Achievement_Reward_Apparition_01");
        
        Transform tr = GoldGainText.transform;
        Color col = GoldGainText.color;
        // The gain text starts at the curves' values at 0, so it does not appear for one frame at
        // its previous size or opacity.
        GoldGainText.color =  new Color(col.r, col.g, col.b, alphaCurve.Evaluate(0));
        float scale        = scaleCurve.Evaluate(0);
        tr.localScale      = new Vector3(scale, scale, scale);
        GoldGainText.gameObject.SetActive(true);
        // Samples the curves over about half a second. After the loop, the values at 1 are
        // applied, so a skip still lands on the end state.
        for (float t = 0; t < 1f && !m_root.GetSkiped(); t += Time.unscaledDeltaTime * 2)
        {
            
            float alpha   = alphaCurve.Evaluate(t);
            float sc      = scaleCurve.Evaluate(t);
            
            tr.localScale = new Vector3(sc, sc, sc);
            
            GoldGainText.color =  new Color(col.r, col.g, col.b, alpha);

            yield return wfef;
        }
        GoldGainText.color =  new Color(col.r, col.g, col.b, alphaCurve.Evaluate(1));
        scale        = scaleCurve.Evaluate(1);
        tr.localScale      = new Vector3(scale, scale, scale);
        
        FMODUnity.RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_Achievement_Square_Text_Disparition_01");

        // Waits through the root's skippable half-second pause before the coroutine ends.
        yield return m_root.SkipableWaitCoroutine(.5f);
    }

    public IEnumerator GoldTextCoroutine()
    {
        // Runs the same fade, gold swap and gain text sequence as CompletionAnim.
        WaitForEndOfFrame wfef = new WaitForEndOfFrame();
        float f = 1;
        
        while (f > 0 && !m_root.GetSkiped())
        {
            canvasGroup.alpha = f;
            yield return wfef;
            f -= Time.unscaledDeltaTime*4;
        }

        canvasGroup.alpha = 0;
        SetComplete(true);
        
        FMODUnity.RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_Achievement_Reward_Apparition_01");
        
        Transform tr = GoldGainText.transform;
        Color col = GoldGainText.color;
        GoldGainText.color =  new Color(col.r, col.g, col.b, alphaCurve.Evaluate(0));
        float scale        = scaleCurve.Evaluate(0);
        tr.localScale      = new Vector3(scale, scale, scale);
        GoldGainText.gameObject.SetActive(true);
        for (float t = 0; t < 1f && !m_root.GetSkiped(); t += Time.unscaledDeltaTime * 2)
        {
            
            float alpha   = alphaCurve.Evaluate(t);
            float sc      = scaleCurve.Evaluate(t);
            
            tr.localScale = new Vector3(sc, sc, sc);
            
            GoldGainText.color =  new Color(col.r, col.g, col.b, alpha);

            yield return wfef;
        }
        GoldGainText.color =  new Color(col.r, col.g, col.b, alphaCurve.Evaluate(1));
        scale        = scaleCurve.Evaluate(1);
        tr.localScale      = new Vector3(scale, scale, scale);
        
        FMODUnity.RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_Achievement_Square_Text_Disparition_01");

        yield return m_root.SkipableWaitCoroutine(.5f);
    }

    // Update is called once per frame
    public void Update()
    {
        // Applies m_allowReject to Reload only when it changes, so SetActive is not called every
        // frame.
        if (!m_allowReject && m_canReject)
        {
            Reload.gameObject.SetActive(false);
            m_canReject = false;
        }
        if (m_allowReject && !m_canReject)
        {
            Reload.gameObject.SetActive(true);
            m_canReject = true;
        }
    }
    
    public void SetComplete(bool complete=true)
    {
        BG.sprite = (!complete) ? NeutralSprite : GoldSprite;
        // GoldFX plays only when marking the card complete; passing false just restores the
        // neutral background.
        if (complete) {FXsUtilities.Play(GoldFX);}
    }

    public void OnReloadRequested()
    {
        // Passes this card so the root knows which challenge to reload.
        m_root.ReloadRequest(this);
    }

    public void AllowReload(bool canReload)
    {
        // Only stores the request; Update shows or hides Reload on the next frame.
        m_allowReject = canReload;
    }
}
