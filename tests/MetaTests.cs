/*
 * Drives the menu-side features through scripted runs. Each test builds a GameRun from a JSON save
 * and feeds it script lines (wait, tap, call, screen). It then checks the printed output and the
 * keys of the resulting save. Every script starts with Boot, so later calls act on the menu.
 * Purchaser.instance.successPurchase is called between script steps to deliver a store answer.
 * Several checks read scene objects or FMOD buses after the script ends, so they depend on the
 * last run's scene still being loaded.
 */
using Xunit;

// Between runs: the shop, skins, challenges, loot boxes and real-money items, from the menu of a save past its first bot.
public class MetaTests
{
    /// <summary>
    /// Three seconds of splash, a tap, then four seconds more. Every menu script in this class
    /// starts with this prefix.
    /// </summary>
    private const string Boot = "wait 3\ntap\nwait 4\n";

    [Fact]
    public void GoldBuysTheFirstUpgradeAndTheShopThenCloses()
    {
        // Gold 500 becomes 400 after one buy, so the upgrade costs 100. The first screen dump is
        // taken with the shop open and the second after OnPlayClic.
        GameRun run = new GameRun("{\"BotCount\": 1, \"Gold\": 500}").Do(Boot
            + "call ShopRoot.OpenShop\nwait 1\ncall BuyButton.OnClic\nwait 3\nscreen\ncall ShopRoot.OnPlayClic\nwait 1\nscreen\n");

        Assert.DoesNotContain("Exception:", run.Output);
        Assert.Equal(400, (int)run.Save()["Gold"]);
        Assert.Equal(1, (int)run.Save()["TankerLevel"]);
        // Starting at the first dump keeps these checks off labels printed before the shop opened.
        string shop = run.Output.Substring(run.Output.IndexOf("[screen]"));
        Assert.Contains("CoinLabel: 400", shop);
        Assert.Contains("ConsumeProgression: 1/4", shop);
        // Only the last dump, taken after OnPlayClic, must lack the shop's gold label.
        Assert.DoesNotContain("ShopGoldLabel", run.Output.Substring(run.Output.LastIndexOf("[screen]")));
    }

    [Fact]
    public void WithoutEnoughGoldTheUpgradeIsRefusedAndTheShopStaysOpen()
    {
        GameRun run = new GameRun("{\"BotCount\": 1, \"Gold\": 50}").Do(Boot
            + "call ShopRoot.OpenShop\nwait 1\ncall BuyButton.OnClic\ncall ShopRoot.OnPlayClic\nwait 1\nscreen\n");

        Assert.DoesNotContain("Exception:", run.Output);
        Assert.Equal(50, (int)run.Save()["Gold"]);
        // A refused buy writes no TankerLevel key at all, so the lookup yields null rather than 0.
        Assert.Null(run.Save()["TankerLevel"]);
        Assert.Contains("ShopGoldLabel: 50", run.Output);
    }

    [Fact]
    public void AnOwnedSkinIsEquippedAndAnUnownedOneRefused()
    {
        // The save marks one skin key as owned. Ids 4 and 1 are selected in turn and OnBuy is
        // called on each. The single screen dump is taken while id 1 is selected.
        GameRun run = new GameRun("{\"BotCount\": 2, \"com.pelnerix.cosmobot.astrobot\": 1}").Do(Boot
            + "call SkinOpenButton.OnClic\nwait 1\ncall SkinPanelView.ForceClicOnId 4\ncall SkinRecapView.OnBuy\n"
            + "call SkinPanelView.ForceClicOnId 1\nscreen\ncall SkinRecapView.OnBuy\ncall SkinPanel.Close\nwait 1\n");

        Assert.DoesNotContain("Exception:", run.Output);
        // The equipped id stays 4 after the second OnBuy on id 1.
        Assert.Equal(4, (int)run.Save()["SkinID"]);
        Assert.Contains("EquipLabel: New skin!", run.Output);
    }

