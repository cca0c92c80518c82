/*
 * Keeps a pool of asteroid objects and lays them out as horizontal belts during a hyperjump.
 * SpawnAsteroids picks each belt's asteroid types, either from a per-wave string saved in
 * ObscuredPrefs or from LevelLoader, and pads the layout. EnableAsteroidRoutine then pulls pooled
 * asteroids one at a time into HyperJumpAsteroidSquare rows. Save writes the surviving types back
 * under the same wave key. OnHyperjumpFinished hides every asteroid and forces the next spawn to
 * rebuild, so Save has to run before it because it clears the rows Save reads.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class HyperJumpAsteroidManager : MonoBehaviour
{
    public GameObject AsteroidPrefab;
    private const string PrefKeyBase = "HyperJumpAsteroids";
    /// <summary>
    /// One save slot per wave, e.g. wave 3 reads and writes "HyperJumpAsteroids3"; CurrentWave must
    /// be set first, which SpawnAsteroids does.
    /// </summary>
    public string PrefKey => PrefKeyBase + CurrentWave;
    [HideInInspector]
    public int CurrentWave = 0;
    [Header("BG")]
    public GameObject BG;
    [HideInInspector]
    public LevelState State;

    /// <summary>
    /// Pool size per belt: CreateAsteroids makes belt count × this, e.g. 10 belts × 10 = 100
    /// objects; also the width of the filler rows SpawnAsteroids appends.
    /// </summary>
    public int AsteroidBySquare = 10;
    private List<HyperJumpAsteroidSquare> Squares = new List<HyperJumpAsteroidSquare>();
    private List<List<int>> AsteroidTypesBySquare;
    private List<GameObject> _pooledAsteroids = new List<GameObject>();
    [HideInInspector]
    public float FuelPerAsteroid;
    /// <summary>
    /// Belt count returned by GetSquareCount, so a pool created in Start before any spawn uses the
    /// default 10.
    /// </summary>
    private int m_beltCount = 10;
    private bool m_asteroidCreated = false;
    /// <summary>
    /// True until a spawn builds AsteroidTypesBySquare; while false, SpawnAsteroids reuses the
    /// previous layout as is.
    /// </summary>
    private bool m_needRebuild = true;

    private void Start()
    {
        CreateAsteroids();
        // The pool is built up front, then the whole manager is hidden until a hyperjump needs it.
        gameObject.SetActive(false);
    }

    public void CreateAsteroids()
    {
        // Runs at most once; later calls keep the existing pool even if the belt count has changed
        // since.
        if (m_asteroidCreated)
        {
            return;
        }

        m_asteroidCreated = true;
        int aSquareCount = (int) GetSquareCount();
        int asteroidsCount = aSquareCount * AsteroidBySquare;

        CreateAsteroidCount(asteroidsCount);
    }

    private void CreateAsteroidCount(int asteroidsCount)
    {
        for(int i = 0; i < asteroidsCount; i ++)
        {
            GameObject aAsteroid = Instantiate(AsteroidPrefab, transform);
            aAsteroid.SetActive(false);
            _pooledAsteroids.Add(aAsteroid);
        }
    }

    public void OnHyperjumpFinished()
    {
        m_needRebuild = true;

        for (int i = 0; i < _pooledAsteroids.Count; i++)
        {
            _pooledAsteroids[i].SetActive(false);
        }

        // Emptying Squares makes Save a no-op until EnableAsteroidRoutine builds rows again.
        Squares.Clear();
    }

    public GameObject GetPooledAsteroid()
    {
        if (!m_asteroidCreated)
        {
            CreateAsteroids();
        }

        for (int i = 0; i < _pooledAsteroids.Count; i++)
        {
            if (!_pooledAsteroids[i].activeInHierarchy)
            {
                return _pooledAsteroids[i];
            }
        }

        // Every pooled asteroid is in use: grow the pool by 10 and hand out the first of the new
        // ones.
        CreateAsteroidCount(10);
        return _pooledAsteroids[_pooledAsteroids.Count - 10];
    }

    public IEnumerator SpawnAsteroids(int world, float fuelRemovedPerAsteroid, int beltCount, int goldCount)
    {
        CurrentWave = world;
        FuelPerAsteroid = fuelRemovedPerAsteroid;
        if (m_beltCount != beltCount)
        {
            m_beltCount = beltCount;
        }

        if (m_asteroidCreated == false)
        {
            CreateAsteroids();
        }

        if (m_needRebuild)
        {
            // A saved layout is ';'-separated rows of ','-separated type numbers, the format Save
            // and HyperJumpAsteroidSquare.ToSave produce.
            var aSave = ObscuredPrefs.GetString(PrefKey);
            if (string.IsNullOrEmpty(aSave) == false)
            {
                var aSplit = aSave.Split(';');
                AsteroidTypesBySquare = new List<List<int>>(System.Array.ConvertAll(aSplit,
                    delegate(string s) { return Utils.ConvertToIntArray(s, ','); }));
            }
            else
            {
                AsteroidTypesBySquare = LevelLoader.Instance.BuildSquares(world, beltCount, goldCount);
            }

            int aIndex = 0;
            int safeTime = 0;
            // Loops until there are as many rows as belts. Each pass visits one row in turn and
            // picks a random entry. With chance 1 − 0.2 × row length (0.4 for a 3-entry row, never
            // for 5 or more), and when the row is longer than the picked value, it adds a 0 entry.
            // The 0 goes before the pick when the value is 1 or more, and at the end when the
            // value is 0. Empty rows are skipped with a one-frame yield and do not count toward
            // safeTime.
            while (AsteroidTypesBySquare.Count < GetSquareCount())
            {
                if (aIndex >= AsteroidTypesBySquare.Count)
                {
                    aIndex = 0;
                }

                float x = Random.value;
                var aCount = AsteroidTypesBySquare[aIndex].Count;
                if (aCount == 0)
                {
                    aIndex++;
                    yield return null;
                    continue;
                }

                int aChildIndex = Random.Range(0, aCount);
                int value = AsteroidTypesBySquare[aIndex][aChildIndex];
                if (x < (1f - aCount * 0.2f) && AsteroidTypesBySquare[aIndex].Count > value)
                {
                    if (value > 0.9f)
                    {
                        AsteroidTypesBySquare[aIndex].Insert(aChildIndex, 0);
                    }
                    else
                    {
                        AsteroidTypesBySquare[aIndex].Add(0);
                    }
                }

                aIndex++;
                // After more than 50 counted passes, belt-count rows of AsteroidBySquare zeros are
                // appended. This lifts the row count to at least the belt count and ends the loop.
                // Those zeros spawn as already destroyed asteroids.
                if (++safeTime > 50)
                {
                    for (int i = 0; i < GetSquareCount(); i++)
                    {
                        AsteroidTypesBySquare.Add(new List<int>());
                        for (int j = 0; j < AsteroidBySquare; j++)
                        {
                            AsteroidTypesBySquare[AsteroidTypesBySquare.Count - 1].Add(0);
                        }
                    }
                    aIndex = AsteroidTypesBySquare.Count;
                }
            }
        }

        m_needRebuild = false;

        yield return StartCoroutine(EnableAsteroidRoutine());
    }

    IEnumerator EnableAsteroidRoutine()
    {
        for (int i = 0; i < AsteroidTypesBySquare.Count; i++)
        {
            HyperJumpAsteroidSquare aSquare = new HyperJumpAsteroidSquare(i, this);
            Squares.Add(aSquare);
            // (i % 2 − 0.5) is −0.5 or +0.5, so even rows get a positive speed from 2.5 to 12.5
            // and odd rows a negative one. XOffset spans ±30 at wave 0 and ±40 at wave 1.
            aSquare.XSpeed = -(5f + (Random.value * 20)) * (i % 2 - 0.5f);
            aSquare.XOffset = (Random.value - 0.5f) * (3 + CurrentWave) * 20;

            var row = AsteroidTypesBySquare[i];
            // Ready stays false while the row fills one asteroid at a time.
            aSquare.Ready = false;

            for (int j = 0; j < row.Count; j++)
            {
                // j % 1 is always 0, so the 0.03 s wait happens before every asteroid.
                if (j % 1 == 0)
                {
                    yield return new WaitForSeconds(0.03f);
                }

                var aAsteroid = GetPooledAsteroid();
                aAsteroid.SetActive(true);
                // Type mapping: 0 → destroyed normal, 1 → normal, 2 or more → gold.
                ASTEROID_TYPE aType = AsteroidTypesBySquare[i][j] <= 1.5f
                    ? ASTEROID_TYPE.NORMAL
                    : ASTEROID_TYPE.GOLD;
                var aLocalType = aType;
                // In the tutorial only the local type is forced to normal; the real type is still
                // passed alongside it.
                if (State == LevelState.Tuto)
                {
                    aLocalType = ASTEROID_TYPE.NORMAL;
                }

                aSquare.AddAsteroid(aAsteroid.GetComponent<HyperJumpAsteroid>(),
                    AsteroidTypesBySquare[i][j] < 0.5f, i, aType, aLocalType);
            }

            aSquare.Ready = true;
        }
    }

    private float GetSquareCount()
    {
        return m_beltCount;
    }

    public void Save()
    {
        // Nothing spawned, or rows cleared by OnHyperjumpFinished: the stored layout is left
        // untouched.
        if (Squares.Count <= 0)
        {
            return;
        }

        string aPref = string.Empty;
        foreach (HyperJumpAsteroidSquare s in Squares)
        {
            aPref += s.ToSave();
            aPref += ";";
        }

        // Drops the trailing ';' added after the last row.
        aPref = aPref.Remove(aPref.Length - 1);
        ObscuredPrefs.SetString(PrefKey, aPref);
    }
}

/// <summary>
/// One belt of asteroids; it tags each asteroid with itself, passes the manager on through
/// Initialise, and serialises its row for Save.
/// </summary>
public class HyperJumpAsteroidSquare
{
    private int _index;
    public float XSpeed;
    public float XOffset;
    [HideInInspector]
    public bool Ready = false;

    private HyperJumpAsteroidManager m_manager;
    private List<HyperJumpAsteroid> _asteroids = new List<HyperJumpAsteroid>();
    
    public HyperJumpAsteroidSquare(int index, HyperJumpAsteroidManager manager)
    {
        m_manager = manager;
        _index = index;
    }

    public void AddAsteroid(HyperJumpAsteroid asteroid, bool destroyed, int line, ASTEROID_TYPE type, ASTEROID_TYPE localType)
    {
        _asteroids.Add(asteroid);
        asteroid.Square = this;
        asteroid.Initialise(m_manager, destroyed, line, type, localType);
    }

    public int AsteroidCount()
    {
        return _asteroids.Count;
    }

    public string ToSave()
    {
        string aString = string.Empty;
        foreach (HyperJumpAsteroid a in _asteroids)
        {
            if (!string.IsNullOrEmpty(aString))
            {
                aString += ",";
            }

            // Missing or destroyed asteroids are saved as 0, which the next load spawns as
            // destroyed slots.
            aString += a != null && !a.Destroyed ? a.GetAsteroidType() : 0;
        }

        return aString;
    }

    public float GetY()
    {
        // Belts are stacked 8 units apart starting at −10: row 0 at −10, row 2 at 6.
        return _index * 8 - 10;
    }
}
