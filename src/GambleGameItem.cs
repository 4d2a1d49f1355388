/*
 * Shows one bet item's title and description on a row tinted by whether index is even or odd, and
 * its enter button opens the bet setup panel for that item with false as the second argument.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class GambleGameItem : MonoBehaviour
{
    public Color[] BgColor;
    public Image imgBg;
    public Text txtTitle;
    public Text txtSub;
    public Button btnEnter;
    public int index;

    public BetData betData;

    public void Setup(BetData data)
    {
        betData = data;
        txtTitle.text = betData.title;
        txtSub.text = betData.description;

        imgBg.color = BgColor[index % 2];

        if (btnEnter != null)
        {
            btnEnter.OnClickAsObservable().Subscribe(_ =>
            {
                Panel_Game.s_instance.gameDetail.gambleSet.Init(betData, false);
            }).AddTo(this.gameObject);
        }
    }
}
