/*
 * Animates the color of a UI graphic (any MaskableGraphic, such as Image or Text) between two
 * colors. AddTween attaches the component and calls Initialise at once, which looks up the
 * graphic, and each evaluation then blends the color.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TweenColor : TweenBase {

    public Color From;
    public Color To;

    private MaskableGraphic m_maskable;

    public static TweenColor AddTween(GameObject target, Color from, Color to, float duration)
    {
        List<Keyframe> defaultKeys = new List<Keyframe>();
        defaultKeys.Add(new Keyframe(0.0f, 0.0f));
        defaultKeys.Add(new Keyframe(1.0f, 1.0f));
        return AddTween(target, from, to, duration, defaultKeys.ToArray());
    }
    public static TweenColor AddTween(GameObject target, Color from, Color to, float duration, Keyframe[] keys)
    {
        TweenColor tween = target.AddComponent<TweenColor>();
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
        // Only the target object itself is searched, so the graphic must sit on Target and not on
        // a child.
        m_maskable = Target.GetComponent<MaskableGraphic>();
        base.Initialise();
    }

    public override void ApplyModification(float evaluation)
    {
        base.ApplyModification(evaluation);

        // apply color
        m_maskable.color = Color.Lerp(From, To, evaluation);
    }
}
