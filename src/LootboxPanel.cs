/*
 * Runs the lootbox popup flow: an opening animation, a click that offers an ad (skipped when ads
 * are removed), the reveal, and closing. SetClicable, RevealEnd and OnClose must be called from
 * outside, after the Open, Reveal and Close triggers, to move the flow on. m_boxCount counts the
 * openings left, and the first confirmed ad on a box that isn't forced adds two more.
 */
using UnityEngine;

public class LootboxPanel : MonoBehaviour
{
	public LootboxUI Lootbox;
	public Popup popupPrefab;

	public UnityEngine.UI.Image bg;

	[HideInInspector]public bool forceAd;

	Player m_player;
	bool m_clicable;
	Animator m_animator;
	int m_boxCount;
	bool m_hasWatchAd;

	public void Initialise(Player player)
	{
		m_boxCount = 1;
		m_player = player;
		Lootbox.Initialise();
		m_animator = GetComponent<Animator>();
		gameObject.SetActive(false);
		GetComponent<Canvas>().worldCamera = FindObjectOfType<CameraRoot>().uiCamera;
	}

	public void Open(bool fade)
	{
		m_clicable = false;
		gameObject.SetActive(true);
		m_animator.SetTrigger("Open");
		FMODUnity.RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_LootBox_Apparition_01", default(UnityEngine.Vector3));
		if(fade) TweenAlpha.AddTween(gameObject, 0, 1, 0.25f);
	}

	public void SetClicable()
	{
		m_clicable = true;
	}

	public void OnClic()
	{
		Debug.Log("CLICK BOX REWARD "+ gameObject.name);
		// Clicks are ignored until SetClicable. The flag is cleared after use so each click
		// handles one step.
		if (m_clicable)
		{
			if (m_hasWatchAd)
			{
				Debug.Log("Reward 1");
				OnRevealConfirm();
			}
			else
			{
				Debug.Log("Reward 2");
				string message = string.Empty;
				if (PurchaseSaver.HasAdCleaner())
				{
					message = TranslationBase.Instance.GetTranslationFor(forceAd ? "LOOTBOX_OPEN_NOPUB" : "LOOTBOX_OPENFREE_NOPUB");
				}
				else
				{
					message = TranslationBase.Instance.GetTranslationFor(forceAd ? "LOOTBOX_OPEN" : "LOOTBOX_OPENFREE");
				}

		        // With ads removed, the box opens directly and no popup is shown.
		        if (AdUtils.getIsRemoveAd())
		        {
		            OnRevealConfirm();
		        }
				if (!AdUtils.getIsRemoveAd())
				{
				    Popup popup = Instantiate(popupPrefab);
				    popup.MessageLabel.text = message;
				    popup.ValidateAction = OnRevealConfirm;
				    popup.CancelAction = OnRevealCanceled;
				    popup.Open();
				    popup.SetAdMode(PopupStyle.AD);
				}
			}
			m_clicable = false;
		}
		// Once the cards finish revealing, a click closes this box.
		if(Lootbox.IsOpen())
		{
			Debug.Log("Reward 3");
			Close();
		}
	}

	void Close()
	{
		Lootbox.OnClose();
		m_clicable = false;
		m_boxCount--;
		m_animator.SetTrigger("Close");
	}

	public void OnClose()
	{
		// With boxes left, the cards are reset and the panel reopens without fading in.
		if (m_boxCount <= 0)
		{
			Destroy(gameObject, 0.4f);
			TweenAlpha.AddTween(gameObject, 1, 0, 0.3f);
		}
		else
		{
			Lootbox.Reset();
			Open(false);
			Debug.Log("CLOSE BOX");
		}
	}

	public void OnRevealConfirm()
	{
		// Only the first confirm on a box that isn't forced grants the bonus; a count of 1 becomes
		// 3, giving three openings.
		if (!forceAd && !m_hasWatchAd)
		{
			m_boxCount += 2;
		}
		m_clicable = false;
		m_hasWatchAd = true;
		m_animator.SetTrigger("Reveal");
		FMODUnity.RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_LootBox_Open_01", default(UnityEngine.Vector3));
    }
    


    public void OnRevealCanceled()
    {
        m_clicable = false;
        m_hasWatchAd = true;
		// Declining on a box that isn't forced still reveals it, without the bonus. Declining on a
		// forced box closes it with nothing left.
		if (!forceAd)
		{
			m_animator.SetTrigger("Reveal");
			return;
		}
		m_boxCount = 0;
		Close();
    }

    public void RevealEnd()
    {
        Lootbox.Reveal(m_player);
    }

    /// <summary>
    /// True until the player has confirmed or cancelled the ad offer.
    /// </summary>
    public bool BoxClosed()
    {
        return m_hasWatchAd == false;
    }

	public void SetBoxCount(int boxCount)
	{
		m_boxCount = boxCount;
	}
}
