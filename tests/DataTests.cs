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
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "datatests-" + Guid.NewGuid().ToString("N"));
    }

    /// <summary>The scene's DataEditor: its arrays filled from the Resources paths of notes data.md.</summary>
    static DataEditor SceneDataEditor()
    {
        var editor = new GameObject("DataEditor").AddComponent<DataEditor>();
        editor.dataTankAsItems = Resources.LoadAll<DataTankAsItem>("DataItem/Tank");
        editor.dataDrones = Resources.LoadAll<DataWeaponItem>("DataItem/Dron");
        editor.dataMainWeapons = Resources.LoadAll<DataWeaponItem>("DataItem/MainGun");
        editor.dataSubWeapons = Resources.LoadAll<DataWeaponItem>("DataItem/Sub1");
        editor.dataHiddenSlot = Resources.LoadAll<DataWeaponItem>("HiddenItem");
        editor.dataAds = Resources.LoadAll<DataItem>("DataItem/Coin").Where(d => d.buyType == BuyType.Ads).ToArray();
        editor.dataCash = Resources.LoadAll<DataItem>("DataItem/Cash");
        editor.dataCoinInLottery = Resources.LoadAll<DataItem>("LotteryReward");
        editor.dataCoinForRank = Resources.LoadAll<DataItem>("RankReward");
        editor.dataCoinInShop = Resources.LoadAll<DataItem>("DataItem/Coin").Where(d => d.buyType != BuyType.Ads).ToArray();
        editor.dataCoinInRoulette = Resources.LoadAll<DataItem>("DataItem/Roulette");
        return editor;
    }

    static bool ErrorShown => AlsaVo.CommonError.Instance.IsOpen;

    [Fact]
    public void StageTableLoadsAndPassesTheRangeCheck()
    {
        Fresh();
        var manager = new GameObject("DataManager").AddComponent<DataManager>();

        int count = manager.GetStageCount();
        var stages = Enumerable.Range(0, count).Select(manager.GetStageData).ToList();
        // Every line parsed to its last column, and the last boss (boss_Index 3) comes at the final stage only.
        Assert.All(stages, s => Assert.True(s.boss_RewardCoin > 0));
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

    [Fact]
    public void AChangedPriceFailsTheStaticDataCheck()
    {
        Fresh();
        var editor = SceneDataEditor();
        editor.dataCoinInShop.Last().needDiaForBuyArray[0] += 1;

        editor.ValidCheck();

        Assert.True(ErrorShown);
        Assert.Equal("INVALID DATA", AlsaVo.CommonError.Instance.textTitle.text);
    }
}
