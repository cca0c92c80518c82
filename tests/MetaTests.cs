using Xunit;

// Between runs: the shop, skins, challenges, loot boxes and real-money items, from the menu of a save past its first bot.
public class MetaTests
{
    private const string Boot = "wait 3\ntap\nwait 4\n";

    [Fact]
    public void GoldBuysTheFirstUpgradeAndTheShopThenCloses()
    {
        GameRun run = new GameRun("{\"BotCount\": 1, \"Gold\": 500}").Do(Boot
            + "call ShopRoot.OpenShop\nwait 1\ncall BuyButton.OnClic\nwait 3\nscreen\ncall ShopRoot.OnPlayClic\nwait 1\nscreen\n");

        Assert.DoesNotContain("Exception:", run.Output);
        Assert.Equal(400, (int)run.Save()["Gold"]);
        Assert.Equal(1, (int)run.Save()["TankerLevel"]);
        string shop = run.Output.Substring(run.Output.IndexOf("[screen]"));
        Assert.Contains("CoinLabel: 400", shop);
        Assert.Contains("ConsumeProgression: 1/4", shop);
        Assert.DoesNotContain("ShopGoldLabel", run.Output.Substring(run.Output.LastIndexOf("[screen]")));
    }

    [Fact]
    public void WithoutEnoughGoldTheUpgradeIsRefusedAndTheShopStaysOpen()
    {
        GameRun run = new GameRun("{\"BotCount\": 1, \"Gold\": 50}").Do(Boot
            + "call ShopRoot.OpenShop\nwait 1\ncall BuyButton.OnClic\ncall ShopRoot.OnPlayClic\nwait 1\nscreen\n");

        Assert.Equal(50, (int)run.Save()["Gold"]);
        Assert.Null(run.Save()["TankerLevel"]);
        Assert.Contains("ShopGoldLabel: 50", run.Output);
    }

    [Fact]
    public void AnOwnedSkinIsEquippedAndAnUnownedOneRefused()
    {
        GameRun run = new GameRun("{\"BotCount\": 2, \"com.pelnerix.cosmobot.astrobot\": 1}").Do(Boot
            + "call SkinOpenButton.OnClic\nwait 1\ncall SkinPanelView.ForceClicOnId 4\ncall SkinRecapView.OnBuy\n"
            + "call SkinPanelView.ForceClicOnId 1\nscreen\ncall SkinRecapView.OnBuy\ncall SkinPanel.Close\nwait 1\n");

        Assert.DoesNotContain("Exception:", run.Output);
        Assert.Equal(4, (int)run.Save()["SkinID"]);
        Assert.Contains("EquipLabel: New skin!", run.Output);
    }

    [Fact]
    public void AChallengeRerollReplacesTheCardAndStartsTheDailyWait()
    {
        GameRun run = new GameRun("{\"BotCount\": 3, \"StoryProgression\": 3, \"CurentChallenge\": \"[9,0];[16,0];[4,0];\"}").Do(Boot
            + "call ChallengeOpenButton.OnClic\nwait 1\nscreen\ncall ChallengeCard.OnReloadRequested\nwait 1\ncall Popup.OnPopupAdValidate\nwait 2\n");

        Assert.DoesNotContain("Exception:", run.Output);
        Assert.NotNull(run.Save()["NextReject"]);
        Assert.Contains("Description: CHALLENGE_009", run.Output);
        Assert.DoesNotContain("[9,", run.Save()["CurentChallenge"].ToString());
        Assert.EndsWith("[16,0];[4,0];", run.Save()["CurentChallenge"].ToString());
    }

    [Fact]
    public void TheDailyBoxDealsItsCardsAndWaitsHalfAnHour()
    {
        GameRun run = new GameRun("{\"BotCount\": 3, \"StoryProgression\": 3}").Do(Boot
            + "call LootboxDailyRoot.OnClic\nwait 1\ncall LootboxPanel.SetClicable\ncall LootboxPanel.OnClic\nwait 1\n"
            + "call Popup.OnPopupAdValidate\nwait 1\ncall LootboxPanel.RevealEnd\nwait 3\nscreen\n");

        Assert.DoesNotContain("Exception:", run.Output);
        Assert.NotNull(run.Save()["lootDaily"]);
        Assert.Contains("Title: LOOTBOX_", run.Output);
        Assert.Contains("Chrono: 29:", run.Output);
    }

    [Fact]
    public void ARealMoneyItemIsGrantedOnlyByAPaidAnswer()
    {
        GameRun run = new GameRun("{\"BotCount\": 1, \"TankerLevel\": 1}").Do(Boot
            + "call ShopRoot.OpenShop\ncall ShopUpgradeButtonReal.OnClic\ncall BuyButton.OnClic\nwait 1\n");

        Assert.Contains("cancelPurchase", run.Output);
        Assert.Null(run.Save()["Ads"]);

        Purchaser.instance.successPurchase(Purchaser.s_skinLicornobotpromo + ",order");
        run.Do("call ShopUpgradeButtonReal.OnClic\ncall BuyButton.OnClic\nwait 1\n");
        Purchaser.instance.successPurchase(Purchaser.s_adCleaner + ",order");

        Assert.Equal(1, (int)run.Save()["Ads"]);
        Assert.Equal(1, (int)run.Save()[Purchaser.s_skinLicornobot]);
    }

    [Fact]
    public void TheThirdTapOnDeleteSaveAndTheConfirmWipeTheSaveAndStartTheTutorial()
    {
        GameRun run = new GameRun("{\"BotCount\": 3, \"Gold\": 5}").Do(Boot
            + "call OptionUICanvas.Open\ncall OptionDeleteSaveButton.OnClic\ncall OptionDeleteSaveButton.OnClic\nwait 1\n");

        Assert.DoesNotContain("OPEN   popupPrefab", run.Output);
        run.Do("call OptionDeleteSaveButton.OnClic\nwait 1\ncall Popup.OnPopupAdValidate\nwait 3\n");

        Assert.Contains("[scene] load Tuto", run.Output);
        Assert.Null(run.Save()["Gold"]);
        Assert.Null(run.Save()["BotCount"]);
    }
}
