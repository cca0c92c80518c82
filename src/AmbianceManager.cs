/*
 * Picks one background theme at startup and pushes its colours and fog settings to global shader
 * properties. Awake caches the shader property IDs, reads story progress and chooses either theme
 * 0 or a probability-weighted random theme. It then applies the two gradient colours once and
 * tells an AmbianceFXs component on the same object which effect group to use. Update refreshes
 * the fog vector every frame from the chosen theme and the camera's zoom, so currentIndex and the
 * cached IDs carry state from Awake to every later frame.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[ExecuteInEditMode]
public class AmbianceManager : MonoBehaviour {

    public static float refSize = 15;
    public static float parallaxZDistance = 10.0f;

    public int currentIndex;
    public AmbianceData data;

    [HideInInspector]
    public CameraRoot cameraRoot;
    [HideInInspector]
    public ParalaxRoot[] paralaxRoots;

    private static int m_colorBottomID;
    private static int m_colorTopID;
    private static int m_fogParamsID;
    private static int m_fogDensityID;

    private void Awake()
    {
        GetReferencies();
        // The IDs are static and must be cached before SetAmbiante and Update use them; an ID of
        // zero means it has not been fetched yet.
        GetIDs();

        int progression = ObscuredPrefs.GetInt("StoryProgression", 0);
        // Progress of 3 or more enables random themes; anything up to 2 always uses theme 0.
        bool isInfinityDMode = progression > 2;
        currentIndex = !isInfinityDMode ? 0 : GetRandomIndex();

        SetAmbiante(currentIndex);

        AmbianceFXs fxs = GetComponent<AmbianceFXs>();
        if (fxs != null)
        {
            fxs.SetFXsGroups(currentIndex);
        }
    }

    private int GetRandomIndex()
    {
        int probaSum = 0;
        for (int i = 0; i < data.ambiances.Length; i++)
        {
            probaSum += data.ambiances[i].probability;
        }

        // The int overload of Random.Range returns a whole number in [0, probaSum), which is
        // stored here as a float.
        float randomProba = Random.Range(0, probaSum);

        probaSum = 0;

        for (int i = 0; i < data.ambiances.Length; i++)
        {
            // Walks the cumulative weights. With weights 3 and 1, a draw of 2 falls in [0,3) and
            // returns 0, while a draw of 3 falls in [3,4) and returns 1.
            if (randomProba < probaSum + data.ambiances[i].probability)
            {
                return i;
            }
            else
            {
                probaSum += data.ambiances[i].probability;
            }
        }

        return 0;
    }

    void GetIDs()
    {
        if (m_colorBottomID == 0)
        {
            m_colorBottomID = Shader.PropertyToID("_ColorBottom");
        }

        if (m_colorTopID == 0)
        {
            m_colorTopID = Shader.PropertyToID("_ColorTop");
        }

        if (m_fogParamsID == 0)
        {
            m_fogParamsID = Shader.PropertyToID("_FogParams");
        }

    }

    public void GetReferencies()
    {
        cameraRoot = FindObjectOfType<CameraRoot>();
    }

    public void SetAmbiante(int index)
    {
        Shader.SetGlobalColor(m_colorBottomID, data.ambiances[index].bottomColor);
        Shader.SetGlobalColor(m_colorTopID, data.ambiances[index].topColor);
    }

    void Update()
    {
        if (cameraRoot != null && cameraRoot.mainCamera != null)
        {
            // The x component scales fog with zoom: an orthographic size of 30 against refSize 15
            // gives 2. The other components come straight from the chosen theme.
            Shader.SetGlobalVector(m_fogParamsID, new Vector4(cameraRoot.mainCamera.orthographicSize / refSize, data.ambiances[currentIndex].distance, data.ambiances[currentIndex].bottomOffset, data.ambiances[currentIndex].topOffset));
        }
    }

    private void OnDrawGizmos()
    {
        if (cameraRoot != null && cameraRoot.mainCamera != null)
        {
            Gizmos.color = Color.green;
            Vector3 camPos = cameraRoot.mainCamera.transform.position;
            // Outlines the camera area as 1.5 times the orthographic size wide and 2 times it
            // high, reaching parallaxZDistance on each side of z = 0.
            Gizmos.DrawWireCube(new Vector3(camPos.x,
                                            cameraRoot.mainCamera.transform.position.y,
                                            0), new Vector3(cameraRoot.mainCamera.orthographicSize * 1.5f,
                                                            cameraRoot.mainCamera.orthographicSize * 2.0f,
                                                            parallaxZDistance * 2.0f));
        }
    }
}
