/*
 * Drives one lootbox card. It fills the card's face from a drawn content, then animates it scaling
 * in and, optionally, flipping 180 degrees to show the front. On reset it scales the card back
 * out. The animations run as coroutines on unscaled time, so they play while the game is paused.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LootboxCard : MonoBehaviour
{
	public Text Title;
	public Text Desc;
	public Image Logo;
	public CanvasGroup Front;
	public CanvasGroup Back;

	[Header("Visual")]
	public Image CardFront;
	public Sprite CardNormalSprite;
	public Sprite CardRareSprite;

    public GameObject Lock;

    public GameObject EyeRoot;
    public Image EyeVisual;

	[Header("Animation")]
	public AnimationCurve revealRotationCurve;
	public float revealRotationDuration;
	public AnimationCurve revealScaleCurve;
	public float revealScaleDuration;
	public float closeScaleDuration;

	public ParticleSystem[] fxs;
	/// <summary>
	/// Cards start invisible. The lock is hidden when turbo loot is owned or for the first four
	/// positions, so without it only positions 4 and up stay locked.
	/// </summary>
	public void Initialise(int id)
	{
		transform.localScale = Vector3.zero;
		Front.alpha = 0;
		if(Lock != null)
		{
			if(PurchaseSaver.HasTurboLoot() || id <4)
			{
				Lock.gameObject.SetActive(false);
			}
		}
	}

	public void Reveal(LootboxContent content, LootboxLevel box,bool open = true)
	{
		// The title holds a key built from the content type, not display text.
		Title.text = "LOOTBOX_" + content.Type;
		Desc.text = box.GetValue(content).ToString();
		Logo.sprite = content.Visual;
        Logo.gameObject.SetActive(content.Type != Lootbox_lootType.EYE);
        EyeRoot.SetActive(content.Type == Lootbox_lootType.EYE);
		if (content.Type == Lootbox_lootType.SKIN)
		{
			// Skin descriptions come from a three-digit key; a value of 7 gives SKIN007.
			Desc.text = TranslationBase.Instance.GetTranslationFor(string.Format("SKIN{0:D3}",box.GetValue(content)));
		}
        // Eye items show their sprite under EyeRoot instead of Logo and have no description.
        if (content.Type == Lootbox_lootType.EYE)
        {
            EyeVisual.sprite = content.Visual;
            Desc.text = string.Empty;
        }
		CardFront.sprite = !content.RareItem ? CardNormalSprite : CardRareSprite;
		Reveal(open);
	}

	public void Reveal(bool open = true)
	{
		StartCoroutine(RevealRoutine(open));
	}
	
	IEnumerator RevealRoutine(bool open)
	{
		WaitForEndOfFrame wf = new WaitForEndOfFrame();
		Front.alpha = 0;
		Back.alpha = 1;
		Vector3 closedScale = new Vector3(0, 0, 0);
		Vector3 openScale = new Vector3(1, 1, 1);
		Quaternion closedRotation = Quaternion.Euler(new Vector3(0, 0, 0));
		Quaternion openRotation = Quaternion.Euler(new Vector3(0, 180, 0));
		transform.localScale = closedScale;
		transform.rotation = closedRotation;
		float timer = 0;
		// timer goes from 0 to 1 over revealScaleDuration seconds; LerpUnclamped lets the curve
		// overshoot for a bounce.
		while(timer < 1)
		{
			timer += Time.unscaledDeltaTime / revealScaleDuration;
			float progress = revealScaleCurve.Evaluate(timer);
			transform.localScale = Vector3.LerpUnclamped(closedScale, openScale, progress);
			yield return wf;
		}
		transform.localScale = openScale;
		for(int i =0;i < fxs.Length; i++)
		{
			fxs[i].Play(false);
		}
		// A card revealed with open false stays face-down after it scales in.
		if(!open) yield break;

		bool switchFace = false;
		timer = 0;

		while (timer < 1)
		{
			timer += Time.unscaledDeltaTime / revealRotationDuration;
			float progress = revealRotationCurve.Evaluate(timer);

			transform.rotation = Quaternion.LerpUnclamped(closedRotation, openRotation, progress);
			// The faces swap once, at the halfway point where the card is edge-on, so the change
			// can't be seen.
			if(progress > 0.5f && !switchFace)
			{
				switchFace = true;
				Front.alpha = 1;
				Back.alpha = 0;
			}

			yield return wf;
		}
		// The final values are set here because the last frame's timer may pass 1.
		Front.alpha = 1;
		Back.alpha = 0;
		transform.rotation = openRotation;
	}

	public void Reset()
	{
		StartCoroutine(ResetCoroutine());
	}
	IEnumerator ResetCoroutine()
	{
		WaitForEndOfFrame wf = new WaitForEndOfFrame();
		Vector3 closedScale = new Vector3(0, 0, 0);
		Vector3 openScale = new Vector3(1, 1, 1);
		float timer = 1;
		// Runs the scale curve backward from 1 to 0 over closeScaleDuration while the front fades
		// with the timer.
		while (timer > 0)
		{
			timer -= Time.unscaledDeltaTime / closeScaleDuration ;
			float progress = revealScaleCurve.Evaluate(timer);
			transform.localScale = Vector3.LerpUnclamped(closedScale, openScale, progress);
			Front.alpha = timer;
			yield return wf;
		}
		transform.localScale = closedScale;
	}
}
