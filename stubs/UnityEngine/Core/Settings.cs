// Stand-in for UnityEngine.QualitySettings, RemoteSettings and Handheld (Unity engine, not rebuilt): kept values, defaults, no effect.
namespace UnityEngine
{
    public static class QualitySettings
    {
        private static int s_vSyncCount = 1;

        public static int vSyncCount
        {
            get { return s_vSyncCount; }
            set { s_vSyncCount = value; }
        }
    }

    public static class RemoteSettings
    {
        public static float GetFloat(string key, float defaultValue)
        {
            return defaultValue;
        }
    }

    public static class Handheld
    {
        public static void StartActivityIndicator()
        {
        }

        public static void StopActivityIndicator()
        {
        }
    }
}
