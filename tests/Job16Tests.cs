using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GamePlayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issue 16: planets, settings, tutorial and the back key, played through the player as a person would.
public class Job16Tests
{
    static readonly string[] ToMain = { "wait 2", "click playButton", "wait 3" };

    static string NewDir() => Path.Combine(Path.GetTempPath(), "job16-" + Guid.NewGuid().ToString("N"));

    static Player StartPlayer(string dir, params string[] commands)
    {
        var p = new Player { Out = _ => { } };
        p.Start(dir);
        p.Run(ToMain.Concat(commands));
        return p;
    }

    // The tutorial's twelve info alerts, closed one after another.
    static string[] FinishTutorial()
    {
        return Enumerable.Range(0, Scenes.TutorialSteps).SelectMany(_ => new[] { "click InfoAlert.OnClickBtnOnAlert", "wait 1" }).ToArray();
    }

    static BaseAlert Alert(AlertManager.EAlertType type) =>
        UnityEngine.Object.FindObjectsOfType<BaseAlert>().First(a => a.alertType == type);

    static string AlertText(AlertManager.EAlertType type) => ((Text)SceneTable.Get(Alert(type), "alertText")).text;

    static string PlanetText(string field) => ((Text)SceneTable.Get(PlanetManager.Instance, field)).text;

    [Fact]
    public void PlanetButtonAppearsAfterTheLastBossAndEnteringFollowsTheLockRules()
    {
        string dir = NewDir();
        Player p = StartPlayer(dir);
        try
        {
            Assert.False(OtherButtonManager.Instance.planetBtn.gameObject.activeSelf);
            // What the last boss's death does (LastBoss.DestroySelf): the next planet opens, moment 25 is posted.
            PlayerDataSaveManager.Instance.PlayerData.BestPlanetIndex++;
            EventManager.Instance.EventPost(GameEvent.LastBossDead);
            Assert.True(OtherButtonManager.Instance.planetBtn.gameObject.activeSelf);
            PlayerDataSaveManager.Instance.Save();
        }
        finally { p.Stop(); }

        p = StartPlayer(dir, FinishTutorial());
        try
        {
            Assert.True(OtherButtonManager.Instance.planetBtn.gameObject.activeSelf);
            p.Run(new[] { "click planetBtn", "wait 1" });
            Assert.True(PlanetManager.Instance.IsPlanetPanelOn);
            Assert.Equal("EARTH", PlanetText("planetTitleText"));

            // FIRO (2) is past the best planet: locked.
            p.Run(new[] { "drag PlanetList#1 PlanetList#0", "drag PlanetList#2 PlanetList#1" });
            Assert.Equal("FIRO", PlanetText("planetTitleText"));
            Assert.True(((PlanetList)Commands.ComponentsOf(typeof(PlanetList))[2]).IsLocked);
            p.Run(new[] { "click swiperWrapper" });
            Assert.Equal(ConstValue.clearPrevPlanetMsg, AlertText(AlertManager.EAlertType.Msg));

            // DESERT (1) is open but not the current planet: wait for the update.
            p.Run(new[] { "click AlertManager.MakeSureOtehrAlertOff", "wait 1", "drag PlanetList#1 PlanetList#2", "click swiperWrapper" });
            Assert.Equal("DESERT", PlanetText("planetTitleText"));
            Assert.Equal(ConstValue.waitForUpdateMsg, AlertText(AlertManager.EAlertType.Msg));
            Assert.True(PlanetManager.Instance.IsPlanetPanelOn);

            // EARTH (0) is the current planet: entering it closes the selector.
            p.Run(new[] { "click AlertManager.MakeSureOtehrAlertOff", "wait 1", "drag PlanetList#0 PlanetList#1", "click swiperWrapper" });
            Assert.False(PlanetManager.Instance.IsPlanetPanelOn);
        }
        finally { p.Stop(); }
    }

    static List<AudioSource> Sources(bool bgm) =>
        AudioManager.Instance.GetComponentsInChildren<AudioSource>().Where(a => a.loop == bgm).ToList();

    [Fact]
    public void MutedMusicStaysMutedAfterARestart()
    {
        string dir = NewDir();
        Player p = StartPlayer(dir, "click OtherButtonManager.OnClickSetting", "click bgmSc", "wait 1");
        try
        {
            Assert.All(Sources(true), a => Assert.True(a.mute));
            Assert.All(Sources(false), a => Assert.False(a.mute));
        }
        finally { p.Stop(); }

        p = StartPlayer(dir, "wait 1");
        try
        {
            Assert.All(Sources(true), a => Assert.True(a.mute));
            Assert.All(Sources(false), a => Assert.False(a.mute));
            p.Run(new[] { "click OtherButtonManager.OnClickSetting" });
            var bgm = (MuteControl)SceneTable.Get(SettingManager.Instance, "bgmSc");
            Assert.True(((GameObject)SceneTable.Get(bgm, "soundOffObj")).activeSelf);
        }
        finally { p.Stop(); }
    }

    [Fact]
    public void TutorialEndIsSavedAndHelpStartsItAgain()
    {
        string dir = NewDir();
        Player p = StartPlayer(dir);
        try
        {
            Assert.True(Alert(AlertManager.EAlertType.Info).IsAlertOn);
            Assert.Equal(AlsaVo.Language.Instance.Get("infoGuide", "tuto0"), AlertText(AlertManager.EAlertType.Info));
            p.Run(FinishTutorial());
            Assert.Equal(12, TutorialManager.Instance.TutorialIndex);
        }
        finally { p.Stop(); }

        p = StartPlayer(dir, "wait 2");
        try
        {
            Assert.Equal(12, TutorialManager.Instance.TutorialIndex);
            Assert.False(Alert(AlertManager.EAlertType.Info).IsAlertOn);
            p.Run(new[] { "click helpBtn", "wait 1" });
            Assert.Equal(0, TutorialManager.Instance.TutorialIndex);
            Assert.True(Alert(AlertManager.EAlertType.Info).IsAlertOn);
            Assert.Equal(AlsaVo.Language.Instance.Get("infoGuide", "tuto0"), AlertText(AlertManager.EAlertType.Info));
        }
        finally { p.Stop(); }
    }

    [Fact]
    public void BackKeyClosesTheTopPanelThenAsksToQuit()
    {
        Player p = StartPlayer(NewDir(), FinishTutorial());
        try
        {
            p.Run(new[] { "click OtherButtonManager.OnClickPlanetBtn", "click OtherButtonManager.OnClickSetting", "key Escape", "wait 1" });
            Assert.False(SettingManager.Instance.IsSettingPanelOn);
            Assert.True(PlanetManager.Instance.IsPlanetPanelOn);
            p.Run(new[] { "key Escape", "wait 1" });
            Assert.False(PlanetManager.Instance.IsPlanetPanelOn);
            Assert.False(Alert(AlertManager.EAlertType.Callback).IsAlertOn);

            p.Run(new[] { "key Escape", "wait 1" });
            Assert.True(Alert(AlertManager.EAlertType.Callback).IsAlertOn);
            Assert.Equal(ConstValue.exitTryMsg, AlertText(AlertManager.EAlertType.Callback));
            Assert.False(p.Quit);
            p.Run(new[] { "click closeBtn" }); // "Quit"
            Assert.True(p.Quit);
        }
        finally { p.Stop(); }
    }
}
