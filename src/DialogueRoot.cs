/*
 * Runs the dialogue popup for each wave. OnNewWave opens the panel, and each PassDialogue call
 * fades out the current line and shows the next text key. Once the count for that wave in
 * m_dialogueCountPerWave is reached, the panel closes and its root is disabled after 0.4 seconds.
 * Every tween and wait uses unscaled time, so the popup still animates while the game's time scale
 * is zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueRoot : MonoBehaviour
{
    /// <summary>
    /// Indexed by wave ID minus one; each entry is the number of lines that wave shows, and an
    /// entry of zero closes the popup at once.
    /// </summary>
    public List<int> m_dialogueCountPerWave;

    public Image Fader;
    public Image MechIllu;
    public Text Dialogue;

    public GameObject Root;
    public GameObject Panel;
    public GameObject ButtonObj;

    public Canvas Canvas;

    int m_curentWaveID;
    int m_curentDialogueID;
    CanvasGroup m_group;

    /// <summary>
    /// Stops Close from running its fade-out and disable twice, for example when the player taps
    /// again after the last line.
    /// </summary>
    bool m_closing;

    public void Awake()
    {
        Root.SetActive(false);

        Fader.color = new Color(0, 0, 0, 0);
        Panel.transform.localScale = Vector3.zero;
        m_group = Panel.GetComponent<CanvasGroup>();
        m_group.alpha = 0;
        Canvas.worldCamera = FindObjectOfType<CameraRoot>().uiCamera;

        var code = TranslationBase.LanguageCode();
        // For the languages listed here, the dialogue text gets a fixed, larger auto-resize font
        // range.
        if (code.Equals("JP", System.StringComparison.OrdinalIgnoreCase)
            || code.Equals("ZH-CN", System.StringComparison.OrdinalIgnoreCase)
            || code.Equals("ZH-TW", System.StringComparison.OrdinalIgnoreCase)
            || code.Equals("RU", System.StringComparison.OrdinalIgnoreCase)
            || code.Equals("KO", System.StringComparison.OrdinalIgnoreCase)
            || code.Equals("AR", System.StringComparison.OrdinalIgnoreCase)
            )
        {
            Dialogue.resizeTextMinSize = 45;
            Dialogue.resizeTextMaxSize = 50;
        }
    }

    public void OnNewWave(int waveID)
    {
        // Wave IDs arrive starting at 1, so wave 1 reads entry 0 of the per-wave counts.
        m_curentWaveID = waveID - 1;
        m_curentDialogueID = -1;
        Dialogue.text = string.Empty;
        m_closing = false;
        Open();
        StartCoroutine(PassDialogue());
    }

    void Open()
    {
        Root.SetActive(true);
        TweenAlpha.AddTween(MechIllu.gameObject, 0, 1, 0.1f).UnscaledTime = true;
        TweenAlpha.AddTween(Fader.gameObject, 0, 0.75f, 0.1f).UnscaledTime = true;
        TweenAlpha.AddTween(Panel.gameObject, 0, 1, 0.1f).UnscaledTime = true;
        TweenScale.AddTween(Panel, Vector3.zero, Vector3.one, 0.1f, TweenTools.GetBumpFrames()).UnscaledTime = true;
    }

    public void OnPassDialogue()
    {
        StartCoroutine(PassDialogue());
        TweenScale.AddTween(ButtonObj, Vector3.one * 0.75f, Vector3.one , 0.2f).UnscaledTime = true;

    }

    IEnumerator PassDialogue()
    {
        if(m_curentDialogueID >= 0)
        {
            TweenAlpha.AddTween(Dialogue.gameObject, 1, 0, 0.3f).UnscaledTime = true;
            yield return new WaitForSecondsRealtime(0.3f);
        }

        m_curentDialogueID++;
        if(m_curentDialogueID < m_dialogueCountPerWave[m_curentWaveID])
        {
            var textCode = "W" + m_curentWaveID + "_DIAL_" + string.Format("{0:D3}", m_curentDialogueID);
            Dialogue.text = textCode;
            TweenAlpha.AddTween(Dialogue.gameObject, 0, 1, 0.3f).UnscaledTime = true;
        }
        else
        {
            Close();
        }
    }

    void Close()
    {
        if(m_closing)
        { return;  }
        m_closing = true;
        TweenAlpha.AddTween(Fader.gameObject, 0.5f, 0, 0.1f).UnscaledTime = true;
        TweenAlpha.AddTween(Panel.gameObject, 1, 0, 0.1f).UnscaledTime = true;
        TweenScale.AddTween(Panel, Vector3.one, Vector3.zero, 0.1f).UnscaledTime = true;        
        TweenAlpha.AddTween(MechIllu.gameObject, 1, 0, 0.1f).UnscaledTime = true;

        StartCoroutine(Disable());
    }

    IEnumerator Disable()
    {
        // The 0.4-second wait outlasts the 0.1-second close tweens before the whole root is
        // hidden.
        yield return new WaitForSecondsRealtime(0.4f);
        Root.SetActive(false);
    }
}
