/*
 * Each test starts the player on dir, feeds it a script of waits, clicks, drags and key presses,
 * and then reads game singletons and what Social recorded. The nickname test saves a name, then
 * submits an empty one and expects the old name kept, the Confirm dialog showing the localized
 * error and CommonLoading closed. The leaderboard test plays a battle to a best score and expects
 * one report of it, then plays a run left early and expects no further report and one leaderboard
 * display.
 */
using System.Linq;
using AlsaVo;
using GamePlayer;
using UnityEngine;
using Xunit;

// The account screen (SDK demo), achievements and leaderboard.
public class AccountTests : PlayerTest
{
    [Fact]
    public void AccountScreenChangesTheNicknameAndShowsTheServersRefusal()
    {
        player.Start(dir);
        player.Run(new[] { "wait 2", "click moreButton", "wait 1", "click InputField.set_text Tanker", "click ChangeNickname", "wait 1" });

        var demo = (AlsaVoDemo)Commands.Find("AlsaVoDemo");
        Assert.Equal("Tanker", User.data.nickname);
        // The expected label joins User.duoUserId with the new nickname, so this passes only if
        // the label was rebuilt after the change.
        Assert.Equal("duo_user_id : " + User.duoUserId + " / Tanker", demo.textDuoUserId.text);

        // An empty name: the server refuses, the refusal is shown and the nickname stays.
        demo.inputNickname.text = "";
        player.Run(new[] { "click ChangeNickname", "wait 1" });

        Assert.Equal("Tanker", User.data.nickname);
        Assert.True(Confirm.Instance.IsOpen);
        Assert.Equal(Language.Instance.Get("error", "emptyNickname"), Confirm.Instance.textMessage.text);
        Assert.False(CommonLoading.Instance.IsOpen);
    }

    [Fact]
    public void ANewBestScoreIsReportedToTheLeaderboardAndNotAgainWithoutOne()
    {
        player.Start(dir);
        player.Run(new[]
        {
            "wait 2", "click playButton", "wait 3", "click InfoAlert.OnClickBtnOnAlert",
            "drag DraggableRectBtn#1 TankSlot#0", "click battleBtn", "wait 20",
            "click GameOverUIManager.OnClickNormalRewardBtn", "wait 1",
        });

        int best = ScoreCalculator.Instance.BestScore;
        Assert.True(best > 0);
        // Sequence equality means exactly one report: board "LEADERBOARD_ID" with the best score
        // widened to long.
        Assert.Equal(new[] { ("LEADERBOARD_ID", (long)best) }, Social.ReportedScores);

        // A run that does not beat the best reports nothing.
        player.Run(new[]
        {
            "click battleBtn", "wait 1", "key Escape", "click NewInGameUIManager.OnClickHomeBtn", "wait 2",
            "click GameOverUIManager.OnClickNormalRewardBtn", "wait 1", "click leaderBoardBtn",
        });

        Assert.Equal(best, ScoreCalculator.Instance.BestScore);
        Assert.Single(Social.ReportedScores);
        // Counts the single leaderBoardBtn click at the end of the second script.
        Assert.Equal(1, Social.LeaderboardsShown);
    }
}
