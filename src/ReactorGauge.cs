/*
 * Sizes a reactor gauge bar by fill fraction and shows its full-state overlay. It plays an effect
 * each time the fill crosses the full threshold in either direction. TweenFill animates a refill
 * from empty to full.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ReactorGauge : MonoBehaviour
{
    public GameObject StepFillReactor;
    public GameObject ContinusFillReactor;
    public ReactorUIFX FXRoot;

    private RectTransform m_rectTransform;
    private Vector2 m_maxSize;
    private float m_previousAmount;

    public void Initialise(Vector2 size)
    {
        m_rectTransform = GetComponent<RectTransform>();
        m_rectTransform.sizeDelta = size;
        m_maxSize = size;
        // Starting at 1 means an initial full reading triggers no effect.
        m_previousAmount = 1f;
        FXRoot.Activate(false);
    }

    /// <summary>
    /// currentAmout is a fraction; 0.5 halves the height. Going from 0.8 to 1.0 plays the In effect
    /// once, and dropping back below 1 plays the Out effect.
    /// </summary>
    public void FillAmoutChange(float currentAmout)
    {
        m_rectTransform.sizeDelta = new Vector2(m_maxSize.x, m_maxSize.y * currentAmout);

        if (currentAmout >= 1f)
        {
            StepFillReactor.SetActive(true);
            
            if (m_previousAmount < 1f)
            {
                FXRoot.PlayInFX(this.transform.localPosition, m_maxSize);
            }
        }
        else
        {
            StepFillReactor.SetActive(false);
            
            if (m_previousAmount >= 1f)
            {
                FXRoot.PlayOutFx(this.transform.localPosition, m_maxSize);
            }
        }

        m_previousAmount = currentAmout;
    }

    /// <summary>
    /// The height grows from 0 to full over 0.6 s of unscaled time, with the overlay hidden until
    /// it ends. m_previousAmount is not changed here.
    /// </summary>
    public IEnumerator TweenFill()
    {
        StepFillReactor.SetActive(false);
        TweenRectSize.AddTween(m_rectTransform.gameObject, 
            new Vector2(m_maxSize.x, 0f), 
            new Vector2(m_maxSize.x, m_maxSize.y),
            0.6f).UnscaledTime = true;
        yield return new WaitForSecondsRealtime(0.6f);
        
        StepFillReactor.SetActive(true);
    }

    public void SetColor(Color color)
    {
        StepFillReactor.GetComponent<Image>().color = color;
    }
}
