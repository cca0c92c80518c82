/*
 * Small math helpers shared by gameplay scripts.
 */
using UnityEngine;

public static class MelleriaTools
{
    // Z angle in degrees that turns an object so its local down (-y) points along direction and its
    // up along the opposite: the bot gets -velocity so its head leads, a laser gets mob - partner so
    // it grows from the mob toward the partner.
    public static float GetAngle(Vector3 direction)
    {
        return (float)(System.Math.Atan2(direction.y, direction.x) * 180.0 / System.Math.PI) + 90f;
    }
}
