/*
 * Animates a RectTransform's sizeDelta, the width and height beyond its anchors, between two
 * Vector2 values. The RectTransform is cached by Initialise during AddTween, and the base
 * ApplyModification runs before the new size is written.
 */
using UnityEngine;
using System.Collections.Generic;

public class TweenRectSize : TweenBase {

    public Vector2 From;
    public Vector2 To;

    private RectTransform m_rectTarget;

    public static TweenRectSize AddTween(GameObject target, Vector2 from, Vector2 to, float duration)
    {
        List<Keyframe> defaultKeys = new List<Keyframe>();
        defaultKeys.Add(new Keyframe(0.0f, 0.0f));
        defaultKeys.Add(new Keyframe(1.0f, 1.0f));
        return AddTween(target, from, to, duration, defaultKeys.ToArray());
    }
    public static TweenRectSize AddTween(GameObject target, Vector2 from, Vector2 to, float duration, Keyframe[] keys)
    {
        TweenRectSize tween = target.AddComponent<TweenRectSize>();
        tween.Target = target;
        tween.From = from;
        tween.To = to;
        tween.Duration = duration;
        tween.Curve = new AnimationCurve();
        tween.Curve.keys = keys;

        tween.Initialise();
        return tween;
    }

    public override void Initialise()
    {
        m_rectTarget = Target.GetComponent<RectTransform>();
        base.Initialise();
    }

    public override void ApplyModification(float evaluation)
    {
        base.ApplyModification(evaluation);

        // The blend is unclamped, as in the fill tween: inside 0..1 it is a plain lerp, and e =
        // 1.1 gives To + 0.1*(To - From), since the weights are floored only at -10.
        float m1 = Mathf.Max(1 - evaluation, -10.0f);
        float m2 = Mathf.Max(evaluation, -10.0f);
        m_rectTarget.sizeDelta = To * m2 + From * m1;
    }
}
