/*
 * Shows a fading overlay with a random illustration and description while a scene loads. instance
 * creates a single copy from Resources and keeps it across scene loads, so LoadSceneRoutine keeps
 * running after SceneManager.LoadScene. LoadScene fades in and starts the indicator spin, and the
 * routine later fades out and stops the spin.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour {
    public CanvasGroup Group;
    public Text Label;
    public Image Illu;
    public Text Desc;
    public GameObject LoadIndicator;
    public List<LoadingData> Datas;
    private static LoadingScene m_instance;

    // Loading
    private int m_currentAngle;

    public static LoadingScene instance {
        get {
            if (m_instance == null) {
		        m_instance = Instantiate(Resources.Load<LoadingScene>("Scene/LoadingScene"));
				DontDestroyOnLoad(m_instance.gameObject);
            }
            return m_instance;
        }
    }
	//Loading Scene
	void Awake()
	{
		Group.alpha = 0;
	}

	#region LoadingScene
	public void LoadScene (string sceneName, string loadText = "UI_LOADING") {
		float percent = Random.value;
		// Random.value can be 1, so the clamp keeps n in range: 4 entries and 1.0 give 4, which is
		// clamped to 3.
		int n = Mathf.Min((int)( percent * Datas.Count), Datas.Count - 1);
		Illu.sprite = Datas[n].Illu;
		Desc.text = Datas[n].Description;
		Label.text = "--" + TranslationBase.Instance.GetTranslationFor(loadText, new string[0]) + "--";
		Group.blocksRaycasts = true;
		TweenAlpha.AddTween(Group.gameObject, 0, 1, 0.3f).UnscaledTime = true;
		StartCoroutine (LoadSceneRoutine (sceneName));
		InvokeRepeating ("TurnIndicator", 0f, 0.2f);
	}
	
	public void TurnIndicator() {
		// At one call every 0.2 s, 30 degrees per tick makes a full turn in 2.4 s.
		m_currentAngle += 30;
		LoadIndicator.transform.localRotation = Quaternion.Euler (0, 0, m_currentAngle);
	}
	
	#region COROUTINES

	IEnumerator LoadSceneRoutine(string sceneName) {
		// Realtime waits ignore Time.timeScale, and the 0.8 s wait lets the 0.3 s fade-in finish
		// first.
		yield return new WaitForSecondsRealtime (0.8f);
		SceneManager.LoadScene(sceneName);
		yield return new WaitForSecondsRealtime (1f);
		TweenAlpha.AddTween(Group.gameObject, 1, 0, 0.3f).UnscaledTime = true;
		yield return new WaitForSecondsRealtime (0.3f);
		Group.blocksRaycasts = false;
		CancelInvoke("TurnIndicator");
	}

	#endregion
    #endregion
}
