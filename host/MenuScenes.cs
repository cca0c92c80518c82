// The menus of LevelComponent (shop, skins, loot boxes, challenges, calendar, options): what their
// prefabs hold beyond blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // The shop's pages: tab 0 must hold STARTJUMP at 2 and FUEL_TANKER at 3 (ShopRoot.OpenShop forces them).
    private static readonly UpgradeButtonType[][] ShopPages =
    {
        new[] { UpgradeButtonType.REACTOR, UpgradeButtonType.BOTTLE, UpgradeButtonType.STARTJUMP, UpgradeButtonType.FUEL_TANKER,
            UpgradeButtonType.FUEL_START, UpgradeButtonType.FUEL_AMPLI, UpgradeButtonType.REACTOR_AMPLI, UpgradeButtonType.PUNCHING_LEVEL },
        new[] { UpgradeButtonType.MAGNETOR, UpgradeButtonType.DESTRUCTOR, UpgradeButtonType.PROPULSOR, UpgradeButtonType.METEOR, UpgradeButtonType.ESQUIVATOR },
        new[] { UpgradeButtonType.BONUS_CASH, UpgradeButtonType.BONUS_DRINK, UpgradeButtonType.BONUS_SHIELD, UpgradeButtonType.BONUS_FUEL, UpgradeButtonType.BONUS_REVIVE },
    };

    // The real-money page: product and kind of each button.
    private static readonly (string, UpgradeButtonRealCurrencyType)[] ShopRealItems =
    {
        (Purchaser.s_adCleaner, UpgradeButtonRealCurrencyType.AD_CLEANER),
        (Purchaser.s_goldMultiplier, UpgradeButtonRealCurrencyType.GOLD_MULTIPLIER),
        (Purchaser.s_turboLootbox, UpgradeButtonRealCurrencyType.MEGA_LOOTBOX),
        (Purchaser.s_starterPack, UpgradeButtonRealCurrencyType.STARTER_PACK),
    };

    // Before the blanks: objects the menus need under their own names or types.
    private static void BuildMenus(CameraRoot root)
    {
        // The order of these three calls matters: BuildCalendar reads root.Skins, which
        // BuildSkinPanel sets, and SetUpMenus later reuses the ShopButton that BuildShop stores on
        // the splash canvas.
        BuildShop(root);
        BuildSkinPanel(root);
        BuildCalendar(root);
        // The same prefab is handed to the game-over canvas in SetUpMenus, so the splash and
        // game-over screens share one challenge panel prefab.
        root.SplashCanvas.ChallengePanelPrefab = Blank.Prefab(BuildChallengePanel);
        // Every options control below is parented here, so ToggleTap, added to this same object,
        // finds the audio buttons among its children.
        Transform options = Blank.Path(root.OptionUI.transform, "Panel/FixSizePanel/Cadre/CadreCenter/button").transform;
        Blank.Create<OptionDeleteSaveButton>("DeleteSave", options).gameObject.SetActive(true);
        // Each button's object is named after its type, giving "MUSIC" and "SOUNDS"; AudioControl
        // is what ToggleTap.Tap matches against.
        foreach (AudioButtonType type in new[] { AudioButtonType.MUSIC, AudioButtonType.SOUNDS })
        {
            AudioButtonControler audio = Blank.Create<AudioButtonControler>(type.ToString(), options);
            audio.AudioControl = type;
            // The Toggle assigned here is the one ToggleTap flips before calling OnClic, so it
            // must be set for a tap to work.
            audio.Toggle = audio.gameObject.AddComponent<Toggle>();
            audio.gameObject.SetActive(true);
        }
        // Added after the audio buttons are activated, because Tap uses GetComponentsInChildren
        // without includeInactive and so sees only active buttons.
        options.gameObject.AddComponent<ToggleTap>();
        // The flags, in the order of TranslationBase.LangageUsed.
        root.OptionUI.FlagRoot = Blank.Path(root.OptionUI.transform, "Panel/FixSizePanel/Cadre/Flags");
        // Each flag object is named after its code and gets that code as Lang, plus its own
        // CheckMark child.
        foreach (string lang in new[] { "FR", "EN" })
        {
            ChangeLangBtn flag = Blank.Create<ChangeLangBtn>(lang, root.OptionUI.FlagRoot.transform);
            flag.Lang = lang;
            flag.CheckMark = Blank.Path(flag.transform, "CheckMark");
            flag.gameObject.SetActive(true);
        }
        // The item banner plays over the game-over screen too (a challenge level-up's box), so it is not under the run's UI canvas.
        root.PlayerUI.ConsumeUi = Blank.Create<ItemConsumeUI>("ConsumeUi", root.transform);
        root.PlayerUI.ConsumeUi.gameObject.SetActive(true);
        // PromoManager is parented under PromoRoot, so PromoRoot must be set first.
        root.PromoRoot = Blank.Path(root.transform, "PromoRoot");
        Blank.Create<PromoManager>("PromoManager", root.PromoRoot.transform).gameObject.SetActive(true);
    }

    private static void BuildShop(CameraRoot root)
    {
        ShopRoot shop = Blank.Create<ShopRoot>("ShopCanvas", root.transform);
        root.ShopRoot = shop;
        shop.Root = Blank.Path(shop.transform, "Root");
        shop.GoldView = Blank.Create<GoldUIView>("ShopGold", shop.Root.transform);
        shop.GoldView.CoinLabel = Blank.Create<Text>("ShopGoldLabel", shop.GoldView.transform);
        shop.TabRoot = Blank.Create<ShopTabRoot>("Tabs", shop.Root.transform);
        shop.PanelRoot = Blank.Create<ShopPanelRoot>("Panels", shop.Root.transform);
        shop.PurchaseRoot = Blank.Create<PurchaseRoot>("Purchase", shop.Root.transform);
        shop.PanelRoot.PurchaseRoot = shop.PurchaseRoot;
        // The chained assignment makes the shop and its PurchaseRoot hold the same BuyButton
        // instance.
        shop.BuyButton = shop.PurchaseRoot.BuyButton = Blank.Create<BuyButton>("BuyButton", shop.PurchaseRoot.transform);
        shop.BuyButton.PriceLabel = Blank.Create<Text>("PriceLabel", shop.BuyButton.transform);
        // A refused buy flashes the gold view's graphic red.
        shop.BuyButton.GoldView = shop.GoldView.gameObject;
        // The Image added here is the graphic on the object handed to BuyButton.GoldView above.
        shop.GoldView.gameObject.AddComponent<Image>();
        shop.BuyButton.ConsumUI = Blank.Create<ItemConsumeUI>("ItemConsume", shop.transform);
        shop.BuyButton.ConsumUI.ProgressionLabel = Blank.Create<Text>("ConsumeProgression", shop.BuyButton.ConsumUI.transform);
        // The loop runs one page past ShopPages: with ShopPages.Length 3, pages 0 to 2 get upgrade
        // buttons and page 3 gets the real-money buttons, giving four tabs cast to ShopPageType
        // values 0 to 3.
        for (int page = 0; page <= ShopPages.Length; page++)
        {
            ShopTabButton tab = Blank.Create<ShopTabButton>("Tab" + page, shop.TabRoot.transform);
            tab.PanelToActivate = Blank.Create<ShopPanel>("Page" + page, shop.PanelRoot.transform);
            // The cast ties page order to the ShopPageType enum, so a reorder of ShopPages or of
            // the enum must be matched on both sides.
            tab.PanelToActivate.PageType = (ShopPageType)page;
            if (page < ShopPages.Length)
            {
                foreach (UpgradeButtonType type in ShopPages[page])
                {
                    // Each upgrade button is named after its type, and its Type is set from the
                    // same ShopPages entry.
                    Blank.Create<ShopUpgradeButton>(type.ToString(), tab.PanelToActivate.transform).Type = type;
                }
            }
            else
            {
                // The buttons follow the order of ShopRealItems, each getting its product string
                // and kind.
                foreach ((string product, UpgradeButtonRealCurrencyType type) in ShopRealItems)
                {
                    ShopUpgradeButtonReal real = Blank.Create<ShopUpgradeButtonReal>(type.ToString(), tab.PanelToActivate.transform);
                    real.ItemPackage = product;
                    real.RealType = type;
                }
            }
        }
        // The true argument includes inactive objects, so every object under the shop, including
        // the root itself, ends up active; this runs only after all children exist.
        foreach (Transform child in shop.GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.SetActive(true);
        }
        // The shop button sits under the splash Panel, outside the shop hierarchy, so the loop
        // above does not reach it and it is activated on its own.
        ToShopButton toShop = Blank.Create<ToShopButton>("ShopButton", Blank.Path(root.SplashCanvas.transform, "Panel").transform);
        toShop.ShopRoot = shop;
        toShop.playerUI = root.PlayerUI;
        toShop.gameObject.SetActive(true);
        root.SplashCanvas.ShopButton = toShop;
    }

    // The skin panel: tab 0 the skins, tab 1 the eyes, each a scrolled list cloned from a template under its Content.
    private static void BuildSkinPanel(CameraRoot root)
    {
        SkinPanel panel = Blank.Create<SkinPanel>("SkinCanvas", root.transform);
        // Root and splash canvas hold the same SkinPanel, which BuildCalendar later reads through
        // root.Skins.
        root.Skins = root.SplashCanvas.Skins = panel;
        panel.StartCanvas = Blank.Path(root.SplashCanvas.transform, "Panel");
        panel.TabRoot = Blank.Create<ShopTabRoot>("Tabs", panel.transform);
        panel.PanelRoot = Blank.Create<ShopPanelRoot>("Panels", panel.transform);
        panel.SkinPanelView = Blank.Create<SkinPanelView>("SkinPanelView", panel.PanelRoot.transform);
        panel.SkinPanelView.PageType = ShopPageType.SKIN;
        // The template view is created inside the list's Content, which ScrollContent also wires
        // as the ScrollRect's content.
        panel.SkinPanelView.ViewPrefab = Blank.Create<SkinUIView>("SkinView", ScrollContent(panel.SkinPanelView));
        panel.EyePanelView = Blank.Create<ExpressionPanelView>("EyePanelView", panel.PanelRoot.transform);
        panel.EyePanelView.PageType = ShopPageType.EXPRESSION;
        panel.EyePanelView.ViewPrefab = Blank.Create<EyeUIView>("EyeView", ScrollContent(panel.EyePanelView));
        // Tab order sets tab 0 to the skins and tab 1 to the eyes.
        Blank.Create<ShopTabButton>("SkinTab", panel.TabRoot.transform).PanelToActivate = panel.SkinPanelView;
        Blank.Create<ShopTabButton>("EyeTab", panel.TabRoot.transform).PanelToActivate = panel.EyePanelView;
        panel.RecapView = Blank.Create<SkinRecapView>("Recap", panel.transform);
        panel.RecapView.BuyButton = Blank.Create<Button>("EquipButton", panel.RecapView.transform);
        panel.RecapView.BuyButton.gameObject.AddComponent<Image>();
        panel.RecapView.PriceLabel = Blank.Create<Text>("EquipLabel", panel.RecapView.transform);
        panel.RecapView.BotName = Blank.Create<Text>("BotName", panel.RecapView.transform);
        // The skin panel gets its own PurchaseRoot, separate from the shop's.
        panel.PanelRoot.PurchaseRoot = Blank.Create<PurchaseRoot>("NoPurchase", panel.transform);
        panel.CompletionText = Blank.Create<Text>("CompletionText", panel.transform);
        foreach (Transform child in panel.GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.SetActive(true);
        }
        // Like the shop button, this opener sits on the splash Panel outside the panel hierarchy,
        // so it is activated by hand.
        SkinOpenButton open = Blank.Create<SkinOpenButton>("SkinButton", panel.StartCanvas.transform);
        open.Panel = panel;
        open.gameObject.SetActive(true);
    }

    // The daily panel's calendar: the week template sits in the week list (the calendar clones it beside itself
    // and hides it); the week rewards are the skin panel's skins.
    private static void BuildCalendar(CameraRoot root)
    {
        root.DailySplash = Blank.Create<DailyChallengePanel>("DailySplash", root.transform);
        root.DailySplash.CalendarRoot = Blank.Create<CalendarRoot>("CalendarRoot", root.DailySplash.transform);
        CalendarController calendar = Blank.Create<CalendarController>("Calendar", root.DailySplash.CalendarRoot.transform);
        root.DailySplash.CalendarRoot.CalendarController = calendar;
        // This depends on BuildSkinPanel having run first; otherwise root.Skins is unset here.
        calendar.SkinRoot = root.Skins.SkinPanelView;
        calendar.WeekPanel = Blank.Create<CanvasGroup>("WeekPanel", calendar.transform);
        calendar.VerticalGrid = Blank.Create<VerticalLayoutGroup>("Weeks", calendar.WeekPanel.transform);
        // The week template is the first child of the Weeks layout group.
        calendar.WeekPrefab = Blank.Create<CalendarWeekItem>("Week", calendar.VerticalGrid.transform);
        // Activates everything under DailySplash, including the week template.
        foreach (Transform child in root.DailySplash.GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.SetActive(true);
        }
    }

    private static Transform ScrollContent(Component view)
    {
        // The cast needs Content to carry a RectTransform; a plain Transform would throw
        // InvalidCastException.
        RectTransform content = (RectTransform)Blank.Path(view.transform, "Content").transform;
        // The view must already have a ScrollRect; if it does not, GetComponent yields null and
        // this assignment throws.
        view.GetComponent<ScrollRect>().content = content;
        return content;
    }

    // The challenge panel (prefab): three cards and the level's star row.
    private static ChallengeViewPanel BuildChallengePanel()
    {
        ChallengeViewPanel panel = Blank.Create<ChallengeViewPanel>("ChallengeCanvas");
        panel.ChallengeRoot = Blank.Create<ChallengeUIRoot>("ChallengeRoot", panel.transform);
        // The level row gets 20 stars, while each of the three cards below gets 5.
        panel.ChallengeRoot.StarRoot = Stars(panel.ChallengeRoot.transform, 20);
        for (int i = 0; i < 3; i++)
        {
            ChallengeCard card = Blank.Create<ChallengeCard>("Card" + i, panel.ChallengeRoot.transform);
            card.StarRoot = Stars(card.transform, 5);
            card.gameObject.SetActive(true);
        }
        panel.ChallengeRoot.gameObject.SetActive(true);
        // The component is looked up on the object that Blank.Finish returns, not taken from the
        // local panel variable.
        return Blank.Finish(panel.gameObject).GetComponent<ChallengeViewPanel>();
    }

    private static GameObject Stars(Transform parent, int count)
    {
        // The stars are named Star0 to Star{count-1} under a child called "Stars", which is what
        // is returned and stored as StarRoot.
        GameObject stars = Blank.Path(parent, "Stars");
        for (int i = 0; i < count; i++)
        {
            Blank.Create<ChallengeStarUI>("Star" + i, stars.transform).gameObject.SetActive(true);
        }
        return stars;
    }

    // The loot box panel (prefab): six cards, four dealt open (six with the turbo loot box).
    private static LootboxPanel BuildLootboxPanel()
    {
        LootboxPanel panel = Blank.Create<LootboxPanel>("LootboxCanvas");
        panel.Lootbox = Blank.Create<LootboxUI>("Lootbox", panel.transform);
        panel.Lootbox.CardRoot = Blank.Path(panel.Lootbox.transform, "Cards");
        // All six cards are created and activated; the panel's own code decides how many are
        // dealt.
        for (int i = 0; i < 6; i++)
        {
            Blank.Create<LootboxCard>("Card" + i, panel.Lootbox.CardRoot.transform).gameObject.SetActive(true);
        }
        panel.Lootbox.gameObject.SetActive(true);
        return Blank.Finish(panel.gameObject).GetComponent<LootboxPanel>();
    }

    // The end credits (pattern prefab): a row per entry cloned from the template row, a drifting dead bot per entry
    // with a bot, and the band at its foot that ends the run (the bot, rising slowly, reaches it before its oxygen runs out).
    private static PatternInfo BuildCreditPattern()
    {
        PatternInfo pattern = Blank.Create<PatternInfo>("CreditPattern");
        pattern.EndTarget = Blank.Path(pattern.transform, "EndTarget").transform;
        // The end target is 60 units above the pattern's origin and the end trigger 5 below it, so
        // the run ends 65 units under the target.
        pattern.EndTarget.localPosition = new Vector3(0, 60, 0);
        CreditControler credits = Blank.Create<CreditControler>("Credits", pattern.transform);
        credits.EntryPrefab = Blank.Create<CreditVisualEntry>("Entry", Blank.Path(credits.transform, "Rows").transform);
        credits.EntryPrefab.JobText = Blank.Create<Text>("JobText", credits.EntryPrefab.transform);
        credits.EntryPrefab.NameText = Blank.Create<Text>("NameText", credits.EntryPrefab.transform);
        credits.dead = Resources.Load<Deadbot>("LocalData/Deadbot");
        // Five entries: two titles with no identity, and two of the three credited entries carry a
        // BotVisual, so two entries get a drifting dead bot.
        credits.entries = new List<CreditEntry>
        {
            new CreditEntry { Job = "CREDITS", IsTitle = true },
            new CreditEntry { Job = "Game design and code", Identity = "The developers", BotVisual = new Sprite() },
            new CreditEntry { Job = "Art", Identity = "The artists" },
            new CreditEntry { Job = "Music and sound", Identity = "The composers", BotVisual = new Sprite() },
            new CreditEntry { Job = "Thank you for playing!", IsTitle = true },
        };
        EndCreditTrigger end = Blank.Create<EndCreditTrigger>("EndCredit", pattern.transform);
        end.transform.localPosition = new Vector3(0, -5, 0);
        // The band is 200 wide by 2 tall, about as wide as the credits and thin enough to act as a
        // line.
        Blank.Trigger(end, new Vector2(200, 2));
        // Activates every object in the pattern, including the entry template and the end trigger.
        foreach (Transform child in pattern.GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.SetActive(true);
        }
        return Blank.Finish(pattern.gameObject).GetComponent<PatternInfo>();
    }

    // After the blanks, before the menus wake: data and links between the menus.
    private static void SetUpMenus(CameraRoot root)
    {
        // This is the prefab built in BuildMenus, so BuildMenus must already have run.
        root.GameOverCanvas.Challenge = root.SplashCanvas.ChallengePanelPrefab;
        // The chained assignment gives the game-over canvas and the daily box one shared loot box
        // prefab.
        root.GameOverCanvas.LootPanelPrefab = root.SplashCanvas.DailyBox.LootPanelPrefab = Blank.Prefab(BuildLootboxPanel);
        // This reuses the ToShopButton that BuildShop stored on the splash canvas.
        root.SplashCanvas.DailyBox.ShopButton = root.SplashCanvas.ShopButton;
        // The calendar canvas's share button (beside the old one its Awake hides) takes its shot from the main camera's render.
        root.DailySplash.CalendarRoot.gameObject.name = "CalendarCanvas";
        Transform cadre = Blank.Path(root.DailySplash.CalendarRoot.Panel.transform, "FixSizePanel/Cadre").transform;
        Blank.Path(cadre, "FBButton (1)");
        FacebookButton share = Blank.Create<FacebookButton>("FBButton", cadre);
        share.button = share.gameObject.AddComponent<Button>();
        share.TweenTarget = share.gameObject;
        // CameraRenderMethod is added to the main camera itself, not to the button.
        share.CameraRenderTools = root.mainCamera.gameObject.AddComponent<CameraRenderMethod>();
        share.gameObject.SetActive(true);
    }
}

// What a tap on an options toggle does in uGUI: the Toggle flips, then its onValueChanged runs the
// AudioButtonControler.OnClic wired to it in the inspector.
public class ToggleTap : MonoBehaviour
{
    /// <summary>
    /// Each active AudioButtonControler under this object whose AudioControl equals type is flipped
    /// and then notified. Two buttons with the same type would both toggle, and no match does
    /// nothing.
    /// </summary>
    public void Tap(AudioButtonType type)
    {
        foreach (AudioButtonControler button in GetComponentsInChildren<AudioButtonControler>())
        {
            if (button.AudioControl == type)
            {
                button.Toggle.isOn = !button.Toggle.isOn;
                button.OnClic();
            }
        }
    }
}
