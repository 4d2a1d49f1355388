/*
 * Covers the video scene for a signed-in user: the list contents, the hidden loading overlay, the
 * banner ticker's timing, opening a video and posting a comment. A second test calls
 * VideoTicker.SetDot directly on bare objects without the harness.
 */
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class VideoTests
{
    [Fact]
    public void VideoPageTickerOpenCountsViewShowsAndPostsComments()
    {
        using var app = new AppHarness(wechat: "wx-openid-alice:Alice");
        app.Run("click Panel_Login/btnWeChat");
        app.Run("click Main/_Menu/BtnSwitch/video");
        string page = app.Show();
        const string row = "SceneVideo/_Video/scrollContent/VideoGridItem(Clone)";
        Assert.StartsWith("scene: SceneVideo", page);
        // This one assertion spans consecutive Show lines, so row 0's label, date and title must
        // be printed in that order.
        Assert.Contains($"text {row}[0]/objLabel = 直播\ntext {row}[0]/txtDate = 2026/12/01\ntext {row}[0]/txtTitle = 职业选手排位直播", page);
        Assert.Contains($"text {row}[3]/txtDate = 2026/11/30\ntext {row}[3]/txtTitle = 总决赛回放 第五局", page);
        // This title must not appear in the list.
        Assert.DoesNotContain("去年寰宇总决赛回顾", page);
        GameObject loading = Commands.FindObject("SceneVideo/_MainContainer/Panel_Loading(Clone)");
        Assert.Same(loading, MainSetting.s_instance._Loading.gameObject);
        Assert.False(loading.activeSelf);

        // Every 2 s one item on (3 banners: 0.5, 1, back to 0, 0.5), the dots following.
        VideoTicker ticker = Panel_Video.s_instance.videoTicker;
        foreach (string wait in new[] { "wait 2", "wait 6" })
        {
            // The waits add up to 2 s and then 8 s. That is one step (0.5) and then four steps
            // (0.5, 1, 0, 0.5), so both checks expect the middle dot to be highlighted.
            app.Run(wait);
            Assert.Equal(0.5f, ticker._tickerScrollRect.horizontalNormalizedPosition);
            Assert.Equal(new[] { ticker.dotColor[0], ticker.dotColor[1], ticker.dotColor[0] }, ticker.imgDot.Select(d => d.color));
        }

        Assert.Contains("OpenURL: https://video.example/stream/1", app.Run($"click {row}[1]/btnEnter"));
        // Opening a video must raise the server's view count for video 1 to this value.
        Assert.Equal(12891, app.Server.State.FindVideo(1).ViewsCount);
        const string web = "SceneVideo/_Video/panelWebView/", msg = web + "videoComment/listScrollRect/content/NewsMsgItem(Clone)";
        string view = app.Show();
        Assert.Contains(web + "txtTitle = JXL 冬季赛 直播中", view);
        Assert.Contains(msg + "[1]/txtMessage = 解说好专业", view);
        app.Run($"click {web}videoComment/leaveMessage");
        // "type" enters text into the comment box opened by leaveMessage, and the new comment must
        // be listed first.
        app.Run("type 好看");
        Assert.Contains(msg + "[0]/txtMessage = 好看", app.Show());
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void SetDotWrapsAnIndexPastTheEndToTheFirstDot()
    {
        var ticker = new GameObject("ticker").AddComponent<VideoTicker>();
        ticker.dotColor = new[] { Color.gray, Color.white };
        ticker.imgDot = Enumerable.Range(0, 3).Select(_ => new GameObject("dot").AddComponent<Image>()).ToList();
        ticker.TickerCount = 3;
        ticker.SetDot(2);
        Assert.Equal(new[] { Color.gray, Color.gray, Color.white }, ticker.imgDot.Select(d => d.color));
        // 3 equals TickerCount, so the highlight wraps around to dot 0.
        ticker.SetDot(3);
        Assert.Equal(new[] { Color.white, Color.gray, Color.gray }, ticker.imgDot.Select(d => d.color));
        // Reset is called here because these objects were created without a harness.
        Engine.Reset();
    }
}
