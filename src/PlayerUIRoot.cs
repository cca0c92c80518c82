/*
 * Heads-up display for a run. Initialise binds the sub-panels to a player and subscribes to the
 * player's reactor, gold, lootbox, meteor and item events, then draws the starting gold. Game
 * start fades the canvas in and enables input. Cancelling or confirming the jump disables input,
 * and cancelling also fades the canvas out. The class also shows a timed meteor warning and a
 * countdown that blinks at zero.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;

public class PlayerUIRoot : MonoBehaviour
{
	[Header("Reactor")]
	public ReactorUIRoot ReactorRoot;

	[Header("Coin")]
	public Text MoneyLabel;
	
	[Header("Fuel")]
	public FuelCollectRoot FuelCollectRoot;
	
	[Header("DailyChallenge")]
	public DailyCollectibleRoot DailyCollectibleRoot;
	
	[Header("Warning")]
	public GameObject WarningRoot;

	[Header("meter")]
	public MeterCounterUI MeterRoot;

	[Header("Lootbox")]
	public Image Lootbox;

	public ItemConsumeUI ConsumeUi;

	[Header("Perfect")]
	public ParticleSystem[] PerfectParticleSystem;

	[Header("Chrono")]
	[SerializeField] private GameObject m_chronoRoot;
	
	[SerializeField] private Text m_chronoText;

	[Header("Cancel")]
	public GameObject CancelRoot;

	/// <summary>
	/// True while the countdown blink coroutine should keep toggling the countdown root.
	/// </summary>
	private bool m_blinking;

	private CanvasGroup m_canvasFader;

	private Player m_player;

	private Coroutine m_meteorRoutine;

	public void Initialise(Player player, LevelState state)
	{
		Lootbox.gameObject.SetActive(false);
		WarningRoot.SetActive(false);
		
		ReactorRoot.Initialise(player);
		
		m_player = player;

		m_canvasFader = GetComponent<CanvasGroup>();
		m_canvasFader.alpha = 0;
		
		FuelCollectRoot.Initialise(player);
		
		if (state == LevelState.DailyChallenge)
		{
			FuelCollectRoot.gameObject.SetActive(false);
		}
		
		DailyCollectibleRoot.Initialise(player);

		// These assignments replace any handler already set on the player, so only the latest
		// initialised UI receives the events.
		m_player.Reactor.OnFillChange = FillAmoutChange;
		m_player.Reactor.OnConsumeItem = ReactorRoot.OnConsumeItem;
		
		m_player.RunInformation.OnGoldChange = GoldChange;
		m_player.RunInformation.OnCollectLootbox = CollectLootbox;
		
		m_player.OnMeteorEnter = OnMeteorEnter;
		
		
		DailyCollectibleRoot.gameObject.SetActive(state == LevelState.DailyChallenge);
		
		player.OnConsumeItem = ConsumeUi.ConsumeItem;
		// The meter is shown only if the saved BotCount is above zero.
		MeterRoot.gameObject.SetActive(ObscuredPrefs.GetInt("BotCount", 0) > 0);
		
		// m_player has been assigned above, which GoldChange needs to read the run gold.
		GoldChange();
		BuildUI();
	}

	public void OnEnterShip()
	{
		ReactorRoot.EnterShip();
	}

	public void OnSwapMode(LevelState mode)
	{
		DailyCollectibleRoot.gameObject.SetActive(mode == LevelState.DailyChallenge);
		FuelCollectRoot.gameObject.SetActive(mode != LevelState.DailyChallenge);
		MeterRoot.MeterTExt.gameObject.SetActive(mode != LevelState.DailyChallenge);
	}

	public void OnSafeArea()
	{
		ReactorRoot.OnSafeArea();
	}
	
	public void BuildUI()
	{
		ReactorRoot.BuildUI();
		FuelCollectRoot.BuildUI();
	}

	public void OnGameStart()
	{
		FuelCollectRoot.SetData(m_player);

		CanvasGroup group = GetComponent<CanvasGroup>();
		group.interactable = true;
		group.blocksRaycasts = true;

		// Fades from 0 to 1 over half a second of unscaled time, so a paused time scale does not
		// stall it.
		TweenAlpha.AddTween(m_canvasFader.gameObject, 0f, 1f, 0.5f).UnscaledTime = true;
		
		// If the start jump value is below 0.75, the cancel panel starts invisible.
		if (m_player.Charac.GetStartJumpData() < 0.75f)
		{
			CancelRoot.GetComponent<CanvasGroup>().alpha = 0;
		}
	}

	public void OnJumpCancel()
	{
		CanvasGroup group = GetComponent<CanvasGroup>();
		group.interactable = false;
		group.blocksRaycasts = false;

		TweenAlpha.AddTween(m_canvasFader.gameObject, 1f, 0f, 0.5f).UnscaledTime = true;
	}

	public void OnJumpConfirm()
	{
		CanvasGroup group = GetComponent<CanvasGroup>();
		group.interactable = false;
		group.blocksRaycasts = false;
		
		// Fades from the cancel panel's current alpha, which may already be 0. The object is
		// destroyed when the 0.5 s fade ends, so it is no longer available afterwards.
		TweenAlpha.AddTween(CancelRoot, CancelRoot.GetComponent<CanvasGroup>().alpha, 0f, 0.5f).UnscaledTime = true;

		Destroy(CancelRoot, 0.5f);
	}

	public void OnCancelJump()
	{
		m_player.OnCancelJump();
	}

	public void GoldChange()
	{
		string gold = string.Empty;

		gold += PlanetTools.GetReadableInt(m_player.RunInformation.GetRunGold());

		MoneyLabel.text = gold;
	}

	public void FillAmoutChange(int currentAmout, int maxAmount)
	{
		ReactorRoot.FillAmoutChange(currentAmout, maxAmount);
	}
	
	public void CharacChanged()
	{
		m_player.LoadCharac();

		BuildUI();
	}

	public void SetProgressionInformation(int wave, int resolvePattern, float yposition, float currentYPattern, int collectibleCount)
	{
		MeterRoot.SetProgressionInformation(wave, resolvePattern, yposition, currentYPattern, collectibleCount);
	}

	/// <summary>
	/// A new meteor restarts the hide routine, so repeated meteors keep the warning up until 1.5 s
	/// after the last one.
	/// </summary>
	private void OnMeteorEnter()
	{
		WarningRoot.SetActive(true);
		WarningRoot.GetComponent<CanvasGroup>().alpha = 0f;
		TweenAlpha.AddTween(WarningRoot, 0f, 1f, 0.1f).UnscaledTime = true;
		
		if (m_meteorRoutine != null)
		{
			StopCoroutine(m_meteorRoutine);
		}
		m_meteorRoutine = StartCoroutine(MeteorEnterRoutine());
	}


	private IEnumerator MeteorEnterRoutine()
	{
		yield return new WaitForSecondsRealtime(1.5f);
		
		TweenAlpha.AddTween(WarningRoot, 1f, 0f, 0.1f).UnscaledTime = true;
		
		// Waits slightly longer than the 0.1 s fade-out before deactivating the warning.
		yield return new WaitForSecondsRealtime(0.15f);
		
		WarningRoot.SetActive(false);
	}

	private void CollectLootbox()
	{
		Lootbox.gameObject.SetActive(true);
	}
	
	public void PlayPerfect()
	{
		RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_Perfect_01");
		for (int i = 0; i < PerfectParticleSystem.Length; i++)
		{
			PerfectParticleSystem[i].Play(false);
		}
	}

	public void EnableChrono(bool enable)
	{
		m_blinking = false;

		m_chronoRoot.SetActive(enable);
	}

	/// <summary>
	/// The blink starts once when the value first reaches zero, and EnableChrono clears the flag to
	/// end it.
	/// </summary>
	public void UpdateChrono(float value)
	{
		if (value <= 0 && !m_blinking)
		{
			m_blinking = true;
			StartCoroutine(ChronoBlinkCoroutine());
		}

		// Negative values are clamped and rounded to hundredths; 3.456 becomes 3.46 and shows as
		// "03:46".
		value = Mathf.Max(0.0f, value);
		value = Mathf.Round(value * 100) / 100;
		string seconds = Mathf.Floor(value).ToString("00");
		string hundreds = ((value % 1) * 100).ToString("00");
		m_chronoText.text = $"{seconds}:{hundreds}";
	}

	/// <summary>
	/// The blink uses scaled time, so it pauses when the time scale is zero.
	/// </summary>
	private IEnumerator ChronoBlinkCoroutine()
	{
		WaitForSeconds wait = new WaitForSeconds(0.15f);
		while (m_blinking)
		{
			m_chronoRoot.SetActive(!m_chronoRoot.activeSelf);
			yield return wait;
		}
	}

	private void Start()
	{
		// The hard-coded hierarchy path must exist when Start runs, or the lookup returns null.
		GameObject textgo = GameObject.Find("PlayerUICanvas/Panel/FuelWarningRoot/Text");
		textgo.GetComponent<Text>().text = "警告";
	}
}
