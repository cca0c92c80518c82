// Scene-builder helpers: create objects with the project's real components, inactive, and give every
// serialized reference left unset a blank placeholder of its declared type (missing art is blank).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Blank
{
    private const int MaxDepth = 6;

    // A trigger box of that size on the owner's object (a band the bot crosses, a pick-up).
    public static BoxCollider2D Trigger(Component owner, Vector2 size)
    {
        BoxCollider2D box = owner.gameObject.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = size;
        return box;
    }

    // Sets a private serialized field, as the prefab holds it.
    public static void Set(object owner, string field, object value)
    {
        owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(owner, value);
    }

    // Builds a prefab: an asset in no scene, never updated, that Instantiate clones.
    public static T Prefab<T>(Func<T> build)
    {
        bool previous = Engine.BuildingAsset;
        Engine.BuildingAsset = true;
        try
        {
            return build();
        }
        finally
        {
            Engine.BuildingAsset = previous;
        }
    }

    // A new inactive object, child of parent when given.
    public static GameObject Object(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    // The child at path under root ("a/b/c"), each missing step created active.
    public static GameObject Path(Transform root, string path)
    {
        foreach (string step in path.Split('/'))
        {
            Transform child = root.Find(step);
            if (child == null)
            {
                child = new GameObject(step).transform;
                child.SetParent(root, false);
            }
            root = child;
        }
        return root.gameObject;
    }

    // Engine components that a project component reads from its own object, as its prefab holds them.
    private static readonly Dictionary<Type, Type[]> s_companions = new Dictionary<Type, Type[]>
    {
        { typeof(GameOverView), new[] { typeof(CanvasGroup) } },
        { typeof(OptionUICanvas), new[] { typeof(CanvasGroup) } },
        { typeof(PauseUICanvas), new[] { typeof(CanvasGroup) } },
        { typeof(PlayerUIRoot), new[] { typeof(CanvasGroup) } },
        { typeof(ShopPanel), new[] { typeof(CanvasGroup) } },
        { typeof(SkinPanel), new[] { typeof(CanvasGroup) } },
        { typeof(SplashCanvas), new[] { typeof(CanvasGroup) } },
        { typeof(DailyChallengePanel), new[] { typeof(CanvasGroup) } },
        { typeof(DailyLeaderboardsPanel), new[] { typeof(Canvas) } },
        { typeof(SteppedScrollPanel), new[] { typeof(ScrollRect) } },
        { typeof(ChallengeViewPanel), new[] { typeof(Canvas) } },
        { typeof(CosmoPromoPopup), new[] { typeof(Canvas) } },
        { typeof(LootboxPanel), new[] { typeof(Canvas), typeof(Animator) } },
        { typeof(Popup), new[] { typeof(Canvas) } },
        { typeof(TutoCanvas), new[] { typeof(Canvas) } },
        { typeof(CosmobotSplashScreen), new[] { typeof(Animator) } },
        { typeof(JumperBumper), new[] { typeof(Animator) } },
        { typeof(Player), new[] { typeof(Animator) } },
        { typeof(ReviveRoot), new[] { typeof(Animator) } },
        { typeof(ExpressionPanelView), new[] { typeof(ScrollRect) } },
        { typeof(SkinPanelView), new[] { typeof(ScrollRect) } },
        { typeof(HyperJumpAsteroid), new[] { typeof(CircleCollider2D), typeof(SpriteRenderer) } },
        { typeof(Planet), new[] { typeof(CircleCollider2D) } },
        { typeof(Magnetor), new[] { typeof(CircleCollider2D) } },
        { typeof(Ship), new[] { typeof(CircleCollider2D) } },
        { typeof(ShopTabButton), new[] { typeof(Button) } },
        { typeof(ShopUpgradeButton), new[] { typeof(Button) } },
    };

    // A new inactive object holding T (and what T reads from its own object).
    public static T Create<T>(string name, Transform parent = null) where T : Component
    {
        return (T)Add(Object(name, parent), typeof(T));
    }

    // Panels that cover the screen: the game hides behind them, and a tap on them is the UI's.
    private static readonly Type[] s_covers = { typeof(GameOverView), typeof(LootboxPanel), typeof(Popup), typeof(DialogueRoot) };

    public static Component Add(GameObject go, Type type)
    {
        Component component = go.GetComponent(type) ?? go.AddComponent(type);
        if (s_covers.Any(cover => cover.IsAssignableFrom(type)))
        {
            Cover(go);
        }
        foreach (KeyValuePair<Type, Type[]> companions in s_companions)
        {
            if (companions.Key.IsAssignableFrom(type))
            {
                foreach (Type companion in companions.Value)
                {
                    if (go.GetComponent(companion) == null)
                    {
                        go.AddComponent(companion);
                    }
                }
            }
        }
        return component;
    }

    // A screen-covering UI part (a fader, a panel's backdrop): a graphic that blocks raycasts, on layer UI.
    public static GameObject Cover(GameObject go)
    {
        go.layer = LayerMask.NameToLayer("UI");
        if (go.GetComponent<Graphic>() == null)
        {
            go.AddComponent<Image>();
        }
        return go;
    }

    // Fills every component under root (set up by a builder), then activates root.
    public static GameObject Finish(GameObject root)
    {
        FillAll(root);
        root.SetActive(true);
        return root;
    }

    public static void FillAll(params GameObject[] roots)
    {
        Component[] components = roots.SelectMany(root => root.GetComponentsInChildren<Component>(true)).ToArray();
        foreach (Component component in components)
        {
            Share(component);
        }
        foreach (Component component in components)
        {
            Fill(component, 0);
        }
    }

    // In a scene, a reference to a project component points at the one object of that type the scene
    // holds (the menus reach each other so), made once.
    private static readonly Dictionary<Type, Component> s_shared = new Dictionary<Type, Component>();
    private static object s_sharedScene;

    private static Dictionary<Type, Component> Shared()
    {
        if (s_sharedScene != Engine.s_buildingScene)
        {
            s_shared.Clear();
            s_sharedScene = Engine.s_buildingScene;
        }
        return s_shared;
    }

    // The scene's one-of-a-kind objects: the camera root and the menus it holds.
    private static readonly HashSet<Type> s_shareable = new HashSet<Type>(
        typeof(CameraRoot).GetFields().Select(field => field.FieldType).Concat(new[] { typeof(CameraRoot), typeof(PromoManager) }));

    private static void Share(Component component)
    {
        if (!Engine.BuildingAsset && s_shareable.Contains(component.GetType()) && !Shared().ContainsKey(component.GetType()))
        {
            s_shared[component.GetType()] = component;
        }
    }

    // Gives every unset serialized Object reference of the component (or asset) a blank of its type.
    public static void Fill(UnityEngine.Object owner)
    {
        Fill(owner, 0);
    }

    private static readonly HashSet<UnityEngine.Object> s_populated = new HashSet<UnityEngine.Object>();

    // What the prefabs of a project type hold beyond blanks (host/data/Prefabs*.json, by type name).
    private static Dictionary<string, Newtonsoft.Json.Linq.JObject> s_prefabData;

    private static void Fill(UnityEngine.Object owner, int depth)
    {
        s_prefabData = s_prefabData ?? Data.LoadAll<Newtonsoft.Json.Linq.JObject>("Prefabs*.json");
        if (s_prefabData.TryGetValue(owner.GetType().Name, out Newtonsoft.Json.Linq.JObject data) && !s_populated.Contains(owner))
        {
            s_populated.Add(owner);
            Newtonsoft.Json.JsonConvert.PopulateObject(data.ToString(), owner, Data.Settings);
        }
        Transform parent = owner is Component c ? c.transform : null;
        for (Type type = owner.GetType(); type != null && type.Assembly == typeof(Blank).Assembly && type.Namespace == null; type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!Serialized(field) || !typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType))
                {
                    continue;
                }
                if (field.GetValue(owner) as UnityEngine.Object == null)
                {
                    bool prefab = owner is PatternManager || field.Name.Contains("Prefab") || field.Name.EndsWith("FX") || s_prefabFields.Contains(field.Name);
                    UnityEngine.Object blank = prefab
                        ? Prefab(() => Make(field.FieldType, field.Name, PrefabRoot(field.Name), depth))
                        : Make(field.FieldType, field.Name, parent, depth);
                    if (blank != null)
                    {
                        field.SetValue(owner, blank);
                    }
                }
            }
        }
    }

    private static bool Serialized(FieldInfo field)
    {
        return !field.IsStatic && !field.IsNotSerialized && field.GetCustomAttribute<HideInInspector>() == null
            && (field.IsPublic || field.GetCustomAttribute<SerializeField>() != null);
    }

    // Fields the code hands to Instantiate, and the Purchaser's buyButton (a button of the shop, not of the boot
    // scene): their blanks are prefabs, not scene objects.
    private static readonly HashSet<string> s_prefabFields = new HashSet<string>
    {
        "BatteryFollower", "Challenge", "Coin", "CollectFeedback", "EndPowerUp", "GlassBreak", "HyperJumpFeedback",
        "HyperLandFeedback", "JumpFeedback", "ReactorChargeFollower", "TutoCanvas", "Death_Particle", "reactorTarget",
        "m_failFX", "m_failTextFX", "m_goodTextFX", "m_okTextFX", "m_perfectTextFX", "m_perfectTimeFX", "m_successFX", "buyButton",
    };

    // A prefab's blank root: the blank object is made under it, then it is the prefab.
    private static Transform PrefabRoot(string name)
    {
        return new GameObject(name).transform;
    }

    private static UnityEngine.Object Make(Type type, string name, Transform parent, int depth)
    {
        if (type == typeof(GameObject))
        {
            if (parent == null)
            {
                return null;
            }
            GameObject blank = Object(name, parent);
            blank.AddComponent<CanvasGroup>();
            if (name.Contains("Button") || name.Contains("Btn"))
            {
                blank.AddComponent<Button>();
            }
            blank.SetActive(true);
            return blank;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            Type concrete = Concrete(type);
            bool project = concrete != null && concrete.Namespace == null;
            if (parent == null || concrete == null || (project && depth >= MaxDepth))
            {
                return null;
            }
            if (project && !Engine.BuildingAsset && Shared().TryGetValue(concrete, out Component shared))
            {
                return shared;
            }
            GameObject go = Object(name, parent);
            Component component = typeof(Transform).IsAssignableFrom(concrete) ? go.transform : Add(go, concrete);
            if (project)
            {
                Share(component);
            }
            if (project)
            {
                Fill(component, depth + 1);
            }
            go.SetActive(true);
            return component;
        }
        if (typeof(ScriptableObject).IsAssignableFrom(type))
        {
            ScriptableObject asset = ScriptableObject.CreateInstance(type);
            Fill(asset, depth + 1);
            return asset;
        }
        if (type.IsAbstract)
        {
            return null;
        }
        UnityEngine.Object value = (UnityEngine.Object)Activator.CreateInstance(type, true);
        value.name = name;
        return value;
    }

    private static Type Concrete(Type type)
    {
        if (!type.IsAbstract)
        {
            return type;
        }
        if (type.IsAssignableFrom(typeof(Image)))
        {
            return typeof(Image);
        }
        if (type.IsAssignableFrom(typeof(SpriteRenderer)))
        {
            return typeof(SpriteRenderer);
        }
        if (type.IsAssignableFrom(typeof(CircleCollider2D)))
        {
            return typeof(CircleCollider2D);
        }
        return null;
    }
}
