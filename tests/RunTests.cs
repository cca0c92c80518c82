using System.IO;
using UnityEngine;
using Xunit;

public class RunTests
{
    private const string Menu = "wait 3\ntap\nwait 4\n";
    private const string Launch = "tap\n";
    // Lands on the first planet, jumps at the top of the orbit, dashes to the next planet with the
    // reactor, then jumps off into space until the oxygen runs out.
    private const string PlayToDeath = "wait 8.75\ntap\nwait 0.6\ntap\nwait 2.7\ntap\nwait 16\nscreen\n";

    [Fact]
    public void ARunFromLaunchToGameOverSavesTheBotGoldAndBestRun()
    {
        GameRun run = new GameRun("{\"BotCount\": 1}").Play(Menu + Launch + PlayToDeath + "call GameOverView.Restart\nwait 3\n");

        string screen = run.Output.Substring(run.Output.IndexOf("[screen]"));
        Assert.Contains("coinRunText: 2", screen);
        Assert.Contains("MeterProgression: 166  m", screen);
        Assert.Contains("DeathReason: Lost in space", screen);
        Assert.DoesNotContain("Exception", run.Output);
        Assert.Equal(2, (int)run.Save()["BotCount"]);
        Assert.Equal(2, (int)run.Save()["Gold"]);
        Assert.Equal(166f, (float)run.Save()["BestRun"]);
        Assert.Equal(2, run.Output.Split("[scene] load Endless").Length - 1);
    }

    [Fact]
    public void APaidGoldMultiplierDoublesTheGoldARunSaves()
    {
        GameRun run = new GameRun("{\"BotCount\": 1}").Do(Menu);
        Purchaser.instance.successPurchase(Purchaser.s_goldMultiplier + ",order");

        run.Do(Launch + PlayToDeath);

        Assert.Contains("coinRunText: 2", run.Output);
        Assert.Equal(4, (int)run.Save()["Gold"]);
    }

    [Fact]
    public void PauseHoldsTimeAndResumeRestoresIt()
    {
        GameRun run = new GameRun("{\"BotCount\": 1}").Do(Menu + Launch + "wait 8\ncall PauseUICanvas.Open\nwait 1\n");
        Player player = Object.FindObjectOfType<Player>();
        Vector3 paused = player.transform.position;

        run.Do("wait 2\n");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(paused, player.transform.position);

        run.Do("call PauseUICanvas.Close\nwait 1\n");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ATapOnTheUiBandAtTheTopDoesNotLaunch()
    {
        new GameRun("{\"BotCount\": 1}").Do(Menu + "tap 540 1900\nwait 3\n");

        Assert.False(Object.FindObjectOfType<Player>().IsinGame());
        Assert.Equal(Vector3.zero, Object.FindObjectOfType<Player>().transform.position);
    }
}

public class DailyRunTests
{
    [Fact]
    public void ADailyRunPlaysWorld98AndSavesTheScoreUnderTheDayKey()
    {
        GameRun run = new GameRun("{\"BotCount\": 1}")
            .Play("wait 3\ntap\nwait 4\ncall SplashCanvas.SwitchModeDaily\nwait 3\ntap\nwait 8\ntap\nwait 16\nscreen\n");

        Assert.Contains("[scene] load DailyChallenge", run.Output);
        Assert.Contains("WorldWorld98", run.Output);
        Assert.Contains("DeathReason_Daily: Lost in space", run.Output);
        Assert.DoesNotContain("Exception", run.Output);
        string day = DailyChallengeManager.GetUTC7Date().ToString("M.d");
        Assert.StartsWith(day + ";", (string)run.Save()[day]);
        Assert.Equal(1, (int)run.Save()["BotCount"]);
    }
}

public class HyperjumpTests
{
    [Fact]
    public void TheShipHyperjumpsThroughTheBeltToTheNextWorld()
    {
        GameRun run = new GameRun("{\"BotCount\": 1}").Play(File.ReadAllText("../../../../host/examples/hyperjump.txt"));

        Assert.Contains("WorldWorld02", run.Output);
        Assert.Contains("Dialogue: W0_DIAL_000", run.Output);
        Assert.DoesNotContain("Exception", run.Output);
        Assert.Equal(1, (int)run.Save()["BestWave"]);
        Assert.Equal(3, (int)run.Save()["StoryProgression"]);
        Assert.Contains("0", ((string)run.Save()["HyperJumpAsteroids0"]).Split(',', ';'));
    }

    [Fact]
    public void AReturningPlayersHyperjumpShowsTheWorldTitle()
    {
        GameRun run = new GameRun("{\"BotCount\": 1, \"BestWave\": 1}").Play(File.ReadAllText("../../../../host/examples/hyperjump.txt"));

        Assert.DoesNotContain("Exception", run.Output);
        Assert.Contains("Title: World 1", run.Output);
    }
}

public class TutorialTests
{
    [Fact]
    public void TheTutorialTeachesJumpFuelReactorAndOxygenThenLeadsToEndless()
    {
        GameRun run = new GameRun().Play(File.ReadAllText("../../../../host/examples/tutorial.txt"));

        string output = run.Output;
        Assert.DoesNotContain("Exception", output);
        Assert.Contains("[scene] load Tuto", output);
        Assert.True(output.IndexOf("[analytics] gameOver") > output.IndexOf("[scene] load Tuto"), output);
        Assert.True(output.LastIndexOf("[scene] load Endless") > output.IndexOf("[analytics] gameOver"), output);
        Assert.Equal(1, (int)run.Save()["BotCount"]);
    }
}

public class MegaMeteorTests
{
    [Fact]
    public void TheStartJumpReachesTheLastWaveWhereStrikesDestroyTheMegaMeteorAndTheCreditsEndTheRun()
    {
        GameRun run = new GameRun("{\"BotCount\": 1, \"StartJump\": 4}").Play(File.ReadAllText("../../../../host/examples/mega-meteor.txt"));

        Assert.Contains("WorldPath 6", run.Output);
        Assert.Contains("report Ach: ACHIEVEMENT_ID_PLACEHOLDER", run.Output);
        Assert.Contains("WorldWorld99", run.Output);
        Assert.Contains("JobText: Music and sound\n  NameText: The composers", run.Output);
        Assert.DoesNotContain("Exception", run.Output);
        Assert.Equal(50000f, (float)run.Save()["BestRun"]);
        Assert.Equal(6, (int)run.Save()["BestWave"]);
    }
}
