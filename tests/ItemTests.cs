/*
 * Each test starts a fresh save given as JSON and scripts input with GameRun.Do, which leaves the
 * game running between calls. A test can therefore read or change live objects such as Player,
 * LevelControler or Time.timeScale and then script more input. Item counts are read through
 * run.Save(), which flushes PlayerPrefs first. FMODUnity.RuntimeManager.OneShots is static and
 * spans tests, so one test resets it and another counts taps relative to a recorded value.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// In-run items through the start: power-up gift, items at take-off, shield, revive, loot box.
public class ItemTests
{
    /// <summary>
    /// Later waits in each script count on where this prefix leaves the game, so changing its
    /// timings shifts what they land on.
    /// </summary>
    private const string Menu = "wait 3\ntap\nwait 4\ntap\n";
    // Lands on the first planet, then jumps off into space until the oxygen runs out.
    private const string IntoSpace = "wait 8.75\ntap\nwait 0.6\ntap\nwait 2.7\ntap\nwait 16\n";

    [Fact]
    public void AGiftGivesAMagnetorThatEndsInCoins()
    {
        // PatternFinished 11 is one past the 10 that NoGiftBeforeTheFirstThreshold shows gives no
        // gift. The call lines fire the PowerUpAnimatorListener events by hand.
        GameRun run = new GameRun("{\"BotCount\": 1, \"PatternFinished\": 11}").Do(Menu
            + "wait 7.5\ntap\nwait 1\ncall PowerUpAnimatorListener.TakeOff\nwait 2\ncall PowerUpAnimatorListener.OnShuttleDestroy\nwait 1\nscreen\n");
        Assert.Contains("PowerUpTitle: Magnetor", run.Output);
        // The game is held paused here; after TutoPowerUpRoot is clicked and closed, timeScale
        // must be back at 1.
        Assert.Equal(0f, Time.timeScale);
        Player player = Object.FindObjectOfType<Player>();
        Assert.Equal(PowerUpType.Magnetor, player.GetPowerType());
        Assert.Equal(1, (int)run.Save()["MAGNETOR"]);

        run.Do("call TutoPowerUpRoot.OnClic\nwait 0.2\ncall TutoPowerUpRoot.OnTutoClose\nwait 3\n");
        Assert.Equal(1f, Time.timeScale);
        int gold = player.RunInformation.GetRunGold();
        run.Do("wait 7\n");
        Assert.Equal(PowerUpType.None, player.GetPowerType());
        // The gold is read before the 7-second wait, so the Magnetor's end must add at least 10
        // coins to the run. A power type of None shows it has ended.
        Assert.True(player.RunInformation.GetRunGold() >= gold + 10);
        Assert.DoesNotContain("Exception:", run.Output);
    }

    [Fact]
    public void NoGiftBeforeTheFirstThreshold()
    {
        new GameRun("{\"BotCount\": 1, \"PatternFinished\": 10}").Do(Menu + "wait 7.5\n");
        // After the same 7.5-second wait that brings the gift when PatternFinished is 11, no
        // PowerUpGift exists.
        Assert.Null(Object.FindObjectOfType<PowerUpGift>());
    }

    [Fact]
    public void DrinkAndCashMachineAreConsumedAtTakeOff()
    {
        // OneShots is cleared first, so the sound checks below cannot pass on sounds from an
        // earlier test.
        FMODUnity.RuntimeManager.Reset();
        GameRun run = new GameRun("{\"BotCount\": 1, \"Drink\": 1, \"Cash\": 1}").Do(Menu + "wait 4\n");
        Player player = Object.FindObjectOfType<Player>();
        Assert.Equal(3, player.Reactor.MaxReactorCharge);
        Assert.Equal(2f, player.CashMachine.Multiplicator);
        Assert.Contains("event:/SD/Bot/SFX_Bot_Bonus_Drink_01", FMODUnity.RuntimeManager.OneShots);
        Assert.Contains("event:/SD/Bot/SFX_Bot_Bonus_Coins_01", FMODUnity.RuntimeManager.OneShots);
        // Both items are spent at take-off, so the saved counts drop from 1 to 0.
        Assert.Equal(0, (int)run.Save()["Drink"]);
        Assert.Equal(0, (int)run.Save()["Cash"]);
    }

    [Fact]
    public void TheShieldSavesTheBotWhenItsOxygenRunsOut()
    {
        GameRun run = new GameRun("{\"BotCount\": 1, \"Shield\": 1}").Do(Menu + IntoSpace);
        Player player = Object.FindObjectOfType<Player>();
        Assert.True(player.IsAlive());
        // The shield is used up: its object is inactive and the saved Shield count is 0.
        Assert.False(player.Shield.gameObject.activeSelf);
        Assert.Equal(0, (int)run.Save()["Shield"]);
        // BotCount stays 1 because the bot survived; in the tests where the bot dies it reads 2.
        Assert.Equal(1, (int)run.Save()["BotCount"]);
    }

    // The run's second pattern is made a mob pattern (the first wave asks for none); the third tap jumps the bot into its mobs.
    private static GameRun IntoMobs(string save, int mobId = Scenes.PikeId)
    {
        GameRun run = new GameRun(save).Do("wait 3\ntap\nwait 4\n");
        // This runs between the two Do calls: after the first script, once a LevelControler
        // exists, and before the taps of the second.
        Object.FindObjectOfType<LevelControler>().Waves[0].Difficulties[2] = Scenes.MobDifficulty + mobId;
        return run.Do("tap\nwait 10.75\ntap\nwait 0.6\ntap\nwait 2.7\ntap\nwait 4\n");
    }

    [Fact]
    public void AMobKillsTheBotUnlessTheShieldBlowsUpTheMobs()
    {
        GameRun run = IntoMobs("{\"BotCount\": 1}").Do("screen\n");
        Assert.Contains("DeathReason: Caught by a mob", run.Output);
        // The death raises BotCount from 1 to 2, as the next bot is launched.
        Assert.Equal(2, (int)run.Save()["BotCount"]);

        run = IntoMobs("{\"BotCount\": 1, \"Shield\": 1}");
        Assert.True(Object.FindObjectOfType<Player>().IsAlive());
        // With a shield, the bot lives, no Pike is left, the shield count drops to 0 and BotCount
        // stays 1.
        Assert.Empty(Object.FindObjectsOfType<Pike>());
        Assert.Equal(0, (int)run.Save()["Shield"]);
        Assert.Equal(1, (int)run.Save()["BotCount"]);
        Assert.DoesNotContain("Exception:", run.Output);
    }

    [Fact]
    public void ALaserBeamKillsAndLeavesItsMobs()
    {
        GameRun run = IntoMobs("{\"BotCount\": 1}", Scenes.LaserMobId).Do("screen\n");
        Assert.Contains("DeathReason: Cut by a laser", run.Output);
        // Both LaserMob objects stay after the kill, unlike the shield case where the Pikes are
        // gone.
        Assert.Equal(2, Object.FindObjectsOfType<LaserMob>().Length);
        Assert.Contains("event:/SD/Bot/SFX_Bot_Lazer_Death_01", FMODUnity.RuntimeManager.OneShots);
    }

    [Fact]
    public void APropulsorLiftsTheBotAtEachTapThenRefundsTheFuelItSkipped()
    {
        const string tap = "event:/SD/Bot/SFX_Bot_Reactor_Tap_01";
        // With Magnetor and Destructor already owned and 31 patterns finished, the gift reached is
        // the Propulsor.
        GameRun run = new GameRun("{\"BotCount\": 1, \"PatternFinished\": 31, \"MAGNETOR\": 1, \"DESTRUCTOR\": 1}").Do(Menu
            + "wait 7.5\ntap\nwait 1\ncall PowerUpAnimatorListener.TakeOff\nwait 2\ncall PowerUpAnimatorListener.OnShuttleDestroy\nwait 1\n"
            + "call TutoPowerUpRoot.OnClic\nwait 0.2\ncall TutoPowerUpRoot.OnTutoClose\nwait 1\n");
        Player player = Object.FindObjectOfType<Player>();
        Assert.Equal(PowerUpType.Propulsor, player.GetPowerType());
        // The tap sound count is taken before the tap, since OneShots already holds earlier taps.
        int taps = FMODUnity.RuntimeManager.OneShots.Count(name => name == tap);
        float fuel = player.Tanker.CurrentFuelCharge;

        run.Do("tap\nwait 0.5\n");
        Assert.Equal(taps + 1, FMODUnity.RuntimeManager.OneShots.Count(name => name == tap));
        run.Do("wait 8\n");
        Assert.Equal(PowerUpType.None, player.GetPowerType());
        // After the power-up ends, the tank is exactly 3 above its level before the tap, which is
        // the fuel refunded.
        Assert.Equal(fuel + 3, player.Tanker.CurrentFuelCharge);
    }

    [Fact]
    public void TheReviveItemBringsTheBotBackOnce()
    {
        GameRun run = new GameRun("{\"BotCount\": 1, \"Revive\": 1}").Do(Menu + IntoSpace);
        Player player = Object.FindObjectOfType<Player>();
        Assert.True(player.IsAlive());
        // The revive is spent: CanRevive is false and the saved Revive count is 0.
        Assert.False(player.Revive.CanRevive);
        Assert.Equal(0, (int)run.Save()["Revive"]);

        // A second loss of oxygen has no revive left, so the bot dies and BotCount goes from 1 to
        // 2.
        run.Do("wait 5\ntap\nwait 16\n");
        Assert.False(player.IsAlive());
        Assert.Equal(2, (int)run.Save()["BotCount"]);
        Assert.DoesNotContain("Exception:", run.Output);
    }

    [Fact]
    public void AContinueInTheFirstWaveWithAnEmptyTankFliesOn()
    {
        GameRun run = new GameRun("{\"BotCount\": 1}").Do(Menu + IntoSpace + "wait 2\n");
        Player player = Object.FindObjectOfType<Player>();
        // The tank is emptied after the bot has stopped, so the continue must fly on with zero
        // fuel.
        player.Tanker.CurrentFuelCharge = 0;
        run.Do("call GameOverView.ContinueAccepted\nwait 1\n");
        Assert.True(player.IsAlive());
        Assert.DoesNotContain("Exception:", run.Output);
    }

    [Fact]
    public void ALootBoxPickedUpInARunShowsOnTheHud()
    {
        // Each wait before a tap decides where the bot lands, so the loot box is reached only with
        // these exact timings.
        GameRun run = new GameRun("{\"BotCount\": 1}").Do(Menu
            + "wait 8.867\ntap\nwait 2.517\ntap\nwait 2.5\ntap\nwait 2.367\ntap\nwait 2.417\ntap\nwait 1\n");
        Player player = Object.FindObjectOfType<Player>();
        Assert.Equal(1, player.RunInformation.HasLootbox());
        Assert.True(Object.FindObjectOfType<CameraRoot>().PlayerUI.Lootbox.gameObject.activeInHierarchy);
        // With one box held in the run, the manager no longer asks for one.
        Assert.False(LootboxManager.instance.NeedLootbox());
    }
}
