using UnityEngine;
using System.Collections;
using cn.sharesdk.unity3d;
using UnityEngine.UI;


#if UNITY_ANDROID
using cn.sharesdk.unity3d.Android;
#endif

#if UNITY_IPHONE
using cn.sharesdk.unity3d.IOS;
#endif


public class LoginShare : MonoBehaviour {

	public Panel_Login _Login;

	public GUISkin demoSkin;

	public ShareSDK ssdk;

	public Text txtLog;

	public UserData shareUser;
	


	// Use this for initialization
	void Start () {
		
		ssdk.authHandler = OnAuthResultHandler;
		ssdk.showUserHandler = OnGetUserInfoResultHandler;
	}


	public void DoAuthorize() {
		
		txtLog.text += "\nGo Auth";

		if (ssdk.IsAuthorized(PlatformType.WeChat))
		{
			DoGetAuthInfo();
		}
		else
		{
			ssdk.Authorize(PlatformType.WeChat);
		}
	}

	public void DoGetAuthInfo() {
		
		Hashtable userInfo = ssdk.GetAuthInfo(PlatformType.WeChat);

		print ("share result :");
		print(MiniJSON.jsonEncode(userInfo));

		txtLog.text += "\nGet Auth=" + MiniJSON.jsonEncode(userInfo);

		shareUser = new UserData ();
		shareUser.loginType = 1;
		shareUser.account = userInfo["openID"].ToString();
		shareUser.userName = userInfo["userName"].ToString();
		shareUser.userToken = userInfo["openID"].ToString();
		shareUser.imageUrl = userInfo["userIcon"].ToString();

		DataCenter.s_instance.InitUserData (shareUser);

		_Login.DoLogin ();
	}

	public void DoGetUserInfo() {

		ssdk.GetUserInfo(PlatformType.WeChat);

	}


	void OnAuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result){

		if (state == ResponseState.Success)
		{
			print ("authorize success !Platform :"+ type);

			txtLog.text += "\nauthorize success !Platform :"+ type;

			DoGetAuthInfo();
		}
		else if (state == ResponseState.Fail)
		{
			print ("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
			txtLog.text += "\nfail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"];
		}
		else if (state == ResponseState.Cancel) 
		{
			print ("cancel !");
			txtLog.text += "\nCancel token";
		}
	}

	
	void OnGetUserInfoResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result){
		
		if (state == ResponseState.Success)
		{
			print ("get user info result :");
			print (MiniJSON.jsonEncode(result));
			print ("Get userInfo success !Platform :"+ type);
			txtLog.text += "\nGet userInfo success !Platform :"+ type + "\n" +MiniJSON.jsonEncode(result);

			shareUser.gender = int.Parse(result["sex"].ToString());
			shareUser.country = result["country"].ToString();
			shareUser.province = result["province"].ToString();
			shareUser.city = result["city"].ToString();
			shareUser.language = result["language"].ToString();

			DataCenter.s_instance.InitUserData (shareUser);

			_Login.DoRegist ();
		}
		else if (state == ResponseState.Fail)
		{
			print ("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
			txtLog.text += "\nfail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"];
		}
		else if (state == ResponseState.Cancel) 
		{
			print ("cancel !");
			txtLog.text += "\nCancel user";
		}
	}
	


}
