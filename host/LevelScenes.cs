// The game scenes (Endless, Tuto, DailyChallenge), LevelComponent (camera and menus) and the prefabs
// and data they reference: what the game's scenes and prefabs hold, in their plainest working form.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds the run's level controller for the given state and wires its parts before any of them
    /// wake. Level.json is populated first, so the tutorial branch below changes the loaded wave
    /// data. The controller stays inactive throughout, and Blank.Finish at the end fills every
    /// reference still unset under it and then activates it. Children created and activated on the
    /// way, such as the pattern manager and the asteroid belt, only wake at that moment, with their
    /// references already set.
    /// </summary>
    private static void BuildLevel(LevelState state)
    {
        LevelControler level = Blank.Create<LevelControler>("LevelControler");
        level.State = state;
        Data.Populate(level, "Level.json");
        // The pattern manager is built as a scene root and then moved under the controller.
        // SetParent with false keeps its local position. It is activated inside
        // BuildPatternManager, but it stays inactive in the hierarchy until the controller is.
        level.Patterns = BuildPatternManager();
        level.Patterns.transform.SetParent(level.transform, false);
        // Point sets world positions. Here they match local ones because the new controller sits
        // at the origin: FirstSpawn ends at (0, 12, 0) and CameraSpawn at (0, 4, -10).
        level.FirstSpawn = Point("FirstSpawn", level.transform, new Vector3(0, 12, 0));
        level.CameraSpawn = Point("CameraSpawn", level.transform, new Vector3(0, 4, -10));
        level.LaunchPoint = Point("LaunchPoint", level.transform, new Vector3(0, 0, 0));
        level.PlayerPrefab = Blank.Prefab(BuildPlayer);
        level.HyperJumpAsteroidManager = BuildAsteroidBelt(level.transform);
        // Only the tutorial changes the first wave's fuel cost per asteroid, sets a tutorial
        // pattern as DebugInfo and adds the cinematic and tips canvas.
        if (state == LevelState.Tuto)
        {
            // The tutorial's belt costs more fuel than a first bot carries through it: the tutorial ends there.
            level.Waves[0].FuelRemovedPerAsteroid = 20;
            level.DebugInfo = Blank.Prefab(BuildTutoPattern);
            BuildTutorial(level);
        }
        // Nothing is assigned after this point. Fill only touches references that are still unset,
        // so everything set above keeps its real object instead of getting a blank.
        Blank.Finish(level.gameObject);
    }

    // The tutorial's cinematic and its tips canvas (tag TutoCanvas).
    private static void BuildTutorial(LevelControler level)
    {
        // The cinematic is a child of the level, so it wakes with it. The tips canvas below is its
        // own root and is finished and activated on its own.
        TutoCinematique cinematique = Blank.Create<TutoCinematique>("TutoCinematique", level.transform);
        cinematique.Level = level;
        // Cover puts the locker on layer UI and gives it an Image that blocks raycasts, so while
        // it is active, taps reach the UI rather than the game. Blank.Object makes it inactive,
        // hence the SetActive that follows.
        cinematique.InputLocker = Blank.Cover(Blank.Object("InputLocker", cinematique.transform));
        cinematique.InputLocker.SetActive(true);
        cinematique.gameObject.SetActive(true);
        // Create also adds the Canvas that TutoCanvas reads from its own object. The tag is what
        // lets other code find this canvas by tag.
        TutoCanvas canvas = Blank.Create<TutoCanvas>("TutoCanvas");
        canvas.gameObject.tag = "TutoCanvas";
        canvas.Group = canvas.gameObject.AddComponent<CanvasGroup>();
        // Hand is left inactive: only Tips is switched on here.
        canvas.Hand = Blank.Object("Hand", canvas.transform);
        canvas.Hand.AddComponent<Animator>();
        canvas.Tips = Blank.Create<Text>("Tips", canvas.transform);
        canvas.Tips.gameObject.SetActive(true);
        Blank.Finish(canvas.gameObject);
    }

    // The tutorial's pattern: three planets up the middle; the tips come on the first planet's top (jump),
    // the second's (fuel, a barrel above it), in flight after it (reactor) and on the third's top (oxygen
    // runs out). The oxygen tip does not stop the bot: it sits just past the top, where the bot (radius
    // 0.12, coming round from the left) meets it at the top, so the jump it asks for goes straight up to
    // the ship, 15 above (the ship pattern starts at the end target).
    private static PatternInfo BuildTutoPattern()
    {
        // Three planets from BuildPattern sit at y 8, 23 and 38 (8 + 15 × i).
        PatternInfo pattern = BuildPattern(0, BonusType.NONE, 3);
        // Tip heights, read against those planets: 9.41 and 24.41 are 1.41 above the first two
        // planets, 31 is in flight after the second, and 39.41 is above the third.
        float[] tips = { 8 + 1.41f, 23 + 1.41f, 31, 38 + 1.41f };
        for (int id = 0; id < tips.Length; id++)
        {
            // These children are added after BuildPattern's own Finish. So each one is activated
            // by hand here, and no blank filling runs over them in this method.
            TutoCollider tip = Blank.Create<TutoCollider>("Tip" + id, pattern.transform);
            tip.ID = id;
            // Only the oxygen tip (id 3) is shifted right, by 0.37, which puts it just past the
            // third planet's top.
            tip.transform.localPosition = new Vector3(id == 3 ? 0.37f : 0, tips[id], 0);
            // Tip 2 is a 200-wide band, so it is met in flight whatever the bot's x. The other
            // tips are 0.5 × 0.5 boxes at their spots.
            Blank.Trigger(tip, new Vector2(id == 2 ? 200 : 0.5f, 0.5f));
            tip.gameObject.SetActive(true);
        }
        PatternModuleInfo fuel = Blank.Create<PatternModuleInfo>("Fuel", pattern.CoinRoot.transform);
        fuel.ID = FuelId;
        // The fuel barrel (module ID 2) goes at y 27, above the second planet at 23 and below the
        // third at 38.
        fuel.transform.localPosition = new Vector3(0, 27, 0);
        fuel.gameObject.SetActive(true);
        // The end target moves from the default 30 to 43, past the third planet. The ship pattern
        // starts there, so the ship is reached by the straight jump from the oxygen tip.
        pattern.EndTarget.localPosition = new Vector3(0, 43, 0);
        // The end trigger moves from 20 to 55, so the next pattern is only asked for once the bot
        // is past the end target.
        pattern.GetComponentInChildren<EndPatterTrigger>().transform.localPosition = new Vector3(0, 55, 0);
        pattern.gameObject.SetActive(true);
        return pattern;
    }

    private static Transform Point(string name, Transform parent, Vector3 position)
    {
        // The object is made inactive under parent and keeps its local offset. It is placed by
        // world position and only then activated.
        GameObject go = Blank.Object(name, parent);
        go.transform.position = position;
        go.SetActive(true);
        return go.transform;
    }

    // The asteroid belt above the ship: asteroids 8 units a line, the safe area above the last line.
    private static HyperJumpAsteroidManager BuildAsteroidBelt(Transform parent)
    {
        // The belt is activated here but not finished. It is filled by the level's Finish, because
        // FillAll also walks inactive children.
        HyperJumpAsteroidManager belt = Blank.Create<HyperJumpAsteroidManager>("HyperJumpAsteroidManager", parent);
        belt.AsteroidPrefab = Blank.Prefab(() =>
        {
            // Create adds the CircleCollider2D and SpriteRenderer that HyperJumpAsteroid reads,
            // which is why the GetComponent calls below find a collider.
            HyperJumpAsteroid asteroid = Blank.Create<HyperJumpAsteroid>("Asteroid");
            asteroid.RandomSprites = new List<Sprite> { new Sprite() };
            asteroid.GetComponent<CircleCollider2D>().isTrigger = true;
            asteroid.GetComponent<CircleCollider2D>().radius = 2;
            asteroid.gameObject.AddComponent<HyperjumpAsteroidCollided>().HyperJumpAsteroid = asteroid;
            return Blank.Finish(asteroid.gameObject);
        });
        // The safe area is a 400 × 2 trigger band, 80 above the belt's origin.
        HyperjumpSafeArea safeArea = Blank.Create<HyperjumpSafeArea>("SafeArea", belt.transform);
        safeArea.transform.localPosition = new Vector3(0, 80, 0);
        Blank.Trigger(safeArea, new Vector2(400, 2));
        safeArea.gameObject.SetActive(true);
        belt.gameObject.SetActive(true);
        return belt;
    }

    // The end of the last wave: a planet, the band that sends the bot up to the mega meteor, and the band
    // near it where the meteor comes down and the taps strike it.
    private static PatternInfo BuildMeteorPattern()
    {
        // One planet, at y 8, with a coin at 1 and the end trigger at 20, as BuildPattern lays
        // them out.
        PatternInfo pattern = BuildPattern(0, BonusType.NONE, 1);
        // The pattern is a prefab root at the origin, so a world position of zero is also its
        // local origin.
        Transform root = Point("MeteorRoot", pattern.transform, Vector3.zero);
        MegaMeteor meteor = Blank.Create<MegaMeteor>("MegaMeteor", root);
        meteor.rootTransform = root;
        meteor.Visual = Blank.Create<SpriteRenderer>("Visual", meteor.transform);
        meteor.Visual.gameObject.SetActive(true);
        // The pattern was already finished inside BuildPattern, so the meteor's unset references
        // are filled here. ShakeController is dereferenced on the next line.
        Blank.Fill(meteor);
        meteor.ShakeController.gameObject.SetActive(true);
        for (int i = 0; i < 2; i++)
        {
            // Index 0 makes "Enter" at y 12 with Start true. Index 1 makes "Near" at y 60 with
            // Start false. Both point at the same meteor.
            MegaMeteor_Start band = Blank.Create<MegaMeteor_Start>(i == 0 ? "Enter" : "Near", pattern.transform);
            band.Meteor = meteor;
            band.Start = i == 0;
            band.transform.localPosition = new Vector3(0, i == 0 ? 12 : 60, 0);
            Blank.Trigger(band, new Vector2(200, 2));
            band.gameObject.SetActive(true);
        }
        return pattern;
    }

    // Collectibles by module ID: [0] coin, [2] fuel barrel, [3] loot box, [6] daily collectible.
    private const int CoinId = 0, FuelId = 2, LootboxId = 3, DailyId = 6;

    private static PatternManager BuildPatternManager()
    {
        // Every unset Object field of a PatternManager is filled with a prefab, not a scene
        // object, because Blank.Fill checks for this owner type.
        PatternManager patterns = Blank.Create<PatternManager>("PatternManager");
        patterns.CollectibleList = new List<GameObject>();
        // Seven empty collectible prefabs fill IDs 0 to 6, so indexing by any of those IDs finds
        // something. IDs 1, 4 and 5 stay empty after the four replacements below.
        for (int i = 0; i < 7; i++)
        {
            patterns.CollectibleList.Add(Blank.Prefab(() => Blank.Finish(Blank.Object("Collectible"))));
        }
        patterns.CollectibleList[CoinId] = Blank.Prefab(() => Collectible<Coin>(new Vector2(1, 1)));
        patterns.CollectibleList[FuelId] = Blank.Prefab(() => Collectible<Fuel_Barrel>(new Vector2(1.5f, 1.5f)));
        patterns.CollectibleList[LootboxId] = Blank.Prefab(() => Collectible<Lootbox>(new Vector2(1.5f, 1.5f)));
        patterns.CollectibleList[DailyId] = Blank.Prefab(() => Collectible<Daily_Collectible>(new Vector2(1.5f, 1.5f)));
        patterns.PlanetList = new List<Planet> { Blank.Prefab(() => BuildPlanet<Planet>("Planet")) };
        patterns.Ship = Blank.Prefab(() =>
        {
            Ship ship = BuildPlanet<Ship>("Ship");
            ship.LaunchingPad = Point("LaunchingPad", ship.transform, new Vector3(0, 1.7f, 0));
            return ship;
        });
        patterns.Patterns = new List<PatternInfo>();
        // This makes 30 patterns: difficulties 1 to 10, each once with no bonus, once with fuel
        // and once with a loot box, each with two planets.
        for (int difficulty = 1; difficulty <= 10; difficulty++)
        {
            foreach (BonusType bonus in new[] { BonusType.NONE, BonusType.FUEL, BonusType.LOOTBOX })
            {
                int d = difficulty;
                BonusType b = bonus;
                patterns.Patterns.Add(Blank.Prefab(() => BuildPattern(d, b, 2)));
            }
        }
        // The power-up pattern has one planet and a gift. The ship pattern has no numbered planets
        // and no end trigger.
        patterns.PowerUpPattern = Blank.Prefab(() => BuildPattern(0, BonusType.POWERUP, 1));
        patterns.ShipPattern = Blank.Prefab(() => BuildPattern(0, BonusType.NONE, 0, ship: true));
        patterns.MeteorPattern = Blank.Prefab(BuildMeteorPattern);
        patterns.CreditPattern = Blank.Prefab(BuildCreditPattern);
        // BuildItems must run last. It appends to Patterns and walks them together with
        // PowerUpPattern, so both have to be set first.
        BuildItems(patterns);
        patterns.gameObject.SetActive(true);
        return patterns;
    }

    private static GameObject Collectible<T>(Vector2 size) where T : Component
    {
        // Blank.Trigger puts the box on the collectible's own object. Sizes are 1 × 1 for a coin
        // and 1.5 × 1.5 for the others.
        T collectible = Blank.Create<T>(typeof(T).Name);
        Blank.Trigger(collectible, size);
        // Only followers get an attraction speed and a SpriteRenderer visual, which is activated
        // here because Blank.Object makes it inactive.
        if (collectible is CollectibleFollower follower)
        {
            follower.AttractionSpeed = 20;
            follower.Visual = Blank.Object("Visual", follower.transform);
            follower.Visual.AddComponent<SpriteRenderer>();
            follower.Visual.SetActive(true);
        }
        return Blank.Finish(collectible.gameObject);
    }

    // A planet: a solid circle tagged Planet with a gravity field around it, tagged Gravity.
    private static T BuildPlanet<T>(string name) where T : Planet
    {
        // Create adds the CircleCollider2D that Planet reads. That also covers Ship, since T
        // derives from Planet. It is the solid body, radius 1.5.
        T planet = Blank.Create<T>(name);
        planet.gameObject.tag = "Planet";
        planet.Targetable = true;
        planet.TextureID = 0;
        planet.GetComponent<CircleCollider2D>().radius = 1.5f;
        Blank.Create<SpriteRenderer>("Visual", planet.transform).gameObject.SetActive(true);
        PlanetGravity gravity = Blank.Create<PlanetGravity>("Gravity", planet.transform);
        gravity.gameObject.tag = "Gravity";
        // The gravity field is a separate trigger circle of radius 5 on a child object, tagged
        // Gravity, so it is told apart from the solid planet.
        CircleCollider2D field = gravity.gameObject.AddComponent<CircleCollider2D>();
        field.isTrigger = true;
        field.radius = 5;
        gravity.GravityIntensity = 0.05f;
        gravity.NearGravityIntensity = 0.15f;
        gravity.gameObject.SetActive(true);
        return Blank.Finish(planet.gameObject).GetComponent<T>();
    }

    // A pattern 30 units tall: planets up the middle, coins between them, the bonus on the way, and the
    // trigger that asks for the next pattern near its end.
    private static PatternInfo BuildPattern(int difficulty, BonusType bonus, int planetCount, bool ship = false)
    {
        // The name joins difficulty and bonus, for example "Pattern3FUEL".
        PatternInfo pattern = Blank.Create<PatternInfo>("Pattern" + difficulty + bonus);
        pattern.Difficulty = difficulty;
        pattern.Bonus = bonus;
        pattern.Flippable = false;
        // EndTarget at y 30 is the pattern's top.
        pattern.EndTarget = Point("EndTarget", pattern.transform, new Vector3(0, 30, 0));
        pattern.PlanetRoot = Blank.Object("PlanetRoot", pattern.transform);
        pattern.CoinRoot = Blank.Object("CoinRoot", pattern.transform);
        pattern.MobRoot = Blank.Object("MobRoot", pattern.transform);
        // With two planets: planets at 8 and 23, and coins at 1 and 16.
        for (int i = 0; i < planetCount; i++)
        {
            PlanetInfo planet = Blank.Create<PlanetInfo>("PlanetInfo", pattern.PlanetRoot.transform);
            planet.transform.localPosition = new Vector3(0, 8 + 15 * i, 0);
            planet.gameObject.SetActive(true);
            CoinModuleInfo coin = Blank.Create<CoinModuleInfo>("Coin", pattern.CoinRoot.transform);
            coin.ID = CoinId;
            coin.transform.localPosition = new Vector3(0, 1 + 15 * i, 0);
            coin.gameObject.SetActive(true);
        }
        // The ship slot is a PlanetInfo with ID 100 at y 10.
        if (ship)
        {
            PlanetInfo shipInfo = Blank.Create<PlanetInfo>("Ship", pattern.PlanetRoot.transform);
            shipInfo.ID = 100;
            shipInfo.transform.localPosition = new Vector3(0, 10, 0);
            shipInfo.gameObject.SetActive(true);
        }
        // FUEL maps to module 2 and LOOTBOX to module 3. NONE and POWERUP give -1, which adds no
        // module.
        int bonusId = bonus == BonusType.FUEL ? FuelId : bonus == BonusType.LOOTBOX ? LootboxId : -1;
        if (bonusId >= 0)
        {
            PatternModuleInfo module = Blank.Create<PatternModuleInfo>("Bonus", pattern.CoinRoot.transform);
            module.ID = bonusId;
            module.transform.localPosition = new Vector3(0, 16, 0);
            module.gameObject.SetActive(true);
        }
        if (bonus == BonusType.POWERUP)
        {
            PowerUpGift gift = Blank.Create<PowerUpGift>("PowerUpGift", pattern.transform);
            gift.transform.localPosition = new Vector3(0, 16, 0);
            // Only the trigger flag is set here. BuildItems sets the gift's radius to 3
            // afterwards.
            gift.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
            gift.gameObject.SetActive(true);
        }
        // Patterns other than the ship's get a 200-wide band at y 20 that asks for the next
        // pattern.
        if (!ship)
        {
            EndPatterTrigger end = Blank.Create<EndPatterTrigger>("EndTrigger", pattern.transform);
            end.transform.localPosition = new Vector3(0, 20, 0);
            Blank.Trigger(end, new Vector2(200, 2));
            end.gameObject.SetActive(true);
        }
        // The roots come from Blank.Object and start inactive. They are switched on before Finish
        // activates the pattern itself.
        pattern.PlanetRoot.SetActive(true);
        pattern.CoinRoot.SetActive(true);
        pattern.MobRoot.SetActive(true);
        return Blank.Finish(pattern.gameObject).GetComponent<PatternInfo>();
    }

    private static Player BuildPlayer()
    {
        Player player = Blank.Create<Player>("Player");
        player.gameObject.tag = "Player";
        // Player.json is applied first, and the lists and objects set below are assigned after it.
        Data.Populate(player, "Player.json");
        // A new list copies the names, so changes to the player's list leave SkinNames untouched.
        player.SkinName = new List<string>(SkinNames);
        player.HitFeedbacks = new[] { Blank.Prefab(() => Blank.Finish(Blank.Object("HitFeedback"))) };
        player.WorldUIPrefab = Blank.Prefab(BuildWorldUI);
        // Both ScriptableObjects are created in memory and filled from their JSON files, not
        // loaded as assets.
        player.Charac = ScriptableObject.CreateInstance<PlayerStatistique>();
        Data.Populate(player.Charac, "PlayerStatistique.json");
        player.ChallengeManager = ScriptableObject.CreateInstance<ChallengeManager>();
        Data.Populate(player.ChallengeManager, "ChallengeManager.json");
        player.Eyes = Blank.Create<EyeRoot>("Eyes", player.transform);
        player.Eyes.Eyes = new List<Sprite> { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        // A gravity scale of zero leaves the bot's motion to the game code rather than to world
        // gravity.
        player.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
        // The default magnetor's collider (from Create) is a radius-2 trigger. The kinematic body
        // gives its trigger contacts a rigidbody without being moved by physics.
        player.DefaultMagnetor = Blank.Create<Magnetor>("Magnetor", player.transform);
        player.DefaultMagnetor.GetComponent<CircleCollider2D>().isTrigger = true;
        player.DefaultMagnetor.GetComponent<CircleCollider2D>().radius = 2;
        player.DefaultMagnetor.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        player.DefaultMagnetor.gameObject.SetActive(true);
        // The bot's body is a solid circle of radius 0.12.
        CircleCollider2D body = player.gameObject.AddComponent<CircleCollider2D>();
        body.radius = 0.12f;
        player.Collider = body;
        return Blank.Finish(player.gameObject).GetComponent<Player>();
    }

    // The world title card (prefab) that a returning player's arrival shows; closing it removes the whole card.
    private static GameObject BuildWorldUI()
    {
        WorldEnterRoot enter = Blank.Create<WorldEnterRoot>("WorldUI");
        // The target is the card's own root, so destroying it takes the whole card.
        enter.DestroyTarget = enter.gameObject;
        return Blank.Finish(enter.gameObject);
    }

    private static void BuildLevelComponent()
    {
        // The event system is finished right away, so UI input exists before the menus are built.
        Blank.Finish(Blank.Create<UnityEngine.EventSystems.EventSystem>("EventSystem").gameObject);
        CameraRoot root = Blank.Create<CameraRoot>("CameraRoot");
        root.gameObject.tag = "CameraRoot";
        Data.Populate(root, "CameraRoot.json");
        root.mainCamera = Blank.Create<Camera>("MainCamera", root.transform);
        root.mainCamera.gameObject.tag = "MainCamera";
        root.mainCamera.orthographic = true;
        // An orthographic size of 10 shows 20 units of height.
        root.mainCamera.orthographicSize = 10;
        root.mainCamera.gameObject.SetActive(true);
        root.SplashCanvas = Blank.Create<SplashCanvas>("StartCanvas");
        root.SplashCanvas.JumpText = Label("JumpText", root.SplashCanvas.transform, "MENU_TAP_TO_JUMP").gameObject;
        // Path creates each missing step active under the still-inactive canvas, giving the
        // objects the menu code looks up by these exact names.
        Blank.Path(root.SplashCanvas.transform, "Panel/SubButton/FBButton");
        Label("ShopLabel", Blank.Path(root.SplashCanvas.transform, "Panel").transform, "MENU_SHOP");
        Label("ChallengesLabel", Blank.Path(root.SplashCanvas.transform, "Panel").transform, "MENU_CHALLENGES");
        root.PlayerUI = Blank.Create<PlayerUIRoot>("PlayerUICanvas");
        GameObject chrono = Blank.Object("ChronoRoot", root.PlayerUI.transform);
        Text chronoText = Blank.Create<Text>("ChronoText", chrono.transform);
        chronoText.gameObject.SetActive(true);
        // m_chronoRoot and m_chronoText are set by reflection, since Blank.Set reaches non-public
        // fields.
        Blank.Set(root.PlayerUI, "m_chronoRoot", chrono);
        Blank.Set(root.PlayerUI, "m_chronoText", chronoText);
        Blank.Path(root.PlayerUI.transform, "Panel/FuelWarningRoot/Text").AddComponent<Text>();
        root.PauseUI = Blank.Create<PauseUICanvas>("PauseCanvas");
        Blank.Path(root.PauseUI.transform, "Panel/FixSizePanel/Cadre/PauseTitle (3)").AddComponent<Text>();
        root.OptionUI = Blank.Create<OptionUICanvas>("OptionCanvas");
        Blank.Path(root.OptionUI.transform, "Panel/FixSizePanel/Cadre/CadreCenter/button/BigButton/Achievement");
        Blank.Path(root.OptionUI.transform, "Panel/FixSizePanel/Cadre/CadreCenter/Image/VersionLabal");
        root.PromoRoot = Blank.Create<PromoManager>("PromoRoot", root.transform).gameObject;
        BuildMenus(root);
        Component[] canvases = { root.SplashCanvas, root.PlayerUI, root.PauseUI, root.OptionUI, root };
        // FillAll first records one object of each one-of-a-kind type across all five roots, then
        // fills. So a reference to another menu points at the menu built here rather than a new
        // blank.
        Blank.FillAll(canvases.Select(canvas => canvas.gameObject).ToArray());
        SetUpMenus(root);
        // Fader, ReactorRoot, Calendar, Dialogue and the skin views are read only after FillAll,
        // which gives any still-unset reference a blank to point at.
        Blank.Cover(root.PauseUI.Fader.gameObject);
        foreach (Graphic blink in new Graphic[] { root.PlayerUI.ReactorRoot.BGGauge, root.PlayerUI.ReactorRoot.ReactorSprite })
        {
            // Each blink tweens its own object's colour on a 0.5 s loop. It starts disabled, to be
            // switched on elsewhere.
            TweenColor tween = blink.gameObject.AddComponent<TweenColor>();
            tween.Target = blink.gameObject;
            tween.Duration = 0.5f;
            tween.Loop = true;
            tween.enabled = false;
        }
        root.GameOverCanvas.Calendar.SkinRoot = root.Skins.SkinPanelView;
        root.Dialogue.Root = root.Dialogue.gameObject;
        root.PlayerUI.ReactorRoot.SubGauge.StepFillReactor.AddComponent<Image>();
        // Three star images are appended to the game-over view's Stars list. They are made
        // inactive.
        for (int i = 0; i < 3; i++)
        {
            GameObject star = Blank.Object("Star" + i, root.GameOverCanvas.transform);
            star.AddComponent<Image>();
            root.GameOverCanvas.Stars.Add(star);
        }
        // LoadSkins loads the same paths RegisterLevelResources registers. SkinVisuals then gets
        // one blank sprite per loaded skin, in the same order.
        root.Skins.SkinPanelView.Skins = LoadSkins();
        root.Skins.SkinPanelView.SkinVisuals = root.Skins.SkinPanelView.Skins.ConvertAll(skin => new Sprite());
        foreach (Component view in new Component[] { root.Skins.SkinPanelView, root.Skins.EyePanelView })
        {
            Blank.Path(view.transform, "Content").AddComponent<ContentSizeFitter>();
        }
        // The canvases are activated last, so each wakes with its references, menus and skins
        // already in place.
        foreach (Component canvas in canvases)
        {
            canvas.gameObject.SetActive(true);
        }
    }

    private static void RegisterLevelResources()
    {
        // The world IDs used are 1 to 7 plus 98 and 99. D2 formatting gives paths such as
        // "World/World01" and "World/World98".
        foreach (int id in new[] { 1, 2, 3, 4, 5, 6, 7, 98, 99 })
        {
            int worldId = id;
            Resources.Register("World/World" + worldId.ToString("D2"), () => BuildWorld(worldId));
        }
        for (int i = 0; i < SkinNames.Length; i++)
        {
            // Skin index i registers as ID i, except the last (Random), which takes ID 100:
            // "Skin/Skin000" to "Skin/Skin006", then "Skin/Skin100".
            int skinId = i == SkinNames.Length - 1 ? 100 : i;
            string productName = SkinNames[i];
            Resources.Register("Skin/Skin" + skinId.ToString("D3"), () => BuildSkin(skinId, productName));
        }
        // The managers are filled from their JSON files first, then finished. Finish only fills
        // references the JSON left unset.
        Resources.Register("PUP/PowerUpManager", () => Blank.Finish(Populated<PowerUpManager>("PowerUpManager.json")));
        Resources.Register("LocalData/LootboxManager", () => Blank.Finish(Populated<LootboxManager>("LootboxManager.json")));
        Resources.Register("LocalData/Deadbot", () => Blank.Finish(Blank.Create<Deadbot>("Deadbot").gameObject));
    }

    private static GameObject Populated<T>(string file) where T : Component
    {
        // The component is returned unfinished and inactive. Its callers pass it to Blank.Finish.
        T component = Blank.Create<T>(typeof(T).Name);
        Data.Populate(component, file);
        return component.gameObject;
    }

    private static GameObject BuildWorld(int id)
    {
        World world = Blank.Create<World>("World" + id.ToString("D2"));
        world.GlobalBG = Blank.Create<ParalaxRoot>("GlobalBG", world.transform).gameObject;
        // Four blank planet sprites are given to each world.
        world.PlanetSprites = new List<Sprite> { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        world.ProgressionRoot = Blank.Create<ProgressionVisualRoot>("ProgressionRoot", world.transform);
        // A marker a wave (or a day of the week) and the top one; three stars a day.
        world.ProgressionRoot.Renderers = new List<SpriteRenderer>();
        world.ProgressionRoot.Stars = new List<SpriteRenderer>();
        // Eight markers sit at y 0, 10, … 70 and are activated.
        for (int i = 0; i < 8; i++)
        {
            world.ProgressionRoot.Renderers.Add(Blank.Create<SpriteRenderer>("Marker" + i, world.ProgressionRoot.transform));
            world.ProgressionRoot.Renderers[i].transform.localPosition = new Vector3(0, 10 * i, 0);
            world.ProgressionRoot.Renderers[i].gameObject.SetActive(true);
        }
        // 21 stars cover seven days at three stars each. They are left inactive.
        for (int i = 0; i < 21; i++)
        {
            world.ProgressionRoot.Stars.Add(Blank.Create<SpriteRenderer>("Star" + i, world.ProgressionRoot.transform));
        }
        world.ProgressionRoot.gameObject.SetActive(true);
        // Only worlds 1 and 7 get a launch pad with a hyper-jump reactor.
        if (id == 1 || id == 7)
        {
            PadElements pad = Blank.Create<PadElements>("Pad", world.transform);
            pad.activateReactor = true;
            pad.PadHyperJumpReactor = Blank.Create<PadHyperJumpReactor>("HyperJumpReactor", pad.transform);
            LineRenderer laser = Blank.Create<LineRenderer>("Laser", pad.PadHyperJumpReactor.transform);
            // The laser is a straight line of three points, one unit apart up y.
            laser.positionCount = 3;
            laser.SetPositions(new[] { Vector3.zero, new Vector3(0, 1, 0), new Vector3(0, 2, 0) });
            laser.gameObject.SetActive(true);
            // laser, openDuration and closeDuration are set by reflection, as the prefab holds
            // them.
            Blank.Set(pad.PadHyperJumpReactor, "laser", laser);
            Blank.Set(pad.PadHyperJumpReactor, "openDuration", 0.5f);
            Blank.Set(pad.PadHyperJumpReactor, "closeDuration", 0.5f);
            pad.PadHyperJumpReactor.gameObject.SetActive(true);
            pad.gameObject.SetActive(true);
        }
        // Only world 1 has the item-preview band: a 200 × 2 trigger at y 15.
        if (id == 1)
        {
            ItemPreviewAnimation preview = Blank.Create<ItemPreviewAnimation>("ItemPreview", world.transform);
            preview.transform.localPosition = new Vector3(0, 15, 0);
            Blank.Trigger(preview, new Vector2(200, 2));
            preview.gameObject.SetActive(true);
        }
        return Blank.Finish(world.gameObject);
    }

    // The skins: index 0 the default one, free ones won in loot boxes, premium ones sold, last the random one (ID 100).
    private static readonly string[] SkinNames =
    {
        "", "LootSkin001", "LootSkin002", "LootSkin003", Purchaser.s_skinAstrobot, Purchaser.s_skinDevilbot, Purchaser.s_skinLicornobot, "Random",
    };

    private static List<Skin> LoadSkins()
    {
        List<Skin> skins = new List<Skin>();
        for (int i = 0; i < SkinNames.Length; i++)
        {
            // Indices follow SkinNames, with the last mapped to 100 as in RegisterLevelResources.
            // So the list holds 8 skins in SkinNames order.
            skins.Add(Resources.Load<Skin>("Skin/Skin" + (i == SkinNames.Length - 1 ? 100 : i).ToString("D3")));
        }
        return skins;
    }

    private static GameObject BuildSkin(int id, string productName)
    {
        Skin skin = Blank.Create<Skin>("Skin" + id.ToString("D3"));
        skin.ID = id;
        skin.ProductName = productName;
        // Each skin gets a single blank idle sprite.
        skin.IdlePSprite = new List<Sprite> { new Sprite() };
        return Blank.Finish(skin.gameObject);
    }
}
