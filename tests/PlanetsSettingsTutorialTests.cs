/*
 * Drives planets, settings, the tutorial and the back key through the player. StartMain begins on
 * the fresh folder and RestartMain restarts on the same one, so a restart loads what the run
 * before it saved. Both append any extra commands after ToMain. Alerts and panel labels are read
 * through SceneTable.Get on private fields.
 */
using System.Collections.Generic;
using System.Linq;
using GamePlayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Planets, settings, tutorial and the back key, played through the player as a person would.
public class PlanetsSettingsTutorialTests : PlayerTest
{
    /// <summary>
    /// The extra commands run only after ToMain has reached the main screen.
    /// </summary>
    void StartMain(params string[] commands)
    {
        player.Start(dir);
        player.Run(ToMain.Concat(commands));
    }

    /// <summary>
    /// Restart keeps the data folder, so the save written before this call is what the game loads.
    /// </summary>
    void RestartMain(params string[] commands)
    {
        Restart();
        player.Run(ToMain.Concat(commands));
    }

    // The tutorial's twelve info alerts, closed one after another.
    static string[] FinishTutorial()
    {
        // Each step adds a click and a one-second wait, so the array holds two commands per
        // Scenes.TutorialSteps.
        return Enumerable.Range(0, Scenes.TutorialSteps).SelectMany(_ => new[] { "click InfoAlert.OnClickBtnOnAlert", "wait 1" }).ToArray();
    }

    /// <summary>
    /// Searches every BaseAlert in the scene; First throws if no alert has the type.
    /// </summary>
    static BaseAlert Alert(AlertManager.EAlertType type) =>
        UnityEngine.Object.FindObjectsOfType<BaseAlert>().First(a => a.alertType == type);

    static string AlertText(AlertManager.EAlertType type) => ((Text)SceneTable.Get(Alert(type), "alertText")).text;

    static string PlanetText(string field) => ((Text)SceneTable.Get(PlanetManager.Instance, field)).text;

    [Fact]
    public void PlanetButtonAppearsAfterTheLastBossAndEnteringFollowsTheLockRules()
    {
        StartMain();
        // On a new save the planet button is hidden.
        Assert.False(OtherButtonManager.Instance.planetBtn.gameObject.activeSelf);
        // What the last boss's death does (LastBoss.DestroySelf): the next planet opens, moment 25 is posted.
        PlayerDataSaveManager.Instance.PlayerData.BestPlanetIndex++;
        EventManager.Instance.EventPost(GameEvent.LastBossDead);
        // The posted moment alone shows the button, with no restart needed.
        Assert.True(OtherButtonManager.Instance.planetBtn.gameObject.activeSelf);
        // Without this save, the restart below would load the old best planet and the check after
        // it would not hold.
        PlayerDataSaveManager.Instance.Save();

        RestartMain(FinishTutorial());
        Assert.True(OtherButtonManager.Instance.planetBtn.gameObject.activeSelf);
        player.Run(new[] { "click planetBtn", "wait 1" });
        Assert.True(PlanetManager.Instance.IsPlanetPanelOn);
        Assert.Equal("EARTH", PlanetText("planetTitleText"));

        // FIRO (2) is past the best planet: locked.
        player.Run(new[] { "drag PlanetList#1 PlanetList#0", "drag PlanetList#2 PlanetList#1" });
        Assert.Equal("FIRO", PlanetText("planetTitleText"));
        // Index 2 of the PlanetList components is the one now shown; IsLocked reads true since it
        // lies past the best planet.
        Assert.True(((PlanetList)Commands.ComponentsOf(typeof(PlanetList))[2]).IsLocked);
        // Clicking the wrapper tries to enter the shown planet; here it only brings up the
        // message.
        player.Run(new[] { "click swiperWrapper" });
        Assert.Equal(ConstValue.clearPrevPlanetMsg, AlertText(AlertManager.EAlertType.Msg));

        // DESERT (1) is open but not the current planet: wait for the update.
        player.Run(new[] { "click msgCloseBtn", "wait 1", "drag PlanetList#1 PlanetList#2", "click swiperWrapper" });
        Assert.Equal("DESERT", PlanetText("planetTitleText"));
        Assert.Equal(ConstValue.waitForUpdateMsg, AlertText(AlertManager.EAlertType.Msg));
        // The update message leaves the selector open, unlike entering the current planet.
        Assert.True(PlanetManager.Instance.IsPlanetPanelOn);

        // EARTH (0) is the current planet: entering it closes the selector.
        player.Run(new[] { "click msgCloseBtn", "wait 1", "drag PlanetList#0 PlanetList#1", "click swiperWrapper" });
        Assert.False(PlanetManager.Instance.IsPlanetPanelOn);
    }

