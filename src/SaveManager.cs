/*
 * Writes game values to ObscuredPrefs and mirrors a chosen set of them to the cloud as one text
 * string. Each Set method stores its value and calls SaveRequest, which raises a flag and stamps
 * the time; Update retries SaveToCloud each frame, and the upload happens only once a second of
 * real time has passed since the last request, so a burst of writes gives one upload. MergeSave
 * parses such a string and merges each entry with the local value by type.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class SaveManager : MonoBehaviour
{

    private static SaveManager m_instance;

    public static SaveManager instance
    {
        get
        {
            if(m_instance == null)
            {
                m_instance = Instantiate(Resources.Load<SaveManager>("Save/SaveManager"));

                DontDestroyOnLoad(m_instance.gameObject);
            }
            return m_instance;
        }
    }
    

    public void SetInt(string key, int value)
    {
        ObscuredPrefs.SetInt(key, value);
        SaveRequest();
    }

    public void SetString(string key, string value)
    {
        ObscuredPrefs.SetString(key, value);
        SaveRequest();
    }

    public void SetFloat(string key, float value)
    {
        ObscuredPrefs.SetFloat(key, value);
        SaveRequest();
    }

    public void SetBool(string key, bool value)
    {
        ObscuredPrefs.SetBool(key, value);
        SaveRequest();
    }

    public bool HasRated()
    {
        // The rating flag lives in plain PlayerPrefs and is not part of the cloud string.
        return PlayerPrefs.GetInt("Rated", 0) > 0;
    }

    public void SetRate()
    {
        PlayerPrefs.SetInt("Rated", 1);
    }

    private float LastSaveTime = 0;
    private bool m_needSave = false;

    public void SaveRequest()
    {
        Debug.Log("Request SAVE");
        m_needSave = true;
        // Each request restarts the one-second wait, so steady writes keep postponing the upload.
        LastSaveTime = Time.realtimeSinceStartup;
    }

    private Player m_player;

    private void Update()
    {
        if (m_needSave) { SaveToCloud(); }
    }

    public void SaveToCloud()
    {
        // Example: a request at 10.0 s makes the frame at 10.5 s return early, and the first frame
        // at or after 11.0 s uploads.
        if(Time.realtimeSinceStartup - LastSaveTime < 1)
        {
            m_needSave = true;
            return;
        }
        Debug.Log("EFFECTIVE SAVE");
        m_needSave = false;
        LastSaveTime = Time.realtimeSinceStartup;

        if (m_player == null)
        {
            // The player is looked up once and cached, since the BOOL section needs it.
            m_player = FindObjectOfType<Player>();
        }

        StringBuilder savingString = new StringBuilder();

        List<string> intKeys = new List<string>();

        // Player Stats
        intKeys.Add("Shield");
        intKeys.Add("FuelBonus");
        intKeys.Add("Cash");
        intKeys.Add("Drink");
        intKeys.Add("Revive");
        intKeys.Add("Gold");

        
        intKeys.Add("Punch");

        // Upgrade
        intKeys.Add("ReactorLevel");
        intKeys.Add("ReactorAmpliLevel");
        intKeys.Add("BottleLevel");
        intKeys.Add("TankerLevel");
        intKeys.Add("StartFuelLevel");
        intKeys.Add("AmpliFuelLevel");
        intKeys.Add("StartJump");
        intKeys.Add("PunchingLevel");
        intKeys.Add("CashMachineLevel");
        intKeys.Add("ReviveLevel");
        intKeys.Add("DrinkLevel");
        intKeys.Add("ShieldLevel");
        intKeys.Add("BonusFuelLevel");

        // Time Warp
        intKeys.Add("MAGNETOR");
        intKeys.Add("DESTRUCTOR");
        intKeys.Add("PROPULSOR");
        intKeys.Add("METEOR");
        intKeys.Add("ESQUIVATOR");

        // Layout is a section name followed by [key:value] entries, sections joined by '|', e.g.
        // INT[Shield:2][Gold:150]|INT[BotCount:4]...|STRING|DATE[lootDaily:...]|FLOAT[BestRun:...]|BOOL[...].
        savingString.Append("INT");
        foreach (var intKey in intKeys)
        {
            savingString.Append("[" + intKey + ":" + ObscuredPrefs.GetInt(intKey) + "]");
        }

        // This second section is also named INT, so MergeSave merges its keys by maximum too.
        savingString.Append( "|INT");
        {

            List<string> maxKeys = new List<string>();

            // Max Marker
            maxKeys.Add("BotCount");

            // Story
            maxKeys.Add("StoryProgression");
            maxKeys.Add("ChallengeStar");

            // Best
            maxKeys.Add("BestWave");

            foreach (var key in maxKeys)
            {
                savingString.Append("[" + key + ":" + ObscuredPrefs.GetInt(key) + "]");
            }
            savingString.Append("|STRING");
            {

                List<string> stringKeys = new List<string>();


                // The string key list is empty, so this section is written as its name alone.
                foreach (var key in stringKeys)
                {
                    savingString.Append("[" + key + ":" + ObscuredPrefs.GetString(key) + "]");
                }

                savingString.Append("|DATE");
                {
                    List<string> dateKeys = new List<string>();

                    dateKeys.Add("lootDaily");

                    foreach (var key in dateKeys)
                    {
                        savingString.Append("[" + key + ":" + ObscuredPrefs.GetString(key) + "]");
                    }

                    savingString.Append("|FLOAT");
                    {
                        List<string> floatKeys = new List<string>();

                        floatKeys.Add("BestRun");

                        foreach (var key in floatKeys)
                        {
                            savingString.Append("[" + key + ":" + ObscuredPrefs.GetFloat(key) + "]");
                        }

                        savingString.Append("|BOOL");
                        {
                            List<string> boolKeys = new List<string>();


                            // With no Player in the scene the BOOL section stays empty, but the
                            // string is still sent.
                            if (m_player != null)
                            {
                                // A skin key is saved only when Purchaser.instance is null or
                                // reports IsSkin false for it.
                                foreach (var skin in m_player.SkinName)
                                {
                                    if (Purchaser.instance == null || !Purchaser.instance.IsSkin(skin))
                                    {
                                        boolKeys.Add(skin);
                                    }
                                }

                                // Eye keys follow the Eyes_000 pattern that lootbox eye rewards
                                // write, one per entry in the eye list.
                                for (int i = 0; i < m_player.Eyes.Eyes.Count; i++)
                                {
                                    boolKeys.Add("Eyes_" + string.Format("{0:D3}", i));
                                }

                                foreach (var key in boolKeys)
                                {
                                    // A bool prints as True or False; MergeBool compares
                                    // case-insensitively, so both read back correctly.
                                    savingString.Append("[" + key + ":" + ObscuredPrefs.GetBool(key) + "]");
                                }
                            }

                            UnityEngine.Debug.Log(savingString);

                            // Without a SocialManager the string is built and logged but not sent,
                            // and the save flag is already cleared.
                            if (SocialManager.Instance != null)
                            {
                                SocialManager.Instance.SaveDataToCloud(savingString.ToString());
                            }
                        }
                    }
                }
            }
        }
    }

    public void MergeSave(string originalDescription)
    {
        Debug.Log(originalDescription);
        // - parce que je ne sais pas écrire dans un state bag en DDP
        // Alors je vais compresser toute mes sauvegardes en un string:
        string[] describedStates = originalDescription.Split('|');

        foreach (var state in describedStates)
        {
            // Text before the first '[' is the section name: INT[Gold:5][Cash:2] splits into INT,
            // Gold:5, empty, Cash:2, empty, and the empty parts are skipped below.
            string[] bracketParts = state.Split('[', ']');

            //bracketParts[0] est là pour dire où on est dans la sauvegarde.
            for (int i = 1; i < bracketParts.Length; i++)
            {

                string content = bracketParts[i];
                if (string.IsNullOrEmpty(content))
                {
                    continue;
                }
                string[] keyAndValue = content.Split(':');
                // Entries without a colon and the valueless CurentChallenge entry are skipped.
                if (keyAndValue.Length < 2 || string.Equals("CurentChallenge:", content))
                {
                    continue;
                }

                string key = keyAndValue[0];
                string value = keyAndValue[1];

                if (keyAndValue.Length >= 2)
                {
                    // Extra colons belong to the value: K:a:b gives key K and value a:b.
                    for (int j = 2; j < keyAndValue.Length; j++)
                    {
                        value += ":" + keyAndValue[j];
                    }
                }

                Debug.Log(bracketParts[0] + " " + key);
                // Unknown section names fall through and are ignored.
                switch (bracketParts[0])
                {
                    case "INT":
                        MergeInt(key, value);
                        break;

                    case "STRING":
                        MergeString(key, value);
                        break;

                    case "FLOAT":
                        MergeFloat(key, value);
                        break;

                    case "BOOL":
                        MergeBool(key, value);
                        break;

                    case "DATE":
                        MergeDate(key, value);
                        break;
                }
            }
        }
    }

    
    private void MergeInt(string key, string value)
    {
        int v = 0;
        // A value that fails to parse becomes 0, so the local value is kept unless it is negative.
        int.TryParse(value, out v);
        // Larger wins: local Gold 100 and cloud 150 give 150, while local 200 and cloud 150 keep
        // 200.
        ObscuredPrefs.SetInt(key, Mathf.Max(v, ObscuredPrefs.GetInt(key, 0)));
    }

    private void MergeFloat(string key, string value)
    {
        float v = 0;
        float.TryParse(value, out v);

        // Same larger-wins rule as MergeInt, e.g. for BestRun.
        ObscuredPrefs.SetFloat(key, Mathf.Max(v, ObscuredPrefs.GetFloat(key, 0)));
    }

    private void MergeBool(string key, string value)
    {
        bool v = string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        // True wins: once either side is true the key stays true.
        ObscuredPrefs.SetBool(key, v || ObscuredPrefs.GetBool(key, false));
    }

    private void MergeString(string key, string value)
    {
        
        // The cloud value always replaces the local one.
        ObscuredPrefs.SetString(key, value);
    }

    /// <summary>
    /// Re-save la date maximale
    /// </summary>
    private void MergeDate(string key, string value)
    {
        string localValue =ObscuredPrefs.GetString(key, string.Empty);
        // An empty cloud date leaves the local value untouched; DateTime.Parse throws on a string
        // that is not a date.
        if (string.IsNullOrEmpty(value))
        {
            return;
        }
        // With no local date, the cloud date is kept.
        DateTime localTime = string.IsNullOrEmpty(localValue) ? DateTime.MinValue : DateTime.Parse(localValue);
        DateTime maxTime = DateTime.Parse(value);
        // Only a strictly later cloud date replaces the local one.
        if (maxTime > localTime)
        {
            ObscuredPrefs.SetString(key, value);
        }
    }
}
