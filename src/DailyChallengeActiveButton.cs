/*
 * Toggles the level controller between Endless and DailyChallenge on each click and animates a
 * portal to match: opening scales it up from flat on x and y, closing shrinks it back. Initialise
 * must run before OnClic or GetState, since both read the controller. Each click stops any running
 * portal coroutine, so an open and a close never overlap, and the new animation starts from
 * whatever scale the portal had reached. The controller's OnModeSwap is called after the state
 * change and the animation start.
 */
using System.Collections;
using UnityEngine;
using FMODUnity;

public class DailyChallengeActiveButton : MonoBehaviour
{
    public GameObject portalGo;
    public Transform portalTransform;

    public ParticleSystem[] FXsPortalIdle;
    public ParticleSystem[] FXsPortalOpen;
    public ParticleSystem[] FXsPortalClose;

    public float FXsPortalCloseTiming;

    public AnimationCurve portalAnimationCurve;
    public float portalAnimationDuration;
    public Vector3 portalScale;

    private LevelControler m_controler;

    public void Awake()
    {
        this.portalGo.SetActive(false);
        // The portal starts hidden and flat on x and y, while z keeps portalScale's value, so only
        // x and y ever animate.
        this.portalTransform.localScale = new Vector3(0, 0, this.portalScale.z);
    }

    public void OnClic()
    {
        if(this.m_controler.State == LevelState.Endless)
        {
            RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_Achievement_Square_Apparition_01");
            this.m_controler.State = LevelState.DailyChallenge;
        }
        else
        {
            RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_Achievement_Square_Disparition_01");
            this.m_controler.State = LevelState.Endless;
        }

        // This is read back from the state just set, so the portal opens exactly when this click
        // switched to DailyChallenge.
        bool isPortalOpened = this.m_controler.State == LevelState.DailyChallenge;

        this.StopAllCoroutines();
        if (isPortalOpened)
        {
            this.StartCoroutine(this.PortalOpenCoroutine());
        }
        else
        {
            this.StartCoroutine(this.PortalCloseCoroutine());
        }

        this.m_controler.OnModeSwap();
    }

    public void Initialise(LevelControler levelControler)
    {
        this.m_controler = levelControler;
    }

    private IEnumerator PortalOpenCoroutine()
    {
        var wait = new WaitForEndOfFrame();
        var initialScale = this.portalTransform.localScale;
        this.portalGo.SetActive(true);
        FXsUtilities.Play(FXsPortalOpen);
        float time = 0f;
        while (time < 1f)
        {
            this.portalTransform.localScale = Vector3.LerpUnclamped(initialScale, this.portalScale, this.portalAnimationCurve.Evaluate(time));
            // Time is normalised to 0..1 over portalAnimationDuration; at 0.5 s and 60 fps it
            // grows by about 0.033 per frame, so about 30 frames. A zero duration makes the step
            // infinite, and the loop ends after its first frame.
            time += Time.deltaTime / this.portalAnimationDuration;
            yield return wait;
        }
        FXsUtilities.Play(FXsPortalIdle);
    }

    private IEnumerator PortalCloseCoroutine()
    {
        var wait = new WaitForEndOfFrame();
        var initialScale = this.portalTransform.localScale;
        var finalScale = new Vector3(0, 0, this.portalScale.z);
        FXsUtilities.Stop(FXsPortalIdle);

        // The idle effects stop first, and the shrink begins 0.25 s later.
        yield return new WaitForSeconds(0.25f);
        bool fxTriggered = false;
        float time = 0f;
        while (time < 1f)
        {
            // The curve is sampled backwards (1 - time), so closing replays the opening curve in
            // reverse, from the current scale down to flat.
            this.portalTransform.localScale = Vector3.LerpUnclamped(finalScale, initialScale, this.portalAnimationCurve.Evaluate(1f - time));
            // FXsPortalCloseTiming is on the same 0..1 scale and fires once. A value of 1 or more
            // is never reached inside the loop.
            if (!fxTriggered && time >= FXsPortalCloseTiming)
            {
                fxTriggered = true;
                FXsUtilities.Play(FXsPortalClose);
            }

            time += Time.deltaTime / this.portalAnimationDuration;
            yield return wait;
        }
        
        // The object is hidden 0.25 s after the shrink ends.
        yield return new WaitForSeconds(0.25f);
        this.portalGo.SetActive(false);
    }

    public LevelState GetState() {
        return m_controler.State;
    }
}
