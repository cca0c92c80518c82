/*
 * Scales the target in local space between two Vector3 scales, writing localScale directly on each
 * evaluation. AddTween only attaches and configures the component.
 */
using UnityEngine;
using System.Collections.Generic;

public class TweenScale : TweenBase
{

    public Vector3 From;
    public Vector3 To;

    public static TweenScale AddTween(GameObject target, Vector3 from, Vector3 to, float duration)
    {
        List<Keyframe> defaultKeys = new List<Keyframe>();
        defaultKeys.Add(new Keyframe(0.0f, 0.0f));
        defaultKeys.Add(new Keyframe(1.0f, 1.0f));
        return AddTween(target, from, to, duration, defaultKeys.ToArray());
    }
    public static TweenScale AddTween(GameObject target, Vector3 from, Vector3 to, float duration, Keyframe[] keys)
    {
        TweenScale tween = target.AddComponent<TweenScale>();
        tween.Target = target;
        tween.From = from;
        tween.To = to;
        tween.Duration = duration;
        tween.Curve = new AnimationCurve();
        tween.Curve.keys = keys;

        return tween;
    }

    public override void ApplyModification(float evaluation)
    {
        // Inside 0..1 this is a lerp. Past 1 the result is To scaled by e (To*1.2 at 1.2), and
        // below 0 it is From scaled by 1 - e, because both weights are floored at 0.
        float m1 = Mathf.Max(1 - evaluation, 0f);
        float m2 = Mathf.Max(evaluation, 0f);
        Target.transform.localScale = To * m2 + From * m1;
    }
}
