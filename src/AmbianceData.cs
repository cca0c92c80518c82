/*
 * Asset holding a list of ambiance presets, each with a probability value, a distance, and top and
 * bottom colors with their offsets.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AmbianceData", menuName = "ScriptableObjects/Ambiance", order = 1)]
public class AmbianceData : ScriptableObject
{
    public Ambiance[] ambiances;

    [System.Serializable]
    public struct Ambiance
    {
        public int probability;
        public float distance;
        public Color topColor;
        public Color bottomColor;
        public float topOffset;
        public float bottomOffset;
    }
}
