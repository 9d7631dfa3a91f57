using GamePlayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A run from the battle button to its end, the results and the reward.
public class RunTests : PlayerTest
{
    // A new player on the main screen, the tutorial's first info closed, the starter gun mounted.
    public RunTests()
    {
        player.RealMsPerFrame = 0;
        player.Start(dir);
        player.Run(new[] { "wait 2", "click playButton", "wait 3", "click InfoAlert.OnClickBtnOnAlert", "drag DraggableRectBtn#1 TankSlot#0" });
    }

    // The battle button, a few seconds of fighting and a move by the joystick, then the tank is finished off with
    // the last boss out (the test's call) and the results come up; the tank is back at its start point.
    void PlayToResults()
    {
        player.Run(new[] { "click battleBtn", "wait 4", "drag JoystickController shopBtn", "wait 4" });
        Assert.True(TankManager.Instance.isOnGame);
        Assert.NotEqual(Vector3.zero, TankManager.Instance.transform.position);
        ObjectPoolManager.Instance.bossGroup.pools[3].PopObject().GetComponent<LastBoss>().Init(0);
        player.Run(new[] { "wait 1" });
        IngameTank.Instance.Damaged(100000);
        player.Run(new[] { "wait 4" });
        Assert.False(TankManager.Instance.isOnGame);
        Assert.Equal(Vector3.zero, TankManager.Instance.transform.position);
    }

    static string Shown(string field) => ((Text)SceneTable.Get(GameOverUIManager.Instance, field)).text;

    [Fact]
    public void RunFromBattleButtonToRewardPaysCoinsOnceEachRoundAndSaves()
    {
        PlayToResults();

        // Kills were made and counted; the panel shows this game's coins; the start checks passed.
        int kills = ScoreCalculator.Instance.CurrentZombieKillCount;
        Assert.True(kills > 0);
        Assert.True(ScoreCalculator.Instance.CurrentScore > 0);
        // The results and the save hold the kills at the run's end, once; the live last boss was not beaten.
        Assert.Equal(string.Format(ConstValue.normalZombieKillCountFormat, kills.ToString("N0")), Shown("topRateText"));
        Assert.Equal(kills, PlayerDataSaveManager.Instance.PlayerData.ZombieKillCount);
        Assert.Equal(0, NewInGameUIManager.Instance.CurrentClearCount);
        Assert.Equal(0, PlayerDataSaveManager.Instance.PlayerData.BestPlanetIndex);
        Assert.NotEqual("0", Shown("totalDamageText"));
        Assert.False(AlsaVo.CommonError.Instance.IsOpen);
        int reward = CoinCalculator.Instance.GetCoinFromThisGame();
        Assert.True(reward > 0);
        Assert.Equal(reward.ToString("N0"), Shown("coinFromThisGameText"));

        int coinBefore = TankManager.Instance.Coin;
        player.Run(new[] { "click GameOverUIManager.OnClickNormalRewardBtn", "wait 3", "click GameOverUIManager.OnClickNormalRewardBtn", "wait 3" });
        Assert.Equal(coinBefore + reward, TankManager.Instance.Coin);

        // The next round, moved by the joystick and quit from the pause panel, shows its own damage (dropped: 0),
        // the tank is back at its start point; its reward is paid again.
        player.Run(new[] { "click battleBtn", "wait 8", "drag JoystickController shopBtn", "click NewInGameUIManager.OnClickPauseBtn", "click NewInGameUIManager.OnClickHomeBtn", "wait 4" });
        Assert.Equal("0", Shown("totalDamageText"));
        Assert.Equal(Vector3.zero, TankManager.Instance.transform.position);
        int second = CoinCalculator.Instance.GetCoinFromThisGame();
        player.Run(new[] { "click GameOverUIManager.OnClickNormalRewardBtn", "wait 3" });
        Assert.Equal(coinBefore + reward + second, TankManager.Instance.Coin);

        // The coins are in the save: the next start loads them.
        Restart();
        player.Run(ToMain);
        Assert.Equal(coinBefore + reward + second, TankManager.Instance.Coin);
    }

    [Fact]
    public void HundredthKillBringsTheBossAndItsDeathTheNextWave()
    {
        // A sub gun (bought in the game; the test's copy) on the tank's left beside the starter gun.
        PlayerDataSaveManager.Instance.subGunItems[0].RewardProcess();
        player.Run(new[] { "wait 1", "drag DraggableRectBtn#2 TankSlot1_SubGun", "click battleBtn", "wait 5" });
        var bossText = (GameObject)SceneTable.Get(NewInGameUIManager.Instance, "bossTextObj");
        Assert.False(bossText.activeSelf);

        // The run's kills so far stand at 99 (set here): the next kill brings the boss and its warning.
        MonsterSpawnManager.Instance.CurrentDestroyNumber = 99;
        player.Run(new[] { "wait 2" });
        Assert.True(bossText.activeSelf);
        Assert.Equal(new[] { "WAVE : 1 / 20" }, Player.TextsNamed("waveText"));

        // The weapons kill the boss as it walks in: the next wave begins.
        player.Run(new[] { "wait 10" });
        Assert.True(TankManager.Instance.isOnGame);
        Assert.Equal(new[] { "WAVE : 2 / 20" }, Player.TextsNamed("waveText"));
        Assert.False(bossText.activeSelf);
    }

    [Fact]
    public void StartChecksRefuseAChangedStageLine()
    {
        // A stage line whose reward was raised past the range the game allows.
        DataManager.Instance.GetStageData(5).base_rewardCoin = 1000;
        player.Run(new[] { "click battleBtn", "wait 1" });

        Assert.True(AlsaVo.CommonError.Instance.IsOpen);
        Assert.Equal("INVALID DATA", AlsaVo.CommonError.Instance.textTitle.text);
    }
}
