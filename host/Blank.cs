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
    private const int MaxDepth = 3;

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
        { typeof(Ship), new[] { typeof(CircleCollider2D) } },
        { typeof(ShopTabButton), new[] { typeof(Button) } },
        { typeof(ShopUpgradeButton), new[] { typeof(Button) } },
    };

    // A new inactive object holding T (and what T reads from its own object).
    public static T Create<T>(string name, Transform parent = null) where T : Component
    {
        return (T)Add(Object(name, parent), typeof(T));
    }

    public static Component Add(GameObject go, Type type)
    {
        Component component = go.GetComponent(type) ?? go.AddComponent(type);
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

    // Fills every component under root (set up by a builder), then activates root.
    public static GameObject Finish(GameObject root)
    {
        foreach (Component component in root.GetComponentsInChildren<Component>(true))
        {
            Fill(component, 0);
        }
        root.SetActive(true);
        return root;
    }

    // Gives every unset serialized Object reference of the component (or asset) a blank of its type.
    public static void Fill(UnityEngine.Object owner)
    {
        Fill(owner, 0);
    }

    private static void Fill(UnityEngine.Object owner, int depth)
    {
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
                    UnityEngine.Object blank = Make(field.FieldType, field.Name, parent, depth);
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
        return !field.IsStatic && !field.IsNotSerialized && (field.IsPublic || field.GetCustomAttribute<SerializeField>() != null);
    }

    private static UnityEngine.Object Make(Type type, string name, Transform parent, int depth)
    {
        if (type == typeof(GameObject))
        {
            return parent == null ? null : Object(name, parent);
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            if (parent == null || depth >= MaxDepth)
            {
                return null;
            }
            Type concrete = Concrete(type);
            if (concrete == null)
            {
                return null;
            }
            GameObject go = Object(name, parent);
            Component component = concrete == typeof(Transform) || concrete == typeof(RectTransform) ? go.transform : Add(go, concrete);
            if (component != go.transform)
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