    [Fact]
    public void AChallengeRerollReplacesTheCardAndStartsTheDailyWait()
    {
        // CurentChallenge is a run of bracketed pairs, each ended by a semicolon, and the first
        // number is the challenge id. Here id 9 sits in front.
        GameRun run = new GameRun("{\"BotCount\": 3, \"StoryProgression\": 3, \"CurentChallenge\": \"[9,0];[16,0];[4,0];\"}").Do(Boot
            + "call ChallengeOpenButton.OnClic\nwait 1\nscreen\ncall ChallengeCard.OnReloadRequested\nwait 1\ncall Popup.OnPopupAdValidate\nwait 2\n");

        Assert.DoesNotContain("Exception:", run.Output);
        // The reroll passes through the ad popup. Writing NextReject is what starts the wait named
        // by the test.
        Assert.NotNull(run.Save()["NextReject"]);
        Assert.Contains("Description: CHALLENGE_009", run.Output);
        // Id 9 is gone, and the other two entries now sit at the end in their old order.
        Assert.DoesNotContain("[9,", run.Save()["CurentChallenge"].ToString());
        Assert.EndsWith("[16,0];[4,0];", run.Save()["CurentChallenge"].ToString());
    }

    [Fact]
    public void ASavedChallengeNoLongerInTheListIsReplacedAtStart()
    {
        // Id 999 is not in the challenge list, and Boot alone is enough to replace it.
        GameRun run = new GameRun("{\"BotCount\": 3, \"StoryProgression\": 3, \"CurentChallenge\": \"[999,0];[16,0];[4,0];\"}").Do(Boot);

        Assert.DoesNotContain("Exception:", run.Output);
        // The two known entries shift to the front, and a fresh entry is appended after them.
        Assert.StartsWith("[16,0];[4,0];[", run.Save()["CurentChallenge"].ToString());
    }

    [Fact]
    public void TheDailyBoxDealsItsCardsAndWaitsHalfAnHour()
    {
        // The Animator events SetClicable and RevealEnd are called directly. OnPopupAdValidate
        // accepts the ad that opens the box.
        GameRun run = new GameRun("{\"BotCount\": 3, \"StoryProgression\": 3}").Do(Boot
            + "call LootboxDailyRoot.OnClic\nwait 1\ncall LootboxPanel.SetClicable\ncall LootboxPanel.OnClic\nwait 1\n"
            + "call Popup.OnPopupAdValidate\nwait 1\ncall LootboxPanel.RevealEnd\nwait 3\nscreen\n");

        Assert.DoesNotContain("Exception:", run.Output);
        Assert.NotNull(run.Save()["lootDaily"]);
        Assert.Contains("Title: LOOTBOX_", run.Output);
        // The chrono shows the next daily box just under thirty minutes away.
        Assert.Contains("Chrono: 29:", run.Output);
        // Without the turbo purchase, two of the dealt cards keep their lock shown.
        Assert.Equal(2, LockedCards());
    }

    [Fact]
    public void APaidTurboLootBoxUnlocksItsTwoLastCards()
    {
        GameRun turbo = new GameRun("{\"BotCount\": 3, \"StoryProgression\": 3}").Do(Boot);
        // The turbo answer arrives after boot and before the box opens, so the box deals with it
        // already owned.
        Purchaser.instance.successPurchase(Purchaser.s_turboLootbox + ",order");
        turbo.Do("call LootboxDailyRoot.OnClic\nwait 1\ncall LootboxPanel.SetClicable\ncall LootboxPanel.OnClic\nwait 1\n");

        Assert.Equal(0, LockedCards());
        Assert.Equal(1, (int)turbo.Save()["turboLoot"]);
    }

    private static int LockedCards()
    {
        // Counts every LootboxCard whose Lock object is active. FindObjectsOfType returns only
        // active objects, so cards on hidden objects are not counted.
        return System.Array.FindAll(UnityEngine.Object.FindObjectsOfType<LootboxCard>(), card => card.Lock.gameObject.activeSelf).Length;
    }

