using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// One news item with its comments; members post a comment through the native keyboard.
/// </summary>
public class Panel_NewsDetail : MonoBehaviour
{
    public CutAnimation _Cut;
    public Button BtnBack;
    public Button leaveMessage;
    public NewsMsgItemFiller _Filler;
    public ListScrollRect listScrollRect;

    public NewsData nowData;
    private TouchScreenKeyboard keyboard;

    private void Start()
    {
        BtnBack.OnClickAsObservable().Subscribe(_ =>
        {
            OnClose();
            MainSetting.s_instance.SetMenu(true);
        }).AddTo(gameObject);

        // Guests are sent to login instead of getting the keyboard.
        leaveMessage.OnClickAsObservable().Subscribe(_ =>
        {
            if (DataCenter.s_instance._logintype == LoginType.Guest)
            {
                DialogWindow.Instance.OpenLogin();
            }
            else
            {
                keyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default);
            }
        }).AddTo(gameObject);
    }

    public void Init(NewsData data)
    {
        gameObject.SetActive(true);
        nowData = data;
        GetMsgData();
        MainSetting.s_instance.SetMenu(false);
        _Cut.OnAnimation(1, GetComponent<RectTransform>());
    }

    /// <summary>
    /// The reply goes to DataCenter, which calls EndLoading here once the list is stored.
    /// </summary>
    public void GetMsgData()
    {
        MainSetting.s_instance.SetLoading(true);
        evviRixAPI.s_instance.NewsGetNewsMessage(nowData.id, 0, false, DataCenter.s_instance.GetNewsMsgDataResult);
    }

    private void OnGUI()
    {
        // An empty or cancelled text sends nothing; after posting the list is loaded again.
        if (keyboard != null && keyboard.done)
        {
            string textInput = keyboard.wasCanceled ? string.Empty : keyboard.text;
            keyboard = null;
            if (!string.IsNullOrEmpty(textInput))
            {
                MainSetting.s_instance.SetLoading(true);
                evviRixAPI.s_instance.NewsSaveMessage(nowData.id, 1, textInput, 0, GetMsgData);
            }
        }
    }

    public void EndLoading()
    {
        _Filler.InsertDataList();
        listScrollRect.RebuildContent();
        MainSetting.s_instance.SetLoading(false);
    }

    public void OnClose()
    {
        _Cut.OnAnimation(0, GetComponent<RectTransform>());
    }
}
