/*
 * Landing body for the player: a collision hands its circle collider to Player.Land, and
 * GiveCharge yields its charge once. Bursting planets also scale a charge effect by the angle
 * given to SetBurstAngle, play an FMOD charge sound on impact and spawn a burst effect, and
 * OnJump, Burst and StopSound end that sound.
 */
using UnityEngine;

using FMOD.Studio;
using FMODUnity;

public class Planet : MonoBehaviour, IJumperCollider
{

    /// <summary>
    /// Static and never reset by this code, so ids keep rising across all planets, ships included.
    /// </summary>
    private static int s_nextID;
    private int _id;

    [Header("Tags")]
    public PlanetType PlanetStyle;

    [Header("Reactor")]
    public int FillCharge = 20;
    public float DistanceWeigt = 100.0f;

    [Header("Visual")]
    public int TextureID = -1;

    public bool Targetable;

    [HideInInspector]
    public bool ApplyCameraEffect = true;

    [Header("Bursting")]
    public float BreakAngle;
    public GameObject ChargeEffect;
    public GameObject BurstFX;

    [HideInInspector]
    public bool OverrideDefault;
    [HideInInspector]
    public Transform CameraTarget;
    [HideInInspector]
    public float CameraZoom;
    [HideInInspector]
    public bool CameraTargettable;


    [HideInInspector] public Planet NextPlanet;


    private Vector3 InitialSize;
    private SpriteRenderer m_renderer;
    private EventInstance m_ImpactSound;
    private Animator m_planetAnimator;

    public int Id
    {
        get
        {
            return _id;
        }
    }

    public virtual void OnCollid(Player player)
    {
        player.Land(GetComponent<CircleCollider2D>());
    }

    private void Awake()
    {
        _id = s_nextID++;
        if (PlanetStyle == PlanetType.Bursting)
        {
            // InitialSize is captured only for Bursting planets; SetBurstAngle and OnJump use it
            // as the rest scale.
            InitialSize = ChargeEffect.transform.localScale;
        }

        m_planetAnimator = GetComponentInChildren<Animator>();
    }

    public void SetSprite(Sprite sprite)
    {
        m_renderer = GetComponentInChildren<SpriteRenderer>();
        m_renderer.sprite = sprite;
    }

    public int GiveCharge()
    {
        // Hands out the charge once: with FillCharge 20 the first call returns 20 and later calls
        // return 0.
        int returnedCharge = FillCharge;
        FillCharge = 0;
        return returnedCharge;
    }

    public void PlayImpact(Vector3 transformPosition)
    {
        if (PlanetStyle == PlanetType.Bursting)
        {
            if (m_planetAnimator != null)
            {
                m_planetAnimator.SetTrigger("Collid");
            }
            // Any earlier charge sound is stopped first; release lets FMOD free the event once it
            // stops, while the handle still works for a later stop.
            StopSound();
            m_ImpactSound = RuntimeManager.CreateInstance("event:/SD/Enemy/SFX_Enemy_PlanetBomb_Charge_01");
            m_ImpactSound.start();
            m_ImpactSound.release();
        }
    }

    public void SetBurstAngle(float angle)
    {
        // Vector3.Lerp clamps to 1, so at half BreakAngle the effect is halfway to scale 2, beyond
        // BreakAngle it stays at 2, and the angle's sign does not matter.
        float lerp = Mathf.Abs(angle/BreakAngle);
        ChargeEffect.transform.localScale = Vector3.Lerp(InitialSize, new Vector3(2, 2, 2), lerp);
    }

    public void Burst()
    {
        if (BurstFX != null)
        {
            Instantiate(BurstFX, transform.position, Quaternion.identity);
        }

        StopSound();
    }

    public void OnJump()
    {
        StopSound();
        if (m_planetAnimator != null)
        {
            m_planetAnimator.SetTrigger("Leave");
        }
        if (ChargeEffect != null)
        {
            ChargeEffect.transform.localScale = InitialSize;
        }
    }

    public void StopSound()
    {
        if (m_ImpactSound.isValid())
        {
            m_ImpactSound.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        }
    }
}