    /// <summary>
    /// Looping sources count as music and the rest as effects, so a mute check can tell the two
    /// apart.
    /// </summary>
    static List<AudioSource> Sources(bool bgm) =>
        AudioManager.Instance.GetComponentsInChildren<AudioSource>().Where(a => a.loop == bgm).ToList();

    [Fact]
    public void MutedMusicStaysMutedAfterARestart()
    {
        StartMain("click OtherButtonManager.OnClickSetting", "click bgmSc", "wait 1");
        // The bgm toggle mutes only the music; effects stay audible.
        Assert.All(Sources(true), a => Assert.True(a.mute));
        Assert.All(Sources(false), a => Assert.False(a.mute));

        RestartMain("wait 1");
        // After the restart the same split holds, so the mute was loaded from the save.
        Assert.All(Sources(true), a => Assert.True(a.mute));
        Assert.All(Sources(false), a => Assert.False(a.mute));
        player.Run(new[] { "click OtherButtonManager.OnClickSetting" });
        var bgm = (MuteControl)SceneTable.Get(SettingManager.Instance, "bgmSc");
        // The settings toggle also shows its off icon on the restarted game.
        Assert.True(((GameObject)SceneTable.Get(bgm, "soundOffObj")).activeSelf);
    }

    [Fact]
    public void TutorialEndIsSavedAndHelpStartsItAgain()
    {
        StartMain();
        Assert.True(Alert(AlertManager.EAlertType.Info).IsAlertOn);
        // A new save opens the first tutorial info with the tuto0 text.
        Assert.Equal(AlsaVo.Language.Instance.Get("infoGuide", "tuto0"), AlertText(AlertManager.EAlertType.Info));
        player.Run(FinishTutorial());
        Assert.Equal(12, TutorialManager.Instance.TutorialIndex);

        RestartMain("wait 2");
        // The finished index survives the restart, and no info alert reopens.
        Assert.Equal(12, TutorialManager.Instance.TutorialIndex);
        Assert.False(Alert(AlertManager.EAlertType.Info).IsAlertOn);
        player.Run(new[] { "click helpBtn", "wait 1" });
        // Help sets the index back to 0 and shows the first text again.
        Assert.Equal(0, TutorialManager.Instance.TutorialIndex);
        Assert.True(Alert(AlertManager.EAlertType.Info).IsAlertOn);
        Assert.Equal(AlsaVo.Language.Instance.Get("infoGuide", "tuto0"), AlertText(AlertManager.EAlertType.Info));
    }

    [Fact]
    public void BackKeyClosesTheTopPanelThenAsksToQuit()
    {
        StartMain(FinishTutorial());
        // Settings is opened after planets, so the first Escape must close settings and leave
        // planets open.
        player.Run(new[] { "click OtherButtonManager.OnClickPlanetBtn", "click OtherButtonManager.OnClickSetting", "key Escape", "wait 1" });
        Assert.False(SettingManager.Instance.IsSettingPanelOn);
        Assert.True(PlanetManager.Instance.IsPlanetPanelOn);
        player.Run(new[] { "key Escape", "wait 1" });
        Assert.False(PlanetManager.Instance.IsPlanetPanelOn);
        // The second Escape closes planets; with nothing open, no quit alert has appeared yet.
        Assert.False(Alert(AlertManager.EAlertType.Callback).IsAlertOn);

        player.Run(new[] { "key Escape", "wait 1" });
        // Only a third Escape, with no panel left, asks to quit.
        Assert.True(Alert(AlertManager.EAlertType.Callback).IsAlertOn);
        Assert.Equal(ConstValue.exitTryMsg, AlertText(AlertManager.EAlertType.Callback));
        Assert.False(player.Quit);
        player.Run(new[] { "click closeBtn" }); // "Quit"
        // Quit stays false until the alert's close button is clicked.
        Assert.True(player.Quit);
    }
}
