/*
 * Runs a tap-to-strike encounter. Initialize resets the meteor and starts SpawnRoutine, which
 * zooms the camera out, slides the meteor in, fades the UI in and flashes the life gauge before
 * CanStrikeRoutine allows taps. While strikes are allowed, fuel drains every frame. Once fuel runs
 * out, the routine calls EndMegaMeteor(false) and saves the remaining life, so the next Initialize
 * resumes from it. Each tap starts StrikeRoutine, which takes life and blocks new strikes for
 * StrikeDelay. At zero life the routine deletes the saved value and DeathCoroutine ends with
 * EndMegaMeteor(true).
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class MegaMeteor : MonoBehaviour
{
	public Transform rootTransform;
	public Vector3 CameraOffset;

	[Header("Intro")]
	public Vector3 StartPosition;
	public Vector3 EndPosition;
	public AnimationCurve SpawnAnimationCurve;
	public float SpawnDuration;

	[Header("Death")]
	public float FadeDuration;
	public float WaitEnd;

	public float SmallExplosionFrequency;
	public float SmallExplosionLimit;
	public float SmallExplosionSpawnRadius;

	public AnimationCurve DestructionAlphaCurve;
	public AnimationCurve DestructionTimeCurve;

	[Header("Visual")]
	public SpriteRenderer Visual;
	public Material BaseMaterial;
	public Material DeathMaterial;

	[Header("UI")]
	public GameObject HandRoot;
	public CanvasGroup Group;
	public Image lifeGauge;

	public float StrikeDelay;
	public int lifeLosePerStrike;

	[Header("FX")]
	public GameObject SmallExplosion;
	public ParticleSystem[] DestructionFX;
	public ParticleSystem[] StrikeFX;
	public Transform StrikeFXTransform;

	public StackableShakeController ShakeController;

	private Player m_player;
	private Camera m_Camera;
	private bool m_canStrike;
	private int m_life;
	private Transform m_transform;
	private Transform m_playerTransform;

	private Coroutine m_strikeCoroutine;
	private Coroutine m_canStrikeRoutine;
	private WaitForSeconds m_strikeWait;
	private WaitForEndOfFrame waitEndOfFrame;

	[Header("GD")]
	public int MaxMeteorLife		= 500;
	public float FuelConsumeRate	= 1.0f;

	public void Initialize (Player player)
	{
		m_player	= player;
		m_Camera	= FindObjectOfType<CameraRoot> ().mainCamera;

		m_canStrike	= false;
		// Life comes from the saved "MegaMeteor" key and falls back to MaxMeteorLife when nothing
		// is stored.
		m_life		= ObscuredPrefs.GetInt ("MegaMeteor", MaxMeteorLife);

		Visual.material	= BaseMaterial;
		// The gauge starts black. Its blue channel later encodes the remaining life as a fraction
		// of MaxMeteorLife.
		lifeGauge.color	= new Color (0.0f, 0.0f, 0.0f, 1.0f);

		Group.alpha = 0.0f;

		HandRoot.SetActive (false);

		m_transform			= transform;
		m_playerTransform	= m_player.transform;
		m_transform.localPosition = StartPosition;

		// Wait objects are built once here and reused by every routine.
		m_strikeWait	= new WaitForSeconds (StrikeDelay);
		waitEndOfFrame	= new WaitForEndOfFrame ();

		gameObject.SetActive (true);

		StartCoroutine (SpawnRoutine ());
	}

	private IEnumerator SpawnRoutine ()
	{
		// Zooms the camera out to size 20 over 8 seconds while the meteor slides in.
		TweenCameraSize.AddTween (m_Camera.gameObject, m_Camera.orthographicSize, 20.0f, 8.0f);

		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / SpawnDuration)
		{
			m_transform.localPosition	= Vector3.Lerp (StartPosition, EndPosition, SpawnAnimationCurve.Evaluate(t));

			yield return waitEndOfFrame;
		}

		m_transform.localPosition	= EndPosition;

		float fadeDuration = 0.5f;

		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / fadeDuration)
		{
			Group.alpha = t;

			yield return waitEndOfFrame;
		}

		Group.alpha						= 1.0f;

		Color sourceColor	= lifeGauge.color;
		// Flashes red with blue set to the life ratio, then settles to black with the same blue.
		// For example, 250 of 500 life gives blue 0.5.
		Color targetColor	= new Color (1.0f, 0.0f, m_life / (float)MaxMeteorLife, 1.0f);
		Color finalColor	= new Color (0.0f, 0.0f, targetColor.b, 1.0f);

		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / fadeDuration)
		{
			lifeGauge.color = Color.Lerp (sourceColor,targetColor,t);

			yield return waitEndOfFrame;
		}

		float duration = 0.25f;

		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / duration)
		{
			lifeGauge.color = Color.Lerp (targetColor, finalColor, t);

			yield return waitEndOfFrame;
		}

		lifeGauge.color = finalColor;

		yield return new WaitForSeconds (1.0f);

		// The handle is kept so StrikeRoutine can stop fuel draining when the meteor dies.
		m_canStrikeRoutine = StartCoroutine (CanStrikeRoutine ());
	}
	private IEnumerator CanStrikeRoutine ()
	{
		HandRoot.SetActive (true);

		m_canStrike = true;

		// Fuel is checked once per frame. With a rate of 1, scaled time drains one unit per
		// second.
		while (m_player.Tanker.CurrentFuelCharge > 0)
		{
			yield return waitEndOfFrame;

			m_player.Tanker.RemoveFuel (FuelConsumeRate * Time.deltaTime);
		}

		m_canStrike = false;

		HandRoot.SetActive (false);

		TweenAlpha.AddTween (Group.gameObject, 1.0f, 0.0f, 0.25f).UnscaledTime = true;

		m_player.EndMegaMeteor(false);

		// Saves the life that is left so a later encounter starts from it.
		ObscuredPrefs.SetInt ("MegaMeteor", m_life);
	}

	private IEnumerator StrikeRoutine ()
	{
		FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_Boss_Shot_01", transform.position);
		StrikeFXTransform.position	= m_playerTransform.position;

		FXsUtilities.Play (StrikeFX);

		ShakeController.Shake (0);

		// Each strike takes lifeLosePerStrike. Values that go below zero fall into the death
		// branch.
		m_life -= lifeLosePerStrike;

		if (m_life <= 0)
		{
			lifeGauge.color	= new Color (0.0f, 0.0f, 0.0f, 1.0f);

			StartCoroutine (DeathCoroutine ());

			ObscuredPrefs.DeleteKey ("MegaMeteor");

			// Stopping the fuel routine prevents EndMegaMeteor(false) and a re-save of life after
			// death.
			StopCoroutine (m_canStrikeRoutine);

			m_canStrike	= false;

			HandRoot.SetActive (false);

			TweenAlpha.AddTween (Group.gameObject, 1.0f, 0.0f, 0.25f).UnscaledTime = true;

			// The handle is cleared, but m_canStrike is false, so Update starts no further
			// strikes.
			m_strikeCoroutine = null;
		}
		else
		{
			lifeGauge.color	= new Color (0.0f, 0.0f, m_life / (float)MaxMeteorLife, 1.0f);

			// Acts as a cooldown, because Update ignores taps while m_strikeCoroutine is set.
			yield return m_strikeWait;

			m_strikeCoroutine = null;
		}
	}

	private IEnumerator DeathCoroutine ()
	{
		// Zooms further out, to size 40 over 5 seconds, for the destruction.
		TweenCameraSize.AddTween (m_Camera.gameObject, m_Camera.orthographicSize, 40.0f, 5.0f);

		Visual.material = DeathMaterial;

		FXsUtilities.Play (DestructionFX);

		Color	sourceColor	= Visual.color;
		Color	targetColor	= new Color (sourceColor.r, sourceColor.g, sourceColor.b, 0.0f);

		ShakeController.Shake (1);

		float	smallExplosionTimer	= 0.0f;
		Transform explosionsRoot	= Visual.transform;
		FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Enemy/SFX_Enemy_Boss_Explosion_01");
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / FadeDuration)
		{
			// The time scale follows a curve. Because the loop advances on scaled deltaTime,
			// slowing time also stretches the fade.
			TimeManager.instance.SetTimeScale (DestructionTimeCurve.Evaluate (t), 0.1f);

			Visual.color = Color.Lerp (sourceColor, targetColor, DestructionAlphaCurve.Evaluate(t));

			smallExplosionTimer += Time.deltaTime;

			// Small explosions spawn at most once every SmallExplosionFrequency seconds, and only
			// while t is below SmallExplosionLimit.
			if (smallExplosionTimer > SmallExplosionFrequency && t < SmallExplosionLimit)
			{
				smallExplosionTimer = 0.0f;

				// The spawn ring grows with progress. For example, at t = 0.5 with a radius of 4,
				// an explosion lands 2 units from the centre in a random direction.
				float	distance	= t * SmallExplosionSpawnRadius;
				float	angle		= Random.Range (0.0f, Mathf.PI * 2.0f);

				Vector3			offset		= new Vector3 (Mathf.Sin (angle), Mathf.Cos (angle), 0.0f) * distance;
				Transform		explosion	= Instantiate (SmallExplosion, explosionsRoot).transform;

				FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Enemy/SFX_Enemy_Boss_Explosion_FX_01");
				explosion.localPosition	= offset;
			}

			yield return waitEndOfFrame;
		}

		Visual.color	= targetColor;
		// Restores the base material once the meteor is fully transparent, ready for a later
		// Initialize.
		Visual.material	= BaseMaterial;

		yield return new WaitForSeconds (WaitEnd);

		m_player.EndMegaMeteor (true);
	}

	public void Update ()
	{
		// Keeps the meteor root on the player every frame.
		rootTransform.position = m_playerTransform.position;

		// Taps count only while striking is allowed, and a new strike starts only once the
		// previous one has finished.
		if (m_canStrike && Input.GetMouseButtonDown (0))
		{
			if (m_strikeCoroutine == null)
			{
				m_strikeCoroutine = StartCoroutine (StrikeRoutine ());
			}
		}
	}
}
