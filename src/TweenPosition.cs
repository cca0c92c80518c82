/*
 * Moves the target between two positions by writing its transform directly on every evaluation.
 * Nothing is cached, and AddTween only attaches and configures the component.
 */
using UnityEngine;
using System.Collections.Generic;

public class TweenPosition : TweenBase
{

    public Vector3 From;
    public Vector3 To;
    /// <summary>
    /// Checked on every evaluation: true writes world position, false writes position relative to
    /// the parent. AddTween leaves it false, so callers set it on the returned tween.
    /// </summary>
    public bool World;

    public static TweenPosition AddTween(GameObject target, Vector3 from, Vector3 to, float duration)
    {
        List<Keyframe> defaultKeys = new List<Keyframe>();
        defaultKeys.Add(new Keyframe(0.0f, 0.0f));
        defaultKeys.Add(new Keyframe(1.0f, 1.0f));
        return AddTween(target, from, to, duration, defaultKeys.ToArray());
    }
    public static TweenPosition AddTween(GameObject target, Vector3 from, Vector3 to, float duration, Keyframe[] keys)
    {
        TweenPosition tween = target.AddComponent<TweenPosition>();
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
        // The weights sum to 1 and the From weight is floored at -10, so e = 1.5 gives 1.5*To -
        // 0.5*From and e = -0.2 gives 1.2*From - 0.2*To, along the path up to e = 11.
        float m1 = Mathf.Max(1 - evaluation, -10.0f);
        float m2 = 1 - m1;
        Vector3 position = To * m2 + From * m1;
        if (World)
            Target.transform.position = position;
        else
            Target.transform.localPosition = position;
    }
}
