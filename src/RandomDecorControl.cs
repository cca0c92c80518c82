/*
 * Drives one randomly placed scenery piece. SetLayer picks its parallax factor, sorting layer,
 * facing, size, drift speed and starting point, using components that Awake finds, which
 * Instantiate runs first. Update drifts the piece and lets its parallax run only while it is
 * within range of the camera.
 */
using System;
using UnityEngine;

public class RandomDecorControl : MonoBehaviour
{
	public void Awake()
	{
		this.m_paralax = base.GetComponentInParent<ParalaxRoot>();
		// Parallax stays off until Update finds the piece within range.
		this.m_paralax.enabled = false;
		this.m_camera = Camera.main;
		this.m_cameraTransform = this.m_camera.transform;
		this.m_spriteRenderer = base.GetComponentInChildren<SpriteRenderer>();
	}

	public void SetLayer(float parallaxMin, float parallaxMax, Vector3 patternPosition, float patternYSize)
	{
		this.m_paralax.ParalaxFactor = UnityEngine.Random.Range(parallaxMin, parallaxMax);
		if (this.m_paralax.ParalaxFactor >= 0f)
		{
			this.m_spriteRenderer.sortingLayerName = "Background";
		}
		else
		{
			this.m_spriteRenderer.sortingLayerName = "Front";
		}
		float direction = 1f;
		if (this.m_randomDirection)
		{
			// A random ±1 mirrors the sprite and its drift; Mathf.Sign(0) yields 1.
			direction = Mathf.Sign(UnityEngine.Random.value - 0.5f);
		}
		// Pieces with larger factors shrink and slow: a factor of 0.25 gives three quarters of the
		// size and speed, and a factor of -0.5 gives one and a half times.
		float scale = 1f - this.m_paralax.ParalaxFactor;
		Vector3 localScale = base.transform.localScale;
		localScale.x *= direction;
		base.transform.localScale = localScale * scale;
		this.m_speed.x = this.m_speed.x * direction;
		this.m_speed *= scale;
		float orthographicSize = this.m_camera.orthographicSize;
		Vector3 position = patternPosition;
		// The horizontal spread uses the camera's orthographic half-height as its range.
		position.x += UnityEngine.Random.Range(-orthographicSize, orthographicSize);
		position.y += UnityEngine.Random.Range(0f, patternYSize);
		// Depth scales with the factor, so background pieces sit behind and foreground pieces in
		// front.
		position.z = this.m_paralax.ParalaxFactor * AmbianceManager.parallaxZDistance;
		this.m_visualTransform.position = position;
	}

	private void Update()
	{
		bool onScreen = this.CheckIfOnScreen();
		this.m_paralax.enabled = onScreen;
		if (onScreen)
		{
			this.m_visualTransform.position -= new Vector3(this.m_speed.x, this.m_speed.y, 0f) * Time.deltaTime;
		}
	}

	/// <summary>
	/// Returns true while the piece is inside a margin of its own size plus the orthographic size
	/// around the camera; pieces past either side or below are destroyed, and pieces still above
	/// are kept but idle.
	/// </summary>
	private bool CheckIfOnScreen()
	{
		Vector3 position = this.m_visualTransform.position;
		Vector3 cameraPosition = this.m_cameraTransform.position; Vector2 margin = this.m_spriteRenderer.bounds.size;
		margin.x += this.m_camera.orthographicSize;
		margin.y += this.m_camera.orthographicSize;
		if (position.x < cameraPosition.x - margin.x || position.x > cameraPosition.x + margin.x || position.y < cameraPosition.y - margin.y)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return false;
		}
		if (position.y > cameraPosition.y + margin.y)
		{
			return false;
		}
		return true;
	}

	[SerializeField]
	private Transform m_visualTransform;

	[SerializeField]
	private bool m_randomDirection = true;

	[SerializeField]
	private Vector2 m_speed;

	private ParalaxRoot m_paralax;

	private Camera m_camera;

	private Transform m_cameraTransform;

	private SpriteRenderer m_spriteRenderer;
}
