/*
 * Registers in-app products with Unity Purchasing and turns a completed purchase into game rewards
 * through PurchaseSaver. Start stores the object in the static instance, keeps it alive across
 * scene loads and begins initialisation. Purchases are started through PayUtils.doPayment. Success
 * comes back either as ProcessPurchase from the store listener, or as successPurchase or
 * restorePurchaser carrying a comma-separated callback string. Both success paths map promo IDs to
 * their base ID and then reward by exact ID match. A "Purchassing" scene is loaded additively for
 * restore and unloaded when a purchase completes or fails.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class Purchaser : MonoBehaviour, IStoreListener {

    /// <summary>
    /// Assigned in Start rather than Awake, so it stays null until this object's first frame, and a
    /// later Purchaser overwrites it.
    /// </summary>
    public static Purchaser instance;
    
    /// <summary>
    /// Reset to false when ProcessPurchase completes or OnPurchaseFailed runs.
    /// </summary>
    public bool IsBuying = false;
    /// <summary>
    /// A one-shot callback: each success path calls it once and then clears it, so it cannot fire
    /// again for a later purchase.
    /// </summary>
    public Action OnPurchaseCompleteAction;

    //Premium Kind Of IAP
    public static string s_starterPack = "com.pelnerix.cosmobot.starterpack";
    public static string s_adCleaner = "com.pelnerix.cosmobot.adcleaner";
    public static string s_goldMultiplier = "com.pelnerix.cosmobot.goldmultiplier";
    public static string s_turboLootbox = "com.pelnerix.cosmobot.turbolootbox";
    public static string s_KrosPack = "com.pelnerix.cosmobot.krosmozpack";


    //Buyable premium cosmetics
    public static string s_skinAstrobot = "com.pelnerix.cosmobot.astrobot";
    public static string s_skinDevilbot = "com.pelnerix.cosmobot.devilbot";
    public static string s_skinLicornobot = "com.pelnerix.cosmobot.licornobot2";
    public static string s_skinMegabot = "com.pelnerix.cosmobot.megabot";
    public static string s_skinMetalbot = "com.pelnerix.cosmobot.metalbot";
    public static string s_skinLapinobot = "com.pelnerix.cosmobot.lapinobot";
    public static string s_skinBlindobot = "com.pelnerix.cosmobot.blindobot";
    public static string s_skinRocketbot = "com.pelnerix.cosmobot.rocketbot";
    public static string s_skindivino = "com.pelnerix.cosmobot.divinobot";
    public static string s_skinGoldobot = "com.pelnerix.cosmobot.goldobot";
    public static string s_skinMetrobot = "com.pelnerix.cosmobot.metrobot";
    public static string s_skinXelobot = "com.pelnerix.cosmobot.xelobot";
    public static string s_skinIopBot = "com.pelnerix.cosmobot.iopbot";
    public static string s_noxineBot = "com.pelnerix.cosmobot.noxinebot";

    //Sales items
    public static string s_adCleanerpromo = "com.pelnerix.cosmobot.adcleanerpromo";
    public static string s_goldMultiplierpromo = "com.pelnerix.cosmobot.goldmultiplierpromo";
    public static string s_turboLootboxpromo = "com.pelnerix.cosmobot.turbolootboxpromo";
    public static string s_skinAstrobotpromo = "com.pelnerix.cosmobot.astrobotpromo";
    public static string s_skinDevilbotpromo = "com.pelnerix.cosmobot.devilbotpromo";
    public static string s_skinLicornobotpromo = "com.pelnerix.cosmobot.licornobotpromo";
    public static string s_skinMegabotpromo = "com.pelnerix.cosmobot.megabotpromo";
    public static string s_skinMetalbotpromo = "com.pelnerix.cosmobot.metalbotpromo";
    public static string s_skinLapinobotpromo = "com.pelnerix.cosmobot.lapinobotpromo";
    public static string s_skinBlindobotpromo = "com.pelnerix.cosmobot.blindobotpromo";
    public static string s_skinRocketbotpromo = "com.pelnerix.cosmobot.rocketbotpromo";

    /// <summary>
    /// Holds only the base skin IDs, never promo IDs. It is built in InitializePurchasing, so
    /// IsSkin, ProcessPurchase and BuyProductSuccess throw NullReferenceException if they run
    /// before Start.
    /// </summary>
    List<string> m_skinList;

    public BuyButton buyButton;

    void Start()
    {
        instance = this;
        // Keeps the store listener alive across scene changes, because store callbacks can arrive
        // after the scene that started a purchase is gone.
        DontDestroyOnLoad(gameObject);
        InitializePurchasing(); 
    }

    public void InitializePurchasing() 
    {
        Debug.Log("Initialise Purchase");

        // The null check stops repeated calls from adding each skin twice.
        if (m_skinList == null)
        {
            m_skinList = new List<string>();
            m_skinList.Add(s_skinAstrobot);
            m_skinList.Add(s_skinBlindobot);
            m_skinList.Add(s_skinDevilbot);
            m_skinList.Add(s_skinLapinobot);
            m_skinList.Add(s_skinLicornobot);
            m_skinList.Add(s_skinMegabot);
            m_skinList.Add(s_skinMetalbot);
            m_skinList.Add(s_skinRocketbot);
            m_skinList.Add(s_skindivino);
            m_skinList.Add(s_skinGoldobot);
            m_skinList.Add(s_skinMetrobot);
            m_skinList.Add(s_skinXelobot);
            m_skinList.Add(s_skinIopBot);
            m_skinList.Add(s_noxineBot);
        }

        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }
        var module = StandardPurchasingModule.Instance();

        // Create a builder, first passing in a suite of Unity provided stores.
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(s_starterPack, ProductType.NonConsumable);
        builder.AddProduct(s_adCleaner, ProductType.NonConsumable);
        builder.AddProduct(s_goldMultiplier, ProductType.NonConsumable);
        builder.AddProduct(s_turboLootbox, ProductType.NonConsumable);
        builder.AddProduct(s_KrosPack, ProductType.NonConsumable);

        // Each of the fourteen skin IDs in m_skinList is also registered with the store.
        builder.AddProduct(s_skinAstrobot, ProductType.NonConsumable);
        builder.AddProduct(s_skinBlindobot, ProductType.NonConsumable);
        builder.AddProduct(s_skinDevilbot, ProductType.NonConsumable);
        builder.AddProduct(s_skinLapinobot, ProductType.NonConsumable);
        builder.AddProduct(s_skinLicornobot, ProductType.NonConsumable);
        builder.AddProduct(s_skinMegabot, ProductType.NonConsumable);
        builder.AddProduct(s_skinMetalbot, ProductType.NonConsumable);
        builder.AddProduct(s_skinRocketbot, ProductType.NonConsumable);
        builder.AddProduct(s_skindivino, ProductType.NonConsumable);
        builder.AddProduct(s_skinGoldobot, ProductType.NonConsumable);
        builder.AddProduct(s_skinMetrobot, ProductType.NonConsumable);
        builder.AddProduct(s_skinXelobot, ProductType.NonConsumable);
        builder.AddProduct(s_skinIopBot, ProductType.NonConsumable);
        builder.AddProduct(s_noxineBot, ProductType.NonConsumable);

        //Add promo items
        builder.AddProduct(s_adCleanerpromo, ProductType.NonConsumable);
        // Promo products are registered under their own IDs, and the success paths map them back
        // to base IDs before granting anything.
        builder.AddProduct(s_goldMultiplierpromo, ProductType.NonConsumable);
        builder.AddProduct(s_turboLootboxpromo, ProductType.NonConsumable);
        builder.AddProduct(s_skinAstrobotpromo, ProductType.NonConsumable);
        builder.AddProduct(s_skinBlindobotpromo, ProductType.NonConsumable);
        builder.AddProduct(s_skinDevilbotpromo, ProductType.NonConsumable);
        builder.AddProduct(s_skinLapinobotpromo, ProductType.NonConsumable);
        builder.AddProduct(s_skinLicornobotpromo, ProductType.NonConsumable);
        builder.AddProduct(s_skinMegabotpromo, ProductType.NonConsumable);
        builder.AddProduct(s_skinMetalbotpromo, ProductType.NonConsumable);
        builder.AddProduct(s_skinRocketbotpromo, ProductType.NonConsumable);

        Debug.Log("Product Add");
        // Initialisation is asynchronous, and its outcome arrives later at OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// A promo skin ID returns false here, because only base IDs are in the list.
    /// </summary>
    public bool IsSkin(string product)
    {
        return m_skinList.Contains(product);
    }

    bool IsInitialized()
    {
        return false;
    }

    public bool IsReady()
    {
        return IsInitialized();
    }

    public string GetPricefor(string productId)
    {
        // Lowercasing before the exact comparison lets mixed-case IDs match the three listed
        // products. Any other ID gets "-".
        productId = productId.ToLower();

        if (productId == s_goldMultiplier)
        {
            return "¥6.00";
        }

        if (productId == s_turboLootbox)
        {
            return "¥6.00";
        }

        if (productId == s_adCleaner)
        {
            return "¥6.00";
        }

        return "-";
    }

    public float GetfloatPricefor(string productId)
    {
        productId = productId.ToLower();

        IsInitialized();

        return 0;
    }

    public void BuyProductID(string productId)
    {
        // Hands the ID to PayUtils.doPayment and returns without waiting. No reward is granted
        // here.
        PayUtils.doPayment(productId);

        Debug.Log("--- " + gameObject.name + productId);
    }

    //
    // --- Restore Purchases
    //

    public void CallRestorePurchases()
    {
        Debug.Log("Try Restore Pruchase");
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            SceneManager.UnloadSceneAsync("Purchassing");
            return;

        }
        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ShopPurchasePopup reads this string in Awake and clears it, so the popup shows this
            // text instead of its default.
            LocalSaveData.instance.PurchaseString = "RESTORE_PURCHASE";

            // The additive load keeps the current scene loaded underneath the purchase popup.
            SceneManager.LoadScene("Purchassing", LoadSceneMode.Additive);

            Debug.Log("RestorePurchases started ...");
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            SceneManager.UnloadSceneAsync("Purchassing");
            LocalSaveData.instance.PurchaseString = string.Empty;
        }
        SceneManager.UnloadSceneAsync("Purchassing");
    }
    //
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing.
        Debug.Log("OnInitialized: PASS");
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        // Removes the purchase popup scene so the player is not left on it after a failed setup.
        SceneManager.UnloadSceneAsync("Purchassing");
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));


        // Rewards are keyed on the store's product definition id.
        string realID = args.purchasedProduct.definition.id;

        if (realID.Contains("promo"))
        {
            // Promo IDs end in the five characters "promo", which Substring strips:
            // "...metalbotpromo" becomes "...metalbot". The licornobot promo is mapped explicitly
            // because its base ID ends in "licornobot2", not "licornobot".
            realID = realID == s_skinLicornobotpromo ? s_skinLicornobot : realID.Substring(0, realID.Length - 5);
        }

        // Each check is a separate if using ordinal, case-sensitive comparison. All the IDs are
        // distinct, so at most one reward branch matches.
        if (String.Equals(realID, s_starterPack, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PurchaseSaver.BuyStartPack();
        }

        if (String.Equals(realID, s_KrosPack, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PurchaseSaver.BuyKrosPack();
        }

        if (String.Equals(realID, s_adCleaner, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PurchaseSaver.RemoveAds();
        }

        if (String.Equals(realID, s_adCleanerpromo, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PurchaseSaver.RemoveAds();
        }

        if (String.Equals(realID, s_goldMultiplier, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PurchaseSaver.GoldBoost();

        }
        if (String.Equals(realID, s_goldMultiplierpromo, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PurchaseSaver.GoldBoost();

        }
        if (String.Equals(realID, s_turboLootbox, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PurchaseSaver.TurboLoot();
        }

        if (String.Equals(realID, s_turboLootboxpromo, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PurchaseSaver.TurboLoot();
        }



        // Skins are unlocked under the base ID, so buying a skin and buying its promo unlock the
        // same skin.
        if (m_skinList.Contains(realID))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PurchaseSaver.UnlockSkin(realID);
        }


        if (OnPurchaseCompleteAction != null)
        {
            OnPurchaseCompleteAction();
            // Cleared right after the call, so it runs once for this purchase only.
            OnPurchaseCompleteAction = null;
        }

        Debug.Log("TryUnloadScene");
        

        // Cleared before the popup is unloaded.
        IsBuying = false;

        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            // Unloads only if a scene named "Purchassing" is currently loaded, and scenes that are
            // not loaded are skipped.
            if (SceneManager.GetSceneAt(i).name == "Purchassing")
            {
                SceneManager.UnloadSceneAsync("Purchassing");
            }
        }

        // Complete tells Unity Purchasing that the purchase is fully handled, so it is not
        // delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Unloads the popup and clears IsBuying, but OnPurchaseCompleteAction is left set for a
        // later success.
        SceneManager.UnloadSceneAsync("Purchassing");
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        IsBuying = false;
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    public bool IsBuyableItem(string productId)
    {
        return false;
    }

    public void restorePurchaser(string callback)
    {
        Debug.LogWarning("Purchaser.restorePurchaser " + callback);

        // Only the first comma-separated field is used as the product ID. For example, "id,token"
        // gives "id", and a string without commas is used whole.
        string[] result = callback.Split(',');

        BuyProductSuccess(result[0]);
    }

    public void successPurchase(string callback)
    {
        Debug.LogWarning("Purchaser.successPurchase " + callback);

        string[] result = callback.Split(',');
        BuyProductSuccess(result[0]);
    }

    public void failPurchase(string callback)
    {
        // Only logs. IsBuying, OnPurchaseCompleteAction and the popup scene are left untouched.
        Debug.LogWarning("Purchaser.failPurchase " + callback);
        callback.Split('_');
    }
    public void cancelPurchase(string callback)
    {
        // Only logs, in the same way as failPurchase.
        Debug.LogWarning("Purchaser.cancelPurchase " + callback);
        callback.Split('_');
    }

    public void BuyProductSuccess(string productId)
    {

        // Uses the same promo mapping and reward checks as ProcessPurchase, but does not log,
        // clear IsBuying or unload the popup scene.
        string realID = productId;

        if (realID.Contains("promo"))
        {
            realID = realID == s_skinLicornobotpromo ? s_skinLicornobot : realID.Substring(0, realID.Length - 5);
        }

        if (String.Equals(realID, s_starterPack, StringComparison.Ordinal))
        {
            PurchaseSaver.BuyStartPack();
        }

        if (String.Equals(realID, s_KrosPack, StringComparison.Ordinal))
        {
            PurchaseSaver.BuyKrosPack();
        }

        if (String.Equals(realID, s_adCleaner, StringComparison.Ordinal))
        {
            PurchaseSaver.RemoveAds();
        }


        if (String.Equals(realID, s_adCleanerpromo, StringComparison.Ordinal))
        {
            PurchaseSaver.RemoveAds();
        }

        if (String.Equals(realID, s_goldMultiplier, StringComparison.Ordinal))
        {
            PurchaseSaver.GoldBoost();
        }

        if (String.Equals(realID, s_goldMultiplierpromo, StringComparison.Ordinal))
        {
            PurchaseSaver.GoldBoost();
        }

        if (String.Equals(realID, s_turboLootbox, StringComparison.Ordinal))
        {
            PurchaseSaver.TurboLoot();
        }

        if (String.Equals(realID, s_turboLootboxpromo, StringComparison.Ordinal))
        {
            PurchaseSaver.TurboLoot();
        }

        if (m_skinList.Contains(realID))
        {
            PurchaseSaver.UnlockSkin(realID);
        }

        if (OnPurchaseCompleteAction != null)
        {
            OnPurchaseCompleteAction();
            // Cleared after the call, as in ProcessPurchase, so the callback fires once.
            OnPurchaseCompleteAction = null;
        }
    }
}
