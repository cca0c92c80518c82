/*
 * Moves the game camera toward a chosen target each frame and holds the menu and in-run UI panels,
 * passing game-flow events on to them. SetTarget picks the target transform, offset and follow
 * mode, and is usually called by trigger volumes. Update reads that state and eases the camera
 * toward the target, using a speed table keyed by distance. Initialise must run first, because
 * Trigger mode in Update reads the player it stores. Cinematic mode blocks ordinary retargeting.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraRoot : MonoBehaviour
{
    public Camera mainCamera;
    public Camera uiCamera;
    public HyperjumpRoot HyperJumpRoot;

    [HideInInspector]
    public World CurrentWorld;
    [HideInInspector]
    public World PatternWorld;

    [Header("Accelerations")]
    public List<Vector3> DistToSpeed;

    [Header("References")]
    public PlayerUIRoot PlayerUI;
    public SkinPanel Skins;
    public PauseUICanvas PauseUI;
    public OptionUICanvas OptionUI;
    public ShopRoot ShopRoot;
    public SplashCanvas SplashCanvas;
    public DailyChallengePanel DailySplash;
    public GameOverView GameOverCanvas;
    public DailyLeaderboardsPanel DailyLaderboardCanvas;
    public GameObject ItemCanvas;
    public DialogueRoot Dialogue;
    public GameObject PromoRoot;

    [Header("CameraControl")]
    public float TargetWeight = 5;

    private Vector3 Offset = new Vector3();
    private Transform Target;
    private CameraTriggerType CurrentMode;

    [HideInInspector]
    public float DistanceToTarget;

    private float m_curentSpeed;

    private Player m_player;
    /// <summary>
    /// Holds the last offset passed with a Player trigger. Trigger mode reuses it as the player's
    /// offset when it blends toward the player.
    /// </summary>
    private Vector3 m_playerOffset;
    private bool m_gameStarted;
    private bool m_cinematiqueMode;

    public void Initialise(Player mPlayer, LevelState state)
    {
        // Sets the hyperjump front background's alpha to zero so it starts fully transparent.
        Color c = HyperJumpRoot.BG_Front.color;
        c.a = 0;
        HyperJumpRoot.BG_Front.color = c;

        PromoRoot.SetActive(true);
        ShopRoot.gameObject.SetActive(true);
        PauseUI.gameObject.SetActive(true);
		OptionUI.gameObject.SetActive(true);
        SplashCanvas.gameObject.SetActive(true);
        PlayerUI.gameObject.SetActive(true);
        Skins.gameObject.SetActive(true);
        ItemCanvas.SetActive(true);

        m_player = mPlayer;

        Skins.Initialise(mPlayer);
        PlayerUI.Initialise(mPlayer, state);
        PauseUI.Initialise(mPlayer);
        OptionUI.Initialise(mPlayer);
        ShopRoot.Initialise(mPlayer);
        SplashCanvas.Initialise(mPlayer, state);
        GameOverCanvas.gameObject.SetActive(false);
        DailyLaderboardCanvas.gameObject.SetActive(false);
        DailySplash.Initialise(mPlayer);
        // Shows the daily splash only when the saved game mode is the daily challenge.
        DailySplash.Activated(LocalSaveData.instance.GameMode == LevelState.DailyChallenge);
    }

    public void SetTarget(Transform target, CameraTriggerType trigger, Vector3 offset, bool overrideCinematic = false)
    {
        // While cinematic mode is on, only callers that pass overrideCinematic can move the camera
        // target.
        if (m_cinematiqueMode && !overrideCinematic)
            return;

        Target = target;
        CurrentMode = trigger;

        if (trigger == CameraTriggerType.Player)
            m_playerOffset = offset;
        Offset = offset;
    }

    public void ChangeType(LevelState state)
    {
        PlayerUI.OnSwapMode(state);

        if (state == LevelState.DailyChallenge)
        {
            DailySplash.Activated(true);
            SplashCanvas.Activated(false);
        }
        else
        {
            DailySplash.Activated(false);
            SplashCanvas.Activated(true);
        }
    }

    public void SetCinematiqueMode(bool cinematic)
    {
        m_cinematiqueMode = cinematic;
    }

    public void SetWorld(World w)
    {
        // Destroys the previous world's game object first, then points both world fields at the
        // new world.
        if (CurrentWorld != null)
            Destroy(CurrentWorld.gameObject);

        CurrentWorld = w;
        PatternWorld = w;
    }

    void Update()
    {
        // With Fix mode or a null target, the camera stays where it is.
        if (Target == null || CurrentMode == CameraTriggerType.Fix)
            return;

        Vector3 target = Target.position + Offset;

        DistanceToTarget = (transform.position - target).magnitude;

        // Blends the player's camera center plus the stored player offset (weight 1) with the
        // target (weight TargetWeight). With TargetWeight 5, player at (0,0,0) and target at
        // (6,0,0), (0 + 30) / 6 gives (5,0,0).
        if (CurrentMode == CameraTriggerType.Trigger)
        {
            target = m_player.GetCameraCenter() + m_playerOffset + target * TargetWeight;
            target /= (TargetWeight + 1);

            DistanceToTarget = (transform.position - target).magnitude;
        }

        float tspeed = 0;
        float acceleration = 0;
        // Each entry is (distance threshold, speed, acceleration), and the last entry in list
        // order whose threshold is below the distance wins. With (0,5,2) and (10,20,8) at distance
        // 12, the camera uses speed 20 and acceleration 8. If no entry matches, both stay 0 and
        // the camera stops.
        foreach (var p in DistToSpeed)
        {
            if (DistanceToTarget > p.x)
            {
                tspeed = p.y;
                acceleration = p.z;
            }
        }

        // Unscaled time keeps the camera moving while the time scale is slowed or zero. Slowing
        // down is ten times faster than speeding up.
        if (m_curentSpeed < tspeed)
        {
            m_curentSpeed += acceleration * Time.unscaledDeltaTime;
        }
        else
            m_curentSpeed -= acceleration * 10 * Time.unscaledDeltaTime;

        m_curentSpeed = Mathf.Clamp(m_curentSpeed, 0, tspeed);

        // MoveTowards never passes the target, so the camera settles on it without overshooting.
        Vector3 nextPos = Vector3.MoveTowards(transform.position, target, m_curentSpeed * Time.unscaledDeltaTime);
        transform.position = nextPos;
    }

    public void SetPosition(Vector3 position)
    {
        transform.position = position;
    }

    public void OnJumpCancel()
    {
        m_gameStarted = false;
        SplashCanvas.OnJumpCancel();
        DailySplash.OnJumpCancel();
        PlayerUI.OnJumpCancel();
        PauseUI.OnJumpCancel();
        OptionUI.OnJumpCancel();
        ShopRoot.gameObject.SetActive(true);
    }

    public void OnGameStart()
    {
        m_gameStarted = true;
        SplashCanvas.OnGameStart();
        DailySplash.OnGameStart();
        PlayerUI.OnGameStart();
        PauseUI.OnGameStart();
        OptionUI.OnGameStart();
        ShopRoot.gameObject.SetActive(false);
    }

    public void OnJumpConfirm()
    {
        SplashCanvas.OnJumpConfirm();
        DailySplash.OnJumpConfirm();
        OptionUI.OnJumpConfirm();
        PlayerUI.OnJumpConfirm();
        // Skins and PromoRoot are destroyed here, so nothing may use them after a jump is
        // confirmed.
        Destroy(Skins.gameObject);
        Destroy(PromoRoot.gameObject);
    }

    public bool IsGameStarted()
    {
        // Returns false while the dialogue is shown, even during a run.
        return m_gameStarted && !Dialogue.isActiveAndEnabled;
    }
}
