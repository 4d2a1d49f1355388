/*
 * Fills one row of the member's bet list from a BetListData. The row shows a title with the event
 * time and a round label, the choice, the rate, the coins and the possible winnings. A team image,
 * when the data has one, loads asynchronously. The add-bet button refuses when the bet can no
 * longer be raised; otherwise it opens the add-bet dialog for this row's current data.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MyBetGridItem : MonoBehaviour
{
    public Text txtTitle;
    public Text txtSubTitle;
    public Text txtBetTime;
    public Text txtYN;
    public Text txtTeam;
    public Text txtRate;
    public Text txtCoins;
    public Text txtCanWin;
    public Text txtResult;
    public Image imgHead;
    public Button btnAddBet;
    public BetListData betData;

    private void Start()
    {
        // Wired once, so a row set up again by its list still opens one dialog per click.
        if (btnAddBet != null)
        {
            btnAddBet.OnClickAsObservable().Subscribe(_ =>
            {
                if (!betData.canBet)
                {
                    DialogWindow.Instance.SubmitWindow("下注金额已为最高限额，无法继续加注", () => { });
                    return;
                }
                Panel_Game.s_instance.gameDetail.gambleDetail.OpenAddBet(betData);

            }).AddTo(btnAddBet.gameObject);

        }
    }

    public void Setup(BetListData _data)
    {
        betData = _data;

        string betType = string.Empty;
        // Bet types 1, 7 and 8 get the series label. Types 2 to 6 name the round, built from
        // StringPrase.IntToChar(round). Any other type leaves the label empty, so the title
        // becomes the event time followed by a trailing space.
        switch (betData.betTypeNr)
        {
            case 1:
            case 7:
            case 8:
                betType = "系列赛";
                break;
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
                betType = "第" + StringPrase.IntToChar(betData.round) + "局";
                break;
        }
        txtTitle.text = betData.eventTime + " " + betType;
        // Only the VS separator is recoloured with rich-text tags; the rest of the subtitle keeps
        // the Text's own colour.
        txtSubTitle.text = betData.betItemTitle.Replace("VS", "<color=white>VS</color>");
        txtBetTime.text = betData.betTime;
        txtTeam.text = string.Empty;
        txtYN.text = string.Empty;
        // A choice with no image URL goes in txtYN and one with an image goes in txtTeam. The
        // other field stays cleared from just above.
        if (string.IsNullOrEmpty(betData.imageUrl))
        {
            txtYN.text = betData.ChoiceText;
        }
        else
        {
            txtTeam.text = betData.ChoiceText;
        }
        txtRate.text = betData.betRate.ToString();
        txtCoins.text = betData.coins.ToString();
        txtCanWin.text = betData.coinsCanWin.ToString();
        if (txtResult != null)
        {
            txtResult.text = StringPrase.bolToChar(betData.won);
        }

        if (imgHead != null)
        {
            // The head is made transparent first, so a reused row shows no old sprite until the
            // new one fades in.
            imgHead.color = Color.clear;
        }
        if (imgHead != null && !string.IsNullOrEmpty(betData.imageUrl))
        {
            string keyName = "team_" + betData.ChoiceText;
            string imgUrl = betData.imageUrl;
            SpriteManager.Instance.LoadImage(GlobalInfo.GetServerUrl() + imgUrl, keyName, ImageResult);
        }
    }
    public void ImageResult(Sprite result)
    {
        if (result == null)
        {
            return;
        }

        imgHead.sprite = result;
        imgHead.DOColor(Color.white, 0.3f);
    }
}
