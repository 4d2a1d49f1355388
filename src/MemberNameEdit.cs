/*
 * Edits the nickname. Init clears the field and the error message, hides the menu and slides the
 * panel in. The complete button sends a user update that carries only the current token and the
 * typed name.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using UniRx;

public class MemberNameEdit : MonoBehaviour {

	public CutAnimation _Cut;
	
	public Button BtnBack;

	public InputField inputField;
	
	public Button btnCompelete;

	public GameObject failMsg;

	void Start () {
		BtnBack.OnClickAsObservable().Subscribe(_=> 
			{
				OnClose();
			}).AddTo(gameObject);
		
		btnCompelete.OnClickAsObservable().Subscribe(_=> 
			{
				DoUpdateUser();
			}).AddTo(gameObject);
	}

	public void Init(){
		this.gameObject.SetActive (true);

		inputField.text = string.Empty;

		failMsg.SetActive (false);

		MainSetting.s_instance.SetMenu(false);

		_Cut.OnAnimation (1,GetComponent<RectTransform> ());
	}

	public void DoUpdateUser(){
		MainSetting.s_instance.SetLoading (true);

		UserData userData = new UserData();
		userData.userToken = DataCenter.s_instance.currectUser.userToken;
		userData.nickName = inputField.text;
		
		evviRixAPI.s_instance.UserUpdate (userData, UpdateUserResult);
	}

	public void UpdateUserResult(JSONObject result){
		int _return = (int)result.GetField ("returnValue").n;

		// A returnValue of 1 counts as success. The user record is then requested again so
		// DataCenter gets the new name, and the panel closes without waiting for that reply. Any
		// other value shows failMsg and leaves the panel open.
		if (_return == 1) {
			string userToken = DataCenter.s_instance.currectUser.userToken;
			evviRixAPI.s_instance.GetUser(userToken, DataCenter.s_instance.GetUserDataResult);

			MainSetting.s_instance.SetLoading (false);

			OnClose ();
		} else {
			MainSetting.s_instance.SetLoading (false);

			failMsg.SetActive(true);
		}
	}

	public void OnClose(){
		_Cut.OnAnimation (0,GetComponent<RectTransform> ());
	}


}
