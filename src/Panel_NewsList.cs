/*
 * Fills the news page with a ticker line and a paged news list, whose stored items, page counters
 * and results live in DataCenter. Start hooks each tab button to SwitchPage and then calls Init,
 * which selects tab 0, clears the stored list and requests the ticker and the first page.
 * LoadNextPage passes its result straight to DataCenter's handler. EndLoading moves the stored
 * data into the filler, refreshes the scroll view and hides the loading overlay. SwitchPage only
 * flips the filler's subscribed-only flag and redisplays what is already stored, with no new
 * request.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// News page: the ticker line and the news list, ten a page, with tabs for all news (0) and
/// subscribed news only (1).
/// </summary>
public class Panel_NewsList : MonoBehaviour
{
    public static Panel_NewsList s_instance;

    public ButtonSwitch BtnSwitch;
    public Text txtTicker;
    public NewsItemFiller _Filler;
    public ListScrollRect listScrollRect;
    public Panel_NewsDetail newsDetail;

    private void Awake()
    {
        // Set in Awake rather than Start, so other components can reach the page through
        // s_instance before its Start runs.
        s_instance = this;
    }

    private void Start()
    {
        foreach (ButtonSelectTab _tab in BtnSwitch.TabList)
        {
            // Each lambda captures its own loop variable, so every button switches to its own
            // tab's Index; AddTo ties the subscription to this object's lifetime.
            _tab.GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                SwitchPage(_tab.Index);
            }).AddTo(gameObject);
        }
        Init();
    }

    public void Init()
    {
        // Init always returns to the first tab with the filter off, whatever tab was showing
        // before.
        BtnSwitch.SwitchTab(0);
        _Filler.onSubscript = false;
        // The stored list is cleared before the first page is requested, so the new results are
        // not appended to earlier ones.
        DataCenter.s_instance.NewsListClear();
        evviRixAPI.s_instance.NewsGetNewsTicker(GetTickerResult);
        LoadNextPage();
    }

    public void SwitchPage(int index)
    {
        BtnSwitch.SwitchTab(index);
        // Only tab 1 sets the subscribed-only filter; any other index shows all news.
        _Filler.onSubscript = index == 1;
        // Nothing is fetched here; EndLoading re-inserts the stored data with the new filter.
        EndLoading();
    }

    /// <summary>
    /// NewsListNowPage is the next page to ask for; nothing is asked once it passes the total.
    /// </summary>
    public void LoadNextPage()
    {
        // A total of 0 means none is known yet, so the request is always sent. With a total of 3,
        // page 4 returns here with no request and no loading overlay.
        if (DataCenter.s_instance.NewsListTotalpage > 0 && DataCenter.s_instance.NewsListNowPage > DataCenter.s_instance.NewsListTotalpage)
        {
            return;
        }
        // The overlay is shown before the request.
        MainSetting.s_instance.SetLoading(true);
        NewsRequestData requestData = new NewsRequestData();
        // Ten items a page, with content included, paged by the stored page number.
        requestData.maxItems = 10;
        requestData.includeContent = true;
        requestData.Paging = true;
        requestData.Page = DataCenter.s_instance.NewsListNowPage;
        evviRixAPI.s_instance.NewsGetNewsList(requestData, false, DataCenter.s_instance.GetNewsListResult);
    }

    private void GetTickerResult(JSONObject result)
    {
        DataCenter.s_instance.SaveNewsTickerDataResult(result);
        // The text is rebuilt from scratch, and each title is followed by a full-width space, the
        // last one included.
        txtTicker.text = string.Empty;
        foreach (NewsTickerData item in DataCenter.s_instance.NewsTickerDataList)
        {
            txtTicker.text += item.title + "　";
        }
    }

    public void EndLoading()
    {
        _Filler.InsertDataList();
        listScrollRect.RefreshContent();
        MainSetting.s_instance.SetLoading(false);
    }

    public void OpenDetial(NewsData data)
    {
        newsDetail.Init(data);
    }
}
