/*
 * Paged list of bets. Init resets to page 1, fetches it and plays the opening cut animation. Each
 * result appends its items to betDataList and hands the whole accumulated list to the filler
 * before refreshing the scroll view. LoadNextPage requests more pages until nowPage passes
 * totalPage, and OpenAddBet hands a row's bet to the raise-bet panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// 竞猜详情
/// </summary>
public class Gamble_Detail : MonoBehaviour
{
    public TopSetting topSet;
    public CutAnimation _Cut;
    public BetListFiller _Filler;
    public ListScrollRect listScrollRect;

    public List<BetListData> betDataList;

    public int totalPage;
    /// <summary>
    /// The next page to request; it advances on every result, even an empty one, while totalPage
    /// takes the server's totalPages.
    /// </summary>
    public int nowPage;

    // Use this for initialization
    void Start()
    {

        topSet.TopSet("竞猜详情", true);
        topSet.btnBack.OnClickAsObservable().Subscribe(_ =>
        {
            OnClose();
        }).AddTo(topSet.btnBack.gameObject);
    }

    public void Init()
    {
        gameObject.SetActive(true);
        nowPage = 1;
        totalPage = 1;
        betDataList = new List<BetListData>();
        GetBetList();
        MainSetting.s_instance.SetLoading(true);
        _Cut.OnAnimation(1, GetComponent<RectTransform>());
    }

    /// <summary>
    /// 抓完整竞猜列表
    /// </summary>
    public void GetBetList()
    {
        MainSetting.s_instance.SetLoading(true);
        evviRixAPI.s_instance.BetGetList(string.Empty, string.Empty, true, false, nowPage, GetBetListResult);
    }

    public void GetBetListResult(JSONObject result)
    {
        nowPage++;
        //代表没有下一页了所以直接显示尾端
        if ((int)result.GetField("count").n == 0)
        {
            _Filler.InsertDataList(betDataList);
            listScrollRect.RefreshContent();
            MainSetting.s_instance.SetLoading(false);
            return;
        }
        totalPage = (int)result.GetField("totalPages").n;
        JSONObject _data = result.GetField("data");
        List<BetListData> _list = DataCenter.s_instance.PraseBetListData(_data);
        foreach (BetListData item in _list)
        {
            betDataList.Add(item);
        }

        _Filler.InsertDataList(betDataList);
        listScrollRect.RefreshContent();
        MainSetting.s_instance.SetLoading(false);
    }
    /// <summary>
    /// 下一页
    /// </summary>
    public void LoadNextPage()
    {
        // With totalPages 3, the results for pages 1, 2 and 3 leave nowPage at 4, and 4 > 3 stops
        // further requests.
        if (nowPage > totalPage)
        {
            return;
        }

        GetBetList();
    }

    /// <summary>
    /// 开启竞猜加注
    /// </summary>
    public void OpenAddBet(BetListData data)
    {
        Panel_Game.s_instance.gameDetail.gambleAddBet.Init(data);
    }

    public void OnClose()
    {
        _Cut.OnAnimation(0, GetComponent<RectTransform>());
    }
}
