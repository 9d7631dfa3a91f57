using System.IO;
using System.Linq;
using GamePlayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Equip weapons by drag, unequip by a click, auto-fill and trash, switch the tank body.
public class EquipTests : PlayerTest
{
    // A new player on the main screen, the tutorial's first info closed.
    public EquipTests()
    {
        player.RealMsPerFrame = 0;
        player.Start(dir);
        player.Run(ToMain);
        player.Run(new[] { "click InfoAlert.OnClickBtnOnAlert" });
    }

    PlayerSaveData Saved() => JsonUtility.FromJson<PlayerSaveData>(File.ReadAllText(Path.Combine(dir, "udn.dat")));

    static WeaponBtn Btn(DataWeaponItem data) => Object.FindObjectsOfType<WeaponBtn>().First(b => b.itemData == data);

    static string Count(DataWeaponItem data) => ((Text)SceneTable.Get(Btn(data), "obtainCountText")).text;

    // The inventory button's drag handle, as the player's Type#n names it.
    static string Handle(DataWeaponItem data)
    {
        var all = Commands.ComponentsOf(typeof(DraggableRectBtn));
        return "DraggableRectBtn#" + all.FindIndex(c => c.GetComponentInParent<DraggableItemBtn>().linkedBtn.itemData == data);
    }

    static TankSlot Slot(int tank, int index) => ((TankSlotGroup[])SceneTable.Get(TankManager.Instance, "slotGroups"))[tank].tankSlots[index];

    // Obtains copies of an item as a reward does (its inventory button, the count, a save).
    static void Obtain(DataWeaponItem data, int count)
    {
        for (int i = 0; i < count; i++) data.RewardProcess();
    }

    [Fact]
    public void DragEquipsThenClickUnequips()
    {
        var gun = PlayerDataSaveManager.Instance.mainGunItems[0];
        Assert.Equal("1", Count(gun));

        player.Run(new[] { "drag " + Handle(gun) + " TankSlot0_MainGun", "wait 1" });
        TankSlot slot = Slot(0, 0);
        Assert.Equal(gun, slot.item.GetItemData());
        Assert.Equal(slot.transform, slot.item.transform.parent);
        Assert.Equal("", Count(gun));
        Assert.Equal(0, Saved().slotDatas[0].weaponIndex[0]);

        player.Run(new[] { "click TankSlot0_MainGun", "wait 1" });
        Assert.Null(slot.item);
        Assert.Equal("1", Count(gun));
        Assert.Equal(-1, Saved().slotDatas[0].weaponIndex[0]);
    }

    [Fact]
    public void AutoFillFillsEmptySlotsThenTrashEmptiesThem()
    {
        var save = PlayerDataSaveManager.Instance;
        Obtain(save.subGunItems[0], 2);
        Obtain(save.droneItems[0], 1);
        player.Run(new[] { "wait 1", "click autoSetBtn", "wait 1" });

        Assert.Equal(new[] { 0, 0, 0, 0 }, Saved().slotDatas[0].weaponIndex);
        Assert.Equal(save.subGunItems[0], Slot(0, 2).item.GetItemData());
        Assert.Equal(save.droneItems[0], Slot(0, 3).item.GetItemData());
        Assert.Equal("", Count(save.subGunItems[0]));

        player.Run(new[] { "click trashBtn", "wait 1" });
        Assert.Equal(new[] { -1, -1, -1, -1 }, Saved().slotDatas[0].weaponIndex);
        Assert.True(Enumerable.Range(0, 4).All(i => Slot(0, i).item == null));
        Assert.Equal("2", Count(save.subGunItems[0]));
    }

    [Fact]
    public void SwitchingTanksKeepsEachTanksWeapons()
    {
        var save = PlayerDataSaveManager.Instance;
        var gun = save.mainGunItems[0];
        Obtain(save.tankAsItems[1], 1);
        Obtain(save.subGunItems[0], 2);
        player.Run(new[] { "wait 1", "drag " + Handle(gun) + " TankSlot0_MainGun", "wait 1" });

        // tank1: its own slot group; its slots start empty; a sub gun goes on each of its two sub gun slots.
        player.Run(new[] { "drag " + Handle(save.tankAsItems[1]) + " TankBodySlot#0", "wait 1" });
        Assert.Equal(1, save.PlayerData.currentUsedTankIndex);
        Assert.Equal(1, Saved().currentUsedTankIndex);
        Assert.True(Slot(1, 0).gameObject.activeInHierarchy);
        Assert.False(Slot(0, 0).gameObject.activeInHierarchy);
        Assert.Equal("tank1", ((SpriteRenderer)SceneTable.Get(TankManager.Instance, "sr")).sprite.name);
        Assert.Null(Slot(1, 0).item);
        player.Run(new[] { "drag " + Handle(save.subGunItems[0]) + " TankSlot2_SubGun", "wait 1", "drag " + Handle(save.subGunItems[0]) + " TankSlot3_SubGun", "wait 1" });
        Assert.Equal(new[] { -1, -1, 0, 0, -1 }, Saved().slotDatas[1].weaponIndex);

        // Back to tank0: its main gun is still there.
        player.Run(new[] { "drag " + Handle(save.tankAsItems[0]) + " TankBodySlot#0", "wait 1" });
        Assert.Equal(0, save.PlayerData.currentUsedTankIndex);
        Assert.Equal(gun, Slot(0, 0).item.GetItemData());
        Assert.Equal("tank0", ((SpriteRenderer)SceneTable.Get(TankManager.Instance, "sr")).sprite.name);
        Assert.Equal(new[] { 0, -1, -1, -1 }, Saved().slotDatas[0].weaponIndex);

        // Started again: tank0 comes back with its gun; tank1, when switched to, with its sub gun from the save.
        Restart();
        player.Run(ToMain);
        save = PlayerDataSaveManager.Instance;
        Assert.Equal(save.mainGunItems[0], Slot(0, 0).item.GetItemData());
        player.Run(new[] { "drag " + Handle(save.tankAsItems[1]) + " TankBodySlot#0", "wait 1" });
        Assert.Equal(save.subGunItems[0], Slot(1, 2).item.GetItemData());
        Assert.Null(Slot(1, 0).item);

        // Started again with tank1 in use: only its slot group shows.
        Restart();
        player.Run(ToMain);
        Assert.True(Slot(1, 3).gameObject.activeInHierarchy);
        Assert.False(Slot(0, 0).gameObject.activeInHierarchy);
    }
}
