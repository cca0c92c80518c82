/*
 * Plays the intro cinematic on a coroutine. It logs a random A/B segment and loads the first world
 * asset. It waits frame by frame until a Player and a CameraRoot exist. It then frames a meteor,
 * flies the camera toward the level spawn through a hyperjump, and builds the world. Hyperjump and
 * parallax are switched by the camera's distance to its target. Scaled waits pause if the time
 * scale drops to 0. At the end it fades in the splash canvas and destroys the input blocker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutoCinematique : MonoBehaviour
{
      public GameObject Meteor;
      public GameObject InputLocker;
      public LevelControler Level;

      private Player m_player;
      private CameraRoot m_camera;

      public IEnumerator Start()
      {
            var customEventAB = new Dictionary<string, object>();
            // Random.value times 2 truncated to int gives segment 0 or 1 for almost every draw.
            customEventAB.Add("segmentAB", (int)(UnityEngine.Random.value * 2.0f));
            UnityEngine.Analytics.Analytics.CustomEvent("AB", customEventAB);

            String path = "World/World01";
            World w = Resources.Load<World>(path);
            WaitForEndOfFrame wait = new WaitForEndOfFrame();

            while (m_player == null)
            {
                  yield return wait;
                  m_player = FindObjectOfType<Player>();
            }

            while (m_camera == null)
            {
                  yield return wait;
                  m_camera = FindObjectOfType<CameraRoot>();
            }

            float initialSize = 35f;
            CanvasGroup splashCanvas = m_camera.SplashCanvas.GetComponent<CanvasGroup>();
            // The splash is hidden now and faded in as the last step.
            splashCanvas.alpha = 0f;

            //TUTO_INTRO_LEVEL
            m_camera.SetCinematiqueMode(true);
            m_camera.mainCamera.orthographicSize = initialSize;
            m_camera.SetPosition(Meteor.transform.position);
            Meteor.SetActive(true);
            m_camera.SetTarget(Meteor.transform, CameraTriggerType.Fix, Vector3.zero, true);

            //Start Meteor animation
            TweenAlpha.AddTween(InputLocker, 1f, 0f, 1.5f);
            FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Intro/SFX_Intro_Boss_Presentation_01");

            yield return new WaitForSeconds(4f);

            FMODUnity.RuntimeManager.PlayOneShot("event:/SD/Intro/SFX_Intro_Boss_Presentation_Transition_01");

            m_camera.SetTarget(Level.CameraSpawn, CameraTriggerType.Target, Vector3.zero, true);
            // Zooms from the close-up size 35 down to 15 over 5 seconds while the camera moves to
            // the spawn.
            TweenCameraSize.AddTween(m_camera.mainCamera.gameObject, initialSize, 15f, 5f);
            m_camera.SetCinematiqueMode(false);

            yield return new WaitForSeconds(1f);

            //TUTO_HYPERJUMP
            m_camera.HyperJumpRoot.StartHyperJump();
            Destroy(Meteor);

            yield return new WaitForSeconds(1f);

            Level.CreateWorld (w);
            m_camera.CurrentWorld.EnableWorld();
            // Parallax stays off during the jump and is switched back on once the camera has
            // arrived.
            m_camera.CurrentWorld.ActivateParalax(false);

            yield return new WaitForSecondsRealtime(2f);

            yield return new WaitForSeconds(1f);

            // The hyperjump stops once the camera is within 10 units; parallax waits until it is
            // within 0.1.
            while(m_camera.DistanceToTarget > 10f)
                  yield return wait;

            m_camera.HyperJumpRoot.StopHyperJump();

            while(m_camera.DistanceToTarget > 0.1f)
                  yield return wait;

            m_camera.CurrentWorld.ActivateParalax(true);

            yield return new WaitForSeconds(1f);

            TweenAlpha.AddTween(splashCanvas.gameObject, 0f, 1f, 1f);
            Destroy(InputLocker);
      }
}
