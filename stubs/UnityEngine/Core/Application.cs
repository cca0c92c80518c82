// Stand-in for UnityEngine.Application, RuntimePlatform and SystemLanguage (Unity engine, not rebuilt): an Android player, version 1.0.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        // Set by the host: where persistentDataPath (and so PlayerPrefs) lives.
        internal static string DataPath = Path.GetFullPath("save");
        internal static SystemLanguage Language = SystemLanguage.English;
        private static int s_targetFrameRate = -1;

        public static bool isPlaying
        {
            get { return true; }
        }

        public static int targetFrameRate
        {
            get { return s_targetFrameRate; }
            set { s_targetFrameRate = value; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static string dataPath
        {
            get { return DataPath; }
        }

        /// <summary>
        /// Returns the same folder as dataPath; in Unity these are two different places.
        /// </summary>
        public static string persistentDataPath
        {
            get { return DataPath; }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return Language; }
        }

        public static void OpenURL(string url)
        {
            // Only prints the link; Unity opens it in the device's browser or handling app.
            Console.WriteLine("[url] " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("[app] quit");
            Engine.RequestQuit();
        }

        internal static void Reset()
        {
            s_targetFrameRate = -1;
            Language = SystemLanguage.English;
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11,
    }

    public enum SystemLanguage
    {
        Afrikaans = 0,
        Arabic = 1,
        Basque = 2,
        Belarusian = 3,
        Bulgarian = 4,
        Catalan = 5,
        Chinese = 6,
        English = 10,
        Estonian = 11,
        French = 14,
        German = 15,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        Turkish = 37,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
    }
}
