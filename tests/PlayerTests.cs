using System;
using System.IO;
using System.Linq;
using GamePlayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PlayerTests
{
    [Fact]
    public void StartOnFreshDataReachesMainWithSaveAndCoinAndDia()
    {
        string dir = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
        var player = new Player { Out = _ => { } };
        try
        {
            player.Start(dir);
            player.Run(new[] { "wait 2", "click playButton", "wait 3" });

            Assert.Equal(Scenes.Main, Engine.ActiveScene);

            var views = CoinViewManager.Instance;
            var coin = (CoinView[])SceneTable.Get(views, "coinViewers");
            var dia = (CoinView[])SceneTable.Get(views, "diaViewers");
            Assert.Equal(TankManager.Instance.Coin.ToString(ConstValue.Number0Form), ((Text)SceneTable.Get(coin[0], "coinText")).text);
            Assert.Equal(TankManager.Instance.Dia.ToString(ConstValue.Number0Form), ((Text)SceneTable.Get(dia[0], "coinText")).text);
            Assert.True(PlayerDataSaveManager.Instance.IsLoadAll);
            Assert.NotNull(PlayerDataSaveManager.Instance.PlayerData);
        }
        finally
        {
            player.Stop();
        }
    }
}
