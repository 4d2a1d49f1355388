/*
 * Fills the video page: a banner ticker and a grid of video items under scrollContent. Init
 * activates the page, shows the loading overlay and sends two VideoGetList requests that differ
 * only in their second argument. The first result goes to the ticker. The second rebuilds the grid
 * from GridItemPrefab and hides the overlay. Both results are parsed by
 * DataCenter.GetVideoListResult from the "data" field. OpenView hands one item's data to the web
 * view panel.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Video page: the banner ticker and the list of streams of the last 30 days. SceneVideo calls
/// Init once the page's loading overlay is in place.
/// </summary>
public class Panel_Video : MonoBehaviour
{
    public static Panel_Video s_instance;

    public VideoTicker videoTicker;
    public GameObject GridItemPrefab;
    public RectTransform scrollContent;
    public Panel_WebView panelWebView;
    public List<VideoGridItem> VideoGridItemList = new List<VideoGridItem>();

    private void Awake()
    {
        s_instance = this;
    }

    public void Init()
    {
        // Init activates the page itself, so it works even when the page was left inactive.
        gameObject.SetActive(true);
        MainSetting.s_instance.SetLoading(true);
        // True in the second argument marks the ticker request; the list request below passes
        // false, and each has its own callback.
        evviRixAPI.s_instance.VideoGetList(false, true, 30, 0, false, 0, GetTickerResult);
        evviRixAPI.s_instance.VideoGetList(false, false, 30, 0, false, 0, GetVideoListResult);
    }

    private void GetTickerResult(JSONObject result)
    {
        videoTicker.SetTicker(DataCenter.s_instance.GetVideoListResult(result.GetField("data")));
    }

    private void GetVideoListResult(JSONObject result)
    {
        // Items from an earlier load are destroyed first and the list replaced, so calling Init
        // again does not stack duplicate rows.
        foreach (VideoGridItem item in VideoGridItemList)
        {
            Destroy(item.gameObject);
        }
        VideoGridItemList = new List<VideoGridItem>();

        foreach (VideoData data in DataCenter.s_instance.GetVideoListResult(result.GetField("data")))
        {
            // worldPositionStays false keeps the prefab's local layout inside the content.
            GameObject temp = Instantiate(GridItemPrefab);
            temp.transform.SetParent(scrollContent, false);
            VideoGridItem script = temp.GetComponent<VideoGridItem>();
            script.Setup(data);
            VideoGridItemList.Add(script);
        }
        // Only the list result hides the overlay; the ticker result leaves it alone.
        MainSetting.s_instance.SetLoading(false);
    }

    public void OpenView(VideoData data)
    {
        panelWebView.Init(data);
    }
}
