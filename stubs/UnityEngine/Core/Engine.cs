// Stand-in for the Unity player loop (Unity engine, not rebuilt): objects, scenes, time and the frame the host steps.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        internal string Name;
    }

    internal static partial class Engine
    {
        /// <summary>
        /// Each frame advances time by exactly this fixed 1/60 s. Unity differs here: its deltaTime
        /// and unscaledDeltaTime follow the real time each frame took.
        /// </summary>
        internal const float StepSeconds = 1f / 60f;

        private static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        private static readonly List<KeyValuePair<string, int>> s_sceneOps = new List<KeyValuePair<string, int>>();
        private const int LoadSingle = 0, LoadAdditive = 1, Unload = 2;

        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<SceneData> s_scenes = new List<SceneData>();
        internal static SceneData s_dontDestroyScene;
        internal static SceneData s_buildingScene;
        internal static bool BuildingAsset;

        private static bool s_quit;
        private static bool s_quitRequested;

        internal static double s_time;
        internal static double s_unscaledTime;
        internal static double s_fixedTime;
        internal static float s_deltaTime;
        internal static float s_unscaledDeltaTime;
        internal static float s_timeScale = 1f;
        internal static float s_fixedDeltaTime = 0.02f;
        internal static int s_frameCount;
        internal static bool s_inFixedUpdate;

        internal static void RegisterScene(string name, Action build)
        {
            s_builders[name] = build;
        }

        internal static void Boot(string sceneName)
        {
            LoadSceneNow(sceneName, false);
        }

        internal static void RunSeconds(float realSeconds)
        {
            int frames = (int)Math.Round(realSeconds / StepSeconds);
            for (int i = 0; i < frames && !s_quit; i++)
            {
                Step();
            }
        }

        // One frame, in Unity's order.
        internal static void Step()
        {
            if (s_quit)
            {
                return;
            }
            s_frameCount++;
            s_unscaledDeltaTime = StepSeconds;
            s_deltaTime = StepSeconds * s_timeScale;
            s_time += s_deltaTime;
            s_unscaledTime += StepSeconds;
            Input.BeginFrame();
            RunStarts();
            AndroidBridge.Pump();
            while (s_fixedDeltaTime > 0f && s_fixedTime + s_fixedDeltaTime <= s_time + 1e-9)
            {
                s_fixedTime += s_fixedDeltaTime;
                s_inFixedUpdate = true;
                CallAll("FixedUpdate");
                try
                {
                    Physics2D.Step(s_fixedDeltaTime);
                }
                catch (Exception e)
                {
                    PrintException(e);
                }
                s_inFixedUpdate = false;
                RunStarts();
            }
            RunStarts();
            CallAll("Update");
            RunInvokes();
            ResumeCoroutines(false);
            CallAll("LateUpdate");
            PostRender();
            ResumeCoroutines(true);
            ProcessDestroys();
            ProcessSceneOps();
            if (s_quitRequested)
            {
                Quit();
            }
            PlayerPrefs.Flush();
            Compact();
        }

        internal static void Pause(bool paused)
        {
            SendToAll("OnApplicationPause", paused);
        }

        internal static void Quit()
        {
            if (s_quit)
            {
                return;
            }
            SendToAll("OnApplicationQuit", null);
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && go.m_transform.m_parent == null && go.m_scene != null)
                {
                    DestroyNow(go);
                }
            }
            PlayerPrefs.Flush();
            s_quit = true;
        }

        internal static void RequestQuit()
        {
            s_quitRequested = true;
        }

        // Drops everything so a test can boot again in the same process.
        internal static void Reset()
        {
            PlayerPrefs.Flush();
            foreach (GameObject go in s_objects)
            {
                go.m_destroyed = true;
                foreach (Component c in go.m_components)
                {
                    c.m_destroyed = true;
                }
            }
            s_objects.Clear();
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroyQueue.Clear();
            s_methods.Clear();
            s_builders.Clear();
            s_sceneOps.Clear();
            s_scenes.Clear();
            s_dontDestroyScene = null;
            s_buildingScene = null;
            BuildingAsset = false;
            s_quit = false;
            s_quitRequested = false;
            s_time = 0;
            s_unscaledTime = 0;
            s_fixedTime = 0;
            s_deltaTime = 0f;
            s_unscaledDeltaTime = 0f;
            s_timeScale = 1f;
            s_fixedDeltaTime = 0.02f;
            s_frameCount = 0;
            s_inFixedUpdate = false;
            Resources.Reset();
            PlayerPrefs.Reset();
            Input.Reset();
            Application.Reset();
        }

        // Every component assignable to T on objects active in a loaded scene, skipping disabled Behaviours.
        internal static List<T> FindActive<T>() where T : class
        {
            List<T> found = new List<T>();
            foreach (GameObject go in s_objects)
            {
                if (!Findable(go))
                {
                    continue;
                }
                foreach (Component c in go.m_components)
                {
                    if (c is T t && !(c is Behaviour b && !b.m_enabled))
                    {
                        found.Add(t);
                    }
                }
            }
            return found;
        }

        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
            if (BuildingAsset)
            {
                return;
            }
            if (s_buildingScene != null)
            {
                go.m_scene = s_buildingScene;
                go.m_deferred = true;
                return;
            }
            if (s_scenes.Count == 0)
            {
                s_scenes.Add(new SceneData { Name = "" });
            }
            go.m_scene = s_scenes[0];
        }

        // Active in hierarchy, in a loaded scene (not an asset), not destroyed.
        internal static bool Findable(GameObject go)
        {
            if (go.m_destroyed)
            {
                return false;
            }
            Transform t = go.m_transform;
            while (true)
            {
                if (!t.m_gameObject.m_activeSelf)
                {
                    return false;
                }
                if (t.m_parent == null)
                {
                    return t.m_gameObject.m_scene != null;
                }
                t = t.m_parent;
            }
        }

        // Findable, and not waiting for its scene's builder to finish: its scripts run.
        internal static bool IsLive(GameObject go)
        {
            if (go.m_destroyed)
            {
                return false;
            }
            Transform t = go.m_transform;
            while (true)
            {
                GameObject g = t.m_gameObject;
                if (!g.m_activeSelf || g.m_deferred)
                {
                    return false;
                }
                if (t.m_parent == null)
                {
                    return g.m_scene != null;
                }
                t = t.m_parent;
            }
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component c)
            {
                go = c.m_gameObject;
            }
            if (Object.IsNull(go) || go.RootObject.m_scene == null)
            {
                return;
            }
            if (go.m_transform.m_parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            if (s_dontDestroyScene == null)
            {
                s_dontDestroyScene = new SceneData { Name = "DontDestroyOnLoad" };
            }
            go.m_scene = s_dontDestroyScene;
        }

        internal static void QueueSceneLoad(string name, bool additive)
        {
            s_sceneOps.Add(new KeyValuePair<string, int>(name, additive ? LoadAdditive : LoadSingle));
        }

        // Returns false when no scene of that name is loaded or about to be.
        internal static bool QueueSceneUnload(string name)
        {
            bool known = s_scenes.Exists(s => s.Name == name) || s_sceneOps.Exists(op => op.Key == name && op.Value != Unload);
            if (known)
            {
                s_sceneOps.Add(new KeyValuePair<string, int>(name, Unload));
            }
            return known;
        }

        private static void ProcessSceneOps()
        {
            for (int guard = 0; s_sceneOps.Count > 0 && guard < 100; guard++)
            {
                KeyValuePair<string, int> op = s_sceneOps[0];
                s_sceneOps.RemoveAt(0);
                if (op.Value == Unload)
                {
                    UnloadSceneNow(op.Key);
                }
                else
                {
                    LoadSceneNow(op.Key, op.Value == LoadAdditive);
                }
            }
        }

        private static void DestroyRoots(SceneData scene)
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && go.m_transform.m_parent == null && go.m_scene == scene)
                {
                    DestroyNow(go);
                }
            }
        }

        private static void UnloadSceneNow(string name)
        {
            SceneData scene = s_scenes.Find(s => s.Name == name);
            if (scene == null)
            {
                return;
            }
            DestroyRoots(scene);
            s_scenes.Remove(scene);
            Console.WriteLine("[scene] unload " + name);
        }

        private static void LoadSceneNow(string name, bool additive)
        {
            if (!additive)
            {
                foreach (SceneData old in s_scenes.ToArray())
                {
                    DestroyRoots(old);
                }
                s_scenes.Clear();
            }
            SceneData scene = new SceneData { Name = name };
            s_scenes.Add(scene);
            Console.WriteLine("[scene] load " + name + (additive ? " (additive)" : ""));
            // If no builder is registered, the error is printed only after a non-additive load has
            // destroyed the old scenes and added an empty scene of this name. Unity instead logs
            // the error and leaves the loaded scenes as they are.
            if (!s_builders.TryGetValue(name, out Action build))
            {
                Console.WriteLine("[error] Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            SceneData previous = s_buildingScene;
            bool previousAsset = BuildingAsset;
            s_buildingScene = scene;
            BuildingAsset = false;
            try
            {
                build();
            }
            catch (Exception e)
            {
                PrintException(e);
            }
            finally
            {
                s_buildingScene = previous;
                BuildingAsset = previousAsset;
            }
            if (previous != null)
            {
                return;
            }
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in s_objects)
            {
                if (go.m_deferred)
                {
                    go.m_deferred = false;
                    GameObject root = go.RootObject;
                    if (!roots.Contains(root))
                    {
                        roots.Add(root);
                    }
                }
            }
            foreach (GameObject root in roots)
            {
                Refresh(root);
            }
        }

        private static void Compact()
        {
            s_objects.RemoveAll(go => go.m_destroyed);
            s_behaviours.RemoveAll(mb => mb.m_destroyed);
            s_coroutines.RemoveAll(c => c.m_done);
            s_invokes.RemoveAll(i => i.Done);
        }

        internal static void PrintException(Exception e)
        {
            if (e is System.Reflection.TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Console.WriteLine("Exception: " + e);
        }
    }
}
