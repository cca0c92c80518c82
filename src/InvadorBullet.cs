/*
 * Projectile launched by Invador that damages the first BaseEnemy it touches by Strength, then
 * destroys itself; contacts without a BaseEnemy leave it flying.
 */
using UnityEngine;


public class InvadorBullet : MonoBehaviour
{
    public Rigidbody2D Body;
    public float Speed;
    public SpriteRenderer Visual;

    /// <summary>
    /// Strength is zero until Invador sets it on release.
    /// </summary>
    [HideInInspector]
    public float Strength;
    private bool m_big;

    public void Awake()
    {
        Visual.color = Color.green;
    }

    public void ThrowBullet()
    {
        Body.AddForce(Speed * new Vector2(0, 1), ForceMode2D.Impulse);
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        Hit(collider.gameObject);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Hit(collision.gameObject);
    }



    private void Hit(GameObject Other)
    {
        BaseEnemy be = Other.GetComponent<BaseEnemy>();
        if (be != null)
        {
            be.Hit(Strength);
            Destroy(gameObject);
        }
    }

    public void OnGrowth()
    {
        // Only the first call recolors, though Invador calls this on every charged frame.
        if (m_big)
            return;
        m_big = true;
        Visual.color = Color.yellow;
    }

}
