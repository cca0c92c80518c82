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
        foreach (Component canvas in new Component[] { root.SplashCanvas, root.PlayerUI, root.PauseUI, root.OptionUI })
        {
            Blank.Finish(canvas.gameObject);
        }
        Blank.Finish(root.gameObject);
    }

    private static void RegisterLevelResources()
    {
        foreach (int id in new[] { 1, 2, 3, 4, 5, 6, 7, 98, 99 })
        {
            int worldId = id;
            Resources.Register("World/World" + worldId.ToString("D2"), () => BuildWorld(worldId));
        }
        Resources.Register("Skin/Skin000", () => BuildSkin(0));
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
        if (id == 1 || id == 7)
        {
            PadElements pad = Blank.Create<PadElements>("Pad", world.transform);
            pad.gameObject.SetActive(true);
        }
        return Blank.Finish(world.gameObject);
    }

    private static GameObject BuildSkin(int id)
    {
        Skin skin = Blank.Create<Skin>("Skin" + id.ToString("D3"));
        skin.ID = id;
        skin.ProductName = "Skin" + id.ToString("D3");
        skin.IdlePSprite = new List<Sprite> { new Sprite() };
        return Blank.Finish(skin.gameObject);
    }
}
