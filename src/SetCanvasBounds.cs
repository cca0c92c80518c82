/*
 * Keeps a panel's anchors matching the screen area: each frame Update compares the area from
 * GetSafeArea with the last one applied and, when it differs, converts its pixels to 0-to-1 anchor
 * fractions.
 */
using UnityEngine;

public class SetCanvasBounds : MonoBehaviour
{
    public RectTransform canvas;
    public RectTransform panel;

    Rect lastSafeArea = new Rect(0, 0, 0, 0);

    [Header("Anchors")]
    public bool Top = true;
    public bool Bottom = true;

    Rect GetSafeArea()
    {
        float x = 0f;
        float y = 0f;
        float w = Screen.width;
        float h = Screen.height;
        return new Rect(x, y, w, h);
    }

    void Start()
    {
    }

    void ApplySafeArea(Rect area)
    {
        Vector2 anchorMin = area.position;
        Vector2 anchorMax = area.position + area.size;

        // GetSafeArea returns the whole screen, so e.g. 1080x1920 gives anchors (0,0) to (1,1).
        anchorMin.x /= Screen.width;
        anchorMin.y /= Screen.height;

        anchorMax.x /= Screen.width;
        anchorMax.y /= Screen.height;

        panel.anchorMin = anchorMin;
        panel.anchorMax = anchorMax;


        lastSafeArea = area;
    }

    void Update()
    {
        Rect safeArea = GetSafeArea();

        if (safeArea != lastSafeArea)
            ApplySafeArea(safeArea);
    }
}
