/*
 * Each test calls Fresh to clear engine state and point persistent data at a new temp folder,
 * builds the object it checks on a new GameObject, runs that object's check and then reads whether
 * CommonError's dialog opened. The stage test reads every stage through DataManager. The catalogue
 * tests fill a DataEditor from Resources, run its hash check on the shipped data and on data with
 * one price changed. The last test checks that Compare gives opposite signs when two items swap
 * places. The Engine collection keeps xUnit from running these tests in parallel with others in
 * that collection, since they share that reset state.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The shipped data (src/Resources) against the game's own checks: the stage table against
/// DataManager/StageData.ValidCheck, the item catalogues against DataEditor.ValidCheck and sdhn.
/// </summary>
[Collection("Engine")]
public class DataTests
{
    static void Fresh()
    {
        Engine.Reset();
        // The Guid in "N" format is 32 hex digits without hyphens, so each call gets its own
        // folder and no test reads files another test wrote.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "datatests-" + Guid.NewGuid().ToString("N"));
    }

    /// <summary>The scene's DataEditor: its arrays filled from their Resources paths.</summary>
    static DataEditor SceneDataEditor()
    {
        var editor = new GameObject("DataEditor").AddComponent<DataEditor>();
        editor.dataTankAsItems = Resources.LoadAll<DataTankAsItem>("DataItem/Tank");
        editor.dataDrones = Resources.LoadAll<DataWeaponItem>("DataItem/Dron");
        editor.dataMainWeapons = Resources.LoadAll<DataWeaponItem>("DataItem/MainGun");
        editor.dataSubWeapons = Resources.LoadAll<DataWeaponItem>("DataItem/Sub1");
        editor.dataHiddenSlot = Resources.LoadAll<DataWeaponItem>("HiddenItem");
        // The Coin folder is loaded twice and split on buyType: Ads items go to dataAds here,
        // every other coin item goes to dataCoinInShop below, so each coin item lands in exactly
        // one array.
        editor.dataAds = Resources.LoadAll<DataItem>("DataItem/Coin").Where(d => d.buyType == BuyType.Ads).ToArray();
        editor.dataCash = Resources.LoadAll<DataItem>("DataItem/Cash");
        editor.dataCoinInLottery = Resources.LoadAll<DataItem>("LotteryReward");
        editor.dataCoinForRank = Resources.LoadAll<DataItem>("RankReward");
        editor.dataCoinInShop = Resources.LoadAll<DataItem>("DataItem/Coin").Where(d => d.buyType != BuyType.Ads).ToArray();
        editor.dataCoinInRoulette = Resources.LoadAll<DataItem>("DataItem/Roulette");
        return editor;
    }

    /// <summary>
    /// The tests treat an open CommonError dialog as a failed check.
    /// </summary>
    static bool ErrorShown => AlsaVo.CommonError.Instance.IsOpen;

    [Fact]
    public void StageTableLoadsAndPassesTheRangeCheck()
    {
        Fresh();
        var manager = new GameObject("DataManager").AddComponent<DataManager>();

        int count = manager.GetStageCount();
        // Stages are read by index from 0 to count - 1, so a count of 5 reads indexes 0 to 4.
        var stages = Enumerable.Range(0, count).Select(manager.GetStageData).ToList();
        // Every line parsed to its last column, and the last boss (boss_Index 3) comes at the final stage only.
        Assert.All(stages, s => Assert.True(s.boss_RewardCoin > 0));
        // FindIndex returns the first match, so equality with count - 1 means no earlier stage has
        // boss_Index 3; with no match it returns -1 and the assertion fails too.
        int lastBoss = stages.FindIndex(s => s.boss_Index == 3);
        Assert.Equal(count - 1, lastBoss);

        manager.ValidCheck();

        Assert.False(ErrorShown);
    }

    [Fact]
    public void ShippedCataloguesMatchTheStaticDataHash()
    {
        Fresh();
        var editor = SceneDataEditor();

        editor.ValidCheck();

        // On a mismatch the message carries the hash of the current catalogues (README: remaking sdhn).
        string hash = (string)typeof(DataEditor).GetMethod("CreateHash", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, null);
        Assert.False(ErrorShown, "static-data hash differs from src/Resources/sdhn.txt; current SDHN[" + hash + "]");
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)] // an element before the last counts as well
    public void AChangedPriceFailsTheStaticDataCheck(bool last)
    {
        Fresh();
        var editor = SceneDataEditor();
        (last ? editor.dataCoinInShop.Last() : editor.dataCoinInShop.First()).needDiaForBuyArray[0] += 1;

        // With one price raised by 1, for example from 100 to 101, the catalogue hash no longer
        // matches and the check must open the error dialog.
        editor.ValidCheck();

        Assert.True(ErrorShown);
        Assert.Equal("INVALID DATA", AlsaVo.CommonError.Instance.textTitle.text);
    }

    [Fact]
    public void ShopOrderIsTheSameWhicheverItemIsComparedFirst()
    {
        Fresh();
        DataItem ads = Resources.Load<DataItem>("DataItem/Coin/coin0_ads"), dia = Resources.Load<DataItem>("DataItem/Coin/coin1_dia");
        DataItem cash = Resources.Load<DataItem>("DataItem/Cash/cash0");
        Assert.Equal(0, ads.Compare(ads));
        // An ads coin item sorts before a dia coin item, so Compare gives -1.
        Assert.Equal(-1, ads.Compare(dia));
        // Only signs are compared: if cash.Compare(dia) gave 2, dia.Compare(cash) must be
        // negative.
        Assert.Equal(-Math.Sign(cash.Compare(dia)), Math.Sign(dia.Compare(cash)));

        // These items have only buyType set, so the weapon Compare is exercised without loading
        // any asset.
        var adsWeapon = ScriptableObject.CreateInstance<DataWeaponItem>();
        var diaWeapon = ScriptableObject.CreateInstance<DataWeaponItem>();
        var lotteryWeapon = ScriptableObject.CreateInstance<DataWeaponItem>();
        adsWeapon.buyType = BuyType.Ads;
        diaWeapon.buyType = BuyType.Dia;
        lotteryWeapon.buyType = BuyType.Lottery;
        Assert.Equal(0, adsWeapon.Compare(adsWeapon));
        Assert.Equal(-Math.Sign(diaWeapon.Compare(lotteryWeapon)), Math.Sign(lotteryWeapon.Compare(diaWeapon)));
    }
}
