/*
 * One running shake started by a StackableShakeController from a StackableShakeParam. After the
 * delay it yields, per enabled axis, amplitude * noise(frequency * t + seed) * curve(t / duration);
 * the controller adds up the offsets of all running shakes, so shakes stack.
 */
using UnityEngine;

public class StackableShake
{
    public enum NoiseType
    {
        Perlin
    }

    private StackableShakeParam m_param;
    private Vector3 m_seed;
    private float m_time;

    public StackableShake(StackableShakeParam param)
    {
        m_param = param;
        m_seed = param.randomSeed ? new Vector3(Random.value, Random.value, Random.value) * 1000f : param.seed;
    }

    public bool IsFinished()
    {
        return m_time >= m_param.delay + m_param.duration;
    }

    public Vector3 Update(float deltaTime)
    {
        m_time += deltaTime;
        float t = m_time - m_param.delay;
        if (t < 0f || IsFinished())
            return Vector3.zero;

        float envelope = m_param.curve.Evaluate(t / m_param.duration);
        Vector3 offset = Vector3.zero;
        if (m_param.enableX)
            offset.x = m_param.amplitude.x * Noise(m_param.frequency.x * t + m_seed.x) * envelope;
        if (m_param.enableY)
            offset.y = m_param.amplitude.y * Noise(m_param.frequency.y * t + m_seed.y) * envelope;
        if (m_param.enableZ)
            offset.z = m_param.amplitude.z * Noise(m_param.frequency.z * t + m_seed.z) * envelope;
        return offset;
    }

    // Stays within -1..1.
    private float Noise(float x)
    {
        // 1D gradient noise: a pseudo-random slope at each integer, blended with a smoothstep.
        int i = (int)System.Math.Floor(x);
        float f = x - i;
        float u = f * f * (3f - 2f * f);
        float a = Gradient(i) * f;
        float b = Gradient(i + 1) * (f - 1f);
        return (a + (b - a) * u) * 2f;
    }

    private static float Gradient(int i)
    {
        uint h = (uint)i * 2654435761u;
        h ^= h >> 15;
        h *= 2246822519u;
        h ^= h >> 13;
        return (h & 0xFFFF) / 32767.5f - 1f;
    }
}
