// The game scenes (Endless, Tuto, DailyChallenge), LevelComponent (camera and menus) and the prefabs
// and data they reference: what the game's scenes and prefabs hold, in their plainest working form.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    private static void BuildLevel(LevelState state)
    {
        LevelControler level = Blank.Create<LevelControler>("LevelControler");
        level.State = state;
        Data.Populate(level, "Level.json");
        level.Patterns = BuildPatternManager();
        level.FirstSpawn = Point("FirstSpawn", level.transform, new Vector3(0, 12, 0));
        level.CameraSpawn = Point("CameraSpawn", level.transform, new Vector3(0, 4, -10));
        level.LaunchPoint = Point("LaunchPoint", level.transform, new Vector3(0, 0, 0));
        level.PlayerPrefab = Blank.Prefab(BuildPlayer);
        level.HyperJumpAsteroidManager = Blank.Create<HyperJumpAsteroidManager>("HyperJumpAsteroidManager", level.transform);
        Blank.Finish(level.gameObject);
    }

    private static Transform Point(string name, Transform parent, Vector3 position)
    {
        GameObject go = Blank.Object(name, parent);
        go.transform.position = position;
        go.SetActive(true);
        return go.transform;
    }

    private static PatternManager BuildPatternManager()
    {
        PatternManager patterns = Blank.Create<PatternManager>("PatternManager");
        patterns.CollectibleList = new List<GameObject>();
        for (int i = 0; i < 7; i++)
        {
            patterns.CollectibleList.Add(Blank.Prefab(() => Blank.Finish(Blank.Object("Collectible" + i))));
        }
        patterns.CollectibleList[2] = Blank.Prefab(() => Blank.Finish(Blank.Create<Fuel_Barrel>("Fuel_Barrel").gameObject));
        return Blank.Finish(patterns.gameObject).GetComponent<PatternManager>();
    }

    private static Player BuildPlayer()
    {
        Player player = Blank.Create<Player>("Player");
        player.gameObject.tag = "Player";
        Data.Populate(player, "Player.json");
        player.SkinName = new List<string>(SkinNames);
        player.Charac = ScriptableObject.CreateInstance<PlayerStatistique>();
        Data.Populate(player.Charac, "PlayerStatistique.json");
        player.ChallengeManager = ScriptableObject.CreateInstance<ChallengeManager>();
        Data.Populate(player.ChallengeManager, "ChallengeManager.json");
        player.Eyes = Blank.Create<EyeRoot>("Eyes", player.transform);
        player.Eyes.Eyes = new List<Sprite> { new Sprite(), new Sprite() };
        player.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
        player.Collider = player.gameObject.AddComponent<CircleCollider2D>();
        return Blank.Finish(player.gameObject).GetComponent<Player>();
    }

    private static void BuildLevelComponent()
    {
        CameraRoot root = Blank.Create<CameraRoot>("CameraRoot");
        root.gameObject.tag = "CameraRoot";
        Data.Populate(root, "CameraRoot.json");
        root.mainCamera = Blank.Create<Camera>("MainCamera", root.transform);
        root.mainCamera.gameObject.tag = "MainCamera";
        root.mainCamera.orthographic = true;
        root.mainCamera.orthographicSize = 10;
        root.mainCamera.gameObject.SetActive(true);
        root.SplashCanvas = Blank.Create<SplashCanvas>("StartCanvas");
        root.SplashCanvas.JumpText = Label("JumpText", root.SplashCanvas.transform, "MENU_TAP_TO_JUMP").gameObject;
        Blank.Path(root.SplashCanvas.transform, "Panel/SubButton/FBButton");
        Label("ShopLabel", Blank.Path(root.SplashCanvas.transform, "Panel").transform, "MENU_SHOP");
        Label("ChallengesLabel", Blank.Path(root.SplashCanvas.transform, "Panel").transform, "MENU_CHALLENGES");
        root.PlayerUI = Blank.Create<PlayerUIRoot>("PlayerUICanvas");
        Blank.Path(root.PlayerUI.transform, "Panel/FuelWarningRoot/Text").AddComponent<Text>();
        root.PauseUI = Blank.Create<PauseUICanvas>("PauseCanvas");
        Blank.Path(root.PauseUI.transform, "Panel/FixSizePanel/Cadre/PauseTitle (3)").AddComponent<Text>();
        root.OptionUI = Blank.Create<OptionUICanvas>("OptionCanvas");
        Blank.Path(root.OptionUI.transform, "Panel/FixSizePanel/Cadre/CadreCenter/button/BigButton/Achievement");
        Blank.Path(root.OptionUI.transform, "Panel/FixSizePanel/Cadre/CadreCenter/Image/VersionLabal");
        BuildMenus(root);
        foreach (Component canvas in new Component[] { root.SplashCanvas, root.PlayerUI, root.PauseUI, root.OptionUI, root })
        {
            Blank.FillAll(canvas.gameObject);
        }
        SetUpMenus(root);
        foreach (Graphic blink in new Graphic[] { root.PlayerUI.ReactorRoot.BGGauge, root.PlayerUI.ReactorRoot.ReactorSprite })
        {
            TweenColor tween = blink.gameObject.AddComponent<TweenColor>();
            tween.Target = blink.gameObject;
            tween.Duration = 0.5f;
            tween.Loop = true;
            tween.enabled = false;
        }
        root.GameOverCanvas.Calendar.SkinRoot = root.Skins.SkinPanelView;
        root.Skins.SkinPanelView.Skins = LoadSkins();
        root.Skins.SkinPanelView.SkinVisuals = root.Skins.SkinPanelView.Skins.ConvertAll(skin => new Sprite());
        foreach (Component view in new Component[] { root.Skins.SkinPanelView, root.Skins.EyePanelView })
        {
            Blank.Path(view.transform, "Content").AddComponent<ContentSizeFitter>();
        }
        foreach (Component canvas in new Component[] { root.SplashCanvas, root.PlayerUI, root.PauseUI, root.OptionUI, root })
        {
            canvas.gameObject.SetActive(true);
        }
    }

    private static void RegisterLevelResources()
    {
        foreach (int id in new[] { 1, 2, 3, 4, 5, 6, 7, 98, 99 })
        {
            int worldId = id;
            Resources.Register("World/World" + worldId.ToString("D2"), () => BuildWorld(worldId));
        }
        for (int i = 0; i < SkinNames.Length; i++)
        {
            int skinId = i == SkinNames.Length - 1 ? 100 : i;
            string productName = SkinNames[i];
            Resources.Register("Skin/Skin" + skinId.ToString("D3"), () => BuildSkin(skinId, productName));
        }
        Resources.Register("PUP/PowerUpManager", () => Blank.Finish(Populated<PowerUpManager>("PowerUpManager.json")));
        Resources.Register("LocalData/LootboxManager", () => Blank.Finish(Populated<LootboxManager>("LootboxManager.json")));
        Resources.Register("LocalData/Deadbot", () => Blank.Finish(Blank.Create<Deadbot>("Deadbot").gameObject));
    }

    private static GameObject Populated<T>(string file) where T : Component
    {
        T component = Blank.Create<T>(typeof(T).Name);
        Data.Populate(component, file);
        return component.gameObject;
    }

    private static GameObject BuildWorld(int id)
    {
        World world = Blank.Create<World>("World" + id.ToString("D2"));
        world.GlobalBG = Blank.Create<ParalaxRoot>("GlobalBG", world.transform).gameObject;
        world.PlanetSprites = new List<Sprite> { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        world.ProgressionRoot = Blank.Create<ProgressionVisualRoot>("ProgressionRoot", world.transform);
        world.ProgressionRoot.Renderers = new List<SpriteRenderer>();
        for (int i = 0; i < 10; i++)
        {
            world.ProgressionRoot.Renderers.Add(Blank.Create<SpriteRenderer>("Marker" + i, world.ProgressionRoot.transform));
            world.ProgressionRoot.Renderers[i].transform.localPosition = new Vector3(0, 10 * i, 0);
            world.ProgressionRoot.Renderers[i].gameObject.SetActive(true);
        }
        world.ProgressionRoot.gameObject.SetActive(true);
        if (id == 1 || id == 7)
        {
            PadElements pad = Blank.Create<PadElements>("Pad", world.transform);
            pad.gameObject.SetActive(true);
        }
        return Blank.Finish(world.gameObject);
    }

    // The skins: index 0 the default one, free ones won in loot boxes, premium ones sold, last the random one (ID 100).
    private static readonly string[] SkinNames =
    {
        "Skin000", "LootSkin001", "LootSkin002", "LootSkin003", Purchaser.s_skinAstrobot, Purchaser.s_skinDevilbot, Purchaser.s_skinLicornobot, "Random",
    };

    private static List<Skin> LoadSkins()
    {
        List<Skin> skins = new List<Skin>();
        for (int i = 0; i < SkinNames.Length; i++)
        {
            skins.Add(Resources.Load<Skin>("Skin/Skin" + (i == SkinNames.Length - 1 ? 100 : i).ToString("D3")));
        }
        return skins;
    }

    private static GameObject BuildSkin(int id, string productName)
    {
        Skin skin = Blank.Create<Skin>("Skin" + id.ToString("D3"));
        skin.ID = id;
        skin.ProductName = productName;
        skin.IdlePSprite = new List<Sprite> { new Sprite() };
        return Blank.Finish(skin.gameObject);
    }
}
