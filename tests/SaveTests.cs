/*
 * Checks SaveManager.MergeSave against values already in ObscuredPrefs. Larger ints and floats
 * win, bools are ORed, and keys found only in the text are added. The game is booted and quit
 * first, then a bare SaveManager component is created to call MergeSave directly.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void MergeSaveKeepsTheLargerIntAndFloatAndOrsTheBools()
    {
        new GameRun().Play("quit");
        ObscuredPrefs.SetInt("Gold", 500);
        ObscuredPrefs.SetInt("BotCount", 9);
        ObscuredPrefs.SetFloat("BestRun", 0.5f);
        ObscuredPrefs.SetBool("Eyes_001", true);
        SaveManager save = new GameObject("SaveManager").AddComponent<SaveManager>();

        // Sections are type-tagged and separated by |, and an INT section may appear twice. Empty
        // STRING and DATE sections are allowed.
        save.MergeSave("INT[Gold:200][Shield:3]|INT[BotCount:12]|STRING|DATE|FLOAT[BestRun:0.75]|BOOL[Eyes_001:False][Eyes_002:True]");

        Assert.Equal(500, ObscuredPrefs.GetInt("Gold"));
        Assert.Equal(3, ObscuredPrefs.GetInt("Shield"));
        Assert.Equal(12, ObscuredPrefs.GetInt("BotCount"));
        Assert.Equal(0.75f, ObscuredPrefs.GetFloat("BestRun"));
        Assert.True(ObscuredPrefs.GetBool("Eyes_001"));
        Assert.True(ObscuredPrefs.GetBool("Eyes_002"));
    }
}
