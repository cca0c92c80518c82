/*
 * Rotates the target's local orientation by blending two sets of Euler angles in degrees and
 * converting the result with Quaternion.Euler. The path follows the numbers, so 0 to 270 turns
 * three quarters of the way round instead of back a quarter.
 */
using UnityEngine;
using System.Collections.Generic;

public class TweenRotation : TweenBase {

    public Vector3 From;
    public Vector3 To;

    public static TweenRotation AddTween(GameObject target, Vector3 from, Vector3 to, float duration)
    {
        List<Keyframe> defaultKeys = new List<Keyframe>();
        defaultKeys.Add(new Keyframe(0.0f, 0.0f));
        defaultKeys.Add(new Keyframe(1.0f, 1.0f));
        return AddTween(target, from, to, duration, defaultKeys.ToArray());
    }
    public static TweenRotation AddTween(GameObject target, Vector3 from, Vector3 to, float duration, Keyframe[] keys)
    {
        TweenRotation tween = target.AddComponent<TweenRotation>();
        tween.Target = target;
        tween.From = from;
        tween.To = to;
        tween.Duration = duration;
        tween.Curve = new AnimationCurve();
        tween.Curve.keys = keys;

        tween.Initialise();
        return tween;
    }

    /// <summary>
    /// Nothing is cached here, and the base Initialise is not called.
    /// </summary>
    public override void Initialise()
    {
        // do nothing
    }

    public override void ApplyModification(float evaluation)
    {
        // Both weights are floored at 0, so at e = 1.5 the angles become To*1.5, scaled from zero
        // rather than from From.
        float m1 = Mathf.Max(1 - evaluation, 0f);
        float m2 = Mathf.Max(evaluation, 0f);
        Target.transform.localRotation = Quaternion.Euler(To * m2 + From * m1);
    }
}
