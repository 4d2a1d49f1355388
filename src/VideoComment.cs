/*
 * Drives the comment list of the open video: Init fetches messages, the reply button opens the
 * touch keyboard, OnGUI sends finished text through SubmitMessage, and a successful save triggers
 * a fresh fetch. Loading is switched on before each request and off in SubmitMessageResult and
 * EndLoading.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using LitJson;

public class VideoComment : MonoBehaviour {
	public string strContent;
	public Button leaveMessage;
	public Text userMessage;
	public InputField userInput;
	public GameMsgItemFiller _Filler;
	public ListScrollRect listScrollRect;
	private TouchScreenKeyboard keyboard;
	private string textInput = string.Empty;

	private void Start() {
		// Wired once here, so opening the video again adds no second handler.
		//檢查是否要回覆
		leaveMessage.OnClickAsObservable().Subscribe(_ => {
			// A guest gets the login dialog instead of the keyboard.
			if(DataCenter.s_instance._logintype == LoginType.Guest){
				DialogWindow.Instance.OpenLogin();
			}else{
				OnReplyButtonClicked();
			}
		}).AddTo(gameObject);
	}

	public void Init() {
		gameObject.SetActive (true);

		//取得最新留言資料
		GetMsgData();
	}

	public void GetMsgData() {
		MainSetting.s_instance.SetLoading (true);
		// Uses the id of the video currently shown in the web view; the result goes to DataCenter,
		// not to this class.
		evviRixAPI.s_instance.VideoGetMessage(Panel_Video.s_instance.panelWebView.nowData.id, 0, false, DataCenter.s_instance.GetNewsMsgDataResult);
	}

	//回覆按鈕
	public void OnReplyButtonClicked() {
		textInput = string.Empty;
		keyboard = TouchScreenKeyboard.Open(textInput, TouchScreenKeyboardType.Default);
	}

	private void OnGUI()
	{
		//像是檢測每個key有沒有按下哪個一樣，可以看使否有按下Done
		if (keyboard != null && keyboard.done)
		{
			// Cancelling yields an empty string, which SubmitMessage then drops without a request.
			textInput = keyboard.wasCanceled ? string.Empty : keyboard.text;
			//並且把鍵盤關掉
			SubmitMessage();
			// Cleared so later OnGUI calls do not submit the same text again.
			keyboard = null;
		}
	}

	private void SubmitMessage() {
		string strMsgContent = textInput;
		if (string.IsNullOrEmpty (strMsgContent)) {
			return;
		}

		MainSetting.s_instance.SetLoading (true);

		Debug.Log ("Send Msg");
		evviRixAPI.s_instance.VideoSaveMessage (Panel_Video.s_instance.panelWebView.nowData.id, 1, strMsgContent, 0, SubmitMessageResult);
	}

	//留言後立刻再取一次資料
	public void SubmitMessageResult() {
		Debug.Log ("Get Msg Result");
		MainSetting.s_instance.SetLoading (false);
		GetMsgData();
	}

	public void EndLoading() {
		// Rows are inserted before the rebuild so the scroll content is sized for them.
		_Filler.InsertDataList ();
		listScrollRect.RebuildContent ();
		MainSetting.s_instance.SetLoading (false);
	}
}
