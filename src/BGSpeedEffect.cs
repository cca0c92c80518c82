/*
 * Moves a background sprite on a timer driven by unscaled time. Every Duration seconds it jumps to
 * a random spot with a random alpha, and in between it drifts vertically at VerticalSpeed. m_timer
 * starts at 0, so the first Update already repositions it.
 */
using UnityEngine;

public class BGSpeedEffect : MonoBehaviour {

	SpriteRenderer m_rendrere;
	private float m_timer;
	private Color m_defaultColor;
	public float Duration = 0.2f;
	public float AlphaMax = 30f;
	public float MaxX = 20;
	public float VerticalSpeed = 10f;

	public void Start () {
		m_rendrere =  GetComponentInChildren<SpriteRenderer>();
		m_defaultColor = m_rendrere.color;
	}

	// Update is called once per frame
	public void Update () {
		float deltaTime = Time.unscaledDeltaTime * TimeManager.instance.UnscaleTimeModifier;
		m_timer -= deltaTime;
		if (m_timer < 0)
		{
			m_timer = Duration;
			// x lies in -MaxX..MaxX and y in 30..35, relative to the parent.
			transform.localPosition = new Vector3 (Random.value * MaxX * 2 - MaxX, Random.value * 5 + 30, 0);

			// Alpha spans AlphaMax/2..AlphaMax on a 0–255 scale, so 30 gives 15..30.
			m_rendrere.color = new Color(m_defaultColor.r, m_defaultColor.g, m_defaultColor.b, (Random.value * AlphaMax / 2 + AlphaMax / 2) / 255);

		}

		transform.position += new Vector3(0, VerticalSpeed, 0) * deltaTime;
	}
}
