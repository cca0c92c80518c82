/*
 * Runs one meteor timing challenge during a hyperjump. The meteor drifts by Speed each frame. Once
 * OnCollid hands it the player, Update measures how far above the player the collision point still
 * is, slides and tints the target markers to show the current tier, and waits for a mouse click. A
 * click inside one of the first three SuccesThresolds tiers pays fuel and gold and ends the
 * challenge, while letting the distance drop below zero counts as a fail. Only one fade coroutine
 * runs at a time: every start stops the previous one, and m_fading keeps UpdateColor from
 * overriding it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HyperjumpMeteor : MonoBehaviour
{
    private static Color s_failColor = new Color(1f, 0.1f, 0f, 1f);
    private static Color s_okColor = new Color(1f, 0.25f, 0f, 1f);
    private static Color s_goodColor = new Color(1f, 0.75f, 0f, 1f);
    private static Color s_perfectColor = new Color(1f, 1f, 0.75f, 1f);
    /// <summary>
    /// Marker local positions: end is where the markers sit when the challenge begins, start is
    /// reached once the player is inside the perfect threshold.
    /// </summary>
    private static Vector3 s_targetPositionStart = new Vector3(0f, -0.3f, 0f);
    private static Vector3 s_targetPositionEnd = new Vector3(0f, 10f, 0f);
    
    public GameObject CollisionPoint;
    public SpriteRenderer MeteorVisual;
    public GameObject targetRoot;
    public SpriteRenderer[] targetSprites;
    public Transform[] targetTransforms;
    [Header("GameDesign")]
    public List<MeteorReward> SuccesThresolds;
    public Vector3 Speed;
    /// <summary>
    /// Distance beyond the perfect threshold over which the markers travel from end to start.
    /// </summary>
    public float distanceDivider;
    [Header("Feedback")]
    public GameObject CanvasRoot;
    public Text SuccesText;

    [Header("FXs")]
    [SerializeField] private GameObject m_successFX;
    [SerializeField] private GameObject m_failFX;
    [SerializeField] private Transform fxRoot;
    [SerializeField] private Transform fxTextRoot;
    [SerializeField] private GameObject m_perfectTimeFX;
    [SerializeField] private GameObject m_perfectTextFX;
    [SerializeField] private GameObject m_goodTextFX;
    [SerializeField] private GameObject m_okTextFX;
    [SerializeField] private GameObject m_failTextFX;

    private bool m_fading;
    /// <summary>
    /// True from OnCollid until ResolveCollision; only then does Update track distance and accept
    /// clicks.
    /// </summary>
    private bool m_IsEnter = false;
    private Player m_player;
    private bool m_isPerfectTime = false;
    private Coroutine m_fadeCoroutine;

    public void Start()
    {
        CanvasRoot.SetActive(false);
        SuccesText.color = new Color(0f,0f,0f,0f);
        targetRoot.SetActive(false);
        m_isPerfectTime = false;
    }

    public void Update()
    {
        transform.position += Speed;
        if (m_IsEnter)
        {
            Vector3 diffVec = CollisionPoint.transform.position - m_player.transform.position;
            float distanceToCollision = diffVec.y;
            // Vector3.Lerp clamps t to 0..1. E.g. threshold 1, divider 4 and distance 3 give t 0.5
            // and y 4.85. Any distance at or below the threshold keeps the markers at −0.3.
            var targetPosition = Vector3.Lerp(s_targetPositionStart, s_targetPositionEnd, (distanceToCollision - SuccesThresolds[0].Treshold) / distanceDivider);
            for (int i = 0; i < targetTransforms.Length; i++)
            {
                targetTransforms[i].localPosition = targetPosition;
            }

            // One-shot cue the first time the player enters the perfect window; only Start resets
            // the flag.
            if (distanceToCollision < SuccesThresolds[0].Treshold && !m_isPerfectTime)
            {
                m_isPerfectTime = true;
                Instantiate(m_perfectTimeFX, fxRoot.position, new Quaternion(0,0,0,1));
            }

            // The collision point has passed below the player: fail.
            if (distanceToCollision < 0)
            {
                FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_PowerUp_Fail_01");

                SuccesText.text = "Fail";
                SuccesText.color = new Color(s_failColor.r, s_failColor.g, s_failColor.b, 0f);
                Instantiate(m_failTextFX, fxTextRoot.position, new Quaternion(0, 0, 0, 1));
                Instantiate(m_failFX, fxRoot.position, new Quaternion(0, 0, 0, 1));
                if (m_fadeCoroutine != null)
                {
                    StopCoroutine(m_fadeCoroutine);
                    m_fadeCoroutine = null;
                }
                m_fadeCoroutine = StartCoroutine(FadeCoroutine(false, s_failColor, 2));

                // Both calls run in full, so the hyperjump fuel gets +1 then −1, and the crush
                // sound and time-scale requests happen twice.
                ResolveCollision(1f);
                ResolveCollision(-1f);
                // Returning skips the click check, so a fail frame cannot also pay a reward.
                return;
            }

            if (!m_fading)
                UpdateColor(distanceToCollision);

            if (Input.GetMouseButtonDown(0))
            {
                float fuelWon = 0;
                int goldWon = 0;
                // Tiers are tested smallest first, so the first threshold that exceeds the
                // distance wins.
                if (distanceToCollision < SuccesThresolds[0].Treshold)
                {
                    FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_PowerUp_Perfect_01");

                    SuccesText.text = "PERFECT";
                    SuccesText.color = new Color(s_perfectColor.r, s_perfectColor.g, s_perfectColor.b, 0f);
                    fuelWon += SuccesThresolds[0].Fuel;
                    goldWon += SuccesThresolds[0].Gold;
                    Instantiate(m_perfectTextFX, fxTextRoot.position, new Quaternion(0, 0, 0, 1));
                    Instantiate(m_successFX, fxRoot.position, new Quaternion(0, 0, 0, 1));
                    if (m_fadeCoroutine != null)
                    {
                        StopCoroutine(m_fadeCoroutine);
                        m_fadeCoroutine = null;
                    }
                    m_fadeCoroutine = StartCoroutine(FadeCoroutine(false, s_perfectColor, 2));
                    ResolveCollision(1);
                }
                else if (distanceToCollision < SuccesThresolds[1].Treshold)
                {
                    FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_PowerUp_Good_01");

                    SuccesText.text = "GOOD";
                    SuccesText.color = new Color(s_goodColor.r, s_goodColor.g, s_goodColor.b, 0f);
                    fuelWon += SuccesThresolds[1].Fuel;
                    goldWon += SuccesThresolds[1].Gold;
                    Instantiate(m_goodTextFX, fxTextRoot.position, new Quaternion(0, 0, 0, 1));
                    Instantiate(m_successFX, fxRoot.position, new Quaternion(0, 0, 0, 1));
                    if (m_fadeCoroutine != null)
                    {
                        StopCoroutine(m_fadeCoroutine);
                        m_fadeCoroutine = null;
                    }
                    m_fadeCoroutine = StartCoroutine(FadeCoroutine(false, s_goodColor, 2));

                    ResolveCollision(.5f);
                }
                else if (distanceToCollision < SuccesThresolds[2].Treshold)
                {
                    FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_PowerUp_Ok_01");

                    SuccesText.text = "OK";
                    SuccesText.color = new Color(s_okColor.r, s_okColor.g, s_okColor.b, 0f);
                    fuelWon += SuccesThresolds[2].Fuel;
                    goldWon += SuccesThresolds[2].Gold;
                    Instantiate(m_okTextFX, fxTextRoot.position, new Quaternion(0, 0, 0, 1));
                    Instantiate(m_successFX, fxRoot.position, new Quaternion(0, 0, 0, 1));
                    if (m_fadeCoroutine != null)
                    {
                        StopCoroutine(m_fadeCoroutine);
                        m_fadeCoroutine = null;
                    }
                    m_fadeCoroutine = StartCoroutine(FadeCoroutine(false, s_okColor, 2));

                    ResolveCollision(0f);
                }
                // A click at or beyond the ok threshold matches no tier: the reward is zero and
                // m_IsEnter stays true, so the player can click again.
                GiveReward(fuelWon, goldWon);


            }
        }
    }

    private void GiveReward(float fuel, int gold)
    {
        // Fuel is scaled by the character's amplifier, but the battery count uses the raw value
        // truncated, e.g. 2.7 fuel spawns 2 batteries.
        m_player.Tanker.AddFuel(fuel * m_player.Charac.GetFuelAmplificator());
        for (int i = 0; i < (int) fuel; i++)
        {
            // Before normalising, x lies in −0.5..0.5 and y in −0.25..0.75, so batteries fly
            // mostly upward.
            m_player.Tanker.SpawnBattery(m_player, MeteorVisual.transform.position,
                new Vector3(UnityEngine.Random.value - 0.5f,
                    UnityEngine.Random.value - 0.25f, 0).normalized);
        }

        for (int i = 0; i < gold; i++)
        {
            m_player.GivePieces(MeteorVisual.transform.position);
        }
    }

    /// <summary>
    /// Live tint of the markers using the same tier tests as the click handler, so the colour shows
    /// which reward a click would give right now.
    /// </summary>
    private void UpdateColor(float distanceToCollision)
    {
        if (distanceToCollision < SuccesThresolds[0].Treshold)
        {
            SetTargetColor(s_perfectColor);
        }
        else if (distanceToCollision < SuccesThresolds[1].Treshold)
        {
            SetTargetColor(s_goodColor);
        }
        else if (distanceToCollision < SuccesThresolds[2].Treshold)
        {
            SetTargetColor(s_okColor);
        }
        else
        {
            SetTargetColor(s_failColor);
        }
    }

    /// <summary>
    /// Ends the challenge: stops input and applies the given hyperjump-fuel amount (1 perfect, 0.5
    /// good, 0 ok). It also fades the meteor out over 0.5 and requests a time scale of 0.1 followed
    /// by a delayed return to 1.
    /// </summary>
    private void ResolveCollision(float fuelWon)
    {
        CanvasRoot.SetActive(true);
        m_IsEnter = false;
        m_player.Tanker.ModifyHyperJumpFuel(fuelWon);
        FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Enemy/SFX_Enemy_Asteroid_Crush_01");

        TimeManager.instance.SetTimeScale(0.1f, 0.5f);
        TweenAlpha.AddTween(MeteorVisual.gameObject, 1f, 0f, 0.5f);
        TimeManager.instance.SetTimeScaleDelayed(1f, .5f, float.MaxValue);
    }

    private void SetTargetColor(Color color)
    {
        for (int i = 0; i < targetSprites.Length; i++)
        {
            targetSprites[i].color = color;
        }
    }

    /// <summary>
    /// Lerps the markers between the colour at zero and full alpha over 1/speed seconds of scaled
    /// time (about 0.5 s at speed 2, 0.125 s at speed 8). The fade therefore lasts longer in real
    /// time while time is slowed.
    /// </summary>
    private IEnumerator FadeCoroutine(bool fadeIn, Color color, float speed)
    {
        m_fading = true;
        var endOfFrame = new WaitForEndOfFrame();
        Color from, to;
        if (fadeIn)
        {
            from = new Color(color.r, color.g, color.b, 0f);
            to = color;
        }
        else
        {
            from = color;
            to = new Color(color.r, color.g, color.b, 0f);
        }
        float time = 0;
        while (time < 1)
        {
            Color targetColor = Color.Lerp(from, to, time);
            SetTargetColor(targetColor);
            yield return endOfFrame;
            time += Time.deltaTime * speed;
        }
        SetTargetColor(to);

        if (!fadeIn)
        {
            // Fade-outs hide the markers once they are fully transparent.
            targetRoot.SetActive(false);
        }
        m_fading = false;
        m_fadeCoroutine = null;
    }

    /// <summary>
    /// Entry point from the collider: markers start at the far end and input turns on. The targets
    /// fade in using the fail colour before UpdateColor takes over.
    /// </summary>
    public void OnCollid(Player player)
    {
        for (int i = 0; i < targetTransforms.Length; i++)
        {
            targetTransforms[i].localPosition = s_targetPositionEnd;
        }

        m_IsEnter = true;
        m_player = player;
        targetRoot.SetActive(true);

        if (m_fadeCoroutine != null)
        {
            StopCoroutine(m_fadeCoroutine);
            m_fadeCoroutine = null;
        }
        m_fadeCoroutine = StartCoroutine(FadeCoroutine(true, s_failColor, 8));

        TweenScaleTime.AddTween(this.gameObject, 0.5f, 0.3f, 0.2f);
        TimeManager.instance.SetTimeScaleDelayed(0.3f, 0.2f, float.MaxValue);
        TimeManager.instance.SetTimeScale(0.35f, float.MaxValue);
    }

    /// <summary>
    /// Early warning before the collision; it only plays a sound and raises the player's
    /// OnMeteorEnter event.
    /// </summary>
    public void OnWarn(Player player)
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_Death_Warning_01");

        player.OnMeteorEnter.Invoke();
    }
}

/// <summary>
/// One reward tier: a click counts when the distance is below Treshold, and it pays Fuel and Gold.
/// </summary>
[Serializable]
public class MeteorReward
{
    public float Treshold;
    public float Fuel;
    public int Gold;
}
