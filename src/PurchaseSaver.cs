/*
 * Stores purchase entitlements as ObscuredPrefs flags: ad removal, two boosts and one bool per
 * skin. The pack methods unlock several skins at once and the Has methods check that every part is
 * present. UnlockSkin also marks the skin as new in LocalSaveData.
 */
using System.Diagnostics;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class PurchaseSaver : MonoBehaviour
{
    public static bool HasAdCleaner()
	{
		// Any stored positive value counts as owned; a missing key reads as 0.
		return ObscuredPrefs.GetInt("Ads", 0) > 0.5f;
	}

    public static void BuyStartPack()
    {
        RemoveAds();
        UnlockSkin(Purchaser.s_skinAstrobot);
        UnlockSkin(Purchaser.s_skinLicornobot);
    }

    public static bool HasStarterPack()
    {
        // True only when all three parts that BuyStartPack grants are owned.
        return HasAdCleaner() && HasSkin(Purchaser.s_skinAstrobot) && HasSkin(Purchaser.s_skinLicornobot);
    }

    public static void RemoveAds()
    {
		Debug.Log("REMOVE ADS");
		ObscuredPrefs.SetInt("Ads", 1);
    }

    public static bool HasGoldBoot()
    {
        return ObscuredPrefs.GetInt("goldBoost", 0) > 0.5f;
    }

    public static void GoldBoost()
    {
        ObscuredPrefs.SetInt("goldBoost", 1);
    }

    public static bool HasTurboLoot()
    {
        return ObscuredPrefs.GetInt("turboLoot", 0) > 0.5f;
    }

    public static void TurboLoot()
    {
        ObscuredPrefs.SetInt("turboLoot", 1);
    }

    public static void UnlockSkin(string skinName)
    {
        ObscuredPrefs.SetBool(skinName, true);
        // The new-skin set ignores repeats, so unlocking twice flags the skin once.
        LocalSaveData.instance.AddNewSkin(skinName);

    }

    public static bool HasSkin(string skinName)
    {
        return ObscuredPrefs.GetBool(skinName);
    }

    public static void BuyKrosPack()
    {
        UnlockSkin(Purchaser.s_skinXelobot);
        UnlockSkin(Purchaser.s_skinIopBot);
        UnlockSkin(Purchaser.s_noxineBot);
    }

    public static bool HasKrospack()
    {
        return HasSkin(Purchaser.s_skinXelobot) && HasSkin(Purchaser.s_skinIopBot) && HasSkin(Purchaser.s_noxineBot);
    }
}
