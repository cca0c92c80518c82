/*
 * Slides a two-part door between serialized open and closed local positions. Initialise snaps both
 * halves shut; OpenCoroutine and CloseCoroutine each play a sound and move both halves together
 * along an animation curve. They are timed with unscaled time, so they run even while game time is
 * frozen, and the close ends with a shake. Both coroutines write the same two transforms.
 */
using FMODUnity;
using UnityEngine;

public class PadDoor : MonoBehaviour
{
    [SerializeField] private Transform m_doorTop;
    [SerializeField] private Vector3 m_doorTopOpenPos;
    [SerializeField] private Vector3 m_doorTopClosePos;
    
    [SerializeField] private Transform m_doorBottom;
    [SerializeField] private Vector3 m_doorBottomOpenPos;
    [SerializeField] private Vector3 m_doorBottomClosePos;

    [SerializeField] private AnimationCurve m_openCurve;
    [SerializeField] private float m_openDuration;
    
    [SerializeField] private AnimationCurve m_closeCurve;
    [SerializeField] private float m_closeDuration;

    [SerializeField] private StackableShakeController m_stackableShakeController;

    public void Initialise()
    {
        m_doorTop.localPosition = m_doorTopClosePos;
        m_doorBottom.localPosition = m_doorBottomClosePos;
    }
    
    
    public System.Collections.IEnumerator OpenCoroutine()
    {
        RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_Door_Open_01");
        var waitForEnd = new WaitForEndOfFrame();
        var progress = 0f;
        // progress runs 0 to 1 over m_openDuration real seconds; LerpUnclamped lets a curve that
        // leaves 0..1 overshoot the open position.
        while (progress < 1)
        {
            var ratio = m_openCurve.Evaluate(progress);
            m_doorTop.localPosition = Vector3.LerpUnclamped(m_doorTopClosePos, m_doorTopOpenPos, ratio);
            m_doorBottom.localPosition = Vector3.LerpUnclamped(m_doorBottomClosePos, m_doorBottomOpenPos, ratio);
            progress += Time.unscaledDeltaTime / m_openDuration;
            yield return waitForEnd;
        }
        
        // Snap to the exact end pose, since the loop stops on the last frame's curve value rather
        // than the value at 1.
        m_doorTop.localPosition = m_doorTopOpenPos;
        m_doorBottom.localPosition = m_doorBottomOpenPos;
    }
    
    public System.Collections.IEnumerator CloseCoroutine()
    {
        RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_Door_Close_01");
        var waitForEnd = new WaitForEndOfFrame();
        var progress = 0f;
        while (progress < 1)
        {
            var ratio = m_closeCurve.Evaluate(progress);
            m_doorTop.localPosition = Vector3.LerpUnclamped(m_doorTopOpenPos, m_doorTopClosePos, ratio);
            m_doorBottom.localPosition = Vector3.LerpUnclamped(m_doorBottomOpenPos, m_doorBottomClosePos, ratio);
            progress += Time.unscaledDeltaTime / m_closeDuration;
            yield return waitForEnd;
        }
        
        // The shake fires once the halves have met, before the final snap.
        m_stackableShakeController.Shake();
        m_doorTop.localPosition = m_doorTopClosePos;
        m_doorBottom.localPosition = m_doorBottomClosePos;
        
    }
}
