/*
 * A Pike variant with the same horizontal bounce and vertical drift as MovingHComponent, followed
 * by the base eye tracking.
 */
using UnityEngine;

public class PropulsorMobs : Pike
{
    [Header("propulsorMob")]
    public float MaxXDist;
    public float Speed = 10;
    public float VerticalSpeed = 10;
    public float Direction = -1;

    public override void Update()
    {
        var position = transform.localPosition;
        position.x += Direction * Speed * Time.deltaTime;
        position.y += VerticalSpeed * Time.deltaTime;
        // With Direction 1 and MaxXDist 4, x is clamped to 4 once it exceeds 4, and Direction
        // becomes -1.
        if (position.x * Direction > MaxXDist)
        {
            position.x = Direction * MaxXDist;
            Direction *= -1;
        }

        transform.localPosition = position;
        // Runs the Pike update after the move so the eye keeps following the player.
        base.Update();
    }

}
