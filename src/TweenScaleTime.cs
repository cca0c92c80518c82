/*
 * Animates the game's time scale from From to To through TimeManager.instance. AddTween sets
 * UnscaledTime and initialises at once, and each evaluation passes the lerped value to
 * SetTimeScale.
 */
using UnityEngine;
using System.Collections.Generic;

public class TweenScaleTime : TweenBase {

    public float From;
    public float To;

    private TimeManager m_timeManager;

    public static TweenScaleTime AddTween(GameObject target, float from, float to, float duration)
    {
        List<Keyframe> defaultKeys = new List<Keyframe>();
        defaultKeys.Add(new Keyframe(0.0f, 0.0f));
        defaultKeys.Add(new Keyframe(1.0f, 1.0f));
        return AddTween(target, from, to, duration, defaultKeys.ToArray());
    }
    public static TweenScaleTime AddTween(GameObject target, float from, float to, float duration, Keyframe[] keys)
    {
        TweenScaleTime tween = target.AddComponent<TweenScaleTime>();
        tween.Target = target;
        tween.From = from;
        tween.To = to;
        tween.Duration = duration;
        tween.Curve = new AnimationCurve();
        tween.Curve.keys = keys;
        tween.UnscaledTime = true;

        tween.Initialise();
        return tween;
    }

    public override void Initialise()
    {
        // The instance is read once, when AddTween calls Initialise, so it has to exist by then.
        m_timeManager = TimeManager.instance;
        base.Initialise();
    }

    public override void ApplyModification(float evaluation)
    {
        // If Initialise has not yet set the base flag, the TimeManager reference is fetched here
        // first.
        if (!m_initialised)
            Initialise();

        // Mathf.Lerp clamps evaluation to 0..1, so the requested time scale never leaves the
        // From..To range.
        m_timeManager.SetTimeScale(Mathf.Lerp(From, To, evaluation), float.MaxValue);
    }
}
