/*
 * Animates the two mouth rectangles open and closed in unscaled time. Awake closes both to a
 * height of 50. PlayMouthAnimation opens them to their configured heights, runs OnCloseAction once
 * they are open, then closes them again after 0.05 seconds. With the defaults, a full cycle takes
 * about 0.15 + 0.05 + 0.15 = 0.35 seconds of real time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class ShopRootVisual : MonoBehaviour
{
    public RectTransform MoothUp;
    public RectTransform MoothDown;
    public Action OnCloseAction;

    public float AnimMouthDuration = 0.15f;
    public float UpHeight = 880;
    public float DownHeight = 950;

    public void Awake()
    {
        TweenRectSize.AddTween(MoothDown.gameObject, MoothDown.sizeDelta, new Vector2(0, 50), AnimMouthDuration).UnscaledTime = true;
        TweenRectSize.AddTween(MoothUp.gameObject, MoothUp.sizeDelta, new Vector2(0, 50), AnimMouthDuration).UnscaledTime = true;
    }

    public void PlayMouthAnimation()
    {
        TweenRectSize.AddTween(MoothDown.gameObject, MoothDown.sizeDelta, new Vector2(0, DownHeight), AnimMouthDuration).UnscaledTime = true;
        TweenRectSize.AddTween(MoothUp.gameObject, MoothUp.sizeDelta, new Vector2(0, UpHeight), AnimMouthDuration).UnscaledTime = true;
        StartCoroutine(PLayMouthRoutine());
    }

    private IEnumerator PLayMouthRoutine()
    {
        yield return new WaitForSecondsRealtime(AnimMouthDuration);
        // OnCloseAction is called directly, so it must be assigned before PlayMouthAnimation runs.
        OnCloseAction();

        yield return new WaitForSecondsRealtime(0.05f);
        TweenRectSize.AddTween(MoothDown.gameObject, MoothDown.sizeDelta, new Vector2(0, 50), AnimMouthDuration).UnscaledTime = true;
        TweenRectSize.AddTween(MoothUp.gameObject, MoothUp.sizeDelta, new Vector2(0, 50), AnimMouthDuration).UnscaledTime = true;
    }
}
