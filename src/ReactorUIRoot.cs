/*
 * Draws the reactor charge as a stack of marker gauges cloned from SubGauge, one per 100 units of
 * charge. FillAmoutChange spreads the current charge across the markers. When the charge drops
 * below 100, it turns on colour tweens and ReactorUIView, and it turns them off again when the
 * charge returns to 100. OnConsumeItem rebuilds the stack with the bonus markers included and
 * animates them. Initialise must run first, because it sets the player and the marker list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ReactorUIRoot : MonoBehaviour
{
    public Image ReactorSprite;
    public Transform TipToPoint;
    public Image BGGauge;
    public ReactorGauge SubGauge;
    public CanvasGroup ReactorFader;
    public GameObject ReactorUIView;

    /// <summary>
    /// Charge from the last FillAmoutChange call, used to detect when the charge crosses 100 in
    /// either direction.
    /// </summary>
    private int m_previousAmount;

    List<ReactorGauge> m_instanciatedMarkers;

    private Player m_player;

    public void Initialise(Player player)
    {
        m_player = player;
        m_instanciatedMarkers = new List<ReactorGauge>();
        StopTween();
    }

    public void EnterShip()
    {
        TweenAlpha.AddTween(ReactorFader.gameObject, 1, 0.1f, 0.5f);
    }

    public void OnSafeArea()
    {
        TweenAlpha.AddTween(ReactorFader.gameObject, ReactorFader.alpha, 1, 0.5f);
    }

    public void OnConsumeItem()
    {
        BuildUI(true);
        StartCoroutine(ConsumeRoutine());
        int maxCharge = m_player.Reactor.MaxReactorCharge;
        int chargeBonus = m_player.Reactor.ReactorChargeBonus;

        // The bonus markers sit at the top indices. For example, with max 5 and bonus 2, markers 3
        // and 4 are emptied here.
        for (int i = maxCharge - chargeBonus; i < maxCharge; i++)
        {
            m_instanciatedMarkers[i].FillAmoutChange(0);
        }
    }

    private System.Collections.IEnumerator ConsumeRoutine()
    {
        int maxCharge = m_player.Reactor.MaxReactorCharge;
        int chargeBonus = m_player.Reactor.ReactorChargeBonus;

        for (int i = maxCharge-chargeBonus; i < maxCharge; i++)
        {
            // Each fill tween is awaited before the next one starts, so the bonus markers fill one
            // after another.
            yield return m_instanciatedMarkers[i].TweenFill();
        }
    }

    public void BuildUI(bool usebonus = false)
    {
        // Only clones are in the list, so the SubGauge template survives the rebuild.
        for (int i = m_instanciatedMarkers.Count-1; i >= 0; i--)
        {
            Destroy(m_instanciatedMarkers[i].gameObject);
        }
        m_instanciatedMarkers.Clear();
        int max = m_player.Reactor.MaxReactorCharge;

        if (!usebonus)
            max -= m_player.Reactor.ReactorChargeBonus;

        for (int i = 0; i < max; i++)
        {

            ReactorGauge gauge = Instantiate(SubGauge, SubGauge.transform.parent);
            gauge.gameObject.SetActive(true);
            m_instanciatedMarkers.Add(gauge);
            // With max 4, each marker is a quarter of the background's height, and marker i sits i
            // quarters lower.
            float percent = 1f / max;
            gauge.Initialise(new Vector2(BGGauge.rectTransform.rect.width, percent * BGGauge.rectTransform.rect.height));
            gauge.transform.localPosition = -i*percent * (new Vector3(0,BGGauge.rectTransform.rect.height, 0));
            // Later markers become first siblings, so they are drawn behind earlier ones.
            gauge.transform.SetAsFirstSibling();
            if (usebonus &&  i >= (m_player.Reactor.MaxReactorCharge - m_player.Reactor.ReactorChargeBonus))
                gauge.SetColor(Color.green);
        }
        // The template is hidden so that only the clones show.
        SubGauge.gameObject.SetActive(false);
    }

    public void FillAmoutChange(int currentAmout, int maxAmount)
    {
        if (currentAmout < maxAmount)
            TweenScale.AddTween(ReactorSprite.gameObject, Vector3.one * 1.3f, Vector3.one, 0.15f);
        float amount = currentAmout;

        // One marker per 100 units, using integer division, so a maxAmount of 250 needs 2 markers.
        if (m_instanciatedMarkers.Count < maxAmount / 100)
            BuildUI();
        
        for (int i = 0; i < maxAmount / 100; i++)
        {

            // With current 150 and max 300, the markers get 1, 0.5 and then 0, since negative
            // remainders clamp to 0.
            float localAmout = Mathf.Clamp01(amount / 100f);

            if (m_instanciatedMarkers.Count > i)
            {
                m_instanciatedMarkers[i].FillAmoutChange(localAmout);
                amount -= 100f;
            }

        }
        // Dropping below 100 starts the warning tweens and shows the view.
        if (currentAmout < 100 && m_previousAmount >= 100)
        {
            BGGauge.GetComponent<TweenColor>().enabled = true;
            ReactorSprite.GetComponent<TweenColor>().enabled = true;
            ReactorUIView.SetActive(true);
        }
        if (currentAmout >= 100 && m_previousAmount < 100)
        {
            StopTween();
        }
        m_previousAmount = currentAmout;
    }

    private void StopTween()
    {
        BGGauge.GetComponent<TweenColor>().enabled = false;
        ReactorSprite.GetComponent<TweenColor>().enabled = false;
        BGGauge.color = Color.white;
        ReactorSprite.color = Color.white;
        ReactorUIView.SetActive(false);
    }
}
