// The menus of LevelComponent (shop, skins, loot boxes, challenges, calendar, options): what their
// prefabs hold beyond blank placeholders.
public static partial class Scenes
{
    // Before the blanks: objects the menus need under their own names or types.
    private static void BuildMenus(CameraRoot root)
    {
    }

    // After the blanks, before the menus wake: data and links between the menus.
    private static void SetUpMenus(CameraRoot root)
    {
    }
}
