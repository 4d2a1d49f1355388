/*
 * Shows one task reward with its name, coins, experience, description and a progress bar. The task
 * state decides whether a status label or the receive button appears. Pressing receive passes the
 * reward id to the reward panel.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RewardGridItem : MonoBehaviour
{
    public Text txtName;
    public Text txtCoin;
    public Text txtState;
    public Text txtExp;
    public Text txtSub;
    public Image imgGoal;
    public Button btnReceive;

    private RewardData Data;
    private void Start()
    {
        btnReceive.OnClickAsObservable().Subscribe(_ =>
        {
            Panel_Member.s_instance.memberReward.RewardReceive(Data.Id);
        }).AddTo(gameObject);
    }

    public void Setup(RewardData data)
    {
        Data = data;
        txtName.text = Data.name;
        txtCoin.text = Data.coin.ToString();
        txtExp.text = Data.exp.ToString();
        txtSub.text = Data.description;
        if (imgGoal != null)
        {
            // The bar's x scale is the amount reached divided by the goal; for example, 3 of 4
            // gives 0.75.
            imgGoal.transform.localScale = new Vector3((float)Data.amountReached / (float)Data.amountGoal, 1, 1);
        }
        txtState.gameObject.SetActive(false);
        btnReceive.gameObject.SetActive(false);
        // State 2 is the only one that shows the receive button, and states 0, 1 and 3 show a
        // label instead. Any other value shows neither, since both were hidden just above.
        if (Data.assignmentState == 0)
        {
            txtState.gameObject.SetActive(true);
            txtState.text = "未啟用";
        }
        else if (Data.assignmentState == 1)
        {
            txtState.gameObject.SetActive(true);
            txtState.text = "未達成";
        }
        else if (Data.assignmentState == 2)
        {
            btnReceive.gameObject.SetActive(true);
        }
        else if (Data.assignmentState == 3)
        {
            txtState.gameObject.SetActive(true);
            txtState.text = "已領取";
        }
    }
}
