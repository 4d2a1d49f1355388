/*
 * Drives the betting screens end to end through AppHarness. Each test logs in through the login
 * panel's btnWeChat, sends text commands such as "click <path>" and "scroll <path>" to app.Run,
 * and reads app.Show(), a dump of "path = text" lines, to check what the UI displays. Results are
 * also checked on app.Server.State (coins, bets, matches, bet items, sessions), which the tests
 * change directly to force refusals. Most tests end by asserting that app.Errors is empty.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class BetTests
{
    /// <summary>
    /// Scene paths the commands and assertions are built from. Rows, Items, SetRow and Ok already
    /// start with "click " and are whole commands once a "[n]" row index and a child are appended.
    /// D, Set, More and Detail are bare paths, so they also match lines of the Show dump.
    /// </summary>
    const string Rows = "click Panel_Game/gameWatch/listScrollRect/content/TeamMatchGridItem(Clone)", D = "Panel_Game/gameDetail/",
        Items = "click " + D + "gameDetailGamble/Container/GambleGameItem(Clone)", Set = D + "gambleSet/", SetRow = "click " + Set + "Container/Gamble_Check(Clone)",
        More = D + "gambleMore/", Detail = D + "gambleDetail/listScrollRect/content/MyBetGridItem(Clone)", Ok = "click Main/DialogWindow/btnSubmit";

    /// <summary>
    /// Builds a harness with who as its wechat argument and clicks the login button, so the
    /// returned app starts past the login panel.
    /// </summary>
    static AppHarness Login(string who)
    {
        var app = new AppHarness(wechat: who);
        app.Run("click Panel_Login/btnWeChat");
        return app;
    }

    internal static AppHarness Alice() => Login("wx-openid-alice:Alice");

    /// <summary>
    /// Counts the rows under path that show a txtCoins line. For example, a dump holding
    /// "MyBetGridItem(Clone)[0]/txtCoins = 200" and "...[1]/txtCoins = 100" gives 2. Regex.Escape
    /// keeps the path's parentheses literal.
    /// </summary>
    static int Count(string show, string path) => Regex.Matches(show, Regex.Escape(path) + @"\[\d+\]/txtCoins").Count;

    [Fact]
    public void BetOnAnItemTakesTheStakeAndShowsInTheBetDetails()
    {
        using var app = Alice();
        var log = new ConcurrentQueue<string>();
        app.Server.Log = log.Enqueue;
        app.Run(Rows + "[0]/btnGamble");
        string s = app.Show();
        Assert.Contains("GambleGameItem(Clone)[0]/txtTitle = 全场胜负", s);
        Assert.Contains("GambleGameItem(Clone)[3]/txtTitle = 一血队伍", s);
        app.Run(Items + "[2]/btnEnter");
        // Entering the third item fetches a player image, as the server log shows; its set panel
        // is cancelled before the first item is entered.
        Assert.Contains("GET /img/players/p3.png -> png", log);
        app.Run("click " + Set + "btnCancel");
        app.Run(Items + "[0]/btnEnter");
        app.Run(SetRow + "[1]/btnCheck");
        app.Run(SetRow + "[3]/btnCheck");
        s = app.Show();
        Assert.Contains(Set + "txtCoin = 20000", s);
        Assert.Contains("(Clone)[1]/txtTeamName = Dragon Lords", s);
        Assert.Contains("(Clone)[2]/txtCanWin = 240", s);
        Assert.Contains("(Clone)[2]/txtLimit = 最低限额", s);
        Assert.Contains("(Clone)[5]/txtLimit = 最高限额", s);
        app.Run("click " + Set + "btnSubmit");
        Assert.Contains("txtMemo = 下注成功", app.Show());
        app.Run(Ok);
        // The confirmed bet took 200: the first user started at the 20000 shown in txtCoin and has
        // 19800 left, matching the 200 the bet details show below.
        Assert.Equal(19800, app.Server.State.Users[0].Coins);

        app.Run("click " + D + "BtnBack");
        app.Run(Rows + "[1]/btnGamble");
        app.Run("click " + D + "nowGridItem/btnGamble");
        s = app.Show();
        Assert.Contains(Detail + "[0]/txtTeam = Dragon Lords", s);
        Assert.Contains(Detail + "[0]/txtCoins = 200", s);
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void ClosedItemKeepsThePanelShutAndRefusedBetsShowTheirDialogs()
    {
        using var app = Login("wx-openid-bob:Bob");
        app.Run(Rows + "[0]/btnGamble");
        app.Run(Items + "[3]/btnEnter");
        string s = app.Show();
        Assert.Contains("txtMemo = 下注金额已为最高限额，\\n无法继续加注", s);
        Assert.DoesNotContain(Set, s);
        app.Run(Ok);

        app.Run(Items + "[0]/btnEnter");
        var st = app.Server.State;
        var match = st.Matches[0];
        var round = st.BetItems[0].Rounds[0];
        // Each pass adds one more change to the shared server state and submits again, and no
        // change is undone. A later message can therefore only show if the server tests that
        // condition before the ones already broken; for example, the round is still closed when
        // the started-match message is expected.
        foreach (var (change, text) in new (System.Action, string)[]
        {
            (() => { }, "创币不足无法下注"),
            (() => { st.Users[1].Coins = 5000; app.Run(SetRow + "[5]/btnCheck"); app.Run("click " + Set + "btnSubmit"); }, "下注已达最大限额"),
            (() => round.CanBet = false, "无法竞猜，竞猜已关闭"),
            (() => match.StartDate = st.Now, "比赛已开始，无法下注"),
            (() => match.Status = 1, "此场比赛已结束"),
            (() => match.Status = 2, "此场比赛已取消"),
            (() => st.Sessions.Clear(), "竞猜异常(-2)"),
        })
        {
            change();
            app.Run("click " + Set + "btnSubmit");
            Assert.Contains("txtMemo = " + text, app.Show());
        }
        // Only the submit inside the second change went through: the 5000 set there minus the 4000
        // left means that bet took 1000, and every refused submit left the balance alone.
        Assert.Equal(4000, st.Users[1].Coins);
    }

    [Fact]
    public void MoreBetsPickARoundAndAChoiceThenBet()
    {
        using var app = Alice();
        app.Run(Rows + "[0]/btnGamble");
        app.Run("click " + D + "gameDetailGamble/btnMoreGamble");
        string s = app.Show();
        Assert.Contains(More + "betRound[2]/txtYN = 第三局", s);
        Assert.DoesNotContain(More + "betRound[3]", s);
        app.Run("click " + More + "betRound[1]/btnCheck");
        app.Run("click " + More + "Container/Gamble_Check(Clone)[1]/btnCheck");
        app.Run("click " + More + "btnSubmit");
        Assert.Contains(Set + "topSet/txtTitle = 单局一血", app.Show());
        app.Run("click " + Set + "btnSubmit");
        app.Run(Ok);
        Assert.DoesNotContain(More, app.Show());
        // the second item's second round
        Assert.Contains(app.Server.State.Bets, b => b.User == 1 && b.BetItemDefId == 1015 && b.Coins == 100);

        app.Run("click " + D + "BtnBack");
        app.Run(Rows + "[1]/btnGamble");
        app.Run("click " + D + "gameDetailGamble/btnMoreGamble");
        Assert.Contains(More + "betRound[4]/txtYN = 第五局", app.Show());

        // a match with a single bet item still opens more bets
        app.Run("click " + More + "btnCancel");
        app.Run("click " + D + "BtnBack");
        // Dropping the FN-1003 items with BetTypeNr 7 is what leaves the third match with one bet
        // item.
        app.Server.State.BetItems.RemoveAll(i => i.FennoliaId == "FN-1003" && i.BetTypeNr == 7);
        app.Run(Rows + "[2]/btnGamble");
        app.Run("click " + D + "gameDetailGamble/btnMoreGamble");
        Assert.Contains(More + "betRound[2]/txtYN = 第三局", app.Show());
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void BetDetailsPageAndRaiseABetButNotOneAtTheLimit()
    {
        using var app = Alice();
        app.Run(Rows + "[1]/btnGamble");
        app.Run("click " + D + "nowGridItem/btnGamble");
        // The details list shows 20 rows at first; scrolling loads a next page, bringing it to 22.
        Assert.Equal(20, Count(app.Show(), Detail));
        app.Run("scroll " + D + "gambleDetail");
        Assert.Equal(22, Count(app.Show(), Detail));

        app.Run("click " + Detail + "[0]/btnAddBet");
        string s = app.Show();
        Assert.Contains("txtMemo = 下注金额已为最高限额，无法继续加注", s);
        Assert.DoesNotContain(D + "gambleAddBet/", s);
        app.Run(Ok);

        // rows set up again by the next page still open the panel once
        Assert.Single(Regex.Matches(app.Run("click " + Detail + "[1]/btnAddBet"), "BET_GET_COINS="));
        s = app.Show();
        string add = D + "gambleAddBet/";
        Assert.Contains(add + "txtCoin = 20000", s);
        Assert.Equal(3, Count(s, add + "Container/Gamble_Check(Clone)"));
        Assert.Contains("(Clone)[0]/txtCanWin = 218", s);
        Assert.Contains("(Clone)[2]/txtLimit = 最高限额", s);
        app.Run("click " + add + "Container/Gamble_Check(Clone)[1]/btnCheck");
        app.Run("click " + add + "btnSubmit");
        Assert.Contains("txtMemo = 加注成功", app.Show());
        Assert.Equal(300, app.Server.State.Bets.Single(b => b.Id == 2).Coins);
        Assert.Empty(app.Errors);
    }
}
