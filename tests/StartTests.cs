/*
 * Drives the app through a harness with text commands ("click" on a slash path to an object,
 * "Show" dumping the screen as text lines) and checks what a guest and a signed-in user meet at
 * startup and in the bottom menu. The first test follows a guest from the login screen into the
 * match list and shows that each guarded action opens the login dialog. The helper closes that
 * dialog again so the next step starts from the page underneath. The second test checks that the
 * menu tabs switch scenes and reuse the game panel. Both tests end by requiring that the harness
 * recorded no errors.
 */
using System.Text.RegularExpressions;
using JPush;
using Player;
using UnityEngine;
using Xunit;

public class StartTests
{
    /// <summary>
    /// Menu is a path prefix completed with a tab name; Ask is the line Show prints while the login
    /// dialog is open.
    /// </summary>
    const string Menu = "click Main/_Menu/BtnSwitch/", Ask = "txtMemo = 请登录后操作";

    /// <summary>Taps PATH and expects the login dialog, then closes it.</summary>
    static void AsksLogin(AppHarness app, string click)
    {
        app.Run(click);
        Assert.Contains(Ask, app.Show());
        app.Run("click Main/DialogWindow/btnClose");
    }

    [Fact]
    public void StartShowsLoginAndGuestActionsAskToLogIn()
    {
        using var app = new AppHarness();
        string login = app.Show();
        Assert.StartsWith("scene: SceneLogin", login);
        Assert.Contains("button Panel_Login/btnWeChat", login);
        // Startup must already have stored the push registration id under this key.
        Assert.Equal(JPushBinding.getRegistrationId(), PlayerPrefs.GetString("PushServiceDeviceToken"));

        app.Run("click Panel_Login/btnGuest");
        const string row = "Panel_Game/gameWatch/listScrollRect/content/TeamMatchGridItem(Clone)";
        // Counts the indexed clone rows whose state text is the upcoming-match label. Regex.Escape
        // keeps the row path's parentheses literal, while the appended \[\d+\] matches any index,
        // so exactly 20 rows must be listed.
        Assert.Equal(20, Regex.Matches(app.Show(), Regex.Escape(row) + @"\[\d+\]/txtGameState = 预计比数").Count);
        AsksLogin(app, "click Panel_Game/BtnMyGame");
        AsksLogin(app, "click " + row + "[0]/btnFollow");
        // a guest opens a bet item: the coin balance request fails without leaving the overlay on
        app.Run("click " + row + "[0]/btnGamble");
        app.Run("click Panel_Game/gameDetail/gameDetailGamble/Container/GambleGameItem(Clone)[0]/btnEnter");
        Assert.Contains("gambleSet/btnSubmit", app.Show());
        // The loading overlay must be off again even though the balance request failed.
        Assert.False(MainSetting.s_instance._Loading.gameObject.activeSelf);
        app.Run("click Panel_Game/gameDetail/BtnSwitch/comment");
        app.Run("click Panel_Game/gameDetail/gameDetailComment/leaveMessage");
        Assert.Contains(Ask, app.Show());
        // Going back to login must return to the login scene and leave no user token.
        app.Run("click Main/DialogWindow/btnBackLogin");
        Assert.StartsWith("scene: SceneLogin", app.Show());
        Assert.Null(DataCenter.s_instance.currectUser.userToken);
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void MenuSwitchesPagesAndAsksAGuestEveryTime()
    {
        // The wechat argument gives the harness an identity, so the WeChat button used later can
        // sign in.
        using var app = new AppHarness(wechat: "wx-openid-alice:Alice");
        app.Run("click Panel_Login/btnGuest");
        Panel_Game game = Panel_Game.s_instance;
        AsksLogin(app, Menu + "member");
        // Asking twice proves the dialog comes back after it was closed.
        AsksLogin(app, Menu + "member");
        app.Run(Menu + "game");
        Assert.Same(game, Panel_Game.s_instance);
        Assert.True(Tab("game"));

        app.Run(Menu + "member");
        // Leaves guest mode through the dialog and then signs in.
        app.Run("click Main/DialogWindow/btnBackLogin");
        app.Run("click Panel_Login/btnWeChat");
        // Each tab must load its own scene and become selected; game comes last, so member must
        // end unselected.
        foreach (var (tab, scene) in new[] { ("video", "SceneVideo"), ("news", "SceneNews"), ("member", "SceneMember"), ("game", "SceneGame") })
        {
            app.Run(Menu + tab);
            Assert.StartsWith("scene: " + scene, app.Show());
            Assert.True(Tab(tab));
        }
        Assert.False(Tab("member"));
        Assert.Empty(app.Errors);
    }

    /// <summary>
    /// FindObject resolves the same slash paths that click commands use.
    /// </summary>
    static bool Tab(string name) => Commands.FindObject("Main/_Menu/BtnSwitch/" + name).GetComponent<ButtonSelectTab>().Selected;
}
