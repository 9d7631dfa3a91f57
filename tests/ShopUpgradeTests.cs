/*
 * Drives the shop and the lobby upgrade popup with scripted clicks after reaching the main screen,
 * then checks coins, diamonds, owned counts, levels and the save. Each test adds its own coins
 * first, so prices and refusals show up as exact coin totals. MsgAlertText reads the MsgAlert text
 * through SceneTable, so refusals are checked against the ConstValue message constants.
 */
using System.Linq;
using GamePlayer;
using UnityEngine;
using Xunit;

// The shop (buy with coins, too few coins, unpaid cash item) and the lobby upgrade popup.
public class ShopUpgradeTests : PlayerTest
{
    public ShopUpgradeTests()
    {
        player.Start(dir);
        player.Run(ToMain);
    }

    static string MsgAlertText()
    {
        var alert = GameObject.Find("MsgAlert").GetComponent<BaseAlert>();
        // Returns null when the alert is off, so a missing alert fails the comparison with the
        // expected message.
        return alert.IsAlertOn ? ((UnityEngine.UI.Text)SceneTable.Get(alert, "alertText")).text : null;
    }

    [Fact]
    public void ShopBuysASubGunWithEnoughCoinsAndRefusesTheNextWithTooFew()
    {
        // The test later expects zero coins after one purchase, so the first sub gun must use up
        // all the coins held here.
        TankManager.Instance.AddCoin(300); // the test's coins (a run's reward in the game)
        player.Run(new[] { "click shopBtn", "wait 1", "click shopTabSubGun", "wait 1" });
        // GoodsBtnInShop buttons are left out because they are also ItemBtnInShop and are not sub
        // guns.
        var shown = UnityEngine.Object.FindObjectsOfType<ItemBtnInShop>().Where(b => !(b is GoodsBtnInShop)).ToList();
        Assert.All(shown, b => Assert.Equal(ItemType.SubGun, b.itemData.itemType));

        player.Run(new[] { "click ItemBtnInShop#0.OnClickBtnInShop", "wait 1", "click popUpBuyBtn", "wait 1" });
        Assert.Equal(0, TankManager.Instance.Coin);
        Assert.Equal(1, PlayerDataSaveManager.Instance.PlayerData.subGunDatas[0].currentObtainCount);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<WeaponBtn>(), b => b.itemData.itemType == ItemType.SubGun);

        // The second one costs 600: too few coins, an alert, nothing added.
        player.Run(new[] { "click popUpBuyBtn", "wait 1" });
        Assert.Equal(ConstValue.notEnoughCoinMsg, MsgAlertText());
        Assert.Equal(1, PlayerDataSaveManager.Instance.PlayerData.subGunDatas[0].currentObtainCount);

        // The purchase is in the save.
        Restart();
        player.Run(ToMain);
        Assert.Equal(1, PlayerDataSaveManager.Instance.PlayerData.subGunDatas[0].currentObtainCount);
    }

    [Fact]
    public void UpgradeFromTheLobbyPopupPaysItsLevelsCoinsAndRaisesThePowerAndAlertsAtMaxLevel()
    {
        TankManager.Instance.AddCoin(150);
        WeaponBtn gunBtn = UnityEngine.Object.FindObjectsOfType<WeaponBtn>().First(b => b.itemData.itemType == ItemType.MainGun);
        DataWeaponItem gun = gunBtn.itemData;
        // Price and power are taken before the upgrade, for comparison afterwards.
        int price = gun.needCoinForUpgrade, power = gun.GetCurrentPower();

        // The click handler is called directly, not through a script line.
        gunBtn.OnClickRectBtn(); // the button's click
        player.Run(new[] { "wait 1", "click popUpBuyBtn", "wait 1" });

        Assert.Equal(1, gun.itemLevel);
        Assert.Equal(150 - price, TankManager.Instance.Coin);
        Assert.True(gun.GetCurrentPower() > power);
        // LoadData reads the file again, so this checks that the new level was saved and not only
        // held in memory.
        Assert.Equal(1, FileIOManager.Instance.LoadData().mainGunDatas[gun.itemIndex].currentLevel);

        // At the maximum level the button alerts and the level stays.
        int max = gun.itemMaxLevel, coin = TankManager.Instance.Coin;
        // Setting the level in the save data reaches the maximum without paying for each level.
        PlayerDataSaveManager.Instance.PlayerData.mainGunDatas[gun.itemIndex].currentLevel = max;
        player.Run(new[] { "click popUpBuyBtn", "wait 1" });
        Assert.Equal(ConstValue.alreadyMaxLevelMsg, MsgAlertText());
        Assert.Equal(max, gun.itemLevel);
        Assert.Equal(coin, TankManager.Instance.Coin);
    }

    [Fact]
    public void UnpaidCashItemGrantsNothing()
    {
        player.Run(new[] { "click shopBtn", "wait 1", "click shopTabTreasure", "wait 1" });
        // Picks the first goods button that is paid with cash.
        GoodsBtnInShop cash = UnityEngine.Object.FindObjectsOfType<GoodsBtnInShop>().First(b => b.itemData.buyType == BuyType.Cash);
        int dia = TankManager.Instance.Dia;

        cash.OnClickBtnInShop();
        player.Run(new[] { "wait 2" });

        // With no payment completed, the diamonds stay the same after two waits.
        Assert.Equal(dia, TankManager.Instance.Dia);
    }
}
