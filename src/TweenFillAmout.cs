/*
 * Drives the fillAmount of a UI Image between From and To. AddTween attaches and initialises the
 * component, Initialise caches the Image on the target, and ApplyModification writes the blended
 * value on each call.
 */
using UnityEngine;
using System.Collections.Generic;

public class TweenFillAmout : TweenBase {

    public float From;
    public float To;

    private UnityEngine.UI.Image m_imageTarget;

    public static TweenFillAmout AddTween(GameObject target, float from, float to, float duration)
    {
        List<Keyframe> defaultKeys = new List<Keyframe>();
        defaultKeys.Add(new Keyframe(0.0f, 0.0f));
        defaultKeys.Add(new Keyframe(1.0f, 1.0f));
        return AddTween(target, from, to, duration, defaultKeys.ToArray());
    }
    public static TweenFillAmout AddTween(GameObject target, float from, float to, float duration, Keyframe[] keys)
    {
        TweenFillAmout tween = target.AddComponent<TweenFillAmout>();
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
        m_imageTarget = Target.GetComponent<UnityEngine.UI.Image>();
        base.Initialise();
    }

    public override void ApplyModification(float evaluation)
    {
        // For evaluation inside 0..1 the weights are 1 - e and e, a plain lerp. Outside that range
        // they are floored only at -10, so e = 1.2 yields To*1.2 - From*0.2 rather than stopping
        // at To.
        float m1 = Mathf.Max(1 - evaluation, -10.0f);
        float m2 = Mathf.Max(evaluation, -10.0f);
        m_imageTarget.fillAmount = To * m2 + From * m1;
    }
}
