/*
 * Shows a full-screen background sprite for three jump modes. Each Start call activates the object
 * and fades the sprite in on an alpha material, then swaps to an opaque material once it is fully
 * shown. Each Stop call fades back out on the alpha material and deactivates the object. While the
 * object is active, Update keeps the sprite scaled to the camera view and publishes the camera
 * position together with an eased shader factor as a global shader vector. ApplyShaderFactor eases
 * that factor and cancels any ease still running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HyperjumpRoot : MonoBehaviour
{
	public SpriteRenderer BG_Front;

	[Space]
	[SerializeField] private Material m_hyperJumpMaterialAlpha;
	[SerializeField] private Material m_hyperJumpMaterialOpaque;
	[SerializeField] private Sprite m_hyperJumpSprite;

	[SerializeField] private Material m_bonusJumpMaterialAlpha;
	[SerializeField] private Material m_bonusJumpMaterialOpaque;
	[SerializeField] private Sprite m_bonusJumpSprite;

	[SerializeField] private Material m_bossJumpMaterialAlpha;
	[SerializeField] private Material m_bossJumpMaterialOpaque;

	[Space]
	[SerializeField] private float m_margin;
	/// <summary>
	/// World width of the current sprite, set at each fade-in. Update divides the view size by it
	/// to get the scale.
	/// </summary>
	private float m_spriteSize;
	private Transform m_spriteTransform;
	private Camera m_camera;
	private Transform m_cameraTransform;

	private int m_CameraPositionID;
	private float m_shaderFactor;
	private Coroutine m_applyShaderFactorCoroutine;

	public void Awake ()
	{
		// Deactivating here keeps Update from running until a Start call. Hyper and boss jumps use
		// a depth of 3, while bonus jumps use 1.
		BG_Front.transform.localPosition	= new Vector3 (0.0f, 0.0f, 3.0f);
		gameObject.SetActive (false);

		m_spriteTransform	= BG_Front.transform;

		m_camera			= FindObjectOfType<CameraRoot> ().mainCamera;
		m_cameraTransform	= m_camera.transform;

		// Caches the property id so Update does not look up the name every frame.
		m_CameraPositionID	= Shader.PropertyToID ("_CameraPosition");
	}

	public void StartHyperJump ()
	{
		BG_Front.transform.localPosition = new Vector3 (0.0f, 0.0f, 3.0f);
		gameObject.SetActive (true);
		StartCoroutine (FadeInCoroutine (m_hyperJumpMaterialAlpha, m_hyperJumpMaterialOpaque, m_hyperJumpSprite));
	}

	public void StartBonusJump ()
	{
		BG_Front.transform.localPosition = new Vector3 (0.0f, 0.0f, 1.0f);

		gameObject.SetActive (true);
		StartCoroutine (FadeInCoroutine (m_bonusJumpMaterialAlpha, m_bonusJumpMaterialOpaque, m_bonusJumpSprite));
	}

	public void StartBossJump ()
	{
		BG_Front.transform.localPosition = new Vector3 (0.0f, 0.0f, 3.0f);
		gameObject.SetActive (true);
		StartCoroutine (FadeInCoroutine (m_bossJumpMaterialAlpha, m_bossJumpMaterialOpaque, m_bonusJumpSprite));
	}

	public void StopHyperJump ()
	{
		StartCoroutine (FadeOutCoroutine (m_hyperJumpMaterialAlpha, m_hyperJumpMaterialOpaque));
	}

	public void StopBonusJump ()
	{
		StartCoroutine (FadeOutCoroutine (m_bonusJumpMaterialAlpha, m_bonusJumpMaterialOpaque));
	}

	public void StopBossJump ()
	{
		StartCoroutine (FadeOutCoroutine (m_bossJumpMaterialAlpha, m_bossJumpMaterialOpaque, 2.0f));
	}

	private IEnumerator ApplyShaderFactorCoroutine (float target, float duration)
	{
		WaitForEndOfFrame	routine	= new WaitForEndOfFrame ();
		// Easing starts from the current factor, so an ease that replaces an unfinished one
		// carries on from where that one stopped.
		float				from	= m_shaderFactor;

		// Uses scaled time, unlike the fades. A duration of 0 runs a single step at t = 0 and then
		// exits.
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / duration)
		{
			m_shaderFactor = Mathf.Lerp (from, target, t);

			yield return routine;
		}

		// Snaps to the target because the last step usually stops short of t = 1.
		m_shaderFactor = target;

		// Clearing the handle tells ApplyShaderFactor there is nothing left to stop.
		m_applyShaderFactorCoroutine = null;
	}

	public void ApplyShaderFactor (float target, float duration)
	{
		if (m_applyShaderFactorCoroutine != null)
		{
			StopCoroutine (m_applyShaderFactorCoroutine);
		}

		m_applyShaderFactorCoroutine = StartCoroutine (ApplyShaderFactorCoroutine (target, duration));
	}

	private void Update ()
	{
		Vector3	position	= m_cameraTransform.position;

		// The w component carries the shader factor next to the camera's xyz position.
		Shader.SetGlobalVector (m_CameraPositionID, new Vector4 (position.x, position.y, position.z, m_shaderFactor));

		float	size	= m_camera.orthographicSize * 2.0f;
		float	width	= size * Screen.width / Screen.height;

		// Example: with an orthographic size of 5 on a 16:9 screen, size is 10 and width is about
		// 17.78. A sprite 10 units wide then gets a scale of about (1.78, 1), plus the margin.
		m_spriteTransform.localScale	= new Vector3 (width, size, 1.0f) / m_spriteSize + new Vector3 (m_margin, m_margin, 0.0f);
	}

	private IEnumerator FadeInCoroutine (Material alpha, Material opaque, Sprite sprite)
	{
		// Must be set before Update next runs, because Update divides by it.
		m_spriteSize = sprite.texture.width / sprite.pixelsPerUnit;

		WaitForEndOfFrame	routine			= new WaitForEndOfFrame ();
		const float			fadeInDuration	= 0.25f;

		BG_Front.sprite		= sprite;
		BG_Front.material	= alpha;

		// Every fade-in resets the shader factor to 0 before any new ease.
		m_shaderFactor	= 0.0f;

		Color	originColor	= new Color (BG_Front.color.r, BG_Front.color.g, BG_Front.color.b, 0.0f);
		Color	targetColor	= new Color (BG_Front.color.r, BG_Front.color.g, BG_Front.color.b, 1.0f);

		// Unscaled time keeps the fade at 0.25 s even when the time scale is slowed.
		for (float t = 0.0f; t < 1.0f; t += Time.unscaledDeltaTime / fadeInDuration)
		{
			BG_Front.color	= Color.Lerp (originColor, targetColor, t);

			yield return routine;
		}

		BG_Front.color		= targetColor;
		// The opaque material is used only after alpha reaches 1. Fades always run on the alpha
		// material.
		BG_Front.material	= opaque;
	}

	private IEnumerator FadeOutCoroutine (Material alpha, Material opaque, float duration = 0.25f)
	{
		WaitForEndOfFrame	routine	= new WaitForEndOfFrame ();

		// Switches back to the alpha material so the colour's alpha is visible again during the
		// fade.
		BG_Front.material = alpha;

		Color	originColor	= new Color (BG_Front.color.r, BG_Front.color.g, BG_Front.color.b, 1.0f);
		Color	targetColor	= new Color (BG_Front.color.r, BG_Front.color.g, BG_Front.color.b, 0.0f);

		for (float t = 0.0f; t < 1.0f; t += Time.unscaledDeltaTime / duration)
		{
			BG_Front.color = Color.Lerp (originColor, targetColor, t);

			yield return routine;
		}

		BG_Front.color			= targetColor;
		// Deactivating stops Update and any coroutines still running on this object.
		gameObject.SetActive (false);
	}
}
