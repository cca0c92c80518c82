// Scene builders and Resources paths: what the scenes and prefabs of the game would hold.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// This is both the boot scene's registered name and the scene Program starts with when
    /// GAME_SCENE is empty.
    /// </summary>
    public const string Boot = "Boot";

    /// <summary>
    /// This must run before Engine.Boot, as Program.Boot does, so that scene names and Resources
    /// paths resolve. The three level scenes share BuildLevel and differ only in their LevelState.
    /// </summary>
    public static void RegisterAll()
    {
        Engine.RegisterScene(Boot, BuildBoot);
        Engine.RegisterScene("SplashScreen", BuildSplash);
        Engine.RegisterScene("Endless", () => BuildLevel(LevelState.Endless));
        Engine.RegisterScene("Tuto", () => BuildLevel(LevelState.Tuto));
        Engine.RegisterScene("DailyChallenge", () => BuildLevel(LevelState.DailyChallenge));
        Engine.RegisterScene("LevelComponent", BuildLevelComponent);
        RegisterResources();
        RegisterLevelResources();
        RegisterServiceScenes();
    }

    // Scene 0: InitialSettings and the service objects the code calls without creating them.
    private static void BuildBoot()
    {
        // Each service object is created and finished on its own, so each gets its own root
        // object.
        Blank.Finish(Blank.Create<InitialSettings>("InitialSettings").gameObject);
        Blank.Finish(Blank.Create<SocialManager>("SocialManager").gameObject);
        Blank.Finish(Blank.Create<AdManager>("AdManager").gameObject);
        Blank.Finish(Blank.Create<Purchaser>("Purchaser").gameObject);
        Blank.Finish(Blank.Create<FacebookHandler>("FacebookHandler").gameObject);
        Blank.Finish(Blank.Create<MainThread>("MainThread").gameObject);
    }

    private static void BuildSplash()
    {
        Blank.Finish(Blank.Create<EventSystem>("EventSystem").gameObject);
        CosmobotSplashScreen splash = Blank.Create<CosmobotSplashScreen>("SplashScreen");
        // The Animator is added before Finish, so it is in place when the object is finished.
        splash.Animator = splash.gameObject.AddComponent<Animator>();
        Blank.Finish(splash.gameObject);
    }

    // A UI text showing the EN/FR table's entry for key, as the scene's localised labels do.
    public static Text Label(string name, Transform parent, string key)
    {
        Text text = Blank.Create<Text>(name, parent);
        // TranslationBase.Instance must exist already. The text is read once here, and nothing in
        // this method updates it after a language change.
        text.text = TranslationBase.Instance.GetTranslationFor(key);
        text.gameObject.SetActive(true);
        return text;
    }

    private static void RegisterResources()
    {
        // Each path maps to a factory that builds one finished object when the path is requested.
        Resources.Register("Save/SaveManager", () => Blank.Finish(Blank.Create<SaveManager>("SaveManager").gameObject));
        Resources.Register("Audio/AudioManager", () => Blank.Finish(Blank.Create<AudioControler>("AudioManager").gameObject));
        Resources.Register("LocalData/LocalSaveData", () => Blank.Finish(Blank.Create<LocalSaveData>("LocalSaveData").gameObject));
        Resources.Register("TranslationBase/TranslationBase", BuildTranslationBase);
        Resources.Register("Scene/LoadingScene", BuildLoadingScene);
    }

    private static GameObject BuildTranslationBase()
    {
        TranslationBase translation = Blank.Create<TranslationBase>("TranslationBase");
        // This tag is set on the translation base object.
        translation.gameObject.tag = "LocalisationPrefab";
        translation.Encyclopedias = new List<Encyclopedia>();
        // The JSON holds tables of key-to-text entries. A table such as {"EN": {"K": "t"}} becomes
        // an Encyclopedia "EN" with a single page "Main" holding the Definition K→t.
        foreach (KeyValuePair<string, Dictionary<string, string>> table in Data.Load<Dictionary<string, Dictionary<string, string>>>("translations.json"))
        {
            Encyclopedia encyclopedia = new Encyclopedia(table.Key);
            EncyclopediaPages page = new EncyclopediaPages("Main");
            foreach (KeyValuePair<string, string> entry in table.Value)
            {
                page.Add(new Definition { Key = entry.Key, Trad = entry.Value });
            }
            encyclopedia.Pages.Add(page);
            translation.Encyclopedias.Add(encyclopedia);
        }
        return Blank.Finish(translation.gameObject);
    }

    private static GameObject BuildLoadingScene()
    {
        LoadingScene loading = Blank.Create<LoadingScene>("LoadingScene");
        loading.gameObject.layer = LayerMask.NameToLayer("LoadingScene");
        loading.Group = loading.gameObject.AddComponent<CanvasGroup>();
        // Datas holds exactly one entry, with an empty Description.
        loading.Datas = new List<LoadingData> { new LoadingData { Description = "" } };
        return Blank.Finish(loading.gameObject);
    }
}
