/*
 * Start destroys the object on its first frame. OnClic grants 10 challenge stars and 1,000,000
 * gold, then writes daily records for the previous 20 local days with score 10000 and 3 stars.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
public class GiveGoldButton : MonoBehaviour
{
    void Start()
    {
        Destroy(gameObject);
    }
    public void OnClic()
    {
        SaveManager.instance.SetInt("ChallengeStar", ObscuredPrefs.GetInt("ChallengeStar") + 10);
        GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().Charac.AddGold(1000000);

        for (int i = 0; i < 20; ++i)
        {
            System.DateTime now = System.DateTime.Today.AddDays(-i - 1);
            string key = DailyChallengeData.GetDateKey(now);

            ObscuredPrefs.SetString(key, key + ";" + 10000 + ";" + 3);
        }
    }
}
