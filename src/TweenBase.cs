/*
 * Base of the Tween* components. Each frame it advances its clock (unscaled when UnscaledTime is
 * set), evaluates Curve at elapsed / Duration and hands the value to ApplyModification. At the end
 * a looping tween starts over, a DestroyOnFinish tween removes itself, and any other tween disables
 * itself, rewound so that enabling it again replays it.
 */
using UnityEngine;

public abstract class TweenBase : MonoBehaviour
{
    public GameObject Target;
    public float Duration = 1.0f;
    public AnimationCurve Curve;
    public bool UnscaledTime;
    public bool DestroyOnFinish = true;
    public bool Loop;

    protected bool m_initialised;

    private float m_time;

    public virtual void Initialise()
    {
        m_initialised = true;
    }

    public virtual void ApplyModification(float evaluation)
    {
    }

    void Update()
    {
        if (!m_initialised)
            Initialise();

        m_time += UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
        float t = Duration > 0f ? Mathf.Clamp01(m_time / Duration) : 1f;
        ApplyModification(Curve.Evaluate(t));

        if (t < 1f)
            return;

        if (Loop)
        {
            m_time = Duration > 0f ? m_time - Duration : 0f;
        }
        else if (DestroyOnFinish)
        {
            Destroy(this);
        }
        else
        {
            m_time = 0f;
            enabled = false;
        }
    }
}
