// Stand-in for UnityEngine.Resources (Unity engine, not rebuilt): the host registers a builder per path; the built asset is cached.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Func<Object>> s_builders = new Dictionary<string, Func<Object>>();
        private static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

        // build runs once, on the first Load of path, with every GameObject it makes an asset (in no scene, never updated).
        internal static void Register(string path, Func<Object> build)
        {
            s_builders[path] = build;
            s_assets.Remove(path);
        }

        public static Object Load(string path)
        {
            if (s_assets.TryGetValue(path, out Object asset))
            {
                return asset;
            }
            if (!s_builders.TryGetValue(path, out Func<Object> build))
            {
                return null;
            }
            bool previous = Engine.BuildingAsset;
            Engine.BuildingAsset = true;
            try
            {
                asset = build();
            }
            catch (Exception e)
            {
                Engine.PrintException(e);
            }
            finally
            {
                Engine.BuildingAsset = previous;
            }
            s_assets[path] = asset;
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            Object asset = Load(path);
            if (asset is T found)
            {
                return found;
            }
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(typeof(T)))
            {
                return go.GetComponent<T>();
            }
            if (asset is Component c && typeof(T) == typeof(GameObject))
            {
                return c.m_gameObject as T;
            }
            return null;
        }

        /// <summary>
        /// The asset is built or read at once, inside this call, unlike Unity, which loads in the
        /// background. isDone still turns true only on the next frame.
        /// </summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest { m_asset = Load<T>(path) };
        }

        internal static void Reset()
        {
            s_builders.Clear();
            s_assets.Clear();
        }
    }
}
