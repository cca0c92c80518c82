/*
 * Grants the player a power-up in stages. Unless hard spawned, it asks the player which type to
 * spawn and destroys itself on None; hard-spawned gifts get their type from SetPowerUpType. A
 * first collision freezes time, snaps the player onto the gift and starts the collect animation;
 * TakeOff lifts both 80 units over 1.5 real seconds, and OnShuttleDestroy restores time and hands
 * over the power-up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerUpGift : MonoBehaviour, IJumperCollider
{
	public List<PowerupToGO> PowerUps;
	public Animator	CollectEffect;
	public GameObject TutoCanvas;
	private bool	m_collected = false;
	
	private Dictionary<PowerUpType,	BasePowerUP>	m_powerUps;
	private PowerUpType 							m_powerToSpawn;

	private Player									m_player = null;
	private BasePowerUP								m_powerUp;

    [Header("HardProvider")]
    public bool IsHardSpawned = false;

	public void Start()
	{
		// Each PowerUps entry maps one type to its power-up; a duplicate type makes Dictionary.Add
		// throw.
		m_powerUps = new Dictionary<PowerUpType, BasePowerUP>();
		foreach (var PowerUpTo in PowerUps)
		{
			m_powerUps.Add(PowerUpTo.Type, PowerUpTo.powerUpObj);
		}
	}

	public void Update()
	{
		// Runs only until a Player component is found, since m_player stays set afterwards.
		if(!IsHardSpawned && m_player == null)
		{
			var playerObject = GameObject.FindGameObjectWithTag("Player");
			m_player = playerObject.GetComponent<Player>();
			if(m_player == null)
			{
				return;
			}

			m_powerToSpawn = m_player.GetPowerTypeToSpawn();

            if ((m_powerToSpawn == PowerUpType.None))
            {
                Destroy(gameObject);
                return;
            }
		}
	}

	public void SetPowerUpType(PowerUpType type)
	{
		m_powerToSpawn = type;
	}
	
	public void OnCollid(Player player)
	{
		transform.parent = null; // Free from obstacle if spawned from the level
		// m_collected turns later collisions into no-ops, even when the type is None.
		if(!m_collected)
		{
			m_collected = true;
            if (m_powerToSpawn == PowerUpType.None)
                return;

			FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_PowerUpMode_On_01", new Vector3());
			StartCoroutine(AddPowerUpCoroutine(player, m_powerToSpawn));
		}
	}
	
	IEnumerator AddPowerUpCoroutine(Player player, PowerUpType type)
	{
		if(player.IsDead())
			yield break;
		
		player.ChallengeManager.OnPowerupCollected();
		
		// Throws KeyNotFoundException if the type has no PowerUps entry.
		BasePowerUP powerUp = m_powerUps[type];
		player.transform.position = transform.position;
		
		// Time scale 0 freezes the game, so the animator switches to unscaled time to keep playing
		// the collect effect.
		TimeManager.instance.SetTimeScale(0f, float.MaxValue);
		CollectEffect.SetTrigger("Collect");
		CollectEffect.updateMode = AnimatorUpdateMode.UnscaledTime;
		
		m_player = player;
		m_powerUp = powerUp;
		m_player.EnterPowerUP();
	}
	
	
	public void TakeOff()
	{
		StartCoroutine(TakeOffRoutine());
	}

	/// <summary>
	/// Relies on m_player and m_powerUp being set by the collect coroutine.
	/// </summary>
	IEnumerator TakeOffRoutine()
	{
		m_player.StartPowerEffect(m_powerUp);
		TweenPosition.AddTween(gameObject, transform.localPosition, transform.localPosition + new Vector3(0,80,0), 1.5f, TweenTools.SoftInLinearOut()).UnscaledTime = true;
		TweenPosition.AddTween(m_player.gameObject, transform.position, transform.position + new Vector3(0,80,0), 1.5f, TweenTools.SoftInLinearOut()).UnscaledTime = true;
		yield return new WaitForSecondsRealtime(1.5f);
		CollectEffect.SetTrigger("Destroy");
	}
	
	public void OnShuttleDestroy()
	{
		TimeManager.instance.SetTimeScale(1f, float.MaxValue);
		m_player.AddPowerUp(TutoCanvas);
		m_powerUp = null;
		Destroy(gameObject, 0.5f);
	}
}

[System.Serializable]
public class PowerupToGO
{
	public PowerUpType	Type;
	public BasePowerUP	powerUpObj;
}
