/*
 * Drives the telescoping top part of a hyper-jump pad and the laser segment that follows it.
 * Initialise records the laser's shape and lowers the top to the local origin. OpenCoroutine
 * raises it to a height along a curve. CloseCoroutine then lowers it part of the way and fires
 * sparks, optional perfect effects and a shake. The top position is shared state, so Initialise
 * must run before OpenCoroutine, and OpenCoroutine before CloseCoroutine.
 */
using System.Collections;
using FMODUnity;
using UnityEngine;

public class PadHyperJumpReactor : MonoBehaviour
{
    [SerializeField] private Transform topTransform;
    [SerializeField] private LineRenderer laser;

    [SerializeField] private AnimationCurve openCurve;
    [SerializeField] private float openDuration;

    [SerializeField] private AnimationCurve closeCurve;
    [SerializeField] private float closeDuration;

    [SerializeField] private StackableShakeController stackableShakeController;

    [SerializeField] private ParticleSystem[] m_electricityFX;
    [SerializeField] private ParticleSystem[] m_perfectFX;

    /// <summary>
    /// Vector from laser point 1 to point 2, captured once, so point 1 can be kept at the same
    /// offset behind point 2 wherever the top moves.
    /// </summary>
    private Vector3 middlePointOffset;
    private Vector3[] laserPositions;

    private Vector3 topPosition;
    private Vector3 downPosition;

    public void Initialise()
    {
        // The laser must have at least three positions, since indices 1 and 2 are read and
        // rewritten.
        laserPositions = new Vector3[laser.positionCount];
        laser.GetPositions(laserPositions);
        middlePointOffset = laserPositions[2] - laserPositions[1];

        // The resting position is the local origin; OpenCoroutine and CloseCoroutine measure
        // heights from it.
        downPosition = new Vector3(0f, 0f, 0f);

        topTransform.localPosition = downPosition;
        laserPositions[2] = downPosition;
        laserPositions[1] = downPosition - middlePointOffset;

        laser.SetPositions(laserPositions);
    }

    public IEnumerator OpenCoroutine(float height)
    {
        RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_HyperJump_Machine_Reveal_01");
        
        topPosition = new Vector3(0f, height, 0f);

        WaitForEndOfFrame endEFrame = new WaitForEndOfFrame();

        // t runs from 0 to 1 over openDuration seconds; for example, openDuration 0.5 at 60 fps
        // gives about 30 frames.
        float t = 0f;
        while (t < 1f)
        {
            float value = openCurve.Evaluate(t);

            // LerpUnclamped lets curve values above 1 or below 0 overshoot the target, for a
            // bounce.
            Vector3 position = Vector3.LerpUnclamped(downPosition, topPosition, value);
            topTransform.localPosition = position;
            laserPositions[2] = position;
            laserPositions[1] = position - middlePointOffset;
            laser.SetPositions(laserPositions);

            yield return endEFrame;
            t += Time.deltaTime / openDuration;
        }

        // The loop exits with t at or past 1 without evaluating that point, so the exact top is
        // applied here.
        topTransform.localPosition = topPosition;
        laserPositions[2] = topPosition;
        laserPositions[1] = topPosition - middlePointOffset;
        laser.SetPositions(laserPositions);
    }
    
    public IEnumerator CloseCoroutine(float percent, bool perfect)
    {
        if (perfect)
        {
            RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_HyperJump_Machine_Perfect_01");
        }
        else
        {
            RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_HyperJump_Machine_Foireux_01");
        }

        WaitForEndOfFrame endEFrame = new WaitForEndOfFrame();

        // The contact height keeps the fraction 1 - percent of the open height; height 4 with
        // percent 0.25 stops at 3. This reads topPosition, so OpenCoroutine must have run first.
        Vector3 contactPosition = topPosition;
        contactPosition.y *= 1f - percent;

        float t = 0f;
        while (t < 1f)
        {
            float value = closeCurve.Evaluate(t);

            Vector3 position = Vector3.LerpUnclamped(topPosition, contactPosition, value);
            topTransform.localPosition = position;
            laserPositions[2] = position;
            laserPositions[1] = position - middlePointOffset;
            laser.SetPositions(laserPositions);

            yield return endEFrame;
            t += Time.deltaTime / closeDuration;
        }

        // Effects and shake fire only after the closing motion finishes, just before the final
        // position is snapped.
        FXsUtilities.Play(m_electricityFX);
        if (perfect)
        {
            FXsUtilities.Play(m_perfectFX);
        }
        stackableShakeController.Shake();
        
        topTransform.localPosition = contactPosition;
        laserPositions[2] = contactPosition;
        laserPositions[1] = contactPosition - middlePointOffset;
        laser.SetPositions(laserPositions);
    }
}
