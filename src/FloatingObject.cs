/*
 * Makes an object bob and sway around its starting local pose using sine waves of game time.
 */
using UnityEngine;

public class FloatingObject : MonoBehaviour
{
	[SerializeField] private bool m_translate;

    [SerializeField] private float m_sinusAmplitude;
	[SerializeField] private float m_sinusFrequency;

	[SerializeField] private bool m_rotate;

	[SerializeField] private Vector3 m_angleAxis1;
	[SerializeField] private Vector3 m_angleAxis2;
	[SerializeField] private Vector2 m_rotationAmplitude;
	[SerializeField] private Vector2 m_rotationFrequency;

    private float m_randomPhase;
    private Transform m_transform;
    private Vector3 m_startPosition;

    private void Awake () 
    {
        m_transform = transform;
        m_startPosition = m_transform.localPosition;
        // A random phase per instance keeps copies from moving in step; the translation and both
        // rotations share this phase.
        m_randomPhase = Random.Range(0.0f, Mathf.PI * 2.0f);
	}
	
	private void Update ()
    {
        if (m_translate)
        {
            // The offset is only along local y, within ±amplitude, and always relative to the
            // Awake position, so the object never drifts.
            m_transform.localPosition = m_startPosition + new Vector3(0.0f, Mathf.Sin(Time.time * m_sinusFrequency + m_randomPhase) * m_sinusAmplitude, 0.0f);
        }

        if (m_rotate)
        {
            float a1 = Mathf.Sin(Time.time * m_rotationFrequency.x + m_randomPhase) * m_rotationAmplitude.x;
            float a2 = Mathf.Sin(Time.time * m_rotationFrequency.y + m_randomPhase) * m_rotationAmplitude.y;

            // Combines two oscillating rotations about separate axes and replaces the whole local
            // rotation rather than adding to it.
            m_transform.localRotation = Quaternion.AngleAxis(a1, m_angleAxis1) * Quaternion.AngleAxis(a2, m_angleAxis2);
        }
    }
}
