/*
 * Fades the alpha of the target from From to To, keeping its colour. The target's CanvasGroup is
 * faded when it has one, else its UI Graphic (Image, Text), else its SpriteRenderer. Like its
 * siblings, AddTween adds a new component each call; callers remove an older one themselves.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TweenAlpha : TweenBase
{

    public float From;
    public float To;

    private CanvasGroup m_group;
    private Graphic m_graphic;
    private SpriteRenderer m_sprite;

    public static TweenAlpha AddTween(GameObject target, float from, float to, float duration)
    {
        List<Keyframe> defaultKeys = new List<Keyframe>();
        defaultKeys.Add(new Keyframe(0.0f, 0.0f));
        defaultKeys.Add(new Keyframe(1.0f, 1.0f));
        return AddTween(target, from, to, duration, defaultKeys.ToArray());
    }
    public static TweenAlpha AddTween(GameObject target, float from, float to, float duration, Keyframe[] keys)
    {
        TweenAlpha tween = target.AddComponent<TweenAlpha>();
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
        m_group = Target.GetComponent<CanvasGroup>();
        m_graphic = Target.GetComponent<Graphic>();
        m_sprite = Target.GetComponent<SpriteRenderer>();
        base.Initialise();
    }

    public override void ApplyModification(float evaluation)
    {
        float alpha = Mathf.Lerp(From, To, evaluation);

        if (m_group != null)
        {
            m_group.alpha = alpha;
        }
        else if (m_graphic != null)
        {
            Color color = m_graphic.color;
            color.a = alpha;
            m_graphic.color = color;
        }
        else if (m_sprite != null)
        {
            Color color = m_sprite.color;
            color.a = alpha;
            m_sprite.color = color;
        }
    }
}
