/*
 * Animates an orthographic camera's size from From to To: AddTween attaches the component, builds
 * the curve and calls Initialise to cache the Camera, and each evaluation then writes
 * orthographicSize.
 */
using UnityEngine;
using System.Collections.Generic;

public class TweenCameraSize : TweenBase {

    public float From;
    public float To;

    private Camera m_camera;

    public static TweenCameraSize AddTween(GameObject target, float from, float to, float duration)
    {
        // Keys at (0,0) and (1,1) make a straight-line curve, so this overload gives a linear
        // tween.
        List<Keyframe> defaultKeys = new List<Keyframe>();
        defaultKeys.Add(new Keyframe(0.0f, 0.0f));
        defaultKeys.Add(new Keyframe(1.0f, 1.0f));
        return AddTween(target, from, to, duration, defaultKeys.ToArray());
    }
    public static TweenCameraSize AddTween(GameObject target, float from, float to, float duration, Keyframe[] keys)
    {
        TweenCameraSize tween = target.AddComponent<TweenCameraSize>();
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
        m_camera = Target.GetComponent<Camera>();
        base.Initialise();
    }

    public override void ApplyModification(float evaluation)
    {
        if (!m_initialised)
            Initialise();

        // Mathf.Lerp clamps evaluation to 0..1, so an overshooting curve still keeps the size
        // between From and To.
        m_camera.orthographicSize = Mathf.Lerp(From, To, evaluation);
    }
}
