/*
 * Shows a pop-up introducing a power-up, filled by Initialise from the power type's name: a sprite
 * under Textures/Powerup and upper-case PU_TITLE_ and PU_TUTO_ translation keys. OnClic plays the
 * close sound, fires the Close trigger and removes DestroyTarget after 0.3 s. OnTutoClose restores
 * a time scale of 1, starts the power-up and removes this object, so Initialise must be called
 * first.
 */
using System;
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;

public class TutoPowerUpRoot : MonoBehaviour
{
	public void Initialise(BasePowerUP powerUp)
	{
		this.m_powerUp = powerUp;
		this.ImageTuto.sprite = Resources.Load<Sprite>("Textures/Powerup/" + this.m_powerUp.PowerType.ToString());
		this.Title.text = TranslationBase.Instance.GetTranslationFor("PU_TITLE_" + this.m_powerUp.PowerType.ToString().ToUpper(), new string[0]);
		this.Desc.text = TranslationBase.Instance.GetTranslationFor("PU_TUTO_" + this.m_powerUp.PowerType.ToString().ToUpper(), new string[0]);
		this.Animator.updateMode = AnimatorUpdateMode.UnscaledTime;
		this.canvas.worldCamera = UnityEngine.Object.FindObjectOfType<CameraRoot>().uiCamera;
	}

	public void OnClic()
	{
		RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_PowerUpWindow_Off_01", default(Vector3));
		this.Animator.SetTrigger("Close");
		UnityEngine.Object.Destroy(this.DestroyTarget, 0.3f);
	}

	public void OnTutoClose()
	{
		this.Animator.enabled = false;
		TimeManager.instance.SetTimeScale(1f, float.MaxValue);
		this.m_powerUp.StartPowerUp();
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public Canvas canvas;

	public Image ImageTuto;

	public Animator Animator;

	public GameObject DestroyTarget;

	public Text Title;

	public Text Desc;

	private BasePowerUP m_powerUp;
}
