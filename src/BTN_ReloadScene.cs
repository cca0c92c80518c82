/*
 * Reloads, by name, the scene containing this object whenever OnClick is invoked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using FMODUnity;

public class BTN_ReloadScene : MonoBehaviour 
{
	public string SceneName;
	
	public void OnClick()
	{
		SceneManager.LoadScene(gameObject.scene.name);
	}
}
