using System;
using System.IO;
using GamePlayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 10: a run from the battle button to its end, the results and the reward.
public class Job10Tests
{
    static string NewDir() => Path.Combine(Path.GetTempPath(), "job10-test-" + Guid.NewGuid().ToString("N"));

    // A new player on the main screen, the tutorial's first info closed, the starter gun mounted.
    static Player StartArmed(string dir)
    {
        var p = new Player { Out = _ => { }, RealMsPerFrame = 0 };
        p.Start(dir);
        p.Run(new[] { "wait 2", "click playButton", "wait 3", "click InfoAlert.OnClickBtnOnAlert", "drag DraggableRectBtn#1 TankSlot#0" });
        return p;
    }

    // The battle button, a few seconds of fighting, then the tank is finished off and the results come up.
    static void PlayToResults(Player p)
    {
        p.Run(new[] { "click battleBtn", "wait 8" });
        Assert.True(TankManager.Instance.isOnGame);
        IngameTank.Instance.Damaged(100000);
        p.Run(new[] { "wait 4" });
        Assert.False(TankManager.Instance.isOnGame);
    }

    static string Shown(string field) => ((Text)SceneTable.Get(GameOverUIManager.Instance, field)).text;

    [Fact]
    public void RunFromBattleButtonToRewardPaysCoinsOnceAndSaves()
    {
        string dir = NewDir();
        Player p = StartArmed(dir);
        int kills, coinBefore, reward;
        try
        {
            PlayToResults(p);

            // Kills were made and counted; the panel shows this game's coins; the start checks passed.
            kills = ScoreCalculator.Instance.CurrentZombieKillCount;
            Assert.True(kills > 0);
            Assert.True(ScoreCalculator.Instance.CurrentScore > 0);
            Assert.False(AlsaVo.CommonError.Instance.IsOpen);
            reward = CoinCalculator.Instance.GetCoinFromThisGame();
            Assert.True(reward > 0);
            Assert.Equal(reward.ToString("N0"), Shown("coinFromThisGameText"));

            coinBefore = TankManager.Instance.Coin;
            p.Run(new[] { "click GameOverUIManager.OnClickNormalRewardBtn", "wait 3", "click GameOverUIManager.OnClickNormalRewardBtn", "wait 3" });
            Assert.Equal(coinBefore + reward, TankManager.Instance.Coin);
        }
        finally
        {
            p.Stop();
        }

        // The coins are in the save: the next start loads them.
        var again = new Player { Out = _ => { }, RealMsPerFrame = 0 };
        try
        {
            again.Start(dir);
            again.Run(new[] { "wait 2", "click playButton", "wait 3" });
            Assert.Equal(coinBefore + reward, TankManager.Instance.Coin);
        }
        finally
        {
            again.Stop();
        }
    }

    [Fact]
    public void StartChecksRefuseAChangedStageLine()
    {
        Player p = StartArmed(NewDir());
        try
        {
            // A stage line whose reward was raised past the range the game allows.
            DataManager.Instance.GetStageData(5).base_rewardCoin = 1000;
            p.Run(new[] { "click battleBtn", "wait 1" });

            Assert.True(AlsaVo.CommonError.Instance.IsOpen);
            Assert.Equal("INVALID DATA", AlsaVo.CommonError.Instance.textTitle.text);
        }
        finally
        {
            p.Stop();
        }
    }

    [Fact]
    public void SecondRoundRewardCanBeTakenAgain()
    {
        Player p = StartArmed(NewDir());
        try
        {
            PlayToResults(p);
            p.Run(new[] { "click GameOverUIManager.OnClickNormalRewardBtn", "wait 3" });
            int afterFirst = TankManager.Instance.Coin;

            PlayToResults(p);
            int reward = CoinCalculator.Instance.GetCoinFromThisGame();
            Assert.True(reward > 0);
            p.Run(new[] { "click GameOverUIManager.OnClickNormalRewardBtn", "wait 3" });

            Assert.Equal(afterFirst + reward, TankManager.Instance.Coin);
        }
        finally
        {
            p.Stop();
        }
    }
}
