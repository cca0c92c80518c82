/*
 * Handles a one-time revive. LoadCharac enables it when the character has revives in stock, and
 * FirstJump spends one from that stock. GetFullBonus and GetFuelBonus return fuel for a level from
 * FuelPerLevel; GetFuelBonus also bursts the fuel particles and hides the visual.
 * PlayReviveAnimation triggers a sparkle and calls the player's OnRevive after 1.25 real seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReviveRoot : MonoBehaviour
{
    public SpriteRenderer Visual;
    public GameObject FuelGain;

    public List<float> FuelPerLevel;

    [HideInInspector]
    public bool CanRevive;

    private Animator m_animator;

    public void LoadCharac(Player player)
    {
        // Depends only on the stock count; OnConsume later clears the flag without changing the
        // stock.
        CanRevive = player.Charac.CurrentRevive > 0;
        Visual.gameObject.SetActive(CanRevive);
    }

    public void OnConsume()
    {
        CanRevive = false;
    }

    public void FirstJump(Player player)
    {
        if (CanRevive)
        {
            player.Charac.Addrevive(-1);
        }
    }

    public void Update()
    {
        if (CanRevive)
        {
            transform.rotation = Quaternion.identity;
        }
    }

    public float GetFullBonus(Player player)
    {
        if (!CanRevive)
        {
            return 0f;
        }

        var level = (int)player.Charac.GetReviveLevel();
        // The level, cast to int, indexes the list, so FuelPerLevel needs an entry for every
        // reachable level.
        return FuelPerLevel[level];
    }

    public float GetFuelBonus(float level, Player player)
    {
        TimeManager.instance.SetTimeScale(0f, 1.5f);
        TimeManager.instance.SetUnscaleTimeScale(0f, 1.5f);

        FuelGain.SetActive(true);

        foreach (var particle in FuelGain.GetComponentsInChildren<CollectibleFollower>())
        {
            // Particles switch to unscaled time, so their movement and repulse wait use real time
            // instead of the time scale just set.
            particle.ScaleTime = false;
            Vector3 direction = new Vector3(Random.value - 0.5f, Random.value - 0.5f, 0f).normalized;
            particle.SetRepulse(direction, player);
            Destroy(particle.gameObject, 0.5f);
        }

        var levelIndex = (int)level;
        Visual.gameObject.SetActive(false);
        return FuelPerLevel[levelIndex];
    }

    public void PlayReviveAnimation(Player player)
    {
        TimeManager.instance.SetTimeScale(0f, 2f);
        m_animator = GetComponent<Animator>();
        // Unscaled update mode and a real-time wait let the sparkle and the revive call proceed on
        // real time rather than the game time scale set just above.
        m_animator.updateMode = AnimatorUpdateMode.UnscaledTime;
        m_animator.SetTrigger("Sparkle");
        StartCoroutine(ReviveRoutine(player));
    }

    private IEnumerator ReviveRoutine(Player player)
    {
        yield return new WaitForSecondsRealtime(1.25f);
        player.OnRevive();
        Visual.gameObject.SetActive(false);
    }
}
