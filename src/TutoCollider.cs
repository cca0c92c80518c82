/*
 * Tutorial triggers: on contact, ID picks one of four tip steps that pose the player and show the
 * tutorial canvas, found by tag in Awake. IDs 0 and 1 show a tap hint and stop the player's
 * rotation. ID 2 points an arrow at the reactor and freezes the player. ID 3 empties the bottle
 * and stops time before its hint. Any other ID does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutoCollider : MonoBehaviour, IJumperCollider
{
    /// <summary>
    /// Selects the step: 0 jump, 1 fuel, 2 reactor, 3 death.
    /// </summary>
    public Int32 ID;

    private TutoCanvas m_tutoCanvas;

    public void Awake()
    {
        m_tutoCanvas = GameObject.FindGameObjectWithTag("TutoCanvas").GetComponent<TutoCanvas>();
        m_tutoCanvas.Group.alpha = 0f;
    }

    public void OnCollid(Player player)
    {
        switch(ID)
        {
            case 0:
                OnJumpTuto(player);
                break;
            case 1:
                FuelTuto(player);
                break;
            case 2:
                ReactorTuto(player);
                break;
            case 3:
                DeathTuto(player);
                break;
        }
    }

    private void OnJumpTuto(Player player)
    {
        // The player is snapped to this trigger's position and rotation so the hint lines up the
        // same way each time.
        player.transform.position = transform.position;
        player.transform.rotation = transform.rotation;
        m_tutoCanvas.Tips.text = "TUTO_JMP";
        m_tutoCanvas.Appears(true);
        OnStopRotation(player);
    }

    private void FuelTuto(Player player)
    {
        player.transform.position = transform.position;
        player.transform.rotation = transform.rotation;
        m_tutoCanvas.Tips.text = "TUTO_PILE";
        m_tutoCanvas.Appears(true);
        OnStopRotation(player);
    }

    private void OnStopRotation(Player player)
    {
        player.StopRotation();
    }

    private void ReactorTuto(Player player)
    {
        // Oxygen stops draining while the player is frozen on the reactor hint.
        player.Bottle.ConsumeOxygen = false;
        player.transform.rotation = transform.rotation;
        m_tutoCanvas.Tips.text = "TUTO_REACTOR";
        // handVisual false shows the arrow, and tap false places it at the reactor tip.
        m_tutoCanvas.Appears(false, false);
        player.Freeze();
    }

    private void DeathTuto(Player player)
    {
        player.Bottle.Empty();
        StartCoroutine(DeathRoutine(player));
        // Time stops right after the coroutine starts, so DeathRoutine must wait in realtime; a
        // scaled wait would never finish.
        TimeManager.instance.SetTimeScale(0f, float.MaxValue);
    }

    private IEnumerator DeathRoutine(Player player)
    {
        yield return new WaitForSecondsRealtime(0.5f);
        m_tutoCanvas.Tips.text = "TUTO_DEATH";
        m_tutoCanvas.Appears(false);
    }
}
