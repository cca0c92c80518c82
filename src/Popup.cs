/*
 * A confirm/cancel dialog that callers instantiate, fill with a message and callbacks, and then
 * open. Awake hides the fader and panel, attaches the canvas to the UI camera and applies the
 * normal button layout, which SetAdMode can later swap. Each button handler runs its callback, and
 * the ad button first routes it through a rewarded video when ads are not removed. Close then
 * fades everything out and deactivates the object after a realtime delay. All tweens use unscaled
 * time, so the dialog animates while the game is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour
{
	[Header("References")]
    public Text MessageLabel;
    public Image Fader;
    public GameObject Panel;
    public System.Action ValidateAction;
    public System.Action CancelAction;

	[Header("Button")]
	public GameObject ValidateButton;
	public GameObject ValidateAddButton;
    public GameObject CancelButton;

	CanvasGroup m_group;
    bool AdMode = false;

    public void Awake()
    {
	    // The fader and panel start invisible and at zero scale, matching the start values of
	    // Open's tweens.
	    Fader.color = new Color(0, 0, 0, 0);
        Panel.transform.localScale = Vector3.zero;
	    m_group = Panel.GetComponent<CanvasGroup>();
	    m_group.alpha = 0;
        GetComponent<Canvas>().worldCamera = FindObjectOfType<CameraRoot>().uiCamera;
        SetAdMode(PopupStyle.NORMAL);
    }

    public void Open()
    {
        Debug.Log("OPEN   " + gameObject.name);
	    gameObject.SetActive(true);
		// The fader only reaches alpha 0.5, so it dims what is behind the dialog rather than
		// hiding it.
		TweenAlpha.AddTween(Fader.gameObject, 0, 0.5f, 0.1f).UnscaledTime = true;
		TweenAlpha.AddTween(Panel.gameObject, 0, 1, 0.1f).UnscaledTime = true;
        TweenScale.AddTween( Panel, Vector3.zero, Vector3.one, 0.1f, TweenTools.GetBumpFrames()).UnscaledTime = true;

    }

    public void Close()
    {
		TweenAlpha.AddTween(Fader.gameObject, 0.5f, 0, 0.1f).UnscaledTime = true;
		TweenAlpha.AddTween(Panel.gameObject, 1, 0, 0.1f).UnscaledTime = true;
        TweenScale.AddTween(Panel, Vector3.one, Vector3.zero, 0.1f).UnscaledTime = true;
        // 0.2 s covers the 0.1 s tweens before the object is turned off.
        StartCoroutine(DisableDelay(.2f));
    }

    public void SetAdMode(PopupStyle style)
    {
        Debug.Log("Set Ad Mode" );
        // Ad mode applies only when the AD style is requested and no ad cleaner has been bought.
        AdMode = (style == PopupStyle.AD && !PurchaseSaver.HasAdCleaner());
		// Exactly one validate button shows: the plain one once ads are removed, the ad one
		// otherwise.
		ValidateButton.SetActive(AdUtils.getIsRemoveAd());
		ValidateAddButton.SetActive(!AdUtils.getIsRemoveAd());
        
        CancelButton.SetActive(!(style == PopupStyle.SINGLE_BUTTON));

        // With a single button, the validate button moves to the centre in place of the pair.
        if (style == PopupStyle.SINGLE_BUTTON)
        {
            Debug.Log("NODE 1");
                ValidateButton.transform.localPosition = Vector3.zero;
        }

        // When no ad is ready, the ad button stays visible but is disabled and dimmed to a quarter
        // alpha.
        if (!AdManager.Instance.IsAdAvailable())
        {
            Debug.Log("NODE 2");
            ValidateAddButton.GetComponentInChildren<Button>().interactable = false;
            ValidateAddButton.GetComponentInChildren<CanvasGroup>().alpha = .25f;
        }
    }

    IEnumerator DisableDelay(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        gameObject.SetActive( false);
    }

    public void OnPopupValidate()
    {
        // A short press bounce from 70% to full size.
        TweenScale.AddTween(ValidateButton, Vector3.one * .7f, Vector3.one, .15f).UnscaledTime = true;
        if (ValidateAction != null)
            ValidateAction();
        Close();
    }

    public void OnPopupAdValidate()
    {
        if (!AdUtils.getIsRemoveAd())
        {
            // The video receives both callbacks, so validation or cancellation runs when the ad
            // ends, after the popup has already started closing.
            AdManager.Instance.ShowRewardedVideo(ValidateAction, CancelAction, AdUtils.AdType.Box.ToString());
        }
        else
        {
            if (ValidateAction != null)
                ValidateAction();
        }
        Close();

    }

    public void OnCancel()
    {
        TweenScale.AddTween(CancelButton, Vector3.one * .7f, Vector3.one, .15f).UnscaledTime = true;
        if (CancelAction != null)
            CancelAction();
        Close();
    }

    public void RewardAdSuccess()
    {
        ValidateAction();
    }

    public void Start()
    {
        Debug.Log("Start " + gameObject.name);
    }
}
