/*
 * Advanced bet picker for the current match: five round buttons, with the fourth and fifth hidden
 * for a three-round match, above a list of bet items fetched for the match. The round buttons are
 * wired once in Start and relabelled on every Init, while item rows are destroyed and rebuilt on
 * each fetch result. recordChoice indexes betDataList and decides which item Submit passes to the
 * bet setup panel, with true as the second argument; recordRound keeps the 1-based round.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// 竞猜单注设定-顯示進階竞猜
/// </summary>
public class Gamble_More : MonoBehaviour
{
    public TopSetting topSet;
    public CutAnimation _Cut;
    public Button btnSubmit;
    public Button btnCancel;

    /// <summary>
    /// Start and Init index entries 0 to 4, so the array must hold at least five rows.
    /// </summary>
    public Gamble_Check[] betRound;
    public List<Gamble_Check> betChoiceList;
    public GameObject betChoiceItem;
    public RectTransform Container;

    /// <summary>
    /// 1-based: tapping the second round button calls SelectRound(1) and stores 2.
    /// </summary>
    public int recordRound;
    public int recordChoice;
    public List<BetData> RoundBetData;
    public List<BetData> betDataList;

    // Use this for initialization
    void Start()
    {

        topSet.TopSet("更多竞猜", true);
        topSet.btnBack.OnClickAsObservable().Subscribe(_ =>
        {
            OnClose();
        }).AddTo(topSet.btnBack.gameObject);

        btnCancel.OnClickAsObservable().Subscribe(_ =>
        {
            OnClose();
        }).AddTo(btnCancel.gameObject);

        btnSubmit.OnClickAsObservable().Subscribe(_ =>
        {
            Panel_Game.s_instance.gameDetail.gambleSet.Init(betDataList[recordChoice], true);
        }).AddTo(btnSubmit.gameObject);

        //初始賽局設定
        betRound[0].btnCheck.OnClickAsObservable().Subscribe(_ =>
        {
            SelectRound(0);
        }).AddTo(betRound[0].btnCheck.gameObject);

        betRound[1].btnCheck.OnClickAsObservable().Subscribe(_ =>
        {
            SelectRound(1);
        }).AddTo(betRound[1].btnCheck.gameObject);

        betRound[2].btnCheck.OnClickAsObservable().Subscribe(_ =>
        {
            SelectRound(2);
        }).AddTo(betRound[2].btnCheck.gameObject);

        betRound[3].btnCheck.OnClickAsObservable().Subscribe(_ =>
        {
            SelectRound(3);
        }).AddTo(betRound[3].btnCheck.gameObject);

        betRound[4].btnCheck.OnClickAsObservable().Subscribe(_ =>
        {
            SelectRound(4);
        }).AddTo(betRound[4].btnCheck.gameObject);
    }

    /// <summary>
    /// Called each time the panel opens; the round buttons are wired once, in Start.
    /// </summary>
    public void Init(int round)
    {
        gameObject.SetActive(true);

        //若是三局球隊產猜UI只顯示前三格
        if (round == 3)
        {
            betRound[3].gameObject.SetActive(false);
            betRound[4].gameObject.SetActive(false);
        }
        else
        {
            betRound[3].gameObject.SetActive(true);
            betRound[4].gameObject.SetActive(true);
        }

        //初始狀態給予 匹配key
        for (int k = 0; k < 5; k++)
        {
            // Each round button's index equals its array position, which is the value SelectRound
            // compares against.
            betRound[k].index = k;
        }

        //選項初始化
        betRound[0].Init(0, 0, 0, "第一局", null);
        betRound[1].Init(0, 0, 0, "第二局", null);
        betRound[2].Init(0, 0, 0, "第三局", null);
        betRound[3].Init(0, 0, 0, "第四局", null);
        betRound[4].Init(0, 0, 0, "第五局", null);

        // If the first round is still selected from an earlier opening, SelectRound returns early
        // and does not reset the choice; SetBetChoice later preselects the first item when items
        // arrive.
        SelectRound(0);
        GetBetData();

        MainSetting.s_instance.SetMenu(false);
        _Cut.OnAnimation(1, GetComponent<RectTransform>());
    }

    public void GetBetData()
    {
        MainSetting.s_instance.SetLoading(true);
        evviRixAPI.s_instance.BetGetItems(Panel_Game.s_instance.gameDetail.nowTeamMatch.fennoliaId, 2, false, false, GetBetDataResult);
    }

    public void GetBetDataResult(JSONObject result)
    {
        JSONObject _data = result.GetField("data");
        if(RoundBetData != null)
        {
            RoundBetData.Clear();
        }

        //betItemsCount(目前竞猜项目数量) 大於0
        if ((int)_data.GetField("betItemsCount").n != 0)
        {
            betDataList = DataCenter.s_instance.PraseBetData(_data.GetField("betItems"));
            SetBetChoice();
        }

        MainSetting.s_instance.SetLoading(false);
    }

    public void SetBetChoice()
    {
        // Previous rows are destroyed first so each fetch shows only the latest items.
        if (betChoiceList != null)
        {
            foreach (var item in betChoiceList)
            {
                Destroy(item.gameObject);
            }
            betChoiceList.Clear();
            betChoiceList = new List<Gamble_Check>();
        }

        int k = 0;
        foreach (BetData _data in betDataList)
        {
            GameObject addItem = Instantiate(betChoiceItem);
            addItem.transform.SetParent(Container, false);
            
            Gamble_Check script = addItem.GetComponent<Gamble_Check>();
            script.index = k;
            // Captures the row's script, since k keeps changing after the subscription is made.
            script.btnCheck.OnClickAsObservable().Subscribe(_ =>
            {
                SelectChoice(script.index);
            }).AddTo(script.btnCheck.gameObject);

            //背景
            script.imgBg.color = script.BgColor[k % 2];

            //選項細項
            script.Init(0, 0, 0, _data.title, null);
            // Set after Init because label mode leaves txtLimit untouched.
            script.txtLimit.text = _data.description;

            betChoiceList.Add(script);
            k++;
        }

        SelectChoice(0);
    }

    //選擇局數
    public void SelectRound(int ind)
    {
        // recordRound is stored before the check, so tapping the round that is already selected
        // updates it but leaves the item choice alone.
        recordRound = ind + 1;
        foreach (Gamble_Check _box in betRound)
        {
            if (_box.index == ind)
            {
                if (_box.selected)
                {
                    return;
                }
                _box.SetSelect(true);
            }
            else
            {
                _box.SetSelect(false);
            }
        }

        // Switching to another round resets the item choice to the first row.
        SelectChoice(0);
    }

    //選擇選項
    public void SelectChoice(int ind)
    {
        recordChoice = ind;
        foreach (Gamble_Check _box in betChoiceList)
        {
            if (_box.index == ind)
            {
                _box.SetSelect(true);
            }
            else
            {
                _box.SetSelect(false);
            }
        }
    }

    public void OnClose()
    {
        _Cut.OnAnimation(0, GetComponent<RectTransform>());
    }
}