    [Fact]
    public void ARealMoneyItemIsGrantedOnlyByAPaidAnswer()
    {
        // No store answer is queued on this first pass, so the flow prints cancelPurchase and
        // writes no Ads key.
        GameRun run = new GameRun("{\"BotCount\": 1, \"TankerLevel\": 1}").Do(Boot
            + "call ShopRoot.OpenShop\ncall ShopUpgradeButtonReal.OnClic\ncall BuyButton.OnClic\nwait 1\n");

        Assert.Contains("cancelPurchase", run.Output);
        Assert.Null(run.Save()["Ads"]);

        // A promo skin answer comes before the second click, and the ad-removal answer comes after
        // it.
        Purchaser.instance.successPurchase(Purchaser.s_skinLicornobotpromo + ",order");
        run.Do("call ShopUpgradeButtonReal.OnClic\ncall BuyButton.OnClic\nwait 1\n");
        Purchaser.instance.successPurchase(Purchaser.s_adCleaner + ",order");

        Assert.Equal(1, (int)run.Save()["Ads"]);
        // The promo id's answer is read back under the plain skin's save key.
        Assert.Equal(1, (int)run.Save()[Purchaser.s_skinLicornobot]);
    }

    [Fact]
    public void TheThirdTapOnDeleteSaveAndTheConfirmWipeTheSaveAndStartTheTutorial()
    {
        // Two taps on delete are not enough, and the next assert checks that no popup opened.
        GameRun run = new GameRun("{\"BotCount\": 3, \"Gold\": 5}").Do(Boot
            + "call OptionUICanvas.Open\ncall OptionDeleteSaveButton.OnClic\ncall OptionDeleteSaveButton.OnClic\nwait 1\n");

        Assert.DoesNotContain("OPEN   popupPrefab", run.Output);
        // The third tap opens the confirm popup. Validating it wipes the save and loads the
        // tutorial scene.
        run.Do("call OptionDeleteSaveButton.OnClic\nwait 1\ncall Popup.OnPopupAdValidate\nwait 3\n");

        Assert.Contains("[scene] load Tuto", run.Output);
        // Keys from the old save are removed, not reset to zero.
        Assert.Null(run.Save()["Gold"]);
        Assert.Null(run.Save()["BotCount"]);
    }

    // A run whose two coins complete a coin challenge one short: the challenge pays at game over, its star
    // levels the player up, and the level-up's box opens after a rewarded ad (Animator events by `call`).
    private const string RunToGameOver = Boot + "tap\nwait 8.75\ntap\nwait 0.6\ntap\nwait 2.7\ntap\nwait 26\n"
        + "call ChallengeViewPanel.Close\nwait 1\ncall LootboxPanel.SetClicable\ncall LootboxPanel.OnClic\nwait 1\n";
    /// <summary>
    /// ChallengeStar 2 plus the completed challenge's star gives 3. Gold 10 plus the run's two
    /// coins gives 12 before any pay.
    /// </summary>
    private const string NearlyDone = "{\"BotCount\": 3, \"StoryProgression\": 3, \"ChallengeStar\": 2, \"Gold\": 10, \"Rated\": 1, "
        + "\"CurentChallenge\": \"[4,98];[9,0];[16,0];\"}";

    [Fact]
    public void ACompletedChallengePaysAtGameOverAndItsLevelUpBoxOpensAfterAnAd()
    {
        GameRun run = new GameRun(NearlyDone).Do(RunToGameOver + "call Popup.OnPopupAdValidate\nwait 1\n"
            + "call LootboxPanel.RevealEnd\nwait 3\nscreen\ncall LootboxPanel.OnClic\nwait 1\ncall LootboxPanel.OnClose\nwait 3\nscreen\n");

        Assert.DoesNotContain("Exception:", run.Output);
        Assert.Contains("[analytics] CollectChallenge", run.Output);
        Assert.Equal(3, (int)run.Save()["ChallengeStar"]);
        // A new entry [6,0] now leads the list where the completed [4,98] stood.
        Assert.StartsWith("[6,0];", run.Save()["CurentChallenge"].ToString());
        Assert.Contains("Title: LOOTBOX_DRINK", run.Output);
        Assert.Equal(1, (int)run.Save()["Drink"]);
        Assert.Equal(1, (int)run.Save()["FuelBonus"]);
        // 12 plus 100 is the 112 also saved when the ad is refused, so that 100 is the challenge's
        // pay. The extra 2 * 50 comes only with the opened box.
        Assert.Equal(12 + 100 + 2 * 50, (int)run.Save()["Gold"]);
        // The last dump, taken after the box closes, shows the game-over screen.
        Assert.Contains("DeathReason: Lost in space", run.Output.Substring(run.Output.LastIndexOf("[screen]")));
    }

