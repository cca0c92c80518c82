/*
 * Places an edge-of-screen marker for an off-screen target. The marker is hidden while the target
 * is inside the viewport plus a 5% margin. Otherwise it is pinned to the screen border along the
 * line from the centre and rotated to point from the player to the target, while the inner round
 * sprite stays upright.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReactorUIPastille : MonoBehaviour
{
    [Header("Reference")]
    public SpriteRenderer RoundSprite;

    public void SetTarget(Transform target, Transform player, Camera camera)
    {
        Vector3 targetViewportPoint = camera.WorldToViewportPoint(target.transform.position);

        Rect rectCam = new Rect(-0.05f, -0.05f, 1.1f, 1.1f);

        if (rectCam.Contains(targetViewportPoint))
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);

            // Dividing the centred offset by the larger axis distance plus 0.5 pushes the point
            // out to the border. For example, viewport (1.5, 0.7) gives a max of 1.5, x becomes
            // 1.17 and is clamped to 1, and y becomes about 0.63.
            float max = Mathf.Max(Mathf.Abs(targetViewportPoint.x - 0.5f), Mathf.Abs(targetViewportPoint.y - 0.5f)) + 0.5f;
            targetViewportPoint.x = Mathf.Clamp01(((targetViewportPoint.x - 0.5f) / max + 0.5f));
            targetViewportPoint.y = Mathf.Clamp01(((targetViewportPoint.y - 0.5f) / max + 0.5f));

            Vector3 world = camera.ViewportToWorldPoint(targetViewportPoint);
            world.z = 0f;

            transform.position = world;
            transform.rotation = SetRotation(target.position - player.transform.position);
            RoundSprite.transform.rotation = Quaternion.identity;
        }
    }

    public Quaternion SetRotation(Vector3 LookDirection)
    {
        float rot = 0f;
        
        if (LookDirection.x == 0f)
        {
            rot = LookDirection.y < 0f ? Mathf.PI : 0f;
        }
        else
        {
            // Atan alone covers only -90..90 degrees; the quarter turn, plus a half turn for
            // positive x, extends it to the full circle. For example, (-1, 0) gives 90 degrees and
            // (1, 0) gives 270.
            rot = Mathf.Atan(-LookDirection.y / -LookDirection.x) + Mathf.PI / 2;
            
            if (LookDirection.x > 0)
            {
                rot += Mathf.PI;
            }
        }

        return Quaternion.Euler(0f, 0f, rot * Mathf.Rad2Deg);
    }
}
