/*
 * Moves a marker across a progress bar to show how far the player is through the current wave.
 * BuildWave stores the wave and its pattern count, and SetProgression converts meters into a
 * position along the bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressionUIRoot : MonoBehaviour
{
	[Header("Progression")]
	public Image ProgressionBG;
	public GameObject PlayerProgression;

	private Vector3 m_expecedPosition;

	private int m_waveID;
	private int m_patternCount;

	public void BuildWave(int waveId, int patternCount)
	{
		m_waveID = waveId;
		m_patternCount = patternCount;
	}

	public void SetProgression(float meters)
	{
		// The wave's span runs from the meter value of pattern 0 to the meter value of its last
		// pattern, as given by PlanetTools.
		int actualPoint = PlanetTools.MeterfromPattern(m_waveID, 0, m_patternCount);
		int endPoint = PlanetTools.MeterfromPattern(m_waveID, m_patternCount, m_patternCount);

		// For a span of 100 to 300, 150 meters gives a ratio of 0.25.
		float ratio = (meters - actualPoint) / (endPoint - actualPoint);

		ratio = Mathf.Clamp01(ratio);
		
		// The ratio maps to -width/2 through +width/2, so 0.25 lands a quarter of the width left
		// of centre.
		m_expecedPosition = (ratio - 0.5f) * new Vector3(ProgressionBG.GetComponent<RectTransform>().rect.width, 0f, 0f);

		// Each call moves the marker 70% of the way to its target, which smooths jumps.
		PlayerProgression.transform.localPosition = Vector3.Lerp(PlayerProgression.transform.localPosition, m_expecedPosition, 0.7f);
	}
}
