/*
 * Raises an existing bet. Init shows the panel, requests the allowed coin amounts for the bet item
 * and the user's balance, builds one selectable row per amount and preselects the first. Submit
 * sends a normal bet with the chosen amount. A zero count from the coin request ends the flow with
 * a dialog that closes the panel. After a bet succeeds, the panel hides and a confirmation dialog
 * opens.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// 竞猜加注设定-看历史纪录加注
/// </summary>

public class Gamble_AddBet : MonoBehaviour
{
    public Text txtCoin;
    public Button btnSubmit;
    public Button btnCancel;

    public List<Gamble_Check> betCoinsList;
    public GameObject betCoinsItem;
    public RectTransform Container;

    BetListData betListData;
    /// <summary>
    /// Coin amounts in server order; both row k and recordCoin index into this list, so the first
    /// entry gets the lowest-limit label and the last gets the highest.
    /// </summary>
    List<BetCoinData> betCoinData;

    int recordCoin;

    // Use this for initialization
    void Start()
    {
        btnCancel.OnClickAsObservable().Subscribe(_ =>
        {
            gameObject.SetActive(false);
        }).AddTo(btnCancel.gameObject);

        btnSubmit.OnClickAsObservable().Subscribe(_ =>
        {
            SendBet();
        }).AddTo(btnSubmit.gameObject);
    }

    /// <summary>
    /// Coin options and the user's balance are requested in parallel; the coin options' result
    /// clears the shared loading flag, so Submit waits for them.
    /// </summary>
    public void Init(BetListData data)
    {
        gameObject.SetActive(true);
        betListData = data;
        GetCoins();
        GetUserData();
    }

    public void GetUserData()
    {
        MainSetting.s_instance.SetLoading(true);
        var _token = DataCenter.s_instance.currectUser.userToken;

        evviRixAPI.s_instance.GetUser(_token, GetUserDataResult);
    }

    public void GetUserDataResult(JSONObject result)
    {
        DataCenter.s_instance.GetUserDataResult(result);
        // Reads the balance from DataCenter's current user after DataCenter has parsed the
        // response.
        txtCoin.text = DataCenter.s_instance.currectUser.coin.ToString();
    }

    public void SendBet()
    {
        MainSetting.s_instance.SetLoading(true);

        // recordCoin indexes betCoinData; the loading overlay stays until the coin options are in.
        evviRixAPI.s_instance.BetSetNormal(betListData.betItemDefId, betListData.choice, betCoinData[recordCoin].coins, SendBetResult);
    }

    public void SendBetResult(JSONObject result)
    {
        DialogWindow.Instance.SubmitWindow("加注成功", () =>
        {
            gameObject.SetActive(false);
        });
        // The panel hides at once, so the dialog's callback only hides it again when the user
        // confirms.
        gameObject.SetActive(false);
        MainSetting.s_instance.SetLoading(false);
    }

    public void GetCoins()
    {
        MainSetting.s_instance.SetLoading(true);
        Debug.Log(StringPrase.bolToString(betListData.special));
        evviRixAPI.s_instance.BetGetCoins(betListData.special, betListData.betItemDefId, GetCoinsResult);
    }

    public void GetCoinsResult(JSONObject result)
    {
        JSONObject _data = result.GetField("data");
        // A count of 0 means no higher amount can be offered, so no rows are built and the loading
        // overlay is cleared here before returning.
        if((int)result.GetField("count").n == 0)
        {
            DialogWindow.Instance.SubmitWindow("下注金额已为最高限额，\n无法继续加注", () =>
            {
                gameObject.SetActive(false);
            });
            MainSetting.s_instance.SetLoading(false);
            return;
        }
        betCoinData = DataCenter.s_instance.PraseBetCoins(_data);
        MainSetting.s_instance.SetLoading(false);
        SetBetCoins();
    }

    public void SetBetCoins()
    {
        if (betCoinsList != null)
        {
            // Old rows are destroyed and the list replaced so a repeated Init does not stack rows
            // under Container.
            foreach (var item in betCoinsList)
            {
                Destroy(item.gameObject);
            }
            betCoinsList.Clear();
            betCoinsList = new List<Gamble_Check>();
        }

        int k = 0;
        foreach (BetCoinData _data in betCoinData)
        {
            GameObject addItem = Instantiate(betCoinsItem);
            addItem.transform.SetParent(Container, false);

            Gamble_Check script = addItem.GetComponent<Gamble_Check>();
            script.index = k;
            // The lambda captures this row's script, so each click passes that row's own index
            // rather than the final value of k, which is declared outside the loop.
            script.btnCheck.OnClickAsObservable().Subscribe(_ =>
            {
                SelectCoin(script.index);
            }).AddTo(script.btnCheck.gameObject);

            //背景
            script.imgBg.color = script.BgColor[k % 2];
            script.txtLimit.text = string.Empty;
            if(k == 0)
            {
                script.txtLimit.text = "最低限额";
            }
            // This check runs after the first-row test, so with a single amount the one row shows
            // the highest-limit label.
            if (k == betCoinData.Count - 1)
            {
                script.txtLimit.text = "最高限额";
            }
            // choice is 1-based, so a choice of 2 reads canWin[1]; the empty team name makes
            // Gamble_Check.Init fill the coin and payout texts.
            script.Init(_data.coins, _data.canWin[betListData.choice - 1], 0, string.Empty, string.Empty);

            betCoinsList.Add(script);

            k++;
        }

        SelectCoin(0);
    }

    //選擇金額
    public void SelectCoin(int ind)
    {
        // Only the row whose index matches gets the check mark, and recordCoin becomes the index
        // that SendBet reads.
        recordCoin = ind;
        foreach (Gamble_Check _box in betCoinsList)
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
}
