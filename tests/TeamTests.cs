/*
 * Checks the team and player detail pages reached from the first upcoming match: roster, recent
 * results, stats and hero cards, and when the client asks the server again. OpenTeam always enters
 * as a guest and returns the output of its last click. That output lists the requests sent, so
 * tests can look for GAME_GET_ names in it. The harness's server state is edited mid-test, once to
 * leave a player without heroes and once to make a team request fail.
 */
using System.Text.RegularExpressions;
using Xunit;

public class TeamTests
{
    /// <summary>
    /// Path prefixes of the team page and the player page under Panel_Game.
    /// </summary>
    const string T = "Panel_Game/teamDetail/", P = "Panel_Game/teamMemberDetail/";

    /// <summary>Guest entry, the first upcoming match's detail, then its left or right team logo.</summary>
    static string OpenTeam(AppHarness app, string side = "L")
    {
        app.Run("click Panel_Login/btnGuest");
        app.Run("click Panel_Game/gameWatch/listScrollRect/content/TeamMatchGridItem(Clone)[0]/btnGameDetail");
        return app.Run("click Panel_Game/gameDetail/nowGridItem/btnClickTeam" + side);
    }

    /// <summary>
    /// pattern is a regex, so callers escape parentheses themselves.
    /// </summary>
    static int Count(string s, string pattern) => Regex.Matches(s, pattern).Count;

    [Fact]
    public void TeamDetailShowsRosterRecentMatchesAndStats()
    {
        using var app = new AppHarness();
        OpenTeam(app);
        string s = app.Show();
        Assert.Contains(T + "teamSimple/txtTeamName = Phoenix Gaming", s);
        Assert.Contains(T + "teamSimple/txtTeamCountry = 中国", s);
        // \[\d\] matches only single-digit indices, which is enough for a five-member roster.
        Assert.Equal(5, Count(s, @"TeamMemberGridItem\(Clone\)\[\d\]/txtName"));
        Assert.Contains("TeamMemberGridItem(Clone)[4]/txtName = Aura", s);
        Assert.Contains("TeamMemberGridItem(Clone)[4]/txtGood = 辅助", s);
        // 7 finished matches of Phoenix Gaming, won and lost seen from its side
        Assert.Equal(7, Count(s, "teamVSRecord.*/txtGameState = 比赛结束"));
        // newest first
        Assert.Contains("TeamMatchGridItem(Clone)[0]/txtTopDateTime = 2026／11／24", s);
        Assert.Contains("TeamMatchGridItem(Clone)[0]/txtOpTeamName = Dragon Lords", s);
        // Row 0 must show a loss and row 5 a win, both seen from the opened team.
        Assert.Contains("TeamMatchGridItem(Clone)[0]/txtWinLoss = 負", s);
        Assert.Contains("TeamMatchGridItem(Clone)[4]/txtOpTeamName = Tangram", s);
        Assert.Contains("TeamMatchGridItem(Clone)[5]/txtWinLoss = 勝", s);

        // More detail adds eight stat items.
        app.Run("click " + T + "BtnMoreDetail");
        s = app.Show();
        Assert.Equal(8, Count(s, "gameData/item.*/txtRate = "));
        Assert.Contains("item[0]/txtTitle = 首杀率", s);
        Assert.Contains("item[0]/txtRate = 52％", s);
        Assert.Contains("item[4]/txtRate = 66％", s);
        // The last rate is negative and must be printed as a signed number followed by the percent
        // sign.
        Assert.Contains("item[7]/txtRate = -1263％", s);
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void PlayerDetailShowsHeroesAHeroCardAndMoreInfo()
    {
        using var app = new AppHarness();
        OpenTeam(app);
        // The first roster entry opens the player page.
        app.Run("click " + T + "teamMember/scrollContent/TeamMemberGridItem(Clone)[0]/btnPlayerDetail");
        string s = app.Show();
        Assert.Contains(P + "teamMemberItem/txtName = Ardor", s);
        Assert.Contains(P + "teamMemberItem/txtTeamName = Phoenix Gaming", s);
        Assert.Contains(P + "teamMemberItem/txtCountry = 中国", s);
        string grid = P + "heroGrid/scrollContent/HeroGridItem(Clone)";
        // Grid win rates use the full-width percent sign, while the hero card's fields use the
        // ASCII one.
        Assert.Contains(grid + "[0]/txtWinRate = 54％", s);
        Assert.Contains(grid + "[2]/txtWinRate = 71％", s);
        string card = P + "heroDetail/txt";
        foreach (string v in new[] { "Name = 岚刀", "KDA = 2.6", "Kill = 3", "Death = 2", "Assist = 5", "CS = 89", "Win = 54%" })
            Assert.Contains(card + v, s);

        // Picking another hero replaces every value on the card.
        app.Run("click " + grid + "[1]/btnHero");
        s = app.Show();
        foreach (string v in new[] { "Name = 洛坦", "KDA = 3.6", "Kill = 5", "Assist = 8", "CS = 130", "Win = 68%" })
            Assert.Contains(card + v, s);

        var detail = Panel_Game.s_instance.teamMemberDetail;
        // moreInfo starts hidden, and only the button shows it.
        Assert.False(detail.moreInfo.activeSelf);
        app.Run("click " + P + "btnMoreInfo");
        Assert.True(detail.moreInfo.activeSelf);

        // a player without heroes opens with an empty card
        app.Run("click " + P + "BtnBack");
        // The hero list of the second roster player is cleared on the server before that player is
        // opened. The expected "Name = \n" means the name text is blank.
        app.Server.State.Players.Find(p => p.Name == "Shadow").HeroStats.Clear();
        app.Run("click " + T + "teamMember/scrollContent/TeamMemberGridItem(Clone)[1]/btnPlayerDetail");
        s = app.Show();
        Assert.Contains(P + "teamMemberItem/txtName = Shadow", s);
        Assert.Contains(card + "Name = \n", s);
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void ReopeningTheSameTeamReusesItsDataButAnotherTeamLoads()
    {
        using var app = new AppHarness();
        Assert.Contains("GAME_GET_TEAM=", OpenTeam(app));
        app.Run("click " + T + "BtnBack");
        string again = app.Run("click Panel_Game/gameDetail/nowGridItem/btnClickTeamL");
        // Reopening the same team must send no GAME_GET_ request at all, so its loaded data is
        // reused.
        Assert.DoesNotContain("GAME_GET_", again);
        Assert.Contains(T + "teamSimple/txtTeamName = Phoenix Gaming", app.Show());

        app.Run("click " + T + "BtnBack");
        // The other team is not cached yet, so opening it must send a player request.
        Assert.Contains("GAME_GET_PLAYER=", app.Run("click Panel_Game/gameDetail/nowGridItem/btnClickTeamR"));
        string s = app.Show();
        Assert.Contains(T + "teamSimple/txtTeamName = Dragon Lords", s);
        Assert.Contains("TeamMemberGridItem(Clone)[0]/txtName = Rook", s);

        // a team whose request failed is asked for again when reopened
        app.Run("click " + T + "BtnBack");
        var countries = app.Server.State.Countries;
        // Nulling Countries makes this open fail. The list is restored before the next open, which
        // must ask for the team again and show it.
        app.Server.State.Countries = null;
        app.Run("click Panel_Game/gameDetail/nowGridItem/btnClickTeamL");
        app.Server.State.Countries = countries;
        Assert.Contains("GAME_GET_TEAM=", app.Run("click Panel_Game/gameDetail/nowGridItem/btnClickTeamL"));
        Assert.Contains(T + "teamSimple/txtTeamName = Phoenix Gaming", app.Show());
    }
}