    [Fact]
    public void ARefusedAdLosesTheRunBox()
    {
        // OnCancel declines the ad, so the box closes without dealing.
        GameRun run = new GameRun(NearlyDone).Do(RunToGameOver + "call Popup.OnCancel\nwait 1\ncall LootboxPanel.OnClose\nwait 3\nscreen\n");

        Assert.DoesNotContain("Title: LOOTBOX_", run.Output);
        // Drink is written as 0 rather than left out.
        Assert.Equal(0, (int)run.Save()["Drink"]);
        // 112 is the run's 12 plus the challenge's 100, with no box gold.
        Assert.Equal(112, (int)run.Save()["Gold"]);
        Assert.Contains("DeathReason: Lost in space", run.Output.Substring(run.Output.LastIndexOf("[screen]")));
    }

    // The first two weeks of the calendar's current four-week page: the stars of each day, keyed as the calendar reads them.
    private static string CalendarSave(int firstWeekStars, int secondWeekStars, out int firstWeek)
    {
        // Steps back to the latest Saturday, counting today. Sunday (0) gives (0+1)%7 = 1 day
        // back, and Saturday (6) gives 0.
        System.DateTime saturday = System.DateTime.Now.AddDays(-(((int)System.DateTime.Now.DayOfWeek + 1) % 7));
        firstWeek = CalendarController.GetIso8601WeekOfYear(saturday);
        // Moves back by the week's place within its four-week page. For example, week 14 is 2 past
        // 12, so start lands 14 days earlier.
        System.DateTime start = saturday.AddDays(-7 * (firstWeek % 4));
        // firstWeek becomes the page's first week, e.g. 14 becomes 12.
        firstWeek -= firstWeek % 4;
        string save = "{\"BotCount\": 3, \"BestWave\": 2";
        for (int day = 0; day < 14; day++)
        {
            // Each day gets the week's total minus three per earlier day, clamped to 0..3. A total
            // of 12 gives 3,3,3,3,0,0,0, and 21 gives 3 on all seven days.
            int stars = System.Math.Min(3, System.Math.Max(0, (day < 7 ? firstWeekStars : secondWeekStars) - 3 * (day % 7)));
            string key = DailyChallengeData.GetDateKey(start.AddDays(day));
            // Each value repeats the date key, then 100, then the stars, joined by semicolons.
            save += ", \"" + key + "\": \"" + key + ";100;" + stars + "\"";
        }
        return save + "}";
    }

