/*
 * Gravity settings for a planet; GetGravity blends from NearGravityIntensity at 0 to
 * GravityIntensity at 1, clamped.
 */
using UnityEngine;

public class PlanetGravity : MonoBehaviour
{

    public bool Reject;

    public float GravityIntensity = 1.0f;
    public float NearGravityIntensity = 1.0f;

    [Header("AutoSnap")]
    public bool AutoSnap = false;

    public float GetGravity(float lerp)
    {
        return Mathf.Lerp(NearGravityIntensity, GravityIntensity, lerp);
    }
}
