/*
 * Selectable row reused by the betting panels. Init works in one of two modes, chosen by whether a
 * team name is given, and SetSelect shows or hides the CheckMark child to mark the row as chosen.
 * When an image path is given, the team logo starts transparent and fades to white over 0.3
 * seconds once the sprite arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 竞猜盤面打的注 (普通竞猜、盤口竞猜)
/// </summary>
public class Gamble_Check : MonoBehaviour
{
    public Color[] BgColor;
    public Image imgBg;

    public Button btnCheck;
    public GameObject checkMark;
    public bool selected;
    public int index;

    public Text txtTeamName;
    public Image imgLogo;
    public Text txtYN;
    public Text txtRate;
    public Text txtCoins;
    public Text txtCanWin;
    public Text txtLimit;

    // Use this for initialization
    void Start()
    {
        // Relies on a direct child named exactly CheckMark.
        checkMark = transform.Find("CheckMark").gameObject;
    }

    /// <summary>
    /// 主客和兩項
    /// </summary>
    public void InitMoreBet(string title, string sub)
    {
        txtYN.text = title;
        txtLimit.text = sub;
    }

    public void Init(int coins, int canWin, float rate, string teamName, string imgUrl)
    {
        // A non-empty team name fills the label and rate texts and ignores coins and canWin; an
        // empty one fills only the coin and payout texts. Gamble_More passes round names with a
        // null path, so those names land in txtYN.
        if (!string.IsNullOrEmpty(teamName))
        {
            //球隊名稱
            if (txtTeamName != null)
            {
                txtTeamName.text = string.Empty;
            }
            //是Yes
            if (txtYN != null)
            {
                txtYN.text = string.Empty;
            }

            //一開始給透明
            if (imgLogo != null)
            {
                imgLogo.color = Color.clear;
            }
            //標題
            if (!string.IsNullOrEmpty(imgUrl))
            {
                //球隊標題
                txtTeamName.text = teamName;
                // Rows for the same team pass the same key to SpriteManager.
                var _key = "team_" + teamName;
                SpriteManager.Instance.LoadImage(GlobalInfo.GetServerUrl() + imgUrl, _key, ImageResult);
            }
            else
            {
                //filler裡是要用這個
                txtYN.text = teamName;
            }

            //賠率文字
            if (txtRate != null)
            {
                txtRate.text = "盘口赔率" + rate.ToString();
            }
        }
        else
        {
            txtCoins.text = coins.ToString();
            txtCanWin.text = canWin.ToString();
        }
    }

    //選擇選項
    public void SetSelect(bool _set)
    {
        selected = _set;
        checkMark.SetActive(selected);
    }

    public void ImageResult(Sprite result)
    {
        imgLogo.sprite = result;
        imgLogo.DOColor(Color.white, 0.3f);
    }
}
