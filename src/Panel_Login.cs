using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// Login page. The WeChat button runs LoginShare.DoAuthorize, which hands the signed-in user to
/// DoLogin; the guest button enters the game page without an account. A login that went through
/// is kept under "LoginToken" and used again at the next start.
/// </summary>
public class Panel_Login : MonoBehaviour
{
    public LoginShare loginShare;
    public Button btnGuest;

    private void Start()
    {
        btnGuest.OnClickAsObservable().Subscribe(_ =>
        {
            DoGuest();
        }).AddTo(gameObject);

        string savedToken = PlayerPrefs.GetString("LoginToken");
        if (!string.IsNullOrEmpty(savedToken))
        {
            UserData savedUser = new UserData();
            savedUser.loginType = 1;
            savedUser.account = savedToken;
            savedUser.userToken = savedToken;
            DataCenter.s_instance.InitUserData(savedUser);
            DoLogin();
        }
    }

    public void DoGuest()
    {
        DataCenter.s_instance.UserClear();
        DataCenter.s_instance._logintype = LoginType.Guest;
        MainSetting.s_instance.SwitchPage((int)Page.game);
    }

    /// <summary>
    /// Logs in DataCenter's current user. An account the server does not know (-1) is registered
    /// first when it came from WeChat: LoginShare fetches the profile and calls DoRegist, which
    /// logs in again.
    /// </summary>
    public void DoLogin()
    {
        MainSetting.s_instance.SetLoading(true);
        UserData user = DataCenter.s_instance.currectUser;
        evviRixAPI.s_instance.Login(user.loginType, user.account, user.userToken, user.password, LoginResult);
    }

    private void LoginResult(WWW result)
    {
        int returnValue = GlobalInfo.Prase_WWW_Data(result, APIType.USER_LOGIN);
        if (returnValue == -1)
        {
            // Only a WeChat sign-in has a profile to register; a saved login the server no
            // longer knows is forgotten and the login page stays.
            if (loginShare.shareUser != null)
            {
                loginShare.DoGetUserInfo();
                return;
            }
            PlayerPrefs.DeleteKey("LoginToken");
        }
        MainSetting.s_instance.SetLoading(false);
        if (returnValue != 1)
        {
            return;
        }

        JSONObject data = new JSONObject(result.text).GetField("data");
        GlobalInfo.sessionToken = data.GetField("sessionToken").str;
        DataCenter.s_instance._logintype = LoginType.Member;
        PlayerPrefs.SetString("LoginToken", DataCenter.s_instance.currectUser.userToken);
        PlayerPrefs.Save();
        MainSetting.s_instance.SwitchPage((int)Page.game);
    }

    public void DoRegist()
    {
        UserData user = DataCenter.s_instance.currectUser;
        RegistRequestData data = new RegistRequestData();
        data.loginType = user.loginType;
        data.account = user.account;
        data.userToken = user.userToken;
        data.nickName = user.userName;
        data.country = user.country;
        data.province = user.province;
        data.city = user.city;
        data.language = user.language;
        evviRixAPI.s_instance.Regist(data, _ => DoLogin());
    }
}
