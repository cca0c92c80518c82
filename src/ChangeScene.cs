/*
 * Loads the scene named in SceneName when OnClick is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeScene : MonoBehaviour
{
    public string SceneName;
    public void OnClick()
    {
        SceneManager.LoadScene(SceneName);
    }
}
