/*
 * A button under breakable glass that takes three clicks to delete the save. The first two clicks
 * break the glass, with sounds and a break effect. The third opens a confirmation popup whose
 * validate action wipes ObscuredPrefs, loads the Tuto scene and restores the time scale.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class OptionDeleteSaveButton : MonoBehaviour
{
	public GameObject BrokenVitre;
	public GameObject Vitre;
	public Popup popupPrefab;

	public GameObject GlassBreak;

	public int Life = 2;

	public void Awake() { Init();}

	/// <summary>
	/// Resets only the glass visuals; Life keeps its count.
	/// </summary>
	public void Init()
	{
		Vitre.SetActive(true);
		BrokenVitre.SetActive(false);
	}

	public void OnClic()
	{
		Life--;
		// Starting from Life 2, clicks give 1 (cracked glass), then 0 (no glass), then -1 and
		// below, where each click opens the popup.
		BrokenVitre.SetActive(Life == 1);
		Vitre.SetActive(Life > 0);
		
		if (Life == 1)
		{
			FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Shop/SFX_Shop_Restart_Glass_Break_Once_01", default(UnityEngine.Vector3));
		}
		if (Life == 0)
		{
			FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Shop/SFX_Shop_Restart_Glass_Break_Twice_01", default(UnityEngine.Vector3));
		}
		if (Life < 0)
		{
			FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Shop/SFX_Shop_Restart_Confirm_ClickOn_01", default(UnityEngine.Vector3));
			Popup popup = Instantiate(popupPrefab);
            popup.MessageLabel.text = TranslationBase.Instance.GetTranslationFor("DELETE_SAVE");
            popup.ValidateAction = DeleteSave;
            popup.Open();
            popup.SetAdMode(PopupStyle.NORMAL);
        }
        else
		{
			Instantiate(GlassBreak, transform.position, Quaternion.identity);
		}
	}

	public void DeleteSave()
	{
		ObscuredPrefs.DeleteAll();
		LoadingScene.instance.LoadScene("Tuto", "UI_LOADING");
			TimeManager.instance.SetTimeScale(1, float.MaxValue);
	}
}
