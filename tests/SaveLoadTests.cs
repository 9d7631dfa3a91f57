using System.IO;
using AlsaVo;
using Xunit;

// Progress kept across starts: the save (JSON and its HMAC) and its load.
public class SaveLoadTests : PlayerTest
{
    // Equipping saves (TankSlot): the first main gun onto the first slot.
    static readonly string[] Equip = { "click InfoAlert.OnClickBtnOnAlert", "drag DraggableRectBtn#1 TankSlot#0", "wait 1" };

    public SaveLoadTests()
    {
        player.Start(dir);
        player.Run(ToMain);
    }

    [Fact]
    public void StartSaveRestartKeepsChangedValue()
    {
        Assert.Equal(-1, PlayerDataSaveManager.Instance.PlayerData.slotDatas[0].weaponIndex[0]);
        player.Run(Equip);

        Restart();
        var log = new StringWriter();
        player.Out = log.WriteLine;
        player.Run(ToMain);

        Assert.False(CommonError.Exists && CommonError.Instance.IsOpen);
        Assert.Equal(0, PlayerDataSaveManager.Instance.PlayerData.slotDatas[0].weaponIndex[0]);
        // The load logs no hash that an edited save could copy.
        Assert.DoesNotContain(File.ReadAllText(Path.Combine(dir, "udnh.dat")), log.ToString());
    }

    [Fact]
    public void TamperedSaveIsRefused()
    {
        player.Run(Equip);
        player.Stop();
        string path = Path.Combine(dir, "udn.dat");
        File.WriteAllText(path, File.ReadAllText(path).Replace("\"dia\":0", "\"dia\":99999"));

        Restart();
        player.Run(ToMain);

        Assert.True(CommonError.Instance.IsOpen);
        Assert.Equal("LOAD ERROR", CommonError.Instance.textTitle.text);
        Assert.Equal(0, TankManager.Instance.Dia);
        Assert.Equal(-1, PlayerDataSaveManager.Instance.PlayerData.slotDatas[0].weaponIndex[0]);
    }
}
