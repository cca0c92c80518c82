/*
 * Plays whole runs through GameRun scripts and checks the screen dumps, scene loads and saved
 * values. The cases cover endless runs, pause, a top-band tap, a daily run, hyperjumps, the
 * tutorial and the last wave. Scripts come from string constants or from example files read by a
 * path relative to the test's working directory. Play takes a whole script. Do is used where the
 * test acts between steps, such as answering a purchase or inspecting the paused player.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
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
        // BotCount goes from 1 to 2 after one run. Gold 2 matches the two coins, and BestRun
        // matches the 166 m shown.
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
        // The multiplier answer lands on the menu, before the launch tap.
        Purchaser.instance.successPurchase(Purchaser.s_goldMultiplier + ",order");

        run.Do(Launch + PlayToDeath);

        Assert.Contains("coinRunText: 2", run.Output);
        // The run label still shows 2 coins while the saved gold is 2 × 2 = 4.
        Assert.Equal(4, (int)run.Save()["Gold"]);
    }

    // The pause menu's fader covers the game: a tap on it does not reach the bot.
    [Fact]
    public void PauseHoldsTimeAndTapsAndResumeRestoresIt()
    {
        GameRun run = new GameRun("{\"BotCount\": 1}").Do(Menu + Launch + "wait 8\ncall PauseUICanvas.Open\nwait 1\n");
        Player player = Object.FindObjectOfType<Player>();
        Vector3 paused = player.transform.position;

        // A tap and two seconds pass while paused. Position and velocity must not change.
        run.Do("tap\nwait 2\n");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(paused, player.transform.position);
        Assert.Equal(Vector2.zero, player.GetComponent<Rigidbody2D>().velocity);

        run.Do("call PauseUICanvas.Close\nwait 1\n");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ATapOnTheUiBandAtTheTopDoesNotLaunch()
    {
        // The tap lands at screen point 540,1900, inside the top UI band.
        new GameRun("{\"BotCount\": 1}").Do(Menu + "tap 540 1900\nwait 3\n");

        Assert.False(Object.FindObjectOfType<Player>().IsinGame());
        // The bot stays unlaunched at the origin.
        Assert.Equal(Vector3.zero, Object.FindObjectOfType<Player>().transform.position);
    }
}

public class DailyRunTests
{
    [Fact]
    public void ADailyRunPlaysWorld98AndSavesTheScoreUnderTheDayKey()
    {
        GameRun run = new GameRun("{\"BotCount\": 1}")
            .Play("wait 3\ntap\nwait 4\ncall SplashCanvas.SwitchModeDaily\nwait 3\ntap\nwait 8\ntap\nwait 16\nscreen\n"
                + "call GameOverView.Restart\nwait 3\ncall DailyChallengeUIBtn.OnClic\nwait 2\ncall DailyChallengePanel.OpenCalendar\nwait 1\n"
                + "call CalendarRoot.OpenLeaderboards\nwait 1\nscreen\n");

        Assert.Contains("[scene] load DailyChallenge", run.Output);
        Assert.Contains("WorldWorld98", run.Output);
        Assert.Contains("DeathReason_Daily: Lost in space", run.Output);
        Assert.DoesNotContain("Exception", run.Output);
        // The day key is the UTC7 date as month.day without padding, e.g. 3.7.
        string day = DailyChallengeManager.GetUTC7Date().ToString("M.d");
        Assert.StartsWith(day + ";", (string)run.Save()[day]);
        // The leaderboard's only entry shows the second semicolon field of the saved day value as
        // the score.
        Assert.Contains("Leaderboard: Leaderboard loading: YOUR_LEADERBOARD_DAILY_CHALLENGE_ID count = 1\n1 - Player - " + ((string)run.Save()[day]).Split(';')[1] + "\n", run.Output);
        // A daily run does not add a bot.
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
        // Splitting on commas and semicolons must yield a bare 0 element.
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
    // Each tip shown by a screen of the script; a tap in the top band leaves the jump tip up.
    [Fact]
    public void TheTutorialTakesATapOnEachTipThroughTheShipAndTheBeltToItsEndingThenEndless()
    {
        GameRun run = new GameRun().Play(File.ReadAllText("../../../../host/examples/tutorial.txt"));

        string output = run.Output;
        Assert.DoesNotContain("Exception", output);
        string[] tips = { "TUTO_JMP", "TUTO_JMP", "TUTO_PILE", "TUTO_REACTOR", "TUTO_DEATH", "TUTO_ASTEROID", "TUTO_FIN_ASTEROID" };
        // The tips must appear in exactly this order, with the jump tip twice.
        Assert.Equal(tips, Regex.Matches(output, "Tips: (\\w+)").Select(match => match.Groups[1].Value));
        // The last Endless load must come after the gameOver analytics line.
        Assert.True(output.LastIndexOf("[scene] load Endless") > output.IndexOf("[analytics] gameOver"), output);
        Assert.Equal(1, (int)run.Save()["BotCount"]);
        Assert.Equal(2, (int)run.Save()["StoryProgression"]);
    }
}

public class MegaMeteorTests
{
    [Fact]
    public void TheStartJumpReachesTheLastWaveWhereStrikesDestroyTheMegaMeteorAndTheCreditsEndTheRun()
    {
        // StartJump 4 starts the run deep enough to reach the last wave.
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
