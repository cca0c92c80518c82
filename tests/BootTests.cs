/*
 * Boots through GameRun.Play from an empty save and from one with a bot already launched. Only the
 * printed log is checked: the scenes loaded and the labels in the screen dump.
 */
using System.IO;
using Xunit;

public class BootTests
{
    private const string BootScript = "wait 3\ntap\nwait 16\nscreen\nquit\n";

    [Fact]
    public void AFreshSaveBootsThroughTheSplashToTheTutorialMenu()
    {
        string output = new GameRun().Play(BootScript).Output;

        int boot = output.IndexOf("[scene] load Boot");
        int splash = output.IndexOf("[scene] load SplashScreen");
        int tuto = output.IndexOf("[scene] load Tuto");
        int component = output.IndexOf("[scene] load LevelComponent (additive)");
        // Each scene must appear, in this order. A missing one gives IndexOf -1, which breaks the
        // chain: with no Tuto line, splash < tuto is false.
        Assert.True(boot >= 0 && boot < splash && splash < tuto && tuto < component, output);
        Assert.DoesNotContain("Exception", output);
        // Only the text from the first screen dump onward is searched; with no dump at all,
        // Substring throws.
        string screen = output.Substring(output.IndexOf("[screen]"));
        Assert.Contains("JumpText: Tap to jump", screen);
        Assert.Contains("BotCounter: 0000", screen);
    }

    [Fact]
    public void ASaveWithABotAlreadyLaunchedGoesToTheEndlessScene()
    {
        GameRun run = new GameRun();
        Directory.CreateDirectory(run.DataPath);
        // The save is written before Play so that the boot reads it; the GameRun constructor has
        // already made the folder.
        File.WriteAllText(Path.Combine(run.DataPath, "playerprefs.json"), "{\"BotCount\": 1}");

        string output = run.Play(BootScript).Output;

        Assert.Contains("[scene] load Endless", output);
        Assert.DoesNotContain("[scene] load Tuto", output);
        Assert.Contains("BotCounter: 0001", output);
        Assert.Contains("ShopLabel: Shop", output);
        Assert.DoesNotContain("JumpText", output);
    }
}
