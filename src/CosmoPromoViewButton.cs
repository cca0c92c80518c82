/*
 * A small on-screen button for the running promotion. PromoManager gives it a sprite and end time,
 * Update rewrites its countdown every frame, and a click opens the popup.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class CosmoPromoViewButton : MonoBehaviour
{
    public CosmoPromoPopup popup;
    public Text promoChrono;
    public Image ItemVisual;

    private DateTime m_endDate;

    void Start()
    {
    }

    public void FillInformation(Promotion promo, DateTime endDate)
    {
        Debug.Log(promo.Visual.name);

        ItemVisual.sprite = promo.Visual;

        m_endDate = endDate;
    }

    public void SetEnable(bool active)
    {
        gameObject.SetActive(active);
        promoChrono.gameObject.SetActive(active);
    }

    public void OnClic()
    {
        popup.Open();
    }

    public void Update()
    {
        TimeSpan delta = m_endDate - DateTime.Now;

        // Days are folded into the hours, so 1 day 2 h 5 min 9 s shows "26:05" with "09" in a
        // size-40 rich-text tag.
        promoChrono.text = string.Format("{0:D2}:{1:D2} <size=40>{2:D2}</size>", (delta.Hours + (delta.Days * 24)), delta.Minutes, delta.Seconds);

        // Once the end time has passed, the button and the countdown text are destroyed as two
        // separate objects.
        if (delta < new TimeSpan(0))
        {
            Destroy(gameObject);
            Destroy(promoChrono.gameObject);
        }
    }
}
