/*
 * Plays the lottery and the roulette from the main scene, reading private fields through
 * SceneTable.Get to check alert texts and manager state. The lottery test is refused without dia,
 * then pays for a round, opens all twelve slots and checks the reward and the save. It then rigs
 * the reward pool for a second round and calls the private reveal filler by reflection. The
 * roulette test spins once for free, checks the reward and the twelve-hour wait, then checks that
 * a second free spin turns into an ad.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GamePlayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The lottery and the roulette, played from the main scene.
public class LotteryRouletteTests : PlayerTest
{
    public LotteryRouletteTests()
    {
        player.Start(dir);
        player.Run(ToMain);
    }

    static string AlertText(AlertManager.EAlertType type)
    {
        // Takes the first panel of the requested type; First throws if AlertManager holds none of
        // that type.
        var panels = (BaseAlert[])SceneTable.Get(AlertManager.Instance, "alertPanels");
        return ((Text)SceneTable.Get(panels.First(a => a.alertType == type), "alertText")).text;
    }

    [Fact]
    public void LotteryRoundTakesDiaAndGrantsTheItemOpenedThreeTimes()
    {
        LotteryManager lottery = LotteryManager.Instance;
        player.Run(new[] { "click lotteryBtn", "click goLotteryBtn" });
        // On a new save the go button is refused with the lack-of-dia message.
        Assert.Equal(ConstValue.notEnoughDiaMsg, AlertText(AlertManager.EAlertType.Msg));
        Assert.Equal(12, lottery.lotterySlots.Count);

        TankManager.Instance.AddDia(200);
        player.Run(new[] { "wait 1.5", "click goLotteryBtn", "click backBtn" });
        // With 200 dia added, one paid round leaves 200 minus LotteryPrice, even though back was
        // clicked mid-round.
        Assert.Equal(200 - ConstValue.LotteryPrice, TankManager.Instance.Dia);
        Assert.True(lottery.IsLotteryPanelOn);
        // Back during a round keeps the panel open and only shows the must-use-all message.
        Assert.Equal(ConstValue.exitAfterUseLotteryAllMsg, AlertText(AlertManager.EAlertType.Msg));

        int coin = TankManager.Instance.Coin;
        for (int i = 0; i < 12; i++)
            player.Run(new[] { "click LotterySlot" + i });
        player.Run(new[] { "wait 3" });

        Assert.Empty(Engine.Exceptions);
        var opened = (Dictionary<DataItem, int>)SceneTable.Get(lottery, "opendItemsDic");
        // Single requires exactly one item opened three or more times; it throws on none or
        // several.
        DataItem won = opened.Single(e => e.Value >= 3).Key;
        Assert.Equal(string.Format(ConstValue.rewardGetFormat, won.itemName), AlertText(AlertManager.EAlertType.Reward));
        Assert.All(lottery.lotterySlots, s => Assert.True(s.IsOpend));
        // A coin win adds addGoodValue to the coins counted before the clicks; any other item must
        // now be owned once.
        if (won.itemType == ItemType.Coin)
            Assert.Equal(coin + won.addGoodValue, TankManager.Instance.Coin);
        else
            Assert.Equal(1, won.currentObtainCount);
        PlayerSaveData saved = FileIOManager.Instance.LoadData();
        Assert.Equal(TankManager.Instance.Coin, saved.Coin);
        Assert.Equal(200 - ConstValue.LotteryPrice, saved.Dia);
        // The save holds the same coins, the dia after the one payment, and one try.
        Assert.Equal(1, saved.LotteryTryCount);

        // A rebuy: the pool holds the lottery tank as it holds the other types; the test draws it three
        // times, the tank is won and the rest are revealed.
        player.Run(new[] { "click usedMarkObj", "click callBackBtn" });
        var pool = (List<DataItem>)SceneTable.Get(lottery, "lotteryRewardItems");
        DataItem tank = pool.First(i => i.itemType == ItemType.Tank);
        pool.Clear();
        // The pool is emptied and refilled with three copies of the tank, so the first three slot
        // clicks can only draw the tank.
        pool.AddRange(Enumerable.Repeat(tank, 3));
        for (int i = 0; i < 3; i++)
            player.Run(new[] { "click LotterySlot" + i });
        // Slots still closed while the rest are revealed draw nothing more: no second three of a kind.
        pool.AddRange(Enumerable.Repeat(lottery.coinReward, 3));
        coin = TankManager.Instance.Coin;
        player.Run(new[] { "click LotterySlot11", "click LotterySlot10", "click LotterySlot9", "wait 3" });
        // The three coins added before the last clicks are all still in the pool and the coin
        // total is unchanged, so slots clicked after the win drew nothing.
        Assert.Equal(3, pool.Count);
        Assert.Equal(coin, TankManager.Instance.Coin);

        Assert.Empty(Engine.Exceptions);
        Assert.All(lottery.lotterySlots, s => Assert.NotNull(s.slotItemData));
        // The tank win is saved as one copy under its own itemIndex.
        Assert.Equal(1, FileIOManager.Instance.LoadData().tankDatas[tank.itemIndex].currentObtainCount);

        // The reveal's fillers are coins or any type of the list, its last (the drone) too.
        MethodInfo filler = typeof(LotteryManager).GetMethod("GetRandomUniqueItemForOnlyShowRestOfItem", BindingFlags.Instance | BindingFlags.NonPublic);
        // The private filler is called 200 times with ItemType.Coin. Set equality requires each of
        // the five types to come back at least once and nothing else.
        var shown = Enumerable.Range(0, 200).Select(_ => ((DataItem)filler.Invoke(lottery, new object[] { ItemType.Coin })).itemType).ToHashSet();
        Assert.Equal(new[] { ItemType.Coin, ItemType.Tank, ItemType.MainGun, ItemType.SubGun, ItemType.Drone }.ToHashSet(), shown);
    }

    [Fact]
    public void FreeSpinGrantsItsRewardAndSetsTheNextTimeThenASecondFreeSpinIsRefused()
    {
        SlotMachineManager roulette = SlotMachineManager.Instance;
        int coin = TankManager.Instance.Coin, dia = TankManager.Instance.Dia;
        // The eight-second wait covers the spin and the reward alert.
        player.Run(new[] { "click rulletBtn", "click getSlotChanceBtn", "wait 8" });

        var won = (DataItem)SceneTable.Get(roulette, "currentDataItem");
        Assert.Equal(string.Format(ConstValue.rewardGetFormat, won.itemInfoString), AlertText(AlertManager.EAlertType.Reward));
        // Only the balance matching the won type grows; a coin win adds addGoodValue to coins and
        // leaves dia as it was.
        Assert.Equal(coin + (won.itemType == ItemType.Coin ? won.addGoodValue : 0), TankManager.Instance.Coin);
        Assert.Equal(dia + (won.itemType == ItemType.Dia ? won.addGoodValue : 0), TankManager.Instance.Dia);
        DateTime next = FileIOManager.Instance.LoadData().NextRouletteTime;
        // The saved next time must fall within the minute before now plus twelve hours, read after
        // the spin.
        Assert.InRange(next, DateTime.Now.AddHours(12).AddMinutes(-1), DateTime.Now.AddHours(12));
        Assert.False(roulette.IsAvailabeTimeToTurnOn());

        // The spin button has no spin left; the free-spin button offers an ad instead of a free spin.
        int ads = AlsavoMopubManager.RewardedCount;
        player.Run(new[] { "click RewardAlert.OnClickBtnOnAlert", "click tryRouletteBtn" });
        Assert.Equal(ConstValue.rouletteGuideMsg, AlertText(AlertManager.EAlertType.Msg));
        player.Run(new[] { "click getSlotChanceBtn" });
        // The free-spin button now counts one rewarded ad instead of rolling, and the saved next
        // time stays as set.
        Assert.Equal(ads + 1, AlsavoMopubManager.RewardedCount);
        Assert.False((bool)SceneTable.Get(roulette, "IsRollingNow"));
        Assert.Equal(next, PlayerDataSaveManager.Instance.PlayerData.NextRouletteTime);
    }
}
