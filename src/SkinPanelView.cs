/*
 * Builds the horizontally scrolling list of skin tiles, one clone of a template tile per entry in
 * Skins, and keeps the scroll rect in step with the shop's enabled state. It maps saved skin IDs
 * to list positions, jumps the scroll to a position, refreshes each tile's owned and colour state,
 * and counts owned skins for the completion figure.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.UI.Extensions;
using GoogleMobileAds.Api;
using System.Collections;

public class SkinPanelView : ShopPanel
{
    public List<Skin> Skins;

    public List<Sprite> SkinVisuals;

    public SkinUIView ViewPrefab;

    private SkinRecapView m_recapView;

    private ScrollRect m_srollingRect;

    public void Awake()
    {
    }

    public void Initialise(SkinRecapView recap)
    {
        this.m_recapView = recap;
        // SkinVisuals is read in parallel with Skins, so it needs at least as many entries.
        for (int i = 0; i < Skins.Count; i++)
        {
            var curentSkin = Skins[i];
            // Clones become siblings of the template under its parent; the template itself is
            // hidden afterwards.
            SkinUIView view = Instantiate(ViewPrefab, ViewPrefab.transform.parent);
            view.Skin = curentSkin;
            view.Build(m_recapView, SkinVisuals[i]);
        }

       StartCoroutine(ResizeContent());

        this.ViewPrefab.gameObject.SetActive(false);
        // m_srollingRect is only set here, so SetEnable and ForceScroll need Initialise to have
        // run.
        this.m_srollingRect = GetComponent<ScrollRect>();
    }

    private IEnumerator ResizeContent()
    {
        // After half a second of real time the layout is forced once, then the fitter is set to
        // Unconstrained so it stops driving the width and the extra 60 units of padding stay.
        yield return new WaitForSecondsRealtime(0.5f);
        ContentSizeFitter fitter = GetComponentInChildren<ContentSizeFitter>();
        fitter.SetLayoutHorizontal();
        fitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
        RectTransform rect = fitter.GetComponent<RectTransform>();
        Vector2 size = rect.sizeDelta;
        size.x += 60;
        rect.sizeDelta = size;
    }

    public int GetID(int skinID)
    {
        for (int i = 0; i < Skins.Count; i++)
        {
            if (Skins[i].ID == skinID)
            {
                return i;
            }
        }
        // Unknown IDs fall back to the first position.
        return 0;
    }

    public override void SetEnable(bool active)
    {
        base.SetEnable(active);
        this.m_srollingRect.enabled = active;
    }

    public void ForceScroll(int skinId)
    {
        this.m_srollingRect.enabled = false;
        // The child index is the position plus one, clamped to the last child: with 6 children,
        // position 2 picks child 3 and position 9 picks child 5. Content moves left by that
        // child's local x while the scroll rect is disabled.
        int childCount = this.m_srollingRect.content.transform.childCount -1;
        int current = Mathf.Min(skinId + 1, childCount);
        var newLocalPos = new Vector3(-m_srollingRect.content.transform.GetChild(current).localPosition.x, 0f, 0f);
        m_srollingRect.content.transform.localPosition = newLocalPos;
        this.m_srollingRect.enabled = true;
    }

    public void Refresh()
    {
        SkinUIView[] view = GetComponentsInChildren<SkinUIView>();
        for (int i = 0; i < view.Length; i++)
        {
            view[i].CheckOwn();
            view[i].CheckColor();
        }
    }

    public int GetCompletion(ref int totalCount)
    {
        int count = 0;
        for (int i = 0; i < Skins.Count; i++)
        {
            // totalCount gains one per skin, owned or not.
            totalCount++;
            if (PurchaseSaver.HasSkin(Skins[i].ProductName))
            {
                count++;
            }
        }
        return count;
    }
}
