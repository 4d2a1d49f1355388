/*
 * Tests the news tab: list paging, likes, follows and the subscribed filter, and the detail page
 * with its comments. It also feeds hand-built JSON to two DataCenter parsers. ToNews logs in as a
 * guest or through WeChat, depending on how the harness was booted, and then opens the tab.
 * Server-side effects are checked on the server's user and message lists.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Player;
using UnityEngine;
using Xunit;

public class NewsTests
{
    const string L = "Panel_NewsList/listScrollRect/content/NewsItem(Clone)";
    const string D = "Panel_NewsList/newsDetail/listScrollRect/content/";
    const string Alice = "wx-openid-alice:Alice";

    /// <summary>Logs in (guest, or the WeChat identity the app was booted with) and opens the news tab.</summary>
    static string ToNews(AppHarness app)
    {
        app.Run(app.Wechat == null ? "click Panel_Login/btnGuest" : "click Panel_Login/btnWeChat");
        app.Run("click Main/_Menu/BtnSwitch/news");
        return app.Show();
    }

    /// <summary>
    /// The optional index matches both numbered rows and a lone row, which has no [n] suffix, as
    /// the one-row subscribed list below shows.
    /// </summary>
    static int Rows(string show) => Regex.Matches(show, Regex.Escape(L) + @"(\[\d+\])?/txtTitle").Count;

    [Fact]
    public void NewsListPagesToTheEndLikesAndFollows()
    {
        using var app = new AppHarness(wechat: Alice);
        string s = ToNews(app);
        Assert.Contains("text Panel_NewsList/txtTicker = 数据盘点：Iron Knights本赛季一血率第一　Tangram教练", s);
        Assert.Contains(L + "[0]/txtTitle = Phoenix Gaming力克Tangram，锁定季后赛名额", s);
        Assert.Contains(L + "[0]/txtLike = 53", s);
        Assert.Contains(L + "[0]/txtMessage = 3", s);
        Assert.Contains(L + "[1]/txtTag = 八卦", s);
        Assert.Contains(L + "[1]/txtTime = 2026/11/29", s);
        Assert.Equal(10, Rows(s));
        for (int i = 0; i < 3; i++) app.Run("scroll Panel_NewsList");
        // Three scrolls reach 24 rows, with NewsListNowPage at 4.
        Assert.Equal(24, Rows(app.Show()));
        Assert.Equal(4, DataCenter.s_instance.NewsListNowPage);

        var alice = app.Server.State.UserByToken("wx-openid-alice");
        NewsItem Item() => Commands.FindObject(L + "[0]").GetComponent<NewsItem>();
        // Liking item 24 raises its count from 53 to 54, turns the button to LikeColor[1] and
        // records the like on the server. Liking it again undoes all three.
        app.Run($"click {L}[0]/btnLike");
        Assert.Contains(L + "[0]/txtLike = 54", app.Show());
        Assert.Equal(Item().LikeColor[1], Item().btnLike.image.color);
        Assert.Contains(24, alice.LikedNews);
        app.Run($"click {L}[0]/btnLike");
        Assert.Contains(L + "[0]/txtLike = 53", app.Show());
        Assert.Equal(Item().LikeColor[0], Item().btnLike.image.color);
        Assert.DoesNotContain(24, alice.LikedNews);

        app.Run($"click {L}[0]/btnFocus");
        Assert.Contains($"button {L}[0]/btnCancel", app.Show());
        Assert.Contains(24, alice.SubscribedNews);
        // The subscribed filter shows two items: the one just followed and one already subscribed
        // in the seed.
        app.Run("click Panel_NewsList/BtnSwitch/subscribed");
        s = app.Show();
        Assert.Equal(2, Rows(s));
        Assert.Contains(L + "[1]/txtTitle = 数据盘点：Starlight本赛季一血率第一", s);
        // Cancelling in the filtered list removes the row at once, leaving a single unnumbered
        // row.
        app.Run($"click {L}[0]/btnCancel");
        s = app.Show();
        Assert.Equal(1, Rows(s));
        Assert.Contains(L + "/txtTitle = 数据盘点：Starlight本赛季一血率第一", s);
        Assert.DoesNotContain(24, alice.SubscribedNews);
        app.Run("click Panel_NewsList/BtnSwitch/all");
        s = app.Show();
        // Switching back to all shows the 24 items again, and the first one has its follow button
        // back.
        Assert.Equal(24, Rows(s));
        Assert.Contains($"button {L}[0]/btnFocus", s);
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void NewsDetailShowsCommentsAndAMemberPostsOne()
    {
        using var app = new AppHarness();
        ToNews(app);
        app.Run($"click {L}[0]/btnEnter");
        app.Run("click Panel_NewsList/newsDetail/leaveMessage");
        // A guest who tries to comment gets a dialog asking to log in first.
        Assert.Contains("text Main/DialogWindow/txtMemo = 请登录后操作", app.Show());

        app.Restart(Alice);
        ToNews(app);
        app.Run($"click {L}[0]/btnEnter");
        string s = app.Show();
        Assert.Contains(D + "NewsDetailItem(Clone)/txtTitle = Phoenix Gaming力克Tangram，锁定季后赛名额", s);
        Assert.Contains(D + "NewsDetailItem(Clone)/txtTag = 赛事", s);
        Assert.Contains(D + "NewsDetailItem(Clone)/txtTime = 2026/11/29", s);
        Assert.Contains(D + @"NewsDetailItem(Clone)/txtSubText = 本周Phoenix Gaming表现出色。\nTangram将迎来挑战。", s);
        Assert.Contains(D + "NewsMsgItem(Clone)[0]/txtMessage = 期待下一场", s);
        Assert.Contains(D + "NewsMsgItem(Clone)[0]/txtName = 小波", s);
        Assert.Contains(D + "NewsMsgItem(Clone)[2]/txtMessage = 这场比赛太精彩了！", s);

        // Alice's comment goes to the top with her nickname and pushes the earlier third comment
        // down to [3]. The server stores it under news 24 and user 1.
        app.Run("click Panel_NewsList/newsDetail/leaveMessage");
        app.Run("type 好文章");
        s = app.Show();
        Assert.Contains(D + "NewsMsgItem(Clone)[0]/txtMessage = 好文章", s);
        Assert.Contains(D + "NewsMsgItem(Clone)[0]/txtName = 阿丽", s);
        Assert.Contains(D + "NewsMsgItem(Clone)[3]/txtMessage = 这场比赛太精彩了！", s);
        Assert.Contains(app.Server.State.Messages, m => m.NewsId == 24 && m.User == 1 && m.Message == "好文章");
        Assert.Empty(app.Errors);
    }

    /// <summary>
    /// Builds a minimal news JSON object with the given id and title.
    /// </summary>
    static string News(int id, string title) =>
        $"{{\"id\":{id},\"title\":\"{title}\",\"content\":\"\",\"imageUrl\":\"\",\"category\":\"c\",\"region\":\"r\",\"likesCount\":0," +
        "\"sharesCount\":0,\"newsDate\":\"2026-11-01T00:00:00Z\",\"onSubscription\":false,\"userLike\":false}";

    [Fact]
    public void GetNewsListResultSkipsListedIdsWhenAPageOverlaps()
    {
        using var app = new AppHarness();
        ToNews(app);
        DataCenter dc = DataCenter.s_instance;
        // This page overlaps the ten items already shown. Id 15 is already listed, so it is
        // skipped and keeps its seeded title. Only id 99 is added, which makes 11 items and shows
        // Y as the last row.
        dc.GetNewsListResult(new JSONObject("{\"totalPages\":3,\"data\":[" + News(15, "X") + "," + News(99, "Y") + "]}"));
        Assert.Equal(11, dc.NewsDataList.Count);
        Assert.Equal("转会传闻：Phoenix Gaming上单或将离队", dc.NewsDataList.Single(n => n.id == 15).title);
        string s = app.Show();
        Assert.Equal(11, Rows(s));
        Assert.Contains(L + "[10]/txtTitle = Y", s);
    }

    [Fact]
    public void GetNewsMsgDataResultDropsEmptyMessagesAndTellsRepliesFromTopLevel()
    {
        using var app = new AppHarness();
        DataCenter.s_instance.GetNewsMsgDataResult(new JSONObject(
            "[{\"id\":1,\"parentId\":\"\",\"message\":\"top\"},{\"id\":2,\"parentId\":1,\"message\":\"re\"},{\"id\":3,\"parentId\":\"\",\"message\":\"\"},{\"id\":4},{\"id\":5,\"parentId\":\"2\",\"message\":\"re2\"}]"));
        var list = DataCenter.s_instance.NewsMsgDataList;
        // Empty and missing messages are dropped. An empty parentId becomes -1, and the string "2"
        // is read as 2.
        Assert.Equal(new[] { "top", "re", "re2" }, list.Select(m => m.message));
        Assert.Equal(new[] { -1, 1, 2 }, list.Select(m => m.parentId));
    }
}
