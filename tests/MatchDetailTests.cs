/*
 * Opens the detail page from the first upcoming match of a logged-in user and checks its content.
 * That covers both teams' titles and memos, their five finished head-to-head matches, and the
 * comment tab. On that tab, posting text adds a message and posting empty text adds nothing. The
 * second test checks that "back" closes pages newest first and does nothing while the loading
 * overlay is on.
 */
using System.Text.RegularExpressions;
using Xunit;

public class MatchDetailTests
{
    /// <summary>
    /// Row ends with a slash so a child button name can be appended, and D is the path prefix of
    /// the detail page.
    /// </summary>
    const string Row = "click Panel_Game/gameWatch/listScrollRect/content/TeamMatchGridItem(Clone)[0]/", D = "Panel_Game/gameDetail/";

    [Fact]
    public void DetailShowsTheTeamsTheirFinishedMatchesAndTheComments()
    {
        using var app = BetTests.Alice();
        app.Run(Row + "btnGameDetail");
        string s = app.Show();
        Assert.Contains("TeamTitle = Phoenix Gaming", s);
        Assert.Contains("TeamMemo = JXL赛区劲旅，成立于2012年。", s);
        Assert.Contains("TeamTitle2 = Dragon Lords", s);
        Assert.Contains("TeamMemo2 = JXL赛区劲旅，成立于2013年。", s);
        // the five head-to-head matches are finished: their results show, not the predictions (FN-891 1:2, predicted 0:2)
        Assert.Equal(5, Regex.Matches(s, @"scrollContent/\S+/txtGameState = 比赛结束").Count);
        // Row [2] shows its real left score of 1, not the predicted value.
        Assert.Contains("scrollContent/TeamMatchGridItem(Clone)[2]/txtSlashNumL = 1", s);
        Assert.Contains("gameDetailRecord/scrollContent/TeamMatchGridItem(Clone)[0]/txtTopDateTime = 2026／11／24", s);

        app.Run("click " + D + "BtnSwitch/comment");
        Assert.Contains("txtMessage = 主队必胜！", app.Show());
        app.Run("click " + D + "gameDetailComment/leaveMessage");
        app.Run("type 好比赛");
        Assert.Contains("NewsMsgItem(Clone)[0]/txtMessage = 好比赛", app.Show());
        // The message count is taken after the first post so the empty post below can be compared
        // against it.
        int count = app.Server.State.Messages.Count;
        app.Run("click " + D + "gameDetailComment/leaveMessage");
        // Typing nothing must not reach the server, so the count stays the same.
        app.Run("type ");
        Assert.Equal(count, app.Server.State.Messages.Count);
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void BackClosesTheNewestPageButNotWhileLoading()
    {
        using var app = BetTests.Alice();
        app.Run(Row + "btnGamble");
        app.Run("click " + D + "gameDetailGamble/Container/GambleGameItem(Clone)[0]/btnEnter");
        // While loading is on, back is ignored and the bet panel (gambleSet) stays open.
        MainSetting.s_instance.SetLoading(true);
        app.Run("back");
        Assert.Contains(D + "gambleSet/", app.Show());
        MainSetting.s_instance.SetLoading(false);
        app.Run("back");
        string s = app.Show();
        Assert.DoesNotContain(D + "gambleSet/", s);
        Assert.Contains(D + "BtnBack", s);
        // The third back leaves the detail page and returns to the game tab.
        app.Run("back");
        s = app.Show();
        Assert.DoesNotContain(D + "BtnBack", s);
        Assert.Contains("button Main/_Menu/BtnSwitch/game", s);
        Assert.Empty(app.Errors);
    }
}
