/*
 * Member hub page. Each button except logout hides the main menu and opens one sub-panel; logout
 * clears the user and switches to the login page. On start, and on each later Init, it shows
 * loading and requests the user with the stored token, handing the result to DataCenter. SetData
 * hides loading, refreshes this page's header and the reward and wallet headers, reloads the data
 * panel, and slides the main view to x = 0.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using VoxelBusters.NativePlugins;

public class Panel_Member : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the reward and wallet grid rows can reach memberWallet and memberReward
    /// from their click handlers.
    /// </summary>
    public static Panel_Member s_instance;

    public CutAnimation _Cut;

    public GameObject _Main;
    public Button btnReward;
    public Button btnLevel;
    public Button btnWallet;
    public Button btnData;
    public Button btnLogout;
    public Button btnMyBet;

    public MemberReward memberReward;
    public MemberLevel memberLevel;
    public MemberWallet memberWallet;
    public MemberRule memberRule;
    public MemberData memberData;
    public MemberNameEdit memberNameEdit;
    public MemberMyBet memberMyBet;
    public MemberBasic memberBasic;

    private void Awake()
    {
        s_instance = this;
    }

    private void Start()
    {
        btnReward.OnClickAsObservable().Subscribe(_ =>
        {
            MainSetting.s_instance.SetMenu(false);
            memberReward.Init();
        }).AddTo(gameObject);

        btnLevel.OnClickAsObservable().Subscribe(_ =>
        {
            MainSetting.s_instance.SetMenu(false);
            memberLevel.Init();
        }).AddTo(gameObject);
        btnWallet.OnClickAsObservable().Subscribe(_ =>
        {
            MainSetting.s_instance.SetMenu(false);
            memberWallet.Init();
        }).AddTo(gameObject);
        btnData.OnClickAsObservable().Subscribe(_ =>
        {
            MainSetting.s_instance.SetMenu(false);
            memberData.Init();
        }).AddTo(gameObject);
        btnLogout.OnClickAsObservable().Subscribe(_ =>
        {
            // User data is cleared before switching to the login page, so it starts without a
            // logged-in user.
            DataCenter.s_instance.UserClear();
            MainSetting.s_instance.SwitchPage((int)Page.login);
        }).AddTo(gameObject);
        btnMyBet.OnClickAsObservable().Subscribe(_ =>
        {
            MainSetting.s_instance.SetMenu(false);
            memberMyBet.Init();
        }).AddTo(gameObject);

        // Init runs after the buttons are wired, so the user request is sent as soon as the page
        // starts.
        Init();
    }

    public void Init()
    {
        MainSetting.s_instance.SetLoading(true);

        string _token = DataCenter.s_instance.currectUser.userToken;
        evviRixAPI.s_instance.GetUser(_token, DataCenter.s_instance.GetUserDataResult);
    }

    public void SetData(UserData data)
    {
        MainSetting.s_instance.SetLoading(false);
        memberBasic.Init();
        // The reward and wallet panels have their own header components, so each one is refreshed
        // here along with this page's header.
        memberReward.memberBasic.Init();
        memberWallet.memberBasic.Init();
        memberData.RefreshData();
        _Main.transform.DOLocalMoveX(0, 0.5f);
    }
}
