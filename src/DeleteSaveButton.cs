/*
 * OnClic restores a time scale of 1, deletes every ObscuredPrefs key and loads the "Tuto" scene.
 * Start destroys the object on its first frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
public class DeleteSaveButton : MonoBehaviour {
    void Start()
    {
		Destroy(gameObject);
    }
    public void OnClic()
    {
        TimeManager.instance.SetTimeScale(1, float.MaxValue);
        ObscuredPrefs.DeleteAll();
        SceneManager.LoadScene("Tuto");
    }
}
