using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// Comment tab on a match: it lists messages and posts a new one through the native keyboard.
/// </summary>
public class GameDetailComment : MonoBehaviour
{
	public string strContent;
	public Button leaveMessage;
	public Text userMessage;
	public InputField userInput;
	public GameMsgItemFiller _Filler;
	public ListScrollRect listScrollRect;
	private TouchScreenKeyboard keyboard;
	private string textInput = string.Empty;
	private void Start()
	{
		// Wired once here, so opening the tab again adds no second handler.
		// Guests are sent to login instead of getting the keyboard.
		leaveMessage.OnClickAsObservable()
				.Subscribe( _ => {
                    if (DataCenter.s_instance._logintype == LoginType.Guest)
                    {
                        DialogWindow.Instance.OpenLogin();
                    }
                    else
                    {
                        OnReplyButtonClicked();
                    }
				})
				.AddTo( gameObject );
	}

	public void Init()
	{
		gameObject.SetActive(true);

		GetMsgData();
	}

	public void GetMsgData()
	{
		MainSetting.s_instance.SetLoading (true);
		// The result goes to DataCenter, not here; EndLoading is expected to run once the list is
		// stored.
		evviRixAPI.s_instance.GameGetGameMessage (Panel_Game.s_instance.gameDetail.nowTeamMatch.fennoliaId, 0, false, DataCenter.s_instance.GetNewsMsgDataResult);
	}

	public void OnReplyButtonClicked()
	{
		textInput = string.Empty;
		keyboard = TouchScreenKeyboard.Open(textInput, TouchScreenKeyboardType.Default);
	}

	private void OnGUI()
	{
		if (keyboard != null)
		{
			// The keyboard is polled every GUI pass; it is nulled after submitting so the same
			// text is not sent twice. A cancelled keyboard hands on no text.
			if (keyboard.done)
			{
				textInput = keyboard.wasCanceled ? string.Empty : keyboard.text;
				SubmitMessage ();
				keyboard = null;
			}
		}
	}

	private void SubmitMessage()
	{
		string textValue = textInput;

		// Empty or cancelled input sends nothing.
		if(string.IsNullOrEmpty(textValue))
		{
			return;
		}

		MainSetting.s_instance.SetLoading(true);
		Debug.Log ("Send Msg");
		evviRixAPI.s_instance.GameSaveMessage (Panel_Game.s_instance.gameDetail.nowTeamMatch.fennoliaId, 1, textValue, 0, SubmitMessageResult);
	}

	public void SubmitMessageResult()
	{
		Debug.Log ("Get Msg Result");
		MainSetting.s_instance.SetLoading(false);
		// After posting, the whole list is reloaded so the new message shows.
		GetMsgData ();
	}

	public void EndLoading()
	{
		_Filler.InsertDataList ();
		listScrollRect.RebuildContent();
		MainSetting.s_instance.SetLoading(false);
	}
}
