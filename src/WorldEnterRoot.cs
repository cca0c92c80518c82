/*
 * Shows a world's title card. Initialise plays the appearance sound and loads the image
 * Textures/WorldUI/NN and the key WORLD_TITLE_NN, where NN is the two-digit world id (3 becomes
 * 03). The animator runs on unscaled time, and OnTutoClose restores a time scale of 1 and removes
 * DestroyTarget at once.
 */
using System;
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;

public class WorldEnterRoot : MonoBehaviour
{
	public void Initialise(int worldID)
	{
		RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_Level_Name_Apparition_01", default(Vector3));
		this.ImageTuto.sprite = Resources.Load<Sprite>("Textures/WorldUI/" + string.Format("{0:D2}", worldID));
		this.Title.text = TranslationBase.Instance.GetTranslationFor("WORLD_TITLE_" + string.Format("{0:D2}", worldID), new string[0]);
		this.Animator.updateMode = AnimatorUpdateMode.UnscaledTime;
		this.canvas.worldCamera = UnityEngine.Object.FindObjectOfType<CameraRoot>().uiCamera;
	}

	public void OnTutoClose()
	{
		this.Animator.enabled = false;
		TimeManager.instance.SetTimeScale(1f, float.MaxValue);
		UnityEngine.Object.Destroy(this.DestroyTarget);
	}

	public Canvas canvas;

	public Image ImageTuto;

	public Animator Animator;

	public GameObject DestroyTarget;

	public Text Title;

	private BasePowerUP m_powerUp;
}
