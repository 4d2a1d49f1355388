/*
 * Covers the match lists on the game page: upcoming, results, ranking and the user's followed
 * matches. Lists load twenty rows first and grow with each "scroll" command. Rows counts them in
 * the screen dump, and counts are compared with the server's State so they follow the seeded data.
 * The last two tests call DataCenter.ParseTeamMatchesResult and StringPrase directly on hand-built
 * JSON.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchListTests
{
    const string Watch = "Panel_Game/gameWatch/listScrollRect/content/TeamMatchGridItem(Clone)";
    const string Result = "Panel_Game/gameResult/listScrollRect/content/TeamMatchGridItem(Clone)";
    const string Mine = "Panel_Game/myGame/listScrollRect/content/TeamMatchGridItem(Clone)";

    /// <summary>
    /// Counts rows by their txtGameState line, which each row has once. The list prefix is escaped
    /// because it contains parentheses and dots.
    /// </summary>
    static int Rows(string screen, string list) => Regex.Matches(screen, Regex.Escape(list) + @"\[\d+\]/txtGameState").Count;

    static AppHarness Guest()
    {
        var app = new AppHarness();
        // A guest login needs no WeChat identity.
        app.Run("click Panel_Login/btnGuest");
        return app;
    }

    [Fact]
    public void UpcomingMatchesPageByScrollingAndFilterByLeague()
    {
        using var app = Guest();
        string s = app.Show();
        Assert.Equal(20, Rows(s, Watch));
        Assert.Contains(Watch + "[0]/txtTopDateTime = 2026／12／01", s);
        Assert.Contains(Watch + "[0]/txtSlashNumR = 2", s);
        // The logo must have been loaded into an actual sprite, not only named.
        Assert.NotNull(Commands.FindObject(Watch + "[0]/imgTeamLogoL").GetComponent<Image>().sprite);
        app.Run("scroll Panel_Game/gameWatch");
        app.Run("scroll Panel_Game/gameWatch");
        // After two scrolls the upcoming list holds 25 rows.
        Assert.Equal(25, Rows(app.Show(), Watch));

        app.Run("click Panel_Game/gameWatch/btnLeagues");
        // Index [1] of the league picker is HWL, and the count below ties it to league 1002 in the
        // seed.
        const string hwl = "Main/leaguesSelectPanel/scrollContent/LeaguesGridItem(Clone)[1]";
        Assert.Contains(hwl + "/itemName = HWL", app.Show());
        app.Run("click " + hwl + "/selectButton");
        app.Run("click Main/leaguesSelectPanel/btnClose");
        s = app.Show();
        // After filtering, the list must hold every upcoming (Status 0) match of league 1002,
        // counted straight from the server data.
        Assert.Equal(app.Server.State.Matches.Count(m => m.Status == 0 && m.League == 1002), Rows(s, Watch));
        Assert.Contains(Watch + "[0]/txtSlashNumL = 1", s);
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void ResultsNewestFirstWithScoresAndPaging()
    {
        using var app = Guest();
        app.Run("click Panel_Game/BtnSwitch/result");
        string s = app.Show();
        Assert.Equal(20, Rows(s, Result));
        Assert.Contains(Result + "[0]/txtTopDateTime = 2026／11／30", s);
        Assert.Contains(Result + "[1]/txtTopDateTime = 2026／11／28", s);
        Assert.Contains(Result + "[0]/txtSlashNumL = 2", s);
        Assert.Contains(Result + "[0]/txtGameState = 比赛结束", s);
        app.Run("scroll Panel_Game/gameResult");
        // One scroll takes the results from 20 to 26 rows.
        Assert.Equal(26, Rows(app.Show(), Result));
        // back on the tab, paging goes on from where it was
        app.Run("click Panel_Game/BtnSwitch/watch");
        app.Run("click Panel_Game/BtnSwitch/result");
        app.Run("scroll Panel_Game/gameResult");
        // If switching tabs had reset the paging, this scroll would load page two again and still
        // give 26. So the count alone only shows that no duplicates were added.
        Assert.Equal(26, Rows(app.Show(), Result));

        // without logos, the row's own team shows white when it won and gray when it lost
        var row = Commands.FindObject(Result + "[0]").GetComponent<TeamMatchGridItem>();
        foreach (bool won in new[] { true, false })
        {
            // Setup is called directly on the first row with data that has no logo URLs, and
            // RunUntilIdle lets queued work finish before the colors are read.
            row.Setup(new TeamMatchData { status = 1, won = won, matchResult = "2:1", teamName = "x", opTeamName = "y", leagueName = "z" }, TeamItemType.EndList);
            Engine.RunUntilIdle();
            // Left and right logo colors are (white, gray) when won is true and (gray, white) when
            // it is false.
            Assert.Equal(won ? (Color.white, Color.gray) : (Color.gray, Color.white), (row.imgTeamLogoL.color, row.imgTeamLogoR.color));
        }
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void RankingShowsTheTopTenWithWinsAndLosses()
    {
        using var app = Guest();
        app.Run("click Panel_Game/BtnSwitch/rank");
        string s = app.Show();
        const string row = "Panel_Game/gameRank/scrollContent/RankGridItem(Clone)";
        // Counting by txtRank lines, there must be exactly ten rows, ranked 1 through 10.
        Assert.Equal(10, Regex.Matches(s, Regex.Escape(row) + @"\[\d+\]/txtRank").Count);
        Assert.Contains(row + "[0]/txtRank = 1", s);
        Assert.Contains(row + "[0]/txtName = Phoenix Gaming", s);
        Assert.Contains(row + "[0]/txtWin = 6", s);
        Assert.Contains(row + "[0]/txtLoss = 4", s);
        Assert.Contains(row + "[9]/txtRank = 10", s);
    }

    [Fact]
    public void FollowFromUpcomingShowsInMyMatchesAndUnfollowThereRemovesIt()
    {
        using var app = new AppHarness(wechat: "wx-openid-alice:Alice");
        app.Run("click Panel_Login/btnWeChat");
        var alice = app.Server.State.UserByToken("wx-openid-alice");
        // Following the first upcoming row stores its match id on the server user and swaps the
        // button to unfollow.
        app.Run("click " + Watch + "[0]/btnFollow");
        Assert.Contains("FN-1001", alice.SubscribedMatches);
        Assert.Contains("button " + Watch + "[0]/btnDisFollow", app.Show());

        app.Run("click Panel_Game/BtnMyGame");
        string s = app.Show();
        Assert.Equal(20, Rows(s, Mine));
        // newest first: FN-1001 (1 December) after the ten later upcoming matches
        Assert.Contains(Mine + "[0]/txtTopDateTime = 2026／12／04", s);
        Assert.Contains(Mine + "[10]/txtTopDateTime = 2026／12／01", s);
        app.Run("scroll Panel_Game/myGame");
        // One scroll on my matches shows every followed match, so the row count equals
        // SubscribedMatches.Count.
        Assert.Equal(alice.SubscribedMatches.Count, Rows(app.Show(), Mine));

        // Unfollowing row [10] removes the match on the server and moves the next row up into
        // [10]. The same match in the upcoming list shows the follow button again.
        app.Run("click " + Mine + "[10]/btnDisFollow");
        s = app.Show();
        Assert.DoesNotContain("FN-1001", alice.SubscribedMatches);
        Assert.Equal(alice.SubscribedMatches.Count, Rows(s, Mine));
        Assert.Contains(Mine + "[10]/txtTopDateTime = 2026／11／30", s);
        Assert.Contains("button " + Watch + "[0]/btnFollow", s);
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void APageWithoutStartDateLeavesTheListAsItWas()
    {
        using var app = Guest();
        // Removing the upcoming matches with Id above 20 leaves nothing for the next page. The
        // scroll must then keep the twenty rows already shown rather than clear them.
        app.Server.State.Matches.RemoveAll(m => m.Status == 0 && m.Id > 20);
        app.Run("scroll Panel_Game/gameWatch");
        Assert.Equal(20, Rows(app.Show(), Watch));
        app.Run("click Panel_Game/BtnSwitch/result");
        // Keeping only Ids up to 120 does the same for results: the next page comes back empty and
        // the twenty rows stay.
        app.Server.State.Matches.RemoveAll(m => m.Id > 120);
        app.Run("scroll Panel_Game/gameResult");
        Assert.Equal(20, Rows(app.Show(), Result));
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void WonIsInvertedWhenDirectionIsNotOneAndScoresSplit()
    {
        // Fields shared by two match objects that differ only in direction.
        const string m = "\"id\":1,\"fennoliaId\":\"\",\"onSubscription\":false,\"status\":1,\"gameRound\":1,\"won\":true,\"startDate\":\"2026-01-01T00:00:00Z\",\"teamId\":1,\"teamName\":\"\",\"teamLogoUrl\":\"\",\"opponentTeamId\":2,\"opponentTeamName\":\"\",\"opponentTeamLogoUrl\":\"\",\"leagueName\":\"\",\"leagueLogoUrl\":\"\",\"predictAvsB\":\"\",\"matchResult\":\"2:1\",\"canBet\":false,\"hasBets\":false";
        var list = new DataCenter().ParseTeamMatchesResult(new JSONObject("[{\"direction\":1," + m + "},{\"direction\":0," + m + "}]"), APIType.GAME_GET_ALL_MATCH);
        // With direction 1, won stays true. With direction 0, the same won:true is read as false.
        Assert.True(list[0].won);
        Assert.False(list[1].won);
        // SplitAvsB turns "2:1" into {2, 1}, and a string without a colon throws.
        Assert.Equal(new[] { 2, 1 }, StringPrase.SplitAvsB(list[0].matchResult));
        Assert.ThrowsAny<Exception>(() => StringPrase.SplitAvsB("2"));
    }
}
