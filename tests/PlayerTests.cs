/*
 * Starts on a fresh data folder and reaches the main scene. Checks that the first coin and dia
 * viewers show TankManager's totals in Number0Form and that the save manager reports its data
 * loaded.
 */
using GamePlayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PlayerTests : PlayerTest
{
    [Fact]
    public void StartOnFreshDataReachesMainWithSaveAndCoinAndDia()
    {
        player.Start(dir);
        player.Run(ToMain);

        Assert.Equal(Scenes.Main, Engine.ActiveScene);

        var views = CoinViewManager.Instance;
        var coin = (CoinView[])SceneTable.Get(views, "coinViewers");
        var dia = (CoinView[])SceneTable.Get(views, "diaViewers");
        // Only the first viewer of each array is compared; the others are not checked.
        Assert.Equal(TankManager.Instance.Coin.ToString(ConstValue.Number0Form), ((Text)SceneTable.Get(coin[0], "coinText")).text);
        Assert.Equal(TankManager.Instance.Dia.ToString(ConstValue.Number0Form), ((Text)SceneTable.Get(dia[0], "coinText")).text);
        Assert.True(PlayerDataSaveManager.Instance.IsLoadAll);
        Assert.NotNull(PlayerDataSaveManager.Instance.PlayerData);
    }
}
