/*
 * Turns distance into waves and pattern offsets on a quadratic scale where wave w starts at
 * w*w*1000 meters, maps power-ups to upgrade buttons, classifies screen shape from the main
 * camera's aspect ratio and formats integers in groups of three digits.
 */
using UnityEngine;
public class PlanetTools : MonoBehaviour {

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {

	}

    /// <summary>
    /// The result is the wave start plus id whole pattern lengths: for wave 2, id 3 and 5 patterns,
    /// GetPatternLength gives 900, so the result is 4000 + 2700 = 6700.
    /// </summary>
    public static int MeterfromPattern(int wave, int id, int wavePatternCount)
    {
        int patternLength = GetPatternLength(wave, wavePatternCount);
        return wave * wave * 1000 + id * patternLength;    
    }

    /// <summary>
    /// Returns the smallest wave whose start w*w*1000 is at or above meters, so 4000 gives 2 but
    /// 4500 gives 3, and zero or negative input gives 0.
    /// </summary>
    public static int WaveFromMeter(int meters)
    {
        int wave = 0;
        while (wave*wave*1000 < meters)
        {
            wave++;
        }
        return wave;
    }

    public static int GetPatternLength(int wave, int wavePatternCount)
    {
        // A wave spans (w+1)^2*1000 - w^2*1000 = (2w+1)*1000 meters, less 500; for wave 2 that is
        // 4500, and the int cast then truncates each pattern's share.
        float longWaveLength = Mathf.Pow(wave + 1, 2.0f)* 1000.0f - 500.0f - Mathf.Pow(wave, 2.0f) * 1000.0f;
        return (int)(longWaveLength / wavePatternCount);
    }

    public static UpgradeButtonType PowerUpToUpgrade(PowerUpType powerUp)
    {
        switch (powerUp)
        {   
            case PowerUpType.Magnetor: return UpgradeButtonType.MAGNETOR;
            case PowerUpType.Eclator: return UpgradeButtonType.ECLATOR;
            case PowerUpType.Destructor: return UpgradeButtonType.DESTRUCTOR;
            case PowerUpType.Propulsor: return UpgradeButtonType.PROPULSOR;
            case PowerUpType.Meteor: return UpgradeButtonType.METEOR;
            case PowerUpType.esquivator: return UpgradeButtonType.ESQUIVATOR;
            case PowerUpType.invador: return UpgradeButtonType.INVADOR;
            // Any power-up without its own case falls back to the magnetor button.
            default: return UpgradeButtonType.MAGNETOR;
        }
    }
    public static bool IsIphoneX()
    {
        // Aspect is width over height, so this is true only for screens at least as tall and
        // narrow as 1125 by 2436 (about 0.462), with 0.01 of tolerance.
        return (Camera.main.aspect < 1125.0f / 2436.0f + 0.01f);
    }
    public static bool IsIPad()
    {
        // A 3:4 screen (0.75) passes, while 9:16 (0.5625) does not.
        return (Camera.main.aspect > 0.74f);
    }
    /// <summary>
    /// For 1234567 the loop builds "567 ", then "234 567 ", and the last step prepends "1", giving
    /// "1 234 567 "; D3 keeps inner groups zero-padded, so 1005 becomes "1 005 ", and the result
    /// always ends with a space.
    /// </summary>
    public static string GetReadableInt(int entry)
    {
        string result = string.Empty;
        while (entry >= 1000)
        {
            result = string.Format("{0:D3}", entry - entry / 1000 * 1000) + " " + result;
            entry /= 1000;
        }
        result = (entry - entry / 1000 * 1000) + " " + result;
        return result;
    }
}
