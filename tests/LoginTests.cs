/*
 * Drives the app through AppHarness to check WeChat login. Each test boots the app with an
 * optional WeChat identity, clicks the login button, and then checks three things: the rendered
 * screen text, the server's State and the client's static globals. The saved-login test depends on
 * Restart keeping PlayerPrefs. A stored LoginToken then skips the login scene until the user logs
 * out or the server no longer knows the user.
 */
using UnityEngine;
using Xunit;

public class LoginTests
{
    /// <summary>
    /// The part before the colon is the token the server looks users up by, as
    /// UserByToken("wx-openid-alice") shows below.
    /// </summary>
    const string Alice = "wx-openid-alice:Alice";

    static string LogIn(AppHarness app)
    {
        app.Run("click Panel_Login/btnWeChat");
        // Returns the screen dump after the click, and callers read the scene name from its first
        // line.
        return app.Show();
    }

    [Fact]
    public void WeChatLoginOfAKnownUserOpensTheGamePage()
    {
        using var app = new AppHarness(wechat: Alice);
        string game = LogIn(app);
        Assert.StartsWith("scene: SceneGame", game);
        Assert.Contains("button Main/_Menu/BtnSwitch/member", game);
        Server.User alice = app.Server.State.UserByToken("wx-openid-alice");
        Assert.Equal(alice.SessionToken, GlobalInfo.sessionToken);
        // The push token saved on the server must equal the one kept on the device.
        Assert.Equal(PlayerPrefs.GetString("PushServiceDeviceToken"), alice.PushToken);
        Assert.Equal(LoginType.Member, DataCenter.s_instance._logintype);
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void FirstWeChatLoginRegistersThenLogsIn()
    {
        using var app = new AppHarness(wechat: "wx-openid-dave:Dave");
        Assert.StartsWith("scene: SceneGame", LogIn(app));
        Server.User dave = app.Server.State.UserByToken("wx-openid-dave");
        // A first login creates the user on the server, and the member page then shows the name
        // given after the colon.
        Assert.Equal("Beijing", dave.City);
        Assert.Equal(dave.SessionToken, GlobalInfo.sessionToken);
        app.Run("click Main/_Menu/BtnSwitch/member");
        Assert.Contains("memberBasic/txtName = Dave", app.Show());
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void SavedLoginIsUsedAtTheNextStartUntilLogout()
    {
        using var app = new AppHarness(wechat: Alice);
        LogIn(app);
        app.Restart();
        Assert.StartsWith("scene: SceneGame", app.Show());
        app.Run("click Main/_Menu/BtnSwitch/member");
        app.Run("click Panel_Member/btnLogout");
        Assert.StartsWith("scene: SceneLogin", app.Show());
        app.Restart();
        Assert.StartsWith("scene: SceneLogin", app.Show());
        Assert.Equal("", PlayerPrefs.GetString("LoginToken"));

        LogIn(app);
        // Deleting the user on the server makes the saved token invalid. The next start must fall
        // back to the login scene, hide the loading overlay and clear the stored token.
        app.Server.State.Users.Remove(app.Server.State.UserByToken("wx-openid-alice"));
        app.Restart();
        Assert.StartsWith("scene: SceneLogin", app.Show());
        Assert.False(MainSetting.s_instance._Loading.gameObject.activeSelf);
        Assert.Equal("", PlayerPrefs.GetString("LoginToken"));
        Assert.Empty(app.Errors);
    }

    [Fact]
    public void RefusedSignInStaysOnLoginAndABadSessionDropsTheReply()
    {
        // Booting with no WeChat identity makes sign-in fail. The app shows a message ending in
        // "fail!" and stays on the login scene.
        using var app = new AppHarness();
        string login = LogIn(app);
        Assert.StartsWith("scene: SceneLogin", login);
        Assert.Matches("txtLog = .*fail!", login);

        app.Restart(wechat: Alice);
        LogIn(app);
        // The server rejects this session token, so the reply's callback must not run. The loading
        // overlay switched on just before must still end up hidden.
        GlobalInfo.sessionToken = "expired";
        bool called = false;
        MainSetting.s_instance.SetLoading(true);
        evviRixAPI.s_instance.BetGetStatic(_ => called = true);
        app.Run("wait 0");
        Assert.False(called);
        Assert.False(MainSetting.s_instance._Loading.gameObject.activeSelf);
    }
}
