/*
 * Builds the eye-selection list by cloning one prefab view per eye sprite of the player. The
 * prefab is then hidden, so Refresh and GetCompletion, which only collect active views, skip it.
 * After a short real-time delay, the content width is fixed once and padded. ForceScroll jumps the
 * scroll content to a chosen child.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Linq;

public class ExpressionPanelView : ShopPanel
{
    public EyeUIView ViewPrefab;

    private SkinRecapView m_recapView;
    private ScrollRect m_srollingRect;

    public void Initialise(SkinRecapView recap, Player player)
    {
        for (int i = 0; i < player.Eyes.Eyes.Count; i++)
        {
            Sprite sprite = player.Eyes.Eyes[i];
            // Each clone is parented next to the prefab; clones are made while the prefab is still
            // active, so they start active.
            EyeUIView viewButton = Instantiate<EyeUIView>(ViewPrefab, ViewPrefab.transform.parent);
            viewButton.Visual.sprite = sprite;
            viewButton.ID = i;
            // Every view gets the last index as its second argument, so the last eye counts as
            // owned (see EyeUIView.IsOwned).
            viewButton.Initialise(recap, player.Eyes.Eyes.Count - 1);
        }

        StartCoroutine(ResizeContent());

        ViewPrefab.gameObject.SetActive(false);
        m_srollingRect = GetComponent<ScrollRect>();
    }

    private IEnumerator ResizeContent()
    {
        // Real time is used because the shop runs with a zero time scale. The wait gives the
        // layout time to build the clones first.
        yield return new WaitForSecondsRealtime(0.5f);
        ContentSizeFitter contentFitter = GetComponentInChildren<ContentSizeFitter>();
        contentFitter.SetLayoutHorizontal();
        // After one horizontal layout pass, the fitter is set to Unconstrained so it stops
        // resizing. The extra 60 added below is therefore kept; for example, a width of 900
        // becomes 960.
        contentFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
        RectTransform content = contentFitter.GetComponent<RectTransform>();
        Vector2 size = content.sizeDelta;
        size.x += 60;
        content.sizeDelta = size;
    }

    public override void SetEnable(bool active)
    {
        base.SetEnable(active);
    }

    public void ForceScroll(int skinId)
    {
        m_srollingRect.enabled = false;
        // The target is clamped to the last child. With 10 children, skinId 4 targets child 5 and
        // skinId 12 targets child 9.
        int childIndex = Mathf.Min(skinId + 1, m_srollingRect.content.transform.childCount - 1);
        // Moving the content by the negative of the child's x position brings that child to the
        // content's origin.
        Vector3 pos = new Vector3(-m_srollingRect.content.transform.GetChild(childIndex).localPosition.x, 0, 0);
        Debug.Log(pos);
        m_srollingRect.content.transform.localPosition = pos;
        m_srollingRect.enabled = true;
    }

    public void Refresh()
    {
        var items = GetComponentsInChildren<EyeUIView>();
        foreach (var item in items)
        {
            item.CheckOwn();
        }
    }

    /// <summary>
    /// Adds one to the caller's running total for each active view and returns only this panel's
    /// owned count. For example, with 10 views, 3 owned and totalItems entering at 5, totalItems
    /// leaves as 15 and the method returns 3.
    /// </summary>
    public int GetCompletion(ref int totalItems)
    {
        int ownedItems = 0;

        var items = GetComponentsInChildren<EyeUIView>();
        foreach (var item in items)
        {
            totalItems++;
            if (item.IsOwned())
            {
                ownedItems++;
            }
        }

        return ownedItems;
    }
}
