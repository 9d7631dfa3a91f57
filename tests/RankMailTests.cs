using System.Linq;
using AlsaVo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Rank rewards and mail, through the main scene's rank panel and the account screen's mailbox.
public class RankMailTests : PlayerTest
{
    [Fact]
    public void ReachedTierIsClaimedOnceAndUnreachedOrClaimedTiersAreRefused()
    {
        player.Start(dir);
        player.Run(ToMain);
        // A run ended with 12000 points: tiers 1 (2000, 500 coins) and 2 (10000, 20 dia) are reached, tier 3 (30000) is not.
        ScoreCalculator.Instance.BestScore = 12000;
        player.Run(new[] { "click rankBtn" });
        Assert.True(RankGroupManager.Instance.IsRankPanelOn);
        int coin = TankManager.Instance.Coin;
        int dia = TankManager.Instance.Dia;

        player.Run(new[] { "click RankList#1", "wait 0.5" });
        Assert.Equal(coin + 500, TankManager.Instance.Coin);
        Assert.True(PlayerDataSaveManager.Instance.PlayerData.rankQuestRewardHasGotten[1]);
        BtnInMain badge = OtherButtonManager.Instance.rankBtn;
        Assert.True(badge.btnAlertObj.activeSelf);
        Assert.Equal("1", badge.alertText.text);
        // Tier 3's bar: 2000 of the 20000 between its goal and tier 2's.
        Assert.Equal(0.1f, RankGroupManager.Instance.GetFillAmountByGoalIndex(3), 3);

        player.Run(new[] { "click RankList#1", "click RankList#3", "wait 0.5" });
        Assert.Equal(coin + 500, TankManager.Instance.Coin);
        Assert.Equal(dia, TankManager.Instance.Dia);
        Assert.False(PlayerDataSaveManager.Instance.PlayerData.rankQuestRewardHasGotten[3]);

        // The claim was saved: the next start still has it.
        Restart();
        player.Run(ToMain);
        Assert.True(PlayerDataSaveManager.Instance.PlayerData.rankQuestRewardHasGotten[1]);
        Assert.False(RankGroupManager.Instance.GetRankDataByIndex(1).IsAbleToGet);
    }

    [Fact]
    public void MailGivenToTheServerIsReceivedThroughTheMailbox()
    {
        player.Start(dir);
        player.Run(new[] { "wait 2" });
        player.Server.AddMail("Welcome", "A gift for you", 100);
        player.Run(new[] { "click moreButton", "wait 1", "click mailButton", "wait 0.5" });

        MailList row = UnityEngine.Object.FindObjectsOfType<MailList>()[0];
        Assert.Equal("Welcome", row.textTitle.text);
        Assert.Equal("A gift for you", row.textMessage.text);
        Assert.Equal("x 100", row.textCount.text);
        Assert.Equal(1, User.MailCount);
        Assert.False(CommonLoading.Instance.IsOpen);

        player.Run(new[] { "click ButtonBase#0", "wait 0.5" });
        Assert.False(row.gameObject.activeSelf);
        Assert.Equal(0, User.MailCount);
        Assert.False(CommonLoading.Instance.IsOpen);
        Assert.Equal("0", GameObject.Find("textMailCount").GetComponent<Text>().text);
        Assert.Contains("/game/user/receiveMail", player.Server.Requests);

        // A mailbox longer than its 20 rows made in advance lists every mail.
        for (int i = 0; i < 21; i++) player.Server.AddMail("Gift", "No. " + i, i + 1);
        player.Run(new[] { "click mailButton", "wait 0.5" });
        Assert.Empty(Engine.Exceptions);
        Assert.Equal(21, User.MailCount);
        Assert.Equal(21, UnityEngine.Object.FindObjectsOfType<MailList>().Count(m => m.gameObject.activeSelf));
    }
}
