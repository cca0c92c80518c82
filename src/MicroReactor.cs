/*
 * Tracks reactor fuel in hundredths of a charge. Full capacity is MaxReactorCharge times 100:
 * ChargeCount returns whole charges, UseCharge removes one, and Refill adds any amount, with each
 * change clamped and reported through OnFillChange. LoadCharac sets capacity from the character;
 * FirstJump can then spend an energy drink to raise capacity and fill to it. The class also spawns
 * charge pickups, floats the drink visual beside the player, and fades a logo on a fixed curve
 * through OnNoCharge.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MicroReactor : MonoBehaviour
{
    public delegate void FillReactorAction(int fillAmount, int maxFill);

    public int MaxReactorCharge = 3;
    public int ReactorChargeBonus;
    public float ReactorForce = 30f;
    public Vector3 Offset;

    [Header("Feedback")]
    public SpriteRenderer Logo;
    public GameObject MiniReactorBurst;

    [Header("Visual")]
    public GameObject DrinkVisual;

    public FillReactorAction OnFillChange;
    public System.Action OnConsumeItem;

    public CollectibleFollower ReactorChargeFollower;

    private Vector3 m_localOffset = Vector3.zero;
    private Player m_player;
    private float m_nextLocalTimer;
    private Keyframe[] m_logoFrames;
    private int m_continousCharge;
    private bool m_isActive;

    public void Initialise()
    {
        // Starts full; for example, three charges give 300.
        m_continousCharge = 100 * MaxReactorCharge;

        var frames = new List<Keyframe>();
        frames.Add(new Keyframe(0f, 0f));
        frames.Add(new Keyframe(0.75f, 0f));
        frames.Add(new Keyframe(1f, 1f));
        // Curve keys stay at 0 until time 0.75 and reach 1 at time 1, and OnNoCharge passes them
        // to the logo fade.
        m_logoFrames = frames.ToArray();

        Logo.color = new Color(1f, 1f, 1f, 0f);
    }

    public int ChargeCount()
    {
        // Integer division drops a partial charge, so 250 counts as 2.
        return m_continousCharge / 100;
    }

    public void UseCharge()
    {
        m_continousCharge -= 100;
        FillChange();
        StartCoroutine(PlayBurst());
    }

    private IEnumerator PlayBurst()
    {
        // Burst and time-scale change wait until the end of the frame in which the charge was
        // spent.
        yield return new WaitForEndOfFrame();
        Instantiate(MiniReactorBurst, transform.position, transform.rotation);
        TimeManager.instance.SetTimeScale(0.25f, 0.25f);
    }

    public void Refill(int amount)
    {
        m_continousCharge += amount;
        FillChange();
    }

    private void FillChange()
    {
        // Keeps the value in 0..MaxReactorCharge*100, so refilling 150 at 250 out of 300 stores
        // 300.
        m_continousCharge = Mathf.Clamp(m_continousCharge, 0, MaxReactorCharge * 100);

        if (OnFillChange != null)
        {
            OnFillChange(m_continousCharge, MaxReactorCharge * 100);
        }
    }

    /// <summary>
    /// Charger starts two units out along a random direction and is repulsed before it homes onto
    /// the player.
    /// </summary>
    public void SpawnCharger(Player player, Vector3 SpawnPosition)
    {
        Vector3 direction = new Vector3(Random.value - 0.5f, Random.value - 0.5f, 0f).normalized;

        var charger = Instantiate(ReactorChargeFollower, SpawnPosition + direction * 2f, Quaternion.identity);
        charger.SetRepulse(direction, player);
    }

    public bool FirstJump(Player player)
    {
        DrinkVisual.gameObject.SetActive(false);

        if (player.Charac.CurrentEnergyDrink > 0 && m_isActive)
        {
            ReactorChargeBonus = (int)player.Charac.GetCurrentDrinkBonus();
            MaxReactorCharge += ReactorChargeBonus;
            // Raises capacity by the bonus and fills to it; for example, 3 charges plus a bonus of
            // 1 give 400. OnConsumeItem is called with no null check, so a listener must be
            // attached first.
            m_continousCharge = MaxReactorCharge * 100;
            player.Charac.AddEnergyDrink(-1);
            OnConsumeItem();
            return true;
        }

        return false;
    }

    public void LoadCharac(Player player, LevelState state)
    {
        m_isActive = state == LevelState.Endless;
        m_player = player;
        // Capacity is reloaded from the character and the bonus cleared, so a bonus added by an
        // earlier FirstJump is replaced rather than stacked.
        MaxReactorCharge = (int)player.Charac.GetReactorCharge();
        ReactorChargeBonus = 0;

        if (player.Charac.CurrentEnergyDrink > 0 && m_isActive)
        {
            DrinkVisual.gameObject.SetActive(true);
        }
        else
        {
            DrinkVisual.gameObject.SetActive(false);
        }
    }

    public void Update()
    {
        if (m_player == null)
        {
            return;
        }

        // Keeps the reactor upright in world space whatever its parent's rotation.
        transform.rotation = Quaternion.identity;

        m_nextLocalTimer -= Time.deltaTime;

        if (m_nextLocalTimer < 0f)
        {
            m_nextLocalTimer = 0.6f;
            // Every 0.6 seconds a new random jitter of up to ±0.375 units per axis is picked for
            // the drink visual's float.
            m_localOffset = new Vector3(Random.value - 0.5f, Random.value - 0.5f, 0f) * 0.75f;
        }

        DrinkVisual.transform.position = Vector3.Lerp(DrinkVisual.transform.position, m_player.transform.position + Offset + m_localOffset, 0.1f);
    }

    public void OnNoCharge()
    {
        TweenAlpha.AddTween(Logo.gameObject, 1f, 0f, 1.5f, m_logoFrames);
        FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Shop/SFX_Shop_Item_NoMoney_01");
    }
}
