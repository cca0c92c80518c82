/*
 * Drives the button that opens the skin panel: it shows a marker while a new skin exists, removes
 * its target until the saved BotCount reaches 2, and opens the panel after a short press bounce.
 * It points the panel's OnClose back at its own marker refresh, so both closing and refreshing the
 * panel re-check for new skins.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class SkinOpenButton : MonoBehaviour
{
    public GameObject DestroyTarget;
    public SkinPanel Panel;
    public GameObject Visual;
    public GameObject Pastille;

    public Text CompletionText;

    private void Start()
    {
        Pastille.SetActive(false);
        // Below a BotCount of 2 the completion text is hidden and DestroyTarget removed, but the
        // marker setup below still runs.
        if (ObscuredPrefs.GetInt("BotCount", 0) < 2)
        {
            CompletionText.gameObject.SetActive(false);
            Destroy(DestroyTarget);
        }
        NeedRefresh();
        // Plain assignment replaces any earlier OnClose handler; SkinPanel invokes it from both
        // Close and Refresh.
        Panel.OnClose = NeedRefresh;
    }

    public void NeedRefresh()
    {
        Pastille.SetActive(LocalSaveData.instance.HasNewSkin());
    }

    public void OnClic()
    {
        // The interstitial is only preloaded when ads have not been removed.
        if (!AdUtils.getIsRemoveAd())
        {
            AdUtils.loadInterstitialAd();
        }

        TweenScale.AddTween(Visual, Vector3.one * 0.8f, Vector3.one, 0.15f).UnscaledTime = true;
        StartCoroutine(OpenRoutine());
    }

    private IEnumerator OpenRoutine()
    {
        // Waits the same 0.15 s as the press tween, in real time, so the panel opens after the
        // bounce even when the time scale is zero.
        yield return new WaitForSecondsRealtime(0.15f);
        Panel.Open();
    }

    public void OnEnable()
    {
        // Logs the text and root name of each active Text named Title, once per component on that
        // object.
        Text[] texts = FindObjectsOfType<Text>();
        for(int i = 0; i < texts.Length; i++)
        {
            if(texts[i].gameObject.name.Equals("Title"))
            {
                Component[] comps = texts[i].gameObject.GetComponents<Component>();
                for(int j = 0; j < comps.Length; j++)
                {
                    Debug.Log(texts[i].text + "     " + texts[i].transform.root.name);
                }
            }
        }
    }
}
