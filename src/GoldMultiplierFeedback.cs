/*
 * Plays a short pop-up effect: an image grows with two spins over a darkening fader, holds, then
 * shrinks and slides aside while the fader clears. Awake records the image's resting position so
 * every run starts there.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GoldMultiplierFeedback : MonoBehaviour
{
    public Image Fader;
    public Image Visual;
    Vector3 m_initialPosition;
    public void Awake()
    {
        Initialise();
    }

    void Initialise()
    {
        Fader.gameObject.SetActive(false);
        Fader.color = new Color(0, 0, 0, 0);
        Visual.transform.localScale = Vector3.zero;
        m_initialPosition = Visual.transform.localPosition;
    }

    public IEnumerator PlayAnimation()
    {
        // A zero stored position counts as not yet recorded, as when this runs before Awake, so
        // setup runs here.
        if (m_initialPosition == Vector3.zero)
        {
            Initialise();
        }
        // Each run ends 450 units to the right, so the position is restored first.
        Visual.transform.localPosition = m_initialPosition;
        gameObject.SetActive(true);
        Fader.gameObject.SetActive(true);
        TweenScale.AddTween(Visual.gameObject, Vector3.zero, Vector3.one, 0.5f, TweenTools.GetBumpFrames());
        TweenRotation.AddTween(Visual.gameObject, Vector3.zero, new Vector3(0f, 0f, -720f), 0.5f);
        TweenAlpha.AddTween(Fader.gameObject, 0, 0.5f, 0.5f);
        // Real-time waits keep the timing even when the time scale is paused.
        yield return new WaitForSecondsRealtime(1.0f);
        TweenAlpha.AddTween(Fader.gameObject, 0.5f, 0, 0.2f);
        TweenScale.AddTween(Visual.gameObject, Vector3.one, Vector3.one *0.2f, 0.5f);
        TweenPosition.AddTween(Visual.gameObject, Visual.transform.localPosition, Visual.transform.localPosition + new Vector3(450, 0, 0), 0.5f);
        yield return new WaitForSecondsRealtime(0.2f);
        Fader.gameObject.SetActive(false);
    }
}
