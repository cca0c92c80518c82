// Stand-in for UnityEngine.Screen (Unity engine, not rebuilt): a fixed 1080x1920 portrait screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }
}
