/*
 * On Start, loads SceneName through the LoadingScene overlay.
 */
using UnityEngine;

public class LoadScene : MonoBehaviour {

	public string SceneName;

	void Start() {
		LoadingScene.instance.LoadScene (SceneName);
	}
}
