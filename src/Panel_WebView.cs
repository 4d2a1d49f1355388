/*
 * Fills one video's panel. Init shows the panel, sets the title and reports the view, ignoring the
 * reply. It opens the video URL through Application.OpenURL, reloads the comments, calls
 * SetMenu(false) and runs the _Cut animation with 1. The back button runs it with 0 and calls
 * SetMenu(true).
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// One video: opening it counts a view, opens its URL and shows its comments.
/// </summary>
public class Panel_WebView : MonoBehaviour
{
    public CutAnimation _Cut;
    public Button BtnBack;
    public Text txtTitle;
    public VideoComment videoComment;

    public VideoData nowData;

    private void Start()
    {
        BtnBack.OnClickAsObservable().Subscribe(_ =>
        {
            OnClose();
            MainSetting.s_instance.SetMenu(true);
        }).AddTo(gameObject);
    }

    public void Init(VideoData data)
    {
        gameObject.SetActive(true);
        nowData = data;
        txtTitle.text = nowData.title;
        evviRixAPI.s_instance.VideoWatching(nowData.id, _ => { });
        Application.OpenURL(nowData.url);
        videoComment.Init();
        MainSetting.s_instance.SetMenu(false);
        _Cut.OnAnimation(1, GetComponent<RectTransform>());
    }

    public void OnClose()
    {
        _Cut.OnAnimation(0, GetComponent<RectTransform>());
    }
}
