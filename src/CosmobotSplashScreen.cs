/*
 * Splash screen that starts its animation and music after half a second. After two seconds of real
 * time it waits for a tap outside UI to load either the tutorial or the endless scene, while the
 * device gyroscope drifts a parallax layer.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CosmobotSplashScreen : MonoBehaviour
{
    public Transform Paralax;
    public Animator Animator;

    private bool m_isOpen;
    public float GyroSpeed = 10;
    private float m_timer = 2;


    private void Awake()
    {
        // Held off until Start has played the intro sound and music.
        Animator.enabled = false;
    }


    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.5f);
        FMODUnity.RuntimeManager.PlayOneShot("event:/SD/UI/SFX_SplashScreen_01");
        AudioControler.instance.PlayMusic("event:/MUSIC/MUS_SplashScreen_01", 0);
        Animator.enabled = true;
        m_isOpen = true;
    }

    public void Update()
    {
        // Unscaled, so the two second lockout holds even if the time scale is zero.
        m_timer -= Time.unscaledDeltaTime;
        if (m_timer > 0 || !m_isOpen)
            return;

        if (Input.GetMouseButtonDown(0) && !IsUIClic())
        {
            // Cleared first so further taps, and the parallax after this frame, stop.
            m_isOpen = false;
            StartCoroutine(Load());
        }

        Vector3 newPos = Paralax.localPosition;
        // Rotation rate about y moves x and rate about x moves y, e.g. 0.5 rad/s * 10 * 0.016 s
        // shifts 0.08 units per frame.
        newPos.x = Mathf.Clamp(Paralax.localPosition.x + Input.gyro.rotationRate.y * GyroSpeed*Time.deltaTime, -4, 4);
        newPos.y = Mathf.Clamp(Paralax.localPosition.y + Input.gyro.rotationRate.x * GyroSpeed*Time.deltaTime, 0, 8);
        Paralax.localPosition = newPos;
    }

    public bool IsUIClic()
    {
        PointerEventData pointerData = new PointerEventData(EventSystem.current);
        pointerData.position = Input.mousePosition;
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointerData, results);
        foreach (RaycastResult r in results)
        {
            Debug.Log(r.gameObject.name);
            Debug.Log(LayerMask.LayerToName(r.gameObject.layer));
            // A hit on either layer counts as a UI click; hits on other layers are ignored.
            if (r.gameObject.layer == LayerMask.NameToLayer("UI") || r.gameObject.layer == LayerMask.NameToLayer("LoadingScene"))
            {
                return true;
            }
        }
        return false;
    }

    IEnumerator Load()
    {
        AudioControler.instance.StopMusic();
        yield return new WaitForSecondsRealtime(0.2f);
        // A stored BotCount of zero, including when it was never saved, sends the player to the
        // tutorial.
        if (ObscuredPrefs.GetInt("BotCount",0)==0)
        {
            LoadingScene.instance.LoadScene("Tuto", "UI_LOADING");
        }
        else
        {
            LoadingScene.instance.LoadScene("Endless", "UI_LOADING");
        }

    }

    public void OnAnimationFinished()
    {
        // Targets the Animator on this GameObject, which may differ from the Animator field.
        GetComponent<Animator>().enabled = false;
    }
}
