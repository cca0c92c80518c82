/*
 * Does the same color blend for a SpriteRenderer instead of a UI graphic. Initialise, called by
 * AddTween, caches the renderer, and every evaluation writes the lerped color into it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TweenColorSprite : TweenBase
{

    public Color From;
    public Color To;

    private SpriteRenderer m_sprite;

    public static TweenColorSprite AddTween(GameObject target, Color from, Color to, float duration)
    {
        List<Keyframe> defaultKeys = new List<Keyframe>();
        defaultKeys.Add(new Keyframe(0.0f, 0.0f));
        defaultKeys.Add(new Keyframe(1.0f, 1.0f));
        return AddTween(target, from, to, duration, defaultKeys.ToArray());
    }
    public static TweenColorSprite AddTween(GameObject target, Color from, Color to, float duration, Keyframe[] keys)
    {
        TweenColorSprite tween = target.AddComponent<TweenColorSprite>();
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
        // GetComponentInChildren checks the target first and then its descendants depth-first, so
        // when several sprites are present only the first one found is tinted.
        m_sprite = Target.GetComponentInChildren<SpriteRenderer>();
        base.Initialise();
    }

    public override void ApplyModification(float evaluation)
    {
        base.ApplyModification(evaluation);

        // apply color
        m_sprite.color = Color.Lerp(From, To, evaluation);
    }
}
