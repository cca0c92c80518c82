/*
 * Records a particle effect as PNG files under the project's data folder, either one image per
 * frame or one square atlas. Pressing Space starts the capture coroutine. With no particle system
 * assigned, a second Space press sets a flag that ends the live recording. With a system assigned,
 * Capture first plays it in real time to measure how long it lives, then steps Simulate through
 * that duration with a fixed seed, rendering the camera into a render texture and copying each
 * frame out. The coroutine handle marks a capture in progress and is cleared when the capture
 * ends.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleCapture : MonoBehaviour
{
	public int m_resolutionX;
	public int m_resolutionY;

	[SerializeField] private Camera m_camera = null;

	[SerializeField] private int m_framerate;
	[SerializeField] private int m_framecount = 0;
	[SerializeField] private uint m_seed = 0;

	[SerializeField] private ParticleSystem m_particleSystem;

	[SerializeField] private bool m_createAtlas = false;

	[SerializeField] private int m_maxImagesCount;
	[SerializeField] private string sequenceName;

	private int m_number = 0;
	private string m_path;

	private ParticleSystem[] m_particleSystems;

    private Coroutine m_coroutine;
    private bool m_stopCapture;

    private void Awake()
    {
        m_number = 0;

        if (m_camera == null)
            m_camera = Camera.main;

        if (m_particleSystem != null)
            m_particleSystems = m_particleSystem.gameObject.GetComponentsInChildren<ParticleSystem>();

        // Each sequence gets its own folder; CreateDirectory does nothing if the folder already
        // exists.
        m_path = Application.dataPath + "/ScreenShots/" + sequenceName + "/";
        Directory.CreateDirectory(m_path);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Sets the frame rate used during live capture, where one image is saved per rendered
            // frame.
            Application.targetFrameRate = m_framerate;
            
            if (m_coroutine == null)
            {
                m_coroutine = StartCoroutine(Capture());
                Debug.Log("StartCoroutine");
            }
            else
            {
                // Only a live capture can be stopped by hand; a simulated capture ends by itself
                // when time passes the measured duration or the image cap is reached.
                if (m_particleSystem == null)
                {
                    Debug.Log("Stop");
                    m_stopCapture = true;
                }
            }
        }
    }

    private IEnumerator Capture()
    {
        m_stopCapture = false;

        float duration = 0.0f;
        WaitForEndOfFrame frameEnd = new WaitForEndOfFrame();

        if (m_particleSystem != null)
        {
            m_particleSystem.Play();

            // Measures the effect's lifetime by summing frame deltas while it is alive; nothing is
            // recorded during this pass.
            while (m_particleSystem.IsAlive())
            {
                duration += Time.deltaTime;
                yield return frameEnd;
            }

            m_particleSystem.Stop();
        }
        
        float step = 1f / m_framerate;
        // A fixed frame count splits the duration evenly, so 2 seconds over 40 frames gives steps
        // of 0.05 s. Otherwise the step is 1/framerate, which is about 0.033 s at 30.
        if (m_framecount > 0) step = duration / m_framecount;

        int atlasMatrixSize = 0;
        Texture2D texture;

        if (m_createAtlas && duration > 0)
        {
            float countFloat = duration * m_framerate;
            if (m_framecount > 0) countFloat = m_framecount;

            // The grid side is the ceiling of the square root of the frame count: 40 frames give a
            // 7 by 7 grid of 49 cells.
            atlasMatrixSize = Mathf.CeilToInt(Mathf.Sqrt(countFloat));

            texture = new Texture2D(m_resolutionX * atlasMatrixSize, m_resolutionY * atlasMatrixSize, TextureFormat.ARGB32, false);
        }
        else
        {
            texture = new Texture2D(m_resolutionX, m_resolutionY, TextureFormat.ARGB32, false);
        }

        Texture2D[] atlasParts = new Texture2D[atlasMatrixSize * atlasMatrixSize];
        if (m_createAtlas && duration > 0)
        {
            // Each atlas fills its cells from the first, whatever an earlier capture counted.
            m_number = 0;
            for (int i=0; i<atlasParts.Length; i++)
            {
                atlasParts[i] = new Texture2D(m_resolutionX, m_resolutionY, TextureFormat.ARGB32, false);
            }
        }
        RenderTexture renderTexture = new RenderTexture(m_resolutionX, m_resolutionY, 24);
        renderTexture.format = RenderTextureFormat.ARGB32;

        m_camera.targetTexture = renderTexture;

        if (m_particleSystem != null)
        {
            for (int i = 0; i < m_particleSystems.Length; i++)
            {
                // A fixed seed makes every Simulate call replay the same particles from the start.
                m_particleSystems[i].useAutoRandomSeed = false;
                m_particleSystems[i].randomSeed = m_seed;
            }
        }

        float time = 0;

        if (duration > 0)
        {
            while (time < duration)
            {
                time += step;
                // The restart flag rewinds the system and advances it to this absolute time,
                // including its children, so each frame does not depend on the previous one.
                m_particleSystem.Simulate(time, true, true, false);

                m_camera.Render();

                // ReadPixels reads from the active render texture, so the texture is set active
                // after rendering.
                RenderTexture.active = renderTexture;

                if (!m_createAtlas)
                {
                    texture.ReadPixels(new Rect(0, 0, m_resolutionX, m_resolutionY), 0, 0);
                    byte[] bytes = texture.EncodeToPNG();
                    File.WriteAllBytes(m_path + m_number.ToString() + ".png", bytes);
                }
                else
                {
                    atlasParts[m_number].ReadPixels(new Rect(0, 0, m_resolutionX, m_resolutionY), 0, 0);
                }

                m_number++;
                yield return frameEnd;

                // m_maxImagesCount caps the number of frames in both capture modes.
                if (m_number >= m_maxImagesCount)
                    break;
            }
        }
        else
        {
            while (!m_stopCapture)
            {
                m_camera.Render();

                RenderTexture.active = renderTexture;
                
                if (!m_createAtlas)
                {
                    Debug.Log("Screen = " + Screen.width + " " + Screen.height);
                    Debug.Log("Texture = " + texture.width + " " + texture.height);

                    texture.ReadPixels(new Rect(0, 0, m_resolutionX, m_resolutionY), 0, 0);
                    byte[] bytes = texture.EncodeToPNG();
                    File.WriteAllBytes(m_path + m_number.ToString() + ".png", bytes);

                    Debug.Log("Texture Created");
                }

                m_number++;
                yield return frameEnd;

                if (m_number >= m_maxImagesCount)
                    break;
            }
        }


        if (m_createAtlas && duration > 0)
        {
            for (int i= 0; i<atlasParts.Length; i++)
            {
                Color[] col = atlasParts[i].GetPixels();

                // Cells fill left to right, then downward from the top, because texture y starts
                // at the bottom. In a 7 by 7 grid, cell 8 is in column 1 of the second row from
                // the top, at y = 5 times the cell height.
                int x = i % atlasMatrixSize * atlasParts[i].width;
                int y = atlasParts[i].height * atlasMatrixSize - (i / atlasMatrixSize) * atlasParts[i].height - atlasParts[i].height;

                texture.SetPixels(x, y, atlasParts[i].width, atlasParts[i].height, col);
                texture.Apply();
                Destroy(atlasParts[i]);
            }

            byte[] bytes = texture.EncodeToPNG();
            // The atlas is named after the particle system's object, not numbered.
            File.WriteAllBytes(m_path + m_particleSystem.gameObject.name + ".png", bytes);
        }

        Destroy(texture);

        // Detaches the render texture before destroying it, so the camera renders to the screen
        // again.
        m_camera.targetTexture = null;
        Destroy(renderTexture);

        Debug.Log("End");

        // Clearing the handle lets the next Space press start a new capture.
        m_coroutine = null;
    }
}
