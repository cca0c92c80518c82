/*
 * A bumper planet that captures the player on collision and snaps them to its position and
 * rotation. In auto mode it fires at once through Bump and JumpForce; otherwise it shows its
 * on-logo and gauge, plays Enter and leaves the player waiting until Bump is called elsewhere.
 * Update swings its rotation around the starting angle.
 */
using UnityEngine;

public class JumperBumper : Planet, IJumperCollider
{
    [Header("Bumper")]
    public float JumpForce;
	public float AngleAmplitude;
	public float AngleSpeed;

    [Header("Visual")]
    public SpriteRenderer Visual;
    public SpriteRenderer Logo;
    public Transform FXRoot;

	// Stories Only
    public GameObject GaugeFill;
    public GameObject OnLogo;

    public GameObject BumpFX_prefab;
	
	private float 	m_curentAngle;
	private float 	m_initialAngle;

    private Animator m_animator;
    private float m_rotationDirection = 1;

    public bool AutoJump = true; 

    public void Start()
    {
        // The starting z angle is the center of the swing applied in Update.
        m_initialAngle = transform.rotation.eulerAngles.z;

        m_animator = GetComponent<Animator>();

        if(OnLogo != null)
        {
            OnLogo.SetActive(false);
        }

        if(GaugeFill != null)
        {
            GaugeFill.SetActive(false);
        }
    }
	
	public override void OnCollid(Player player)
	{
        base.OnCollid(player);

		player.transform.rotation = transform.rotation;
		player.transform.position = transform.position;
		FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_Canon_Enter_01", new Vector3());

        if (AutoJump)
        {

			Bump(player);
			player.Addforce (JumpForce);
            player.OnAutoBump();
        }
        else
        {
            // Manual mode uses OnLogo, GaugeFill and Logo without null checks, so they must be
            // assigned when AutoJump is off.
            OnLogo.SetActive(true);

            GaugeFill.SetActive(true);
            Logo.gameObject.SetActive(false);

            m_animator.SetTrigger("Enter");

            player.WaitBumper();
        }
	}

    public void Bump(Player player)
    {
        if(!AutoJump)
        {
            OnLogo.SetActive(false);

            GaugeFill.SetActive(false);
            Logo.gameObject.SetActive(true);

            player.LockInputFor(0.125f);
        }
        
        player.ChallengeManager.OnBumperUsed();
        
        m_animator.SetTrigger("Bump");
		
        FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Bot/SFX_Bot_Canon_Shot_01", new Vector3());
        
    }

    public void PlayFX()
    {
        TimeManager.instance.SetTimeScale(0.05f, 0.05f);

        PoolManager.instance.GetObject(BumpFX_prefab, FXRoot.position, FXRoot.rotation);
    }


	public void Update()
	{
		if(AngleAmplitude == 0f)
		{
			return;
		}

		m_curentAngle += (Time.deltaTime * AngleSpeed) * m_rotationDirection;

		// Example: amplitude 30, speed 60, after half a second the offset passes 30, is clamped to
		// 30 and the direction flips. An amplitude of 360 or more never clamps, so the bumper
		// spins continuously.
		if(Mathf.Abs(m_curentAngle) > AngleAmplitude && AngleAmplitude < 360)
		{
			m_curentAngle = AngleAmplitude * Mathf.Sign(m_curentAngle);
			m_rotationDirection *= -1f;
		}

		transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, m_curentAngle + m_initialAngle));
	}
}
