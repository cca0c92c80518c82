/*
 * Start button that swaps the ship's idle graphic for its launch graphic and loads SceneName once
 * half a second has passed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadLevel : MonoBehaviour
{
    bool GoTimer;
    float Timer;
    public GameObject Ship_Idle;
    public GameObject Ship_GO;

    public string SceneName;

    public void Update()
    {
        if (GoTimer == true)
        {
            Timer += Time.deltaTime;
        }

        // Timer only grows after OnClick, so the scene loads 0.5 seconds of scaled time after the
        // click.
        if (Timer >= 0.5f)
        {
            SceneManager.LoadScene(SceneName);
        }
    }

    public void OnClick()
    {
        GoTimer = true;
        Ship_GO.SetActive(true);
        Ship_Idle.SetActive(false);
    }
}
