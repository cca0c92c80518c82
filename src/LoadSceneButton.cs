/*
 * Replaces the current scene with the one named in SceneToLoad when its click handler runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneButton : MonoBehaviour
{
    public string SceneToLoad;

	public void  OnClic ()
    {
        SceneManager.LoadScene(SceneToLoad);
    }
}
