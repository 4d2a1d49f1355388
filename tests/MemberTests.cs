/*
 * Logs in as a seeded WeChat user and walks the member page and its panels. These are basic info,
 * rewards, levels, wallet, my data with nickname edit and photo pick, and my bets with paging.
 * Assertions read the screen dump, components found by path, and the server's user to confirm each
 * action reached the server. Some tests call Setup or Init on a component directly with hand-made
 * data to reach states the seed does not hold.
 */
using System.IO;
using System.Text.RegularExpressions;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MemberTests
{
    /// <summary>
    /// Path prefixes: P is the member panel, Rw the reward rows, Wl the wallet product rows and Bt
    /// the my-bet rows.
    /// </summary>
    const string P = "Panel_Member/", Rw = P + "memberReward/_RewardContainer/RewardGridItem(Clone)",
        Wl = P + "memberWallet/listScrollRect/content/OrderGridItem(Clone)", Bt = P + "memberMyBet/listScrollRect/content/MyBetGridItem(Clone)";

    /// <summary>The app logged in with WeChat as the seed's user, on the member page.</summary>
    static AppHarness Member(string who = "alice", string pick = null)
    {
        // Seeded users keep their seeded nickname, which is why alice shows 阿丽. pick is handed to
        // the harness as the image the photo picker returns, and null means nothing is picked.
        var app = new AppHarness(wechat: "wx-openid-" + who + ":" + who, pickImage: pick);
        app.Run("click Panel_Login/btnWeChat");
        app.Run("click Main/_Menu/BtnSwitch/member");
        return app;
    }

    static GameObject Obj(string path) => Commands.FindObject(path);

    static Server.User User(AppHarness app, string who = "alice") => app.Server.State.UserByToken("wx-openid-" + who);

    [Fact]
    public void MemberPageShowsNicknameCoinsLevelExpAndBets()
    {
        using var app = Member();
        string s = app.Show();
        Assert.Contains(P + "memberBasic/txtName = 阿丽", s);
        Assert.Contains(P + "memberBasic/txtCoin = 20000", s);
        // The trailing newline pins the text to exactly "Lv 5" with no rank after it, since a rank
        // only appears from level 31 on.
        Assert.Contains(P + "memberBasic/txtLevel = Lv 5\n", s);
        Assert.Contains(P + "memberBasic/txtExp = 40%", s);
        Assert.Contains("<color=green> 15 </color>胜<color=red> 8 </color>败", s);
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void MemberBasicShowsRankFromLevel31AndFullExpWithoutANextLevel()
    {
        using var app = Member("carol");
        Assert.Contains("memberBasic/txtLevel = Lv 31 钻石", app.Show());
        // With lvlexpn set to 0, there is no next level. Init must then show 100% and stretch the
        // bar to its full width of 265.
        DataCenter.s_instance.currectUser.lvlexpn = 0;
        Panel_Member.s_instance.memberBasic.Init();
        Assert.Contains("memberBasic/txtExp = 100%", app.Show());
        Assert.Equal(265f, Obj(P + "memberBasic/imgExp").GetComponent<Image>().rectTransform.sizeDelta.x);
    }

    [Fact]
    public void RewardsShowStatesAndReceivingOneGivesCoinsAndExp()
    {
        using var app = Member();
        app.Run("click " + P + "btnReward");
        string s = app.Show();
        Assert.Contains(Rw + "[0]/txtState = 未啟用", s);
        Assert.Contains(Rw + "[1]/txtState = 未達成", s);
        Assert.Contains("button " + Rw + "[2]/btnReceive", s);
        Assert.Contains(Rw + "[4]/txtState = 已領取", s);
        // Row [1] has reached 40% of its goal, so its goal image is scaled to 0.4 across.
        Assert.Equal(0.4f, Obj(Rw + "[1]/imgGoal").transform.localScale.x, 3);

        Assert.Contains("Toast: 獎勵領取成功", app.Run("click " + Rw + "[2]/btnReceive"));
        s = app.Show();
        Assert.Contains(Rw + "[2]/txtState = 已領取", s);
        Assert.Contains(P + "memberReward/memberBasic/txtCoin = 20200", s);
        // Receiving reward [2] adds 200 coins on the server, from 20000 to 20200, and raises exp
        // to 1250.
        Assert.Equal((20200, 1250), (User(app).Coins, User(app).Exp));
    }

    [Fact]
    public void RewardRowShowsOnlyItsOwnState()
    {
        using var app = Member();
        app.Run("click " + P + "btnReward");
        var row = Obj(Rw + "[4]").GetComponent<RewardGridItem>();
        // State 2 with 3 of 4 reached hides the state text, shows the receive button and scales
        // the bar to 3/4 = 0.75.
        row.Setup(new RewardData { name = "", description = "", assignmentState = 2, amountGoal = 4, amountReached = 3 });
        Assert.False(row.txtState.gameObject.activeSelf);
        Assert.True(row.btnReceive.gameObject.activeSelf);
        Assert.Equal(0.75f, row.imgGoal.transform.localScale.x);
        // State 4 shows neither the state text nor the button.
        row.Setup(new RewardData { name = "", description = "", assignmentState = 4, amountGoal = 1 });
        Assert.False(row.txtState.gameObject.activeSelf || row.btnReceive.gameObject.activeSelf);
    }

    [Fact]
    public void LevelsShowEachRankDoneOrLocked()
    {
        using var app = Member("carol");
        app.Run("click " + P + "btnLevel");
        string s = app.Show(), row = P + "memberLevel/_Container/LevelGridItem(Clone)";
        Assert.Contains(row + "[4]/txtName = 钻石\ntext " + row + "[4]/txtState = 完成", s);
        Assert.Contains(row + "[5]/txtName = 大师\ntext " + row + "[5]/txtState = 未完成", s);
        // Levels already passed have their lock hidden, and later levels keep it shown.
        Assert.False(Obj(row + "[4]/objLock").activeSelf);
        Assert.True(Obj(row + "[5]/objLock").activeSelf);
    }

    [Fact]
    public void WalletRedeemsAfterConfirmAndRefusesADearProduct()
    {
        using var app = Member();
        app.Run("click " + P + "btnWallet");
        string s = app.Show();
        Assert.Contains(Wl + "[0]/txtName = 月卡会员\ntext " + Wl + "[0]/txtCoin = 500", s);
        Assert.Contains(Wl + "[2]/txtCoin = 100000", s);

        // Redeeming first asks for confirmation. After yes, the 500-coin product takes the balance
        // from 20000 to 19500.
        app.Run("click " + Wl + "[0]/btnReceive");
        Assert.Contains("txtMemo = 兌換物品？", app.Show());
        Assert.Contains("Toast: 物品兌換成功", app.Run("click Main/DialogWindow/btnYes"));
        Assert.Contains(P + "memberWallet/memberBasic/txtCoin = 19500", app.Show());

        // Product [2] costs 100000, more than the 19500 left. Confirming shows no toast, and both
        // the server balance and the shown coins stay at 19500.
        app.Run("click " + Wl + "[2]/btnReceive");
        Assert.DoesNotContain("Toast", app.Run("click Main/DialogWindow/btnYes"));
        Assert.Equal(19500, User(app).Coins);
        Assert.Contains(P + "memberWallet/memberBasic/txtCoin = 19500", app.Show());
    }

    [Fact]
    public void MyDataShowsTheUserAndEditsTheNickname()
    {
        using var app = Member("bob");
        app.Run("click " + P + "btnData");
        string s = app.Show(), d = P + "memberData/";
        Assert.Contains(d + "txtAccount = wx-openid-bob", s);
        Assert.Contains(d + "txtPhone = 未绑定", s);

        app.Run("click " + d + "btnNickName");
        // Entering a new nickname and confirming must do four things: update the data panel and
        // the basic header, close the editor, and save the name on the server.
        app.Run("input " + P + "memberNameEdit/inputField 小鲍");
        app.Run("click " + P + "memberNameEdit/btnCompelete");
        s = app.Show();
        Assert.Contains(d + "txtNickName = 小鲍", s);
        Assert.Contains(P + "memberBasic/txtName = 小鲍", s);
        Assert.DoesNotContain("memberNameEdit", s);
        Assert.Equal("小鲍", User(app, "bob").Nickname);

        // Confirming again without typing anything shows the failure message.
        app.Run("click " + d + "btnNickName");
        app.Run("click " + P + "memberNameEdit/btnCompelete");
        Assert.Contains("failMsg/txtFail = 昵称修改失败", app.Show());
    }

    [Fact]
    public void MyBetsListOpenAndClosedBetsWithPaging()
    {
        using var app = Member();
        app.Run("click " + P + "btnMyBet");
        string s = app.Show();
        // The first open bet shows its date and series title, the two teams, the bet time, an
        // empty txtYN and the team bet on. It also shows rate 2.31, stake 1000 and a possible win
        // of 1000 × 2.31 = 2310.
        Assert.Matches(@"\[0\]/txtTitle = \d{4}/\d\d/\d\d 系列赛\n.*Tangram <color=white>VS</color> Starlight.*\n.*txtBetTime = \d{4}/\d\d/\d\d - \d\d:\d\d\n"
            + @".*txtYN = \n.*txtTeam = Tangram\n.*txtRate = 2.31\n.*txtCoins = 1000\n.*txtCanWin = 2310\n", s);
        Assert.Equal(20, Rows(s));
        foreach (string v in new[] { "txtWin = 15\n", "txtLoss = 8\n", "txtTotalBet = 23\n" })
            Assert.Contains(P + "memberMyBet/memberBasic/" + v, s);
        app.Run("scroll " + P + "memberMyBet");
        // One scroll brings the open list to 22 rows.
        Assert.Equal(22, Rows(app.Show()));

        app.Run("click " + P + "memberMyBet/BtnSwitch/closed");
        s = app.Show();
        // Closed bets show a round count in txtYN.
        Assert.Contains(Bt + "[0]/txtYN = 2局", s);
        Assert.Contains(Bt + "[0]/txtCanWin = 268", s);
        Assert.Equal(20, Rows(s));

        // Opened again, a tab still loads its list once.
        app.Run("click " + P + "memberMyBet/topSet/btnBack");
        // "wait 1" lets the panel finish closing before it is opened again. The closed tab must
        // then show twenty rows, not a list loaded twice.
        app.Run("wait 1");
        app.Run("click " + P + "btnMyBet");
        app.Run("click " + P + "memberMyBet/BtnSwitch/closed");
        Assert.Equal(20, Rows(app.Show()));
    }

    /// <summary>
    /// Counts my-bet rows by their title line, whichever tab is open.
    /// </summary>
    static int Rows(string show) => Regex.Matches(show, @"MyBetGridItem\(Clone\)\[\d+\]/txtTitle").Count;

    [Fact]
    public void PhotoPickShowsThePickedImageOrClearsTheHead()
    {
        string png = Path.GetTempFileName();
        // The server's PNG bytes are written to a temp file, which the picker then returns.
        File.WriteAllBytes(png, Server.BackendServer.Png);
        foreach (string pick in new[] { png, null })
        {
            using var app = Member(pick: pick);
            app.Run("click " + P + "btnData");
            Image img = Obj(P + "memberData/imgHeadFrame/imgHead").GetComponent<Image>();
            Sprite loaded = img.sprite;
            Assert.NotNull(loaded);
            app.Run("click " + P + "memberData/btnPhoto");
            // With nothing picked, the head sprite must be cleared. With a file picked, the sprite
            // must be a new, non-null one, because a null sprite falls back to loaded and fails
            // NotSame.
            if (pick == null) Assert.Null(img.sprite);
            else Assert.NotSame(loaded, img.sprite ?? loaded);
        }
        File.Delete(png);
    }
}
