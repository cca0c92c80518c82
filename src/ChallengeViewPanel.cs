/*
 * Wraps ChallengeUIRoot in a panel that fades and scales in and out, blocks closing while the
 * completion routine runs, and turns the root's reject requests into a popup. The popup is created
 * at once but opened only after the time-cheat detector answers, and its style depends on that
 * answer and on the stored next-reject time.
 */
using System;
using System.Collections;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChallengeViewPanel : MonoBehaviour
{
	public CanvasGroup Fader;
	public GameObject PanelRoot;
	public ChallengeUIRoot ChallengeRoot;
	[HideInInspector] public bool IsClosed;
	
	public Popup PopupPrefab;
	
	[Header("Btn")]
	public GameObject NextBtn;
	public GameObject CloseBtn;
	
	bool m_isOpen;
	bool m_closable = true;
	Popup _popup;
	public void Initialise(Player player)
	{
		NextBtn.SetActive(false);
		Fader.alpha = 0;
		PanelRoot.transform.localScale = Vector3.zero;
		
		ChallengeRoot.Initialise(player);
		gameObject.SetActive(false);
		// Routes reject requests from the root to the popup below.
		ChallengeRoot.OnRejectAsked = OpenRejectPopup;
		
		GetComponent<Canvas>().worldCamera = FindObjectOfType<CameraRoot>().uiCamera;
	}
	
	public void Open(bool canClose = true)
	{
		m_isOpen = true;
		// When canClose is false, Close does nothing until a completion routine re-enables
		// closing.
		m_closable = canClose;
		
		Fader.alpha = 0;
		PanelRoot.transform.localScale = Vector3.zero;
		
		TweenAlpha.AddTween(Fader.gameObject, 0, 1, 0.2f);
		
		float ratio = 1;
		if (PlanetTools.IsIphoneX())
			ratio = 0.9f;
		
		TweenScale.AddTween(PanelRoot, PanelRoot.transform.localScale, Vector3.one*ratio, 0.2f, TweenTools.GetBumpFrames());
		TweenAlpha.AddTween(gameObject, 0, 1, 0.2f);

		gameObject.SetActive(true);
	}
	
	public void Close()
	{
		if ( !m_closable || !m_isOpen)
			return;
		
		m_isOpen = false;

		TweenAlpha.AddTween(Fader.gameObject, Fader.alpha, 0, 0.2f);
		TweenScale.AddTween(PanelRoot, PanelRoot.transform.localScale, Vector3.zero, 0.2f, TweenTools.GetBumpOutFrames());
		TweenAlpha.AddTween(gameObject, 1, 0, 0.2f);

		StartCoroutine(CloseRoutine());
	}

	/// <summary>
	/// Waits slightly longer than the 0.2 s tweens before deactivating.
	/// </summary>
	IEnumerator CloseRoutine()
	{
		yield return new WaitForSecondsRealtime(0.3f);
		gameObject.SetActive(false);
	}
	
	public void OnChallengeCollect()
	{
		StartCoroutine(ChallengeCompletRoutine());
	}

	IEnumerator ChallengeCompletRoutine()
	{
		// Closing is blocked until the completion animations and the short pause have finished.
		m_closable = false;
		yield return ChallengeRoot.ChallengeCompletRoutine();
		yield return new WaitForSecondsRealtime(0.25f);
		
		NextBtn.SetActive(true);
		m_closable = true;
	}

	public void OpenRejectPopup(string title, Action ValidateAction, Action cancelAction)
	{
		// Ignores the request while a check is already running.
		if (TimeCheatingDetector.Instance.IsCheckingForCheat) return;
		
		_popup = Instantiate(PopupPrefab);
		_popup.MessageLabel.text = title;
		_popup.ValidateAction = ValidateAction;
		_popup.CancelAction = cancelAction;
		// The second callback treats a failed check as cheating.
		TimeCheatingDetector.Instance.ForceCheck(TimeCheatingCallBack, () => TimeCheatingCallBack(true));
	}

	private void TimeCheatingCallBack(bool cheating)
	{
		string challengeRejectResetString =
			ObscuredPrefs.GetString("NextReject",DateTime.MinValue.ToString());
		DateTime challengeResetDateTime = DateTime.Parse(challengeRejectResetString);
		_popup.Open();
		// Uses the ad style when cheating is reported or the free reject is still on cooldown.
		_popup.SetAdMode(( cheating || challengeResetDateTime > DateTime.Now) ? PopupStyle.AD: PopupStyle.NORMAL);
	}
}
