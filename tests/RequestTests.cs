/*
 * Exercises the request layer below the screens. It covers the screenshot helper, API helpers
 * whose answers go straight to callbacks, and the result codes of GlobalInfo.Prase_WWW_Data.
 * Requests go to the harness's server, and RunUntilIdle or the frame loop in Code lets them finish
 * before anything is asserted.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using VoxelBusters.NativePlugins.Demo;
using Xunit;

public class RequestTests
{
    [Fact]
    public void UtilityWritesTheScreenshotItNames()
    {
        using var app = new AppHarness();
        new GameObject("Utility").AddComponent<Utility>();
        Engine.RunUntilIdle();
        // Adding the component and running until idle must leave a file at the path
        // GetScreenshotPath reports.
        Assert.True(File.Exists(Utility.GetScreenshotPath()));
    }

    [Fact]
    public void HelpersWithoutAScreenGetTheServersAnswer()
    {
        using var app = new AppHarness(wechat: "wx-openid-alice:Alice");
        app.Run("click Panel_Login/btnWeChat");
        var api = evviRixAPI.s_instance;
        JSONObject teamMatches = null, finished = null, upcoming = null;
        string stats = null;
        int shared = 0;
        api.GameGetTeamMatch(1, null, -1, null, null, 2, true, 1, (r, t) => teamMatches = r);
        api.GameGetTeamMatch(1, null, -1, null, "2026-11-30", 1, false, 1, (r, t) => finished = r);
        api.GameGetTeamStats(1, "PHX", 3, r => stats = r);
        api.GameGetUpcomeMatches(-1, null, null, null, 5, true, 1, (r, t) => upcoming = r);
        api.NewsAddShare(1, 3, id => shared = id);
        // A raw GET with its query values in a Hashtable, and the answer echoes team 2 and range
        // 4.
        WWW get = GlobalInfo.Get_Server_API_for_Get(APIType.GAME_GET_TEAM_STATS, new Hashtable { ["teamId"] = 2, ["range"] = 4 });
        Engine.RunUntilIdle();

        int teamTotal = app.Server.State.Matches.Count(m => m.Home == 1 || m.Away == 1);
        Assert.Equal(2, teamMatches.list.Count);
        // The total page count is teamTotal / 2 rounded up, so 9 matches give 5 pages. endNowPage
        // must then be 2.
        Assert.Equal((teamTotal + 1) / 2, DataCenter.s_instance.endTotalPages);
        Assert.Equal(2, DataCenter.s_instance.endNowPage);
        // a finished team match carries its codes
        var row = DataCenter.s_instance.ParseTeamMatchesResult(finished, APIType.GAME_GET_TEAM_MATCH)[0];
        Assert.Equal((1, "PHX"), (row.status, row.teamCode));
        var s = new JSONObject(stats);
        Assert.Equal("Phoenix Gaming", s.GetField("teamName").str);
        Assert.Equal(3, s.GetField("matches").n);
        Assert.Equal(5, upcoming.list.Count);
        Assert.Equal(3, shared);
        var g = new JSONObject(get.text).GetField("data");
        Assert.Equal("Dragon Lords", g.GetField("teamName").str);
        Assert.Equal(4, g.GetField("range").n);
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void PraseWwwDataCodesAndAppToken()
    {
        using var app = new AppHarness();
        // Binding port 0 and stopping gives a local port that nothing listens on, so the first
        // request fails to connect.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string free = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        Assert.Equal(999, Code(new WWW(free)));
        using var empty = new HttpListener { Prefixes = { free } };
        empty.Start();
        WWW blank = new WWW(free);
        empty.GetContext().Response.Close();
        // Both a failed connection and an empty response give code 999.
        Assert.Equal(999, Code(blank));
        // A post with an empty body gives -2. A user update that changes nothing gives 1, with
        // returnValue 0.
        Assert.Equal(-2, Code(GlobalInfo.Get_Server_API_for_Post(APIType.NEWS_SHARE_ADD, new JSONObject())));
        var noChange = new JSONObject();
        noChange.AddField("userToken", "wx-openid-alice");
        WWW zero = GlobalInfo.Get_Server_API_for_Post(APIType.USER_UPDATE, noChange);
        Assert.Equal(1, Code(zero));
        Assert.Equal(0, new JSONObject(zero.text).GetField("returnValue").n);

        var sent = new ConcurrentQueue<string>();
        // Every request the server receives is queued, so the checks below can tell which ones
        // carry appToken.
        app.Server.Log = sent.Enqueue;
        evviRixAPI.s_instance.NewsGetNewsTicker(r => { });
        evviRixAPI.s_instance.GameGetTeamStats(1, "", 0, r => { });
        Engine.RunUntilIdle();
        // The ticker request carries no appToken, while the team stats request carries
        // Player.Scenes.AppToken.
        Assert.DoesNotContain("appToken", sent.Single(l => l.Contains("get_ticker")));
        Assert.Contains("\"appToken\":\"" + Player.Scenes.AppToken + "\"", sent.Single(l => l.Contains("get_team_stats")));
    }

    static int Code(WWW www)
    {
        while (!www.isDone) Engine.Frame();
        // The request is parsed as a USER_GET answer only after frames have been pumped until it
        // is done.
        return GlobalInfo.Prase_WWW_Data(www, APIType.USER_GET);
    }
}
