/*
 * Drives a level run: it sets up the camera, world and player, then builds the level upward as a
 * chain of pattern prefabs, each placed at the previous pattern's end point. Start polls for the
 * camera root and initialises the player, the waves and the seeded daily-challenge wave.
 * StartFirstJump picks the starting wave, and FirstJump/BuildEntryGame place the first patterns.
 * From then on, each pattern's end trigger calls NeedNewPattern, which drops the oldest pattern
 * and spawns the next. Wave and pattern counters decide whether the next piece is a normal
 * pattern, a ship or the meteor pattern, and revive, continue, power-up and game-over handlers
 * rewind or close the run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class LevelControler : MonoBehaviour
{
    public DailyChallengeManager DailyChallengeManager = new DailyChallengeManager();
    [Header("Level")]
    public LevelState State;

    [Header("Debug")]
    public PatternInfo DebugInfo;
    public PatternInfo DebugInfo_powerUp;
    public PowerUpType DebugPowerType;
    public int GoToSpecificWorld = 0;

    [Header("Patterns")]
    public PatternManager Patterns;
    public Transform FirstSpawn;
    public Transform CameraSpawn;

    [SerializeField]
    public List<Wave> Waves;

    /// <summary>
    /// Coin value handed to each spawned coin: the daily-challenge wave's value in that state,
    /// otherwise the value of the wave indexed by m_currentWaveCount.
    /// </summary>
    public int GetCoinMultiplicator => State!= LevelState.DailyChallenge ? Waves[m_currentWaveCount].CoinValue : DailyChallengeWave.CoinValue;

    [Header("Player")]
    public Player PlayerPrefab;
    public Transform LaunchPoint;

    [Header("HyperJump")]
    public HyperJumpAsteroidManager HyperJumpAsteroidManager;
    public DailyChallengeWave DailyChallengeWave;

    [HideInInspector]
    public static bool s_openShopOnLoad = false;

    /// <summary>
    /// Bot count read from ObscuredPrefs in Start; Update only pushes progress info to the UI while
    /// it is above zero.
    /// </summary>
    private int m_curentBotCount;

    private Player m_player;
    private Vector3 m_spawnPosition;

    /// <summary>
    /// Live pattern instances, oldest first. Patterns are appended as the spawn point moves up, so
    /// the list is also ordered bottom to top, which Update relies on.
    /// </summary>
    private List<PatternInfo> m_patterns;
    /// <summary>
    /// Every spawned planet, kept in sync by RemovePattern and DestroyPlanet so no destroyed planet
    /// stays listed.
    /// </summary>
    private List<Planet> m_AllPlanets;

    private CameraRoot m_cameraRoot;

    /// <summary>
    /// Count of patterns whose end trigger has fired (plus the starting offset), shown as
    /// progression; unlike m_currentPatternCount it is not rewound by continue or power-up.
    /// </summary>
    private int m_resolvedPatternCount;
    /// <summary>
    /// Index of the next pattern within the current wave's difficulty list; it can run past that
    /// list's count once the ship or meteor pattern has been placed.
    /// </summary>
    private int m_currentPatternCount;
    private int m_currentWaveCount;
    /// <summary>
    /// Default used only until Start reads the actual amount from the fuel barrel collectible.
    /// </summary>
    private float m_fuelPerBarrel = 15;
    /// <summary>
    /// Where the next world is instantiated; it is kept separate from m_spawnPosition because
    /// InstanciateShip moves the two apart by 5 units.
    /// </summary>
    private Vector3 m_worldPosition;

    /// <summary>
    /// The first pattern built by BuildEntryGame, the power-up pattern, which stays hidden unless a
    /// default power-up type is chosen.
    /// </summary>
    private PatternInfo m_defaultPowerUp;
    private PowerUpType m_defaultPowerUpType;
    /// <summary>
    /// Pattern index from which PowerUpFinishedToFuel counts skipped fuel patterns.
    /// </summary>
    private int m_startPowerUpPatternID;
    public List<PowerUpType> m_availablePowerups;
    private System.Random _dailyChallengeRandom;

    public void Awake()
    {
        // SceneManager.LoadScene does not finish within this call, which is why Start has to poll
        // for the camera root.
        UnityEngine.SceneManagement.SceneManager.LoadScene("LevelComponent", UnityEngine.SceneManagement.LoadSceneMode.Additive);

        PoolManager.instance.Create();
        TimeManager.instance.SetTimeScale(1f, float.MaxValue);
    }

    private System.Collections.IEnumerator Start()
    {
        // In the daily-challenge state the game mode is stored before LocalSaveData.Build runs at
        // the end of Start.
        m_curentBotCount = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("BotCount", 0);
        if (State == LevelState.DailyChallenge)
            LocalSaveData.instance.GameMode = State;

        AudioSaveManager.LoadAudioPreferences();
        AudioControler.instance.PlayMusic("event:/MUSIC/MUS_SplashScreen_01", 0);

        TimeManager.instance.SetDefaultTimeScale(1f);
        // Fuel amount of one barrel, taken from the collectible at index 2; GetWaveFuelMax
        // multiplies by it.
        m_fuelPerBarrel = (Patterns.CollectibleList[2].GetComponent<Fuel_Barrel>()).FuelAmount;

        WaitForEndOfFrame endOfFrame = new WaitForEndOfFrame();

        GameObject cameraRootGO = GameObject.FindGameObjectWithTag("CameraRoot");
        // Waits one end-of-frame at a time until an object tagged CameraRoot exists; every later
        // step dereferences m_cameraRoot, so this loop must finish first.
        while (cameraRootGO == null)
        {
            yield return endOfFrame;
            cameraRootGO = GameObject.FindGameObjectWithTag("CameraRoot");
        }

        m_cameraRoot = cameraRootGO.GetComponent<CameraRoot>();

        m_cameraRoot.transform.position = CameraSpawn.position;
        m_cameraRoot.SetTarget(CameraSpawn, CameraTriggerType.Target, Vector3.zero, false);
        m_worldPosition = CameraSpawn.position;

        // The tutorial starts in world 07 with no parallax; every other state starts in world 01
        // with automatic parallax turned on.
        if (State == LevelState.Tuto)
            CreateWorld(7);
        else
        {
            CreateWorld(1);

            m_cameraRoot.CurrentWorld.AutoEnableParalax = true;
            m_cameraRoot.CurrentWorld.ActivateParalax(true);
        }

        m_cameraRoot.CurrentWorld.OpenSkinAction = m_cameraRoot.Skins.Open;
        m_cameraRoot.CurrentWorld.Ambiant.SetActive(true);
        m_cameraRoot.CurrentWorld.GlobalBG.SetActive(true);
        m_cameraRoot.CurrentWorld.ActivateParalax(true);

        // The player must exist before the waves are initialised, because each wave takes the
        // character's power count.
        m_player = Instantiate(PlayerPrefab, LaunchPoint.position, Quaternion.identity);

        HyperJumpAsteroidManager.State = State;

        m_player.Initialise(this);

        foreach (var wave in Waves)
        {
            wave.Initialise(m_player.Charac.GetPowerCount());
        }

        // Seeded with the day of year of DailyChallengeManager.GetUTC7Date, so every run on that
        // date draws the same sequence. The same instance is later consumed by InstanciatePattern,
        // so the order of draws matters.
        _dailyChallengeRandom = new System.Random(global::DailyChallengeManager.GetUTC7Date().DayOfYear);
        DailyChallengeWave.Initialise(_dailyChallengeRandom, Patterns);

        m_player.DailyCollectibleTotalCount = DailyChallengeWave.CollectibleCount;

        DailyChallengeManager.Initialize(m_player);

        m_cameraRoot.Initialise(m_player, State);
        // Starts the meter at wave 0; StartFirstJump resets it once the real starting wave is
        // known.
        m_cameraRoot.PlayerUI.MeterRoot.OnWaveChange(0, Waves[0].Difficulties.Count);

        m_AllPlanets = new List<Planet>();

        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 0;

        // Creating this list also switches Update on, since Update returns early while it is null.
        m_patterns = new List<PatternInfo>();
        m_spawnPosition = FirstSpawn.transform.position;

        if (s_openShopOnLoad)
        {
            m_cameraRoot.ShopRoot.OpenShop();
            s_openShopOnLoad = false;
        }


        LocalSaveData.instance.Build();
    }

    private void CreateWorld(int id)
    {
        Debug.Log("----- " + id);
        // Builds a two-digit resource path, e.g. id 7 gives "World/World07"; ids of 100 or more
        // give three digits.
        World world = Resources.Load<World>("World/World" + string.Format("{0:D2}", id));
        CreateWorld(world);
    }

    public void CreateWorld(World world)
    {
        Debug.Log("World" + world);
        // Instantiated at m_worldPosition, so callers set that field first (FirstJump,
        // LoadEndWorld, Start via CameraSpawn).
        World createdWorld = Instantiate(world, m_worldPosition, Quaternion.identity);

        if (createdWorld.BotCounter != null)
            createdWorld.BotCounter.text = string.Format("{0:D4}", CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("BotCount", 0));

        if (createdWorld.DailyButton != null)
            createdWorld.DailyButton.Initialise(this);

        m_cameraRoot.SetWorld(createdWorld);
    }

    public void ChangeWorld()
    {
        // In the daily-challenge state the wave counter is used directly as the world id;
        // StartFirstJump sets it to 98 there.
        if (State == LevelState.DailyChallenge)
        {
            CreateWorld(m_currentWaveCount);
        }
        else
        {
            // Other states clamp to worlds 1..7, e.g. wave 0 gives World01 and wave 9 gives
            // World07.
            CreateWorld(Mathf.Clamp(m_currentWaveCount + 1, 1, 7));
        }
    }
    public List<Planet> GetAllPlanet()
    {
        return m_AllPlanets;
    }

    public void OnPrepareFirstJump()
    {
        m_cameraRoot.OnGameStart();
    }

    /// <summary>
    /// Converts a start percentage into a wave and pattern position, two steps per wave. E.g.
    /// worldTargetMax 3 and Percent 0.5 give 3 steps: wave 1, leftover 1, so the pattern index
    /// starts at half of that wave's difficulty count (integer division).
    /// </summary>
    public System.Collections.IEnumerator StartFirstJump(float Percent, float worldTargetMax)
    {
        int targetPatternCount = (int)(worldTargetMax * 2 * Percent);
        // At exactly 100% the step count is reduced by one, so it stays in the last wave:
        // worldTargetMax 3 gives 5 steps, wave 2, leftover 1, rather than 6 steps and wave 3.
        if (Percent == 1)
        {
            targetPatternCount = (int)Math.Max((worldTargetMax * 2 )- 1,  0);
        }
        
        int targetWaveCount = targetPatternCount / 2;
        int targetLeftoverCount = targetPatternCount - 2* targetWaveCount;
        BuildAvailablePowerUp();
        m_currentWaveCount = targetWaveCount;
        m_currentPatternCount = targetLeftoverCount* Waves[targetWaveCount].Difficulties.Count / 2;

        if (State == LevelState.DailyChallenge)
        {
            GoToSpecificWorld = 98;
        }
        
        // An override replaces the computed wave and starts it at pattern 0; the daily-challenge
        // state always takes this path with 98.
        if(GoToSpecificWorld > 0)
        {
            m_currentWaveCount = GoToSpecificWorld;
            m_currentPatternCount = 0;
        }

        m_resolvedPatternCount = m_currentPatternCount;

        float wavePlanetOffset = 0;

        // Any start past wave 0 places the first spawn point 50 units higher (150 instead of 100
        // above FirstSpawn).
        if(m_currentWaveCount > 0)
        {
            wavePlanetOffset += 50;
        }
        m_spawnPosition += new Vector3(0, 100 + wavePlanetOffset, 0);

        if (State == LevelState.DailyChallenge)
        {
            m_cameraRoot.PlayerUI.MeterRoot.OnWaveChange(m_currentWaveCount, DailyChallengeWave.Difficulties.Count);
        }
        else
        {
            m_cameraRoot.PlayerUI.MeterRoot.OnWaveChange(m_currentWaveCount, Waves[m_currentWaveCount].Difficulties.Count);
        }
        

        m_worldPosition = m_spawnPosition;

        Debug.Log("WorldPath " + m_currentWaveCount);
        // The texture world is clamped to World01..World03, e.g. wave 0 gives World01 and waves 2
        // and above give World03. The coroutine yields each frame until the asynchronous load
        // finishes.
        string worldMetaName = "World/World" + string.Format("{0:D2}", Mathf.Clamp(m_currentWaveCount + 1, 1, 3));
        var loadWorld = Resources.LoadAsync<World>(worldMetaName);
        while(!loadWorld.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        m_cameraRoot.PatternWorld = loadWorld.asset as World;
    }

    private void BuildAvailablePowerUp()
    {
        m_availablePowerups = m_player.Charac.GetAvailablePowerUP();
    }

    /// <summary>
    /// Picks a random entry from the power-ups built by StartFirstJump. Random.value can return
    /// exactly 1, so the index is capped at Count-1; e.g. with 4 entries a value of 1.0 gives 4,
    /// which becomes 3.
    /// </summary>
    public PowerUpType GetNextPowerUp()
    {
        if (State == LevelState.Debug)
            return DebugPowerType;

        if (m_availablePowerups.Count == 0)
            return PowerUpType.None;

        int index = Mathf.Min((int)(UnityEngine.Random.value * m_availablePowerups.Count), m_availablePowerups.Count - 1);
        return m_availablePowerups[index];
    }

    /// <summary>
    /// Removing a type here stops GetNextPowerUp and InstanciatePattern's power-up check from
    /// offering it again.
    /// </summary>
    public void ConsumePowerup(PowerUpType type)
    {
        m_availablePowerups.Remove(type);
    }

    private void BuildEntryGame()
    {
        m_defaultPowerUpType = PowerUpType.None;
        // The daily challenge never gets a default power-up.
        if (State != LevelState.DailyChallenge)
            m_defaultPowerUpType = PowerUpManager.instance.GetPowerUpToSpawn(m_player);

        InstanciateSpecifiquePattern(Patterns.PowerUpPattern, BonusType.POWERUP);
        // This reads the pattern just added only when m_patterns was empty before this call.
        m_defaultPowerUp = m_patterns[0];
        m_defaultPowerUp.gameObject.SetActive(false);

        if (m_defaultPowerUpType != PowerUpType.None)
        {
            m_defaultPowerUp.gameObject.SetActive(true);
            PowerUpGift powerUpGift = m_defaultPowerUp.GetComponentInChildren<PowerUpGift>();
            powerUpGift.IsHardSpawned = true;
            powerUpGift.SetPowerUpType(m_defaultPowerUpType);
        }

        // Endless and daily runs start with three regular patterns stacked above the power-up
        // pattern; debug and tutorial runs get the single DebugInfo pattern instead, and the
        // tutorial also gets a ship right after it.
        if (State == LevelState.Endless || State == LevelState.DailyChallenge)
        {
            for (int i = 0; i < 3; i++)
                InstanciatePattern();
        }

        if (State == LevelState.Debug)
            InstanciateSpecifiquePattern(DebugInfo, DebugInfo.Bonus);

        if (State == LevelState.Tuto)
        {
            InstanciateSpecifiquePattern(DebugInfo, DebugInfo.Bonus);
            InstanciateShip();
        }

        HyperJumpAsteroidManager.BG.SetActive(true);
    }

    public void FirstJump()
    {
        // Resets both spawn and world positions to 50 units above the player, so the new world and
        // the first patterns start from the launch point.
        m_spawnPosition = m_player.transform.position + new Vector3(0, 50, 0);
        m_worldPosition = m_spawnPosition;

        // At wave 0 the world created in Start is kept; later waves need the matching world.
        if (m_currentWaveCount > 0)
            ChangeWorld();

        BuildEntryGame();
    }

    private void InstanciatePattern()
    {
        // Debug and tutorial states repeat the DebugInfo pattern, or the power-up variant while
        // the player holds a power.
        if (State == LevelState.Debug || State == LevelState.Tuto)
        {
            if (m_player.GetPowerType() == PowerUpType.None)
                InstanciateSpecifiquePattern(DebugInfo, DebugInfo.Bonus);
            else
                InstanciateSpecifiquePattern(DebugInfo_powerUp, BonusType.NONE);
        }
        else
        {
            if (State == LevelState.DailyChallenge)
            {
                // Past the end of the daily difficulty list nothing more is spawned.
                if (DailyChallengeWave.Difficulties.Count < m_currentPatternCount)
                    return;
                int targetDifficulty = 0;
                DailyChallengeDifficultyRange difficultyRange;

                if (m_currentPatternCount < DailyChallengeWave.Difficulties.Count)
                {
                    difficultyRange = DailyChallengeWave.Difficulties[m_currentPatternCount];
                    targetDifficulty = _dailyChallengeRandom.Next(difficultyRange.MinDifficulty, difficultyRange.MaxDifficulty + 1);
                }

                PatternInfo result = null;
                BonusType bonus = BonusType.NONE;

                // The index is capped at the last entry so a pattern is fetched even on the call
                // that places the ship.
                result = DailyChallengeWave.GetNextPatternID(Mathf.Min(m_currentPatternCount, DailyChallengeWave.Difficulties.Count-1));
                Debug.LogWarning("Pattern to spawn = " + result.name);

                // Exactly at the end of the list a ship is placed instead; InstanciateShip does
                // not advance the count, so it is advanced here.
                if (DailyChallengeWave.Difficulties.Count == m_currentPatternCount)
                {
                    InstanciateShip();
                    m_currentPatternCount++;
                }
                else
                {
                    InstanciateSpecifiquePattern(result, bonus);
                }
            }
            else
            {
                // A regular pattern is spawned while the wave still has difficulty entries, or at
                // any point while the player holds a power, which keeps patterns coming past the
                // end of the wave.
                if (Waves[m_currentWaveCount].Difficulties.Count > m_currentPatternCount || m_player.GetPowerType() != PowerUpType.None)
                {
                    int targetDifficulty = 0;

                    // Past the end of the list the difficulty stays 0.
                    if (m_currentPatternCount < Waves[m_currentWaveCount].Difficulties.Count)
                        targetDifficulty = Waves[m_currentWaveCount].Difficulties[m_currentPatternCount];

                    PatternInfo result = null;
                    BonusType bonus = BonusType.NONE;

                    if (m_player.GetPowerType() == PowerUpType.None)
                    {
                        bonus = Waves[m_currentWaveCount].GetNextPatternBonus(Mathf.Min(m_currentPatternCount, Waves[m_currentWaveCount].Difficulties.Count-1));

                        // The last pattern of a wave never carries a bonus.
                        if (m_currentPatternCount >= Waves[m_currentWaveCount].Difficulties.Count - 1)
                        {
                            bonus = BonusType.NONE;
                        }
                        if (bonus == BonusType.POWERUP)
                        {
                            // A power-up bonus falls back to none if the player has nothing to
                            // spawn or no power-up types are left.
                            if (m_player.GetPowerTypeToSpawn() == PowerUpType.None || m_availablePowerups.Count == 0)
                                bonus = BonusType.NONE;
                        }

                        // Without a bonus the pattern is matched to the player's power type; with
                        // one, the bonus overload picks a pattern carrying it.
                        if (bonus == BonusType.NONE)
                            result = Patterns.GetRandomPattern(targetDifficulty, m_player.GetPowerType());
                        else
                            result = Patterns.GetRandomPattern(targetDifficulty, bonus);
                    }
                    else
                    {
                        result = Patterns.GetRandomPattern(targetDifficulty, m_player.GetPowerType());
                    }

                    InstanciateSpecifiquePattern(result, bonus);
                }
                else
                {
                    // One step past the wave's patterns: the ship for every wave but the last, and
                    // the meteor pattern for the last one. Any later call only advances the
                    // counter, e.g. with 10 entries count 10 places the ship and counts 11, 12…
                    // place nothing.
                    if (Waves[m_currentWaveCount].Difficulties.Count == m_currentPatternCount)
                    {
                        if (m_currentWaveCount != Waves.Count - 1)
                            InstanciateShip();
                        else
                            InstanciateSpecifiquePattern(Patterns.MeteorPattern, BonusType.NONE);
                    }

                    m_currentPatternCount++;
                }
            }
        }
    }

    /// <summary>
    /// Instantiates a pattern prefab at m_spawnPosition and replaces its placeholder children
    /// (planets, enemies, collectibles, coins) with real prefabs, mirrored when the pattern is
    /// flipped. It then moves m_spawnPosition to the pattern's end and hooks up the end trigger so
    /// that reaching it spawns the next pattern.
    /// </summary>
    private void InstanciateSpecifiquePattern(PatternInfo info, BonusType bonus = BonusType.NONE)
    {
        PatternInfo createdPattern = Instantiate(info, m_spawnPosition, Quaternion.identity);

        createdPattern.transform.position = m_spawnPosition;

        float flip = 1f;
        // Flippable patterns are mirrored at random except in the daily challenge, which keeps
        // layouts fixed. Mathf.Sign returns 1 for 0, so a value of exactly 0.5 does not flip.
        if (info.Flippable && State!=LevelState.DailyChallenge)
            flip = Mathf.Sign(UnityEngine.Random.value - 0.5f);

        if (flip < 0)
        {
            for (int i = 0; i < createdPattern.transform.childCount; i++)
            {
                Vector3 tPos = createdPattern.transform.GetChild(i).localPosition;
                tPos.x = tPos.x * flip;
                createdPattern.transform.GetChild(i).localPosition = tPos;
            }
        }

        m_cameraRoot.CurrentWorld.SpawnPattern(createdPattern);

        // Destroy takes effect at end of frame, so the repeated GetComponentsInChildren calls keep
        // returning the same placeholders and index i stays aligned.
        for (int i = 0; i < createdPattern.PlanetRoot.GetComponentsInChildren<PlanetInfo>().Length; i++)
        {
            PlanetInfo planetInfo = createdPattern.PlanetRoot.GetComponentsInChildren<PlanetInfo>()[i];

            // An id with no planet prefab is logged with the pattern name and skipped, leaving its
            // placeholder in place.
            if(planetInfo.ID >= Patterns.PlanetList.Count || Patterns.PlanetList[planetInfo.ID]==null)
            {
                Debug.LogError(planetInfo.ID + " : " + info.name);
                continue;
            }

            Planet instanciatedPlanet = Instantiate(Patterns.PlanetList[planetInfo.ID], createdPattern.transform);
            m_AllPlanets.Add(instanciatedPlanet);

            Vector3 localPosition = planetInfo.transform.localPosition;

            // Mirroring negates the x position and the z rotation, and also the break angle below,
            // so the planet behaves the same on the other side.
            localPosition.x = localPosition.x * flip;

            instanciatedPlanet.transform.localPosition = localPosition;

            Vector3 localRotation = planetInfo.transform.rotation.eulerAngles;
            localRotation.z = localRotation.z * flip;

            instanciatedPlanet.transform.rotation = Quaternion.Euler(localRotation);

            instanciatedPlanet.ApplyCameraEffect = false;

            if (flip < 0)
            {
                instanciatedPlanet.BreakAngle = -instanciatedPlanet.BreakAngle;
            }

            instanciatedPlanet.CameraTargettable = planetInfo.SetCameraTargetable;
            instanciatedPlanet.CameraZoom = planetInfo.CameraZoom;

            instanciatedPlanet.DistanceWeigt = planetInfo.DistanceModifier;

            if (planetInfo.SetCameraTargetable && planetInfo.CameraZoom > 20)
                Debug.LogError(planetInfo.CameraZoom);


            if (instanciatedPlanet.TextureID >= 0)
                instanciatedPlanet.SetSprite(m_cameraRoot.PatternWorld.GetTextureId(instanciatedPlanet.TextureID));

            Destroy(planetInfo.gameObject);
        }

        if (createdPattern.MobRoot != null)
        {
            List<BaseEnemy> spawnedEnemies = new List<BaseEnemy>();

            for (int i = 0; i < createdPattern.MobRoot.GetComponentsInChildren<MobModuleInfo>().Length; i++)
            {
                MobModuleInfo module = createdPattern.MobRoot.GetComponentsInChildren<MobModuleInfo>()[i];

                BaseEnemy instanciatedEnemy = Instantiate(Patterns.EnemyList[module.ID], createdPattern.transform);
                spawnedEnemies.Add(instanciatedEnemy);

                Vector3 localPosition = module.transform.localPosition;
                localPosition.x = localPosition.x * flip;

                instanciatedEnemy.transform.localPosition = localPosition;

                Vector3 localRotation = module.transform.localRotation.eulerAngles;
                localRotation.z = localRotation.z * flip;

                instanciatedEnemy.transform.localRotation = Quaternion.Euler(localRotation);
                instanciatedEnemy.Initialise(m_player, module.PatternID, module.MobID);

                Destroy(module.gameObject);
            }

            // Build runs only after every enemy has been created, so each enemy receives the full
            // list of its siblings.
            foreach (BaseEnemy enemy in spawnedEnemies)
            {
                enemy.Build(spawnedEnemies);
            }
        }

        if (createdPattern.CoinRoot != null)
        {
            for (int i = 0; i < createdPattern.CoinRoot.GetComponentsInChildren<PatternModuleInfo>().Length; i++)
            {
                PatternModuleInfo module = createdPattern.CoinRoot.GetComponentsInChildren<PatternModuleInfo>()[i];

                var collectibleID = module.ID;
                // In the daily challenge, collectible id 2 is replaced with id 6.
                if(State == LevelState.DailyChallenge && collectibleID == 2) {
					collectibleID = 6;
				}

                GameObject instanciatedCollectible = Instantiate(Patterns.CollectibleList[collectibleID], createdPattern.transform);

                Vector3 localPosition = module.transform.localPosition;
                localPosition.x = localPosition.x * flip;

                instanciatedCollectible.transform.localPosition = localPosition;

                Destroy(module.gameObject);
            }

            // First pass: finds the highest CoinID for each coin group. PatternID must be below
            // 10, and a negative PatternID means the coin is in no group.
            int[] coinMaxInPattern = new int[10];
            for (int i = 0; i < createdPattern.CoinRoot.GetComponentsInChildren<CoinModuleInfo>().Length; i++)
            {
                CoinModuleInfo module = createdPattern.CoinRoot.GetComponentsInChildren<CoinModuleInfo>()[i];

                if (module.PatternID >= 0)
                {
                    coinMaxInPattern[module.PatternID] = Mathf.Max(coinMaxInPattern[module.PatternID], module.CoinID);
                }
            }

            for (int i = 0; i < createdPattern.CoinRoot.GetComponentsInChildren<CoinModuleInfo>().Length; i++)
            {
                CoinModuleInfo module = createdPattern.CoinRoot.GetComponentsInChildren<CoinModuleInfo>()[i];
                GameObject instanciatedCollectible = Instantiate(Patterns.CollectibleList[module.ID], createdPattern.transform);

                Vector3 localPosition = module.transform.localPosition;
                localPosition.x = localPosition.x * flip;

                instanciatedCollectible.transform.localPosition = localPosition;

                Coin instanciatedCoin = instanciatedCollectible.GetComponent<Coin>();

                // Only the highest-numbered coin of its group is flagged, e.g. CoinIDs 0, 1, 2 in
                // group 0 flag only coin 2.
                bool endPatternHint = module.PatternID >= 0 && module.CoinID == coinMaxInPattern[module.PatternID];
                instanciatedCoin.Initialise(module.CoinID, module.PatternID, endPatternHint, GetCoinMultiplicator);
                Destroy(module.gameObject);
            }
        }

        // The next pattern starts where this one ends.
        m_spawnPosition = createdPattern.EndTarget.position;

        EndPatterTrigger endTrigger = createdPattern.GetComponentInChildren<EndPatterTrigger>();
        if (endTrigger != null)
        {
            endTrigger.Initialise(m_player);
            // Reaching the end trigger calls NeedNewPattern, which is what keeps the chain going.
            endTrigger.OnCollidCallback = NeedNewPattern;
        }

        m_patterns.Add(createdPattern);

        // Must follow the Add, since it attaches markers to the last list entry, and must precede
        // the increment, since it uses the current pattern index for the meter range.
        GetPreviousDeath();
        m_currentPatternCount++;
    }

    /// <summary>
    /// Places a Deadbot marker for each saved death whose meter value falls within the current
    /// pattern. The markers come from LocalSaveData.AddDeath in DisplayGameOverView and are skipped
    /// in the daily challenge.
    /// </summary>
    private void GetPreviousDeath()
    {
        if (State == LevelState.DailyChallenge)
        {
            return;
        }
        
        
        int minmeter = PlanetTools.MeterfromPattern(m_currentWaveCount, m_currentPatternCount, Waves[m_currentWaveCount].Difficulties.Count);
        int maxmeter = PlanetTools.MeterfromPattern(m_currentWaveCount, m_currentPatternCount + 1, Waves[m_currentWaveCount].Difficulties.Count);

        var list = LocalSaveData.instance.GetDeathPositionBetween(minmeter, maxmeter);

        foreach (var item in list)
        {
            GameObject go = Instantiate(Resources.Load("LocalData/Deadbot"), this.m_patterns[m_patterns.Count - 1].transform) as GameObject;
            go.GetComponent<Deadbot>().Visual.sprite = m_player.GetSkin().DeathSprite;
            var lpos = this.m_patterns[m_patterns.Count - 1].EndTarget.localPosition;
            // Scaling EndTarget's local position by a random factor puts the marker somewhere on
            // the line from the pattern origin to its end.
            go.transform.localPosition = UnityEngine.Random.value * lpos;
        }
    }

    private static void SetCameraInfo(Planet p, PatternInfo Pattern)
    {
        p.ApplyCameraEffect = true;
        p.OverrideDefault = true;
    }

    /// <summary>
    /// Builds the ship pattern without flipping. The placeholder with id 100 becomes the ship
    /// itself, and the spawn point is moved above it. Unlike InstanciateSpecifiquePattern, it does
    /// not change m_currentPatternCount; callers do that.
    /// </summary>
    private void InstanciateShip()
    {
        PatternInfo createdPattern = Instantiate(Patterns.ShipPattern);
        createdPattern.transform.position = m_spawnPosition;

        float shipRadius = 150;

        for (int i = 0; i < createdPattern.PlanetRoot.GetComponentsInChildren<PlanetInfo>().Length; i++)
        {
            PlanetInfo planetInfo = createdPattern.PlanetRoot.GetComponentsInChildren<PlanetInfo>()[i];

            Planet instanciatedPlanet = null;
            if (planetInfo.ID != 100)
            {
                instanciatedPlanet = Instantiate(Patterns.PlanetList[planetInfo.ID], createdPattern.transform);
            }
            else
            {
                // 150 + 30 + 55 puts the next spawn 235 units above the ship placeholder.
                float shipVerticalOffset = shipRadius + 30 + 55;

                m_spawnPosition = planetInfo.transform.position + new Vector3(0, shipVerticalOffset, 0);

                instanciatedPlanet = Instantiate(Patterns.Ship, createdPattern.transform);
                // Outside the daily challenge, the asteroid field is placed 30 units above the
                // ship and starts spawning with the current wave's settings.
                if (State != LevelState.DailyChallenge)
                {
                    HyperJumpAsteroidManager.BG.SetActive(false);

                    HyperJumpAsteroidManager.transform.position = createdPattern.transform.position + planetInfo.transform.localPosition + Vector3.up * 30;
                    HyperJumpAsteroidManager.gameObject.SetActive(true);
                    HyperJumpAsteroidManager.AsteroidBySquare = Waves[m_currentWaveCount].MeteorPerLine;
                    StartCoroutine(HyperJumpAsteroidManager.SpawnAsteroids(m_currentWaveCount, Waves[m_currentWaveCount].FuelRemovedPerAsteroid, Waves[m_currentWaveCount].BeltCount, Waves[m_currentWaveCount].GoldPerLine));
                    HyperJumpAsteroidManager.gameObject.SetActive(true);
                }
            }

            m_AllPlanets.Add(instanciatedPlanet);

            Vector3 localPosition = planetInfo.transform.localPosition;
            instanciatedPlanet.transform.localPosition = localPosition;
            instanciatedPlanet.transform.rotation = planetInfo.transform.rotation;
            instanciatedPlanet.ApplyCameraEffect = false;

            instanciatedPlanet.CameraTargettable = planetInfo.SetCameraTargetable;
            instanciatedPlanet.CameraZoom = planetInfo.CameraZoom;

            Destroy(planetInfo.gameObject);
        }

        m_patterns.Add(createdPattern);

        // Without a placeholder of id 100, both positions stay at the pattern origin, apart from
        // the 5-unit lift.
        m_worldPosition = m_spawnPosition;


        m_spawnPosition = m_spawnPosition + new Vector3(0, 5, 0);
    }

    public void LandOnShip()
    {
        // In the daily challenge, reaching the ship ends the run as a win.
        if (State == LevelState.DailyChallenge)
        {
            m_player.RunInformation.DeathrReason = RunInformation.GetDailyFinished();
            OnGameOver(true);
        }
        else
        {
            m_cameraRoot.PlayerUI.MeterRoot.SetAddPattern(false);
            if (State == LevelState.Tuto)
            {
                TutoCanvas tutoCanvas = GameObject.FindGameObjectWithTag("TutoCanvas").GetComponent<TutoCanvas>();
                tutoCanvas.Tips.text = "TUTO_ASTEROID";
                tutoCanvas.Appears(true, true);
            }

            var storyProgession = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("StoryProgression", 0);
            // Story progression is raised to at least 1 and never lowered.
            SaveManager.instance.SetInt("StoryProgression", Mathf.Max(storyProgession, 1));

            // Removes every pattern except the newest (the ship), going downward so RemoveAt does
            // not shift indices still to be visited.
            for (int i = m_patterns.Count - 2; i >= 0; i--)
                RemovePattern(i);

            HyperJumpAsteroidManager.BG.transform.localPosition = Vector3.zero;

            m_resolvedPatternCount = 0;
            // Advances to the next wave, but stays on the last one once it is reached.
            m_currentWaveCount = Mathf.Min(m_currentWaveCount + 1, Waves.Count - 1);
            m_currentPatternCount = 0;

            m_cameraRoot.PlayerUI.OnEnterShip();
        }
    }

    public void StartHyperjump()
    {
        string worldMetaName = "World/World" + string.Format("{0:D2}", Mathf.Clamp(m_currentWaveCount + 1, 1, 3));
        World SpaceBG = Resources.Load<World>(worldMetaName);

        HyperJumpAsteroidManager.gameObject.SetActive(true);
        m_cameraRoot.PatternWorld = SpaceBG;

        // Two patterns are queued right away; after that, end triggers keep the chain going.
        CreatePattern();
        CreatePattern();
    }

    public void OnEnterAthmosphere()
    {
        SetMeterRootInfo();
        // The wave index is clamped here because it is used to index Waves.
        m_cameraRoot.PlayerUI.MeterRoot.OnWaveChange(m_currentWaveCount, Waves[Mathf.Min(m_currentWaveCount, Waves.Count - 1)].Difficulties.Count);

    }

    public void SetMeterRootInfo()
    {
        m_cameraRoot.PlayerUI.MeterRoot.SetAddPattern(true);
    }

    public void EnterHyperSafeArea()
    {
        TimeManager.instance.SetDefaultTimeScale(1f);
        HyperJumpAsteroidManager.Save();
        HyperJumpAsteroidManager.OnHyperjumpFinished();
        HyperJumpAsteroidManager.gameObject.SetActive(false);
        m_cameraRoot.PlayerUI.OnSafeArea();

        m_cameraRoot.PlayerUI.MeterRoot.OnWaveChange(m_currentWaveCount, Waves[m_currentWaveCount].Difficulties.Count);
    }

    public int GetCurrentWave()
    {
        return m_currentWaveCount;
    }

    public float GetWaveFuelMax()
    {
        // E.g. maxFuel 2 with 15 fuel per barrel gives 2 × 15 × 3 = 90.
        return Waves[m_currentWaveCount].maxFuel * m_fuelPerBarrel * 3;
    }

    public void NeedNewPattern()
    {
        m_resolvedPatternCount++;

        // Once there are more than six patterns the oldest is removed before a new one is added,
        // so the list holds at most seven.
        if (m_patterns.Count > 6)
            RemovePattern(0);

        PowerUpManager.instance.OnPatternFinished();

        CreatePattern();
    }

    public int GetProgression()
    {
        return m_cameraRoot.PlayerUI.MeterRoot.GetBestScore();
    }

    public void Update()
    {
        if (m_patterns == null)
            return;

        float nextPlanetY = 0;

        // Takes the first active pattern whose end lies above the player, which depends on
        // m_patterns being ordered bottom to top; nextPlanetY stays 0 if none is found.
        for (int i = 0; i < m_patterns.Count; i++)
        {
            if (!m_patterns[i].gameObject.activeInHierarchy)
                continue;

            if (m_patterns[i].EndTarget.transform.position.y > m_player.transform.position.y)
            {
                nextPlanetY = m_patterns[i].EndTarget.transform.position.y;
                break;
            }
        }

        if (m_player.IsinGame() && m_curentBotCount > 0)
        {
            m_cameraRoot.PlayerUI.SetProgressionInformation(m_currentWaveCount, m_resolvedPatternCount, m_player.transform.position.y, nextPlanetY, m_player.DailyCollectibleCount);
        }

        // Play time only advances while the game has started and the player is alive.
        if (m_cameraRoot.IsGameStarted() && this.m_player.IsAlive())
        {
            this.m_player.RunInformation.AdvanceLocalPlayTime(Time.deltaTime);
        }
    }

    private void CreatePattern()
    {
        InstanciatePattern();
    }

    private void RemovePattern(int id)
    {
        // Planets are taken out of m_AllPlanets, including inactive ones, before the pattern is
        // destroyed, so the registry never keeps destroyed planets.
        Planet[] planets = m_patterns[id].GetComponentsInChildren<Planet>(true);

        for (int i = 0; i < planets.Length; i++)
            m_AllPlanets.Remove(planets[i]);

        Destroy(m_patterns[id].gameObject);

        m_patterns.RemoveAt(id);
    }

    public void DestroyPlanet(Planet planet)
    {
        m_AllPlanets.Remove(planet);
        Destroy(planet.gameObject);
    }

    public void ReviveSetup()
    {
        m_startPowerUpPatternID = m_currentPatternCount;
    }

    /// <summary>
    /// Clears every pattern and rebuilds three from the player's position. The pattern index is
    /// rewound by 2 and capped at the wave length, e.g. 12 with 10 entries becomes 10. Skipped fuel
    /// is settled first.
    /// </summary>
    public void OnStartPowerUp(Player player, Vector3 offset)
    {
        m_spawnPosition = player.transform.position + offset;

        int patternToRemove = 3;

        // When a power is active, the fuel window starts three patterns back, e.g. count 12 gives
        // a start of 9.
        if (player.GetPowerType() != PowerUpType.None)
            m_startPowerUpPatternID = m_currentPatternCount - patternToRemove;

        int countBefore = m_patterns.Count;

        HyperJumpAsteroidManager.gameObject.SetActive(false);

        for (int i = m_patterns.Count - 1; i >= 0; i--)
            RemovePattern(i);

        m_currentPatternCount -= patternToRemove - 1;

        m_resolvedPatternCount++;
        // Called after the rewind, so the fuel window runs from m_startPowerUpPatternID up to the
        // reduced count.
        PowerUpFinishedToFuel();
        m_cameraRoot.PlayerUI.MeterRoot.AddMeters(50);

        m_currentPatternCount = Mathf.Min(m_currentPatternCount, Waves[m_currentWaveCount].Difficulties.Count);

        for (int i = 0; i < patternToRemove; i++)
        {
            InstanciatePattern();
        }
    }

    /// <summary>
    /// Does nothing while the player still has a power. Otherwise it grants 3 fuel for each
    /// FUEL-bonus pattern in the window, scaled by the character's amplifier, and spawns one
    /// battery per unscaled unit. E.g. two fuel patterns give 6 × amplifier fuel and 6 batteries.
    /// </summary>
    public void PowerUpFinishedToFuel()
    {
        if (m_player.GetPowerType() == PowerUpType.None)
        {
            float summaryFuelPickup = 0;
            for (int i = m_startPowerUpPatternID; i < m_currentPatternCount; i++)
            {
                if (Waves[m_currentWaveCount].GetNextPatternBonus(Mathf.Min(i, Waves[m_currentWaveCount].Difficulties.Count)) == BonusType.FUEL)
                    summaryFuelPickup += 3;
            }

            m_player.Tanker.AddFuel(summaryFuelPickup * m_player.Charac.GetFuelAmplificator());

            // Closes the window, so the same patterns are not paid out twice.
            m_startPowerUpPatternID = m_currentPatternCount;

            for (int i = 0; i < (int)summaryFuelPickup; i++)
                m_player.Tanker.SpawnBattery(m_player, m_player.transform.position);
        }
    }

    public GameObject SpawnCoin(Vector3 position)
    {
        return Instantiate(Patterns.CollectibleList[0], position, Quaternion.identity);
    }

    void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
        {
            // The pause UI opens only during live play, but notifications are scheduled on every
            // pause and cancelled on resume.
            if (m_cameraRoot.IsGameStarted() && m_player.IsAlive())
                m_cameraRoot.PauseUI.Open();

            NotificationManager.CalculateAndPushNotifications();
        }
        else
        {
            NotificationManager.CancelNotifications();
        }
    }

    private void OnApplicationQuit()
    {
        NotificationManager.CalculateAndPushNotifications();
    }

    /// <summary>
    /// Revives the player by clearing all patterns and rebuilding three, starting 50 units above
    /// the player.
    /// </summary>
    public void OnContinue()
    {
        m_spawnPosition = m_player.transform.position + new Vector3(0, 50, 0);

        int patternToRemove = 3;
        int patternCount = m_patterns.Count;

        for (int i = m_patterns.Count - 1; i >= 0; i--)
        {
            if (State == LevelState.DailyChallenge)
            {
                // For the three newest daily patterns with a fuel bonus, collectibles already
                // picked up are taken back because those patterns will be spawned again. The code
                // counts three per pattern, e.g. 1 left of 3 subtracts 2.
                if (i >= patternCount - 3)
                {
                    if (m_patterns[i].Bonus == BonusType.FUEL)
                    {
                        int count = m_patterns[i].GetComponentsInChildren<Daily_Collectible>().Length;
                        m_player.DailyCollectibleCount -= 3 - count;
                    }
                }
            }
            RemovePattern(i);
        }

        m_player.OnDailyCollectiblePick.Invoke();

        if (State == LevelState.DailyChallenge)
        {
            // Daily runs rewind three patterns but never below 1; other runs rewind two and are
            // capped at the wave length.
            m_currentPatternCount -= 3;
            m_currentPatternCount = Mathf.Max(1, m_currentPatternCount);
        }
        else
        {
            m_currentPatternCount -= 2;
            m_currentPatternCount = Mathf.Min(m_currentPatternCount, Waves[m_currentWaveCount].Difficulties.Count);
        }
          
            for (int i = 0; i < patternToRemove; i++)
        {
            InstanciatePattern();
        }
    }

    public void OnGameOver(bool win=false)
    {
        HyperJumpAsteroidManager.Save();

        FMODUnity.RuntimeManager.PlayOneShot("event:/SD/UI/SFX_UI_ReportBox_On_01");

        if (State == LevelState.DailyChallenge)
        {
            DisplayGameOverView(win);
            int bestScore = (DailyChallengeManager.CurrentDailyChallengeData.Score);
            // Keeps the higher of the stored score and this run's progression.
            DailyChallengeManager.CurrentDailyChallengeData.Score = GetProgression() > bestScore ? GetProgression() : bestScore;

            // Stars: 0 on a loss; on a win 1, plus 1 for more than half the collectibles (integer
            // half, so with 7 it needs 4), plus 1 for all of them.
            int nbStars = !win ? 0 : 1;
            if (win)
            {
                if (m_player.DailyCollectibleCount > DailyChallengeWave.CollectibleCount / 2)
                {
                    nbStars++;
                }
         
                if (m_player.DailyCollectibleCount >= DailyChallengeWave.CollectibleCount)
                {
                    nbStars++;
                }
            }
            DailyChallengeManager.CurrentDailyChallengeData.StarCount = nbStars;
            DailyChallengeManager.Save();
            SocialManager.Instance.ReportLeaderboard(GPGSIds.leaderboard_daily_challenge, DailyChallengeManager.CurrentDailyChallengeData.Score);
        }
        else
        {
            DisplayGameOverView();
        }

        m_cameraRoot.PlayerUI.gameObject.SetActive(false);
    }

    public void DisplayGameOverView(bool win = false)
    {
        m_cameraRoot.GameOverCanvas.gameObject.SetActive(true);
        m_cameraRoot.GameOverCanvas.Initialise(m_player);

        if (State == LevelState.DailyChallenge)
        {
            if (win)
            {
                // A finished daily run cannot be continued.
                m_player.RunInformation.CanContinue = false;
            }       
            m_cameraRoot.GameOverCanvas.PlayGameOverAnimation_Daily(this, m_player.RunInformation.GetRunGold(), m_player.Charac.CurrentGold, m_player.RunInformation.DeathrReason, m_player, DailyChallengeWave.CollectibleCount, win);
        }
        else
        {
            m_cameraRoot.GameOverCanvas.PlayGameOverAnimation(this, GetProgression(), m_player.RunInformation.GetRunGold(), m_player.Charac.CurrentGold, m_player.RunInformation.DeathrReason, m_player);
            // Recorded deaths later show up as Deadbot markers through GetPreviousDeath.
            LocalSaveData.instance.AddDeath(GetProgression());
        }

        System.Text.StringBuilder str = new System.Text.StringBuilder();
        foreach (PatternInfo item in m_patterns)
        {
            str.Append(item.name.Split('(')[0] + ",");
        }
    }

    public void LoadEndWorld()
    {
        // World 99 is placed 15 units above the player, and its world and parallax are enabled at
        // once.
        m_spawnPosition = m_player.transform.position + new Vector3(0, 15, 0);

        m_worldPosition = m_spawnPosition;

        CreateWorld(99);
        m_cameraRoot.CurrentWorld.EnableWorld();
        m_cameraRoot.CurrentWorld.ActivateParalax(true);
    }

    public void SetCreditPattern()
    {
        m_spawnPosition = m_player.transform.position + new Vector3(0, 45, 0);
        // The credit pattern goes 45 units above the player and, like any pattern, advances
        // m_currentPatternCount and moves the spawn point.
        InstanciateSpecifiquePattern(Patterns.CreditPattern);
    }

    public void OnModeSwap()
    {
        // The character is reloaded before the camera and UI refresh.
        m_player.LoadCharac();

        m_cameraRoot.ChangeType(State);
        m_cameraRoot.PlayerUI.CharacChanged();
    }
}