    [Fact]
    public void TheCalendarShowsTheWeeksStarsAndUnlocksTheFreeSkinAtNineAndThePremiumOneAtTwenty()
    {
        GameRun run = new GameRun(CalendarSave(12, 21, out int week)).Do(Boot + "call DailyChallengeUIBtn.OnClic\nwait 2\n"
            + "call DailyChallengePanel.OpenCalendar\nwait 1\nscreen\ncall CalendarWeekItem.OnClic\n"
            + "call CalendarRoot.OpenLeaderboards\nwait 1\nscreen\ncall DailyLeaderboardsPanel.Close\nwait 1\nscreen\n");

        Assert.DoesNotContain("Exception:", run.Output);
        // Both weeks are out of 21, which is seven days times three stars.
        Assert.Contains("ProgressionText: 12/21\n  WeekText: Week " + week + "\n  ProgressionText: 21/21", run.Output);
        // The indicator counts pages as week / 4 + 1 of 13. For example, week 12 shows 4/13.
        Assert.Contains("WeekIndicator: " + (week / 4 + 1) + "/13", run.Output.Substring(run.Output.LastIndexOf("[screen]")));
        string[] free = { "LootSkin001", "LootSkin002", "LootSkin003" };
        string[] premium = { Purchaser.s_skinAstrobot, Purchaser.s_skinDevilbot, Purchaser.s_skinLicornobot };
        // Skins rotate by week % 3. At 12 stars the week's free skin is granted but its premium
        // one is not.
        Assert.Equal(1, (int)run.Save()[free[week % 3]]);
        Assert.Null(run.Save()[premium[week % 3]]);

        // Clicking the second week's item, which has 21 stars, grants both skins of the next
        // rotation slot.
        System.Array.Find(UnityEngine.Object.FindObjectsOfType<CalendarWeekItem>(), item => item.WeekText.text == "Week " + (week + 1)).OnClic();
        Assert.Equal(1, (int)run.Save()[free[(week + 1) % 3]]);
        Assert.Equal(1, (int)run.Save()[premium[(week + 1) % 3]]);
    }

    [Fact]
    public void APageAYearBackMarksNoWeekAsTheCurrentOne()
    {
        // Thirteen PreviousClic steps go back 13 four-week pages, which is 52 weeks.
        new GameRun("{\"BotCount\": 3}").Do(Boot + "call DailyChallengeUIBtn.OnClic\nwait 2\ncall DailyChallengePanel.OpenCalendar\nwait 1\n"
            + string.Concat(System.Linq.Enumerable.Repeat("call CalendarController.PreviousClic\nwait 0.5\n", 13)));

        // An active SkinRoot marks the current week. No item on a page a year back may show it.
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<CalendarWeekItem>(), item => item.SkinRoot.activeSelf);
    }

    [Fact]
    public void TheDailyGameOverShowsTheNewGoldTotal()
    {
        GameRun run = new GameRun("{\"BotCount\": 1, \"Gold\": 7}").Do(Boot + "call SplashCanvas.SwitchModeDaily\nwait 3\ntap\nwait 8\ntap\nwait 16\nscreen\n");

        // Gold 7 plus the daily run's one coin prints 8. The trailing spaces are part of the label
        // text.
        Assert.Contains("coinRunText_Daily: 1 \n  CoinTotalText_Daily: 8 \n", run.Output);
    }

    [Fact]
    public void TheOptionsMuteTheMusicBusAndSwitchTheLanguageByAReload()
    {
        // Music is toggled once, and Sounds twice, so it ends back on. ChangeLangBtn is clicked
        // twice, with the screen dump between the clicks.
        GameRun run = new GameRun("{\"BotCount\": 3}").Do(Boot + "call OptionUICanvas.Open\nwait 1\ncall ToggleTap.Tap MUSIC\n"
            + "call ToggleTap.Tap SOUNDS\ncall ToggleTap.Tap SOUNDS\ncall ChangeLangBtn.OnClic\nwait 4\nscreen\ncall ChangeLangBtn.OnClic\nwait 4\n");

        Assert.Equal(0, (int)run.Save()["Music"]);
        Assert.Equal(1, (int)run.Save()["Sound"]);
        Assert.True(FMODUnity.RuntimeManager.GetBus("bus:/MUSIC").Muted);
        Assert.False(FMODUnity.RuntimeManager.GetBus("bus:/SOUND_DESIGN").Muted);
        Assert.True(UnityEngine.Object.FindObjectOfType<AudioButtonControler>().Toggle.isOn);
        Assert.Equal("FR", (string)run.Save()["Language"]);
        Assert.Contains("ShopLabel: Boutique", run.Output);
        // Counts Endless loads by splitting the output on that log line.
        Assert.Equal(2, run.Output.Split("[scene] load Endless").Length - 1);
    }
}
