using System;
using System.IO;
using AlsaVo;
using GamePlayer;
using UnityEngine;
using Xunit;

// Job 9: start, sign in, and keep progress (save and load).
public class Job9Tests
{
    static readonly string[] ToMain = { "wait 2", "click playButton", "wait 3" };
    // Equipping saves (TankSlot): the first main gun onto the first slot.
    static readonly string[] Equip = { "click InfoAlert.OnClickBtnOnAlert", "drag DraggableRectBtn#1 TankSlot#0", "wait 1" };

    static string NewDir()
    {
        return Path.Combine(Path.GetTempPath(), "job9-test-" + Guid.NewGuid().ToString("N"));
    }

    static void Play(string dir, params string[][] commands)
    {
        var player = new Player { Out = _ => { } };
        try
        {
            player.Start(dir);
            foreach (var c in commands) player.Run(c);
        }
        finally
        {
            player.Stop();
        }
    }

    [Fact]
    public void StartSaveRestartKeepsChangedValue()
    {
        string dir = NewDir();
        var player = new Player { Out = _ => { } };
        try
        {
            player.Start(dir);
            player.Run(ToMain);
            Assert.Equal(-1, PlayerDataSaveManager.Instance.PlayerData.slotDatas[0].weaponIndex[0]);
            player.Run(Equip);
            player.Stop();

            player = new Player { Out = _ => { } };
            player.Start(dir);
            player.Run(ToMain);

            Assert.False(CommonError.Exists && CommonError.Instance.IsOpen);
            Assert.Equal(0, PlayerDataSaveManager.Instance.PlayerData.slotDatas[0].weaponIndex[0]);
        }
        finally
        {
            player.Stop();
        }
    }

    [Fact]
    public void TamperedSaveIsRefused()
    {
        string dir = NewDir();
        Play(dir, ToMain, Equip);
        string path = Path.Combine(dir, "udn.dat");
        File.WriteAllText(path, File.ReadAllText(path).Replace("\"dia\":0", "\"dia\":99999"));

        var player = new Player { Out = _ => { } };
        try
        {
            player.Start(dir);
            player.Run(ToMain);

            Assert.True(CommonError.Instance.IsOpen);
            Assert.Equal("LOAD ERROR", CommonError.Instance.textTitle.text);
            Assert.Equal(0, TankManager.Instance.Dia);
            Assert.Equal(-1, PlayerDataSaveManager.Instance.PlayerData.slotDatas[0].weaponIndex[0]);
        }
        finally
        {
            player.Stop();
        }
    }
}
