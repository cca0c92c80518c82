// Scenes and objects of the outside services (rate-us popup, cross-promotion).
public static partial class Scenes
{
    private static void RegisterServiceScenes()
    {
    }
}
