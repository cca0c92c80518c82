/*
 * Keeps the player's fuel between zero and a capacity read from the character, and moves a drink
 * bonus visual that trails the player. OnLoadCharac sets the capacity and the starting fuel, and
 * decides whether bonuses apply, which happens only in Endless state. FirstJump detaches the drink
 * visual. Consume then starts a two-second coroutine that hides the drink, adds bonus fuel and
 * spends one bonus. RemoveFuel and AddFuel clamp the charge and report it through OnFuelChange and
 * OnCollectFuel, which must be assigned before either is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class FuelTanker : MonoBehaviour
{
    public float MaxFuelCharge;

    [HideInInspector]
    public bool Safe;
    public float CurrentFuelCharge;

    public CollectibleFollower BatteryFollower;

    public delegate void FuelChangeAction(float fuelValue);
    public FuelChangeAction OnFuelChange;
    public FuelChangeAction OnCollectFuel;

    [Header("Visual")]
    public GameObject DrinkVisual;

    public Vector3 Offset = new Vector3(-0.5f, -2f, 0);
    private Vector3 m_localOffset = Vector3.zero;
    private float m_nextLocalTimer = 0;
    /// <summary>
    /// Stays null until OnLoadCharac or FirstJump runs, and until then Update returns at once.
    /// </summary>
    private Player m_player;
    public Action OnConsumeDrink;

    /// <summary>
    /// Allows only one consumption per FirstJump, and FirstJump resets it only when a bonus is
    /// available.
    /// </summary>
    private bool m_consume;
    private bool m_isActive = false;

    public void Initialise()
    {

    }

    public void OnLoadCharac(Player player,LevelState state)
    {
        m_isActive = state == LevelState.Endless;

        m_player = player;
        MaxFuelCharge = player.Charac.GetFuelTankerCapacity();
        CurrentFuelCharge = player.Charac.GetFuelStart();
        
        if (player.Charac.CurrentFuelBonus > 0 && m_isActive)
        {
            DrinkVisual.SetActive(true);
        }
        else
        {
            DrinkVisual.SetActive(false);
        }
    }

    public void RemoveFuel(float amount)
    {
        // Clamped at zero: removing 5 from 3 leaves 0, not -2.
        CurrentFuelCharge = Math.Max(CurrentFuelCharge - amount, 0);
        OnFuelChange(GetCurrentCharge());
    }

    public void AddFuel(float amount)
    {
        // Clamped at capacity: with 8 of 10, adding 5 leaves 10.
        CurrentFuelCharge = Mathf.Min(CurrentFuelCharge + amount, MaxFuelCharge);
        OnCollectFuel(CurrentFuelCharge);
    }

    public void SetHyperjumpParameters()
    {
        // Brings a charge above capacity down to capacity and leaves a lower charge as it is.
        CurrentFuelCharge = Mathf.Min(CurrentFuelCharge, MaxFuelCharge);
        Safe = false;
    }

    public void SpawnBattery(Player player, Vector3 SpawnPosition)
    {
        // If both random parts come out as 0, normalized gives the zero vector, and the battery
        // then spawns exactly at SpawnPosition.
        Vector3 randomDirection = new Vector3(UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f, 0).normalized;
        SpawnBattery(player, SpawnPosition, randomDirection);
    }

    public void SpawnBattery(Player player, Vector3 SpawnPosition, Vector3 direction)
    {
        // The battery spawns two units out along the direction and is then pushed along that same
        // direction.
        var item = Instantiate(BatteryFollower, SpawnPosition + direction * 2f, Quaternion.identity);
        item.SetRepulse(direction, player);
    }

    public void ModifyHyperJumpFuel(float fuelWon)
    {
    }

  

    public float GetCurrentCharge()
    {
        return CurrentFuelCharge;
    }

    public void FirstJump(Player player)
    {
        Offset.y = Offset.y * -1f;
        m_player = player;
        DrinkVisual.transform.SetParent(null);

        if (player.Charac.CurrentFuelBonus > 0 && m_isActive)
        {
            DrinkVisual.SetActive(true);
            m_consume = false;
        }
        else
        {
            DrinkVisual.SetActive(false);
        }
    }

    public bool Consume(Player player)
    {
        // Succeeds only in Endless state, with a bonus left, and once per FirstJump.
        if(player.Charac.CurrentFuelBonus > 0 && !m_consume && m_isActive)
        {
            StartCoroutine(ConsumeDrinkVisual(player));
            // OnConsumeDrink fires at once, two seconds before the fuel is added.
            OnConsumeDrink();
            m_consume = true;
            return true;
        }
        return false;

    }

    public void DestroyDrink()
    {
        DrinkVisual.SetActive(false);
    }

    IEnumerator ConsumeDrinkVisual(Player player)
    {
        // The realtime wait still finishes when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(2);
        DrinkVisual.SetActive(false);
        AddFuel(player.Charac.GetBonusFuelLevel());
        player.Charac.AddFuelBonus(-1);
    }

    public void Update()
    {
        if(m_player == null)
        {
            return;
        }
       

        m_nextLocalTimer -= Time.deltaTime;

        if (m_nextLocalTimer < 0)
        {
            // A new jitter every 0.5 seconds, with each axis between -0.375 and 0.375.
            m_nextLocalTimer = 0.5f;
            m_localOffset = new Vector3(UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f, 0) * 0.75f;
        }

        // Covers 7.8% of the remaining gap each frame, so the drink follows a little tighter than
        // the cash visual.
        DrinkVisual.transform.position = Vector3.Lerp(DrinkVisual.transform.position, m_player.transform.position + Offset + m_localOffset, 0.078f);
    }
}
