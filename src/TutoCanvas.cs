/*
 * Shows a tutorial tip box and waits for the player to tap it away. Appears (called elsewhere)
 * shows the hand or arrow and locks input. After half a real second the box is marked visible, and
 * input is unlocked. Update then waits for a mouse press that is not over UI. That press shows a
 * check mark, sets the time scale to 0, and starts ClicRoutine. ClicRoutine fades the group out
 * and sets the time scale back to 1. Tweens and waits use unscaled time because the time scale is
 * 0 during this sequence. The player and camera root are found lazily, so Appears depends on both
 * already being set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TutoCanvas : MonoBehaviour
{
      public CanvasGroup Group;
      public GameObject Hand;
      public GameObject Checked;
      public Text Tips;
      [Header("Visual")]
      public GameObject HandVisual;
      public GameObject ArrowVisual;

      /// <summary>
      /// True only between the end of AppearRoutine and the next valid click; it stops one tap from
      /// being handled twice.
      /// </summary>
      private Boolean m_visible = false;
      private Player m_player;
      /// <summary>
      /// Hand position captured on the first Appears, restored for tap hints after point hints move
      /// the hand.
      /// </summary>
      private Vector3 m_defaultHandPosition;
      private CameraRoot m_cameraRoot;

      public void Awake()
      {
            String s = TranslationBase.LanguageCode();

            // Tip text for these language codes gets a narrower 30–40 auto-size range.
            if (String.Equals(s, "JP", StringComparison.OrdinalIgnoreCase)
                || String.Equals(s, "ZH-CN", StringComparison.OrdinalIgnoreCase)
                || String.Equals(s, "ZH-TW", StringComparison.OrdinalIgnoreCase)
                || String.Equals(s, "RU", StringComparison.OrdinalIgnoreCase)
                || String.Equals(s, "KO", StringComparison.OrdinalIgnoreCase)
                || String.Equals(s, "AR", StringComparison.OrdinalIgnoreCase))
            {
                  Tips.resizeTextMinSize = 30;
                  Tips.resizeTextMaxSize = 40;
            }

            Group.alpha = 0f;
            Hand.SetActive(false);
      }

      /// <summary>
      /// Polls once per frame until a CameraRoot exists, then renders this canvas through its UI
      /// camera.
      /// </summary>
      public IEnumerator Start()
      {
            while (m_cameraRoot == null)
            {
                  m_cameraRoot = FindObjectOfType<CameraRoot>();
                  if (m_cameraRoot == null)
                        yield return null;
            }

            GetComponent<Canvas>().worldCamera = m_cameraRoot.uiCamera;
      }

      public void Update()
      {
            // The player is located lazily and its input is locked when first found; until then
            // Update does nothing.
            if(m_player == null)
            {
                  m_player = FindObjectOfType<Player>();
                  if (m_player == null)
                        return;
                  m_player.LockInput(true);
            }

            // A press counts only when the box is visible and not over UI (per the player's
            // check); the check mark pops from scale 3 to 1 over 0.1 s.
            if(m_visible && m_player.IsUIClic() == false && Input.GetMouseButtonDown(0))
            {
                  m_visible = false;
                  Checked.SetActive(true);
                  Hand.SetActive(false);
                  TweenScale.AddTween(Checked, 3f * Vector3.one, 1f * Vector3.one, 0.1f).UnscaledTime = true;
                  TweenAlpha.AddTween(Checked, 0f, 1f, 0.1f).UnscaledTime = true;
                  FMODUnity.RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_TutoBox_Validation_01");
                  TimeManager.instance.SetTimeScale(0f, float.MaxValue);
                  StartCoroutine(ClicRoutine());
            }
      }

      /// <summary>
      /// Waits 0.35 real seconds so the check mark can be seen, then fades the box and sets the
      /// time scale back to 1.
      /// </summary>
      public IEnumerator ClicRoutine()
      {
            yield return new WaitForSecondsRealtime(0.35f);
            TweenAlpha.AddTween(Group.gameObject, 1f, 0f, 0.2f).UnscaledTime = true;
            TimeManager.instance.SetTimeScale(1f, float.MaxValue);
            m_player.LockInput(true);
      }

      /// <summary>
      /// Raycasts every event-system raycaster at the mouse position; any hit on the UI or
      /// LoadingScene layer counts as a UI click, and no hits returns false.
      /// </summary>
      public Boolean IsUIClic()
      {
            PointerEventData pe = new PointerEventData(EventSystem.current);
            pe.position = Input.mousePosition;
            List<RaycastResult> hits = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pe, hits);

            foreach (RaycastResult r in hits)
            {
                  if (r.gameObject.layer == LayerMask.NameToLayer("UI") || r.gameObject.layer == LayerMask.NameToLayer("LoadingScene"))
                        return true;
            }

            return false;
      }

      public void Appears(Boolean tap, Boolean handVisual = true)
      {
            HandVisual.SetActive(handVisual);
            ArrowVisual.SetActive(!handVisual);
            // A zero vector serves as the "not yet captured" mark, so a hand whose local position
            // is zero is re-read on every call.
            if (m_defaultHandPosition == Vector3.zero)
                  m_defaultHandPosition = Hand.transform.localPosition;

            Hand.SetActive(true);
            Checked.SetActive(false);
            TweenAlpha.AddTween(gameObject, 0f, 1f, 0.3f).UnscaledTime = true;
            m_player.LockInput(true);
            StartCoroutine(AppearRoutine());

            // Tap hints reset the hand to its cached spot; point hints move it in world space to
            // the reactor tip, which needs the camera root set by Start.
            if (tap == true)
            {
                  Hand.GetComponent<Animator>().SetTrigger("Tap");
                  Hand.transform.localPosition = m_defaultHandPosition;
            }
            else
            {
                  Hand.GetComponent<Animator>().SetTrigger("Point");
                  Hand.transform.position = m_cameraRoot.PlayerUI.ReactorRoot.TipToPoint.position;
            }
      }

      /// <summary>
      /// The half-second realtime delay means a tap during the intro cannot dismiss the box.
      /// </summary>
      private IEnumerator AppearRoutine()
      {
            FMODUnity.RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_TutoBox_On_01");
            yield return new WaitForSecondsRealtime(0.5f);
            m_player.LockInput(false);
            m_visible = true;
      }
}
