// Stand-in for UnityEngine.ScreenCapture (Unity engine, not rebuilt): nothing is drawn, so the screenshot is a blank 1x1 PNG file.
using System.IO;

namespace UnityEngine
{
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(Application.persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, new Texture2D(1, 1, TextureFormat.RGB24, false).EncodeToPNG());
        }
    }
}
