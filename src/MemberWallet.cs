/*
 * Shows the member's wallet. Init activates the panel, refreshes its member header and requests
 * the product list. The result is stored in DataCenter, loaded into the OrderFiller and rebuilt in
 * the scroll list, and then the panel slides in with _Cut. Redeeming a product first asks for
 * confirmation, then calls the receive endpoint, then reloads the list through the same path. The
 * back button slides the panel out and restores the menu.
 */
using DG.Tweening;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

public class MemberWallet : MonoBehaviour
{
    public CutAnimation _Cut;
    public Button BtnBack;
    public MemberBasic memberBasic;
    public OrderFiller _Filler;
    public ListScrollRect listScrollRect;

    private void Start()
    {
        BtnBack.OnClickAsObservable().Subscribe(_ =>
        {
            OnClose();
            MainSetting.s_instance.SetMenu(true);
        }).AddTo(gameObject);
    }

    public void Init()
    {
        gameObject.SetActive(true);
        memberBasic.Init();
        GetOrderList();
    }

    public void GetOrderList()
    {
        MainSetting.s_instance.SetLoading(true);
        evviRixAPI.s_instance.ProductGetList(false, 0, false, 0, GetOrderListResult);
    }

    public void GetOrderListResult(JSONObject result)
    {
        // The order of these steps matters. The filler reads DataCenter's order list, so the list
        // must be saved before InsertDataList runs, and the item count must be set before
        // RebuildContent asks for it.
        DataCenter.s_instance.SaveOrderdDataResult(result);
        _Filler.InsertDataList();
        listScrollRect.RebuildContent();
        MainSetting.s_instance.SetLoading(false);
        MainSetting.s_instance.SetMenu(false);
        _Cut.OnAnimation(1, GetComponent<RectTransform>());
    }

    public void OrderReceive(int productId)
    {
        // Redemption starts only in the confirmation dialog's callback, so closing the dialog any
        // other way sends no request.
        DialogWindow.Instance.CheckWindow("兌換物品？", () => 
        {
            DoOredrReceive(productId);
        });
    }
    public void DoOredrReceive(int productId)
    {
        MainSetting.s_instance.SetLoading(true);
        evviRixAPI.s_instance.ProductReceive(productId, OrderReceiveResult);
    }
    public void OrderReceiveResult(JSONObject result)
    {
        // User data is fetched again so the coin balance reflects the redemption, then the product
        // list is reloaded, with loading shown until it is in.
        string _token = DataCenter.s_instance.currectUser.userToken;
        evviRixAPI.s_instance.GetUser(_token, DataCenter.s_instance.GetUserDataResult);

        MainSetting.s_instance.SetLoading(false);
        GetOrderList();
        NPBinding.UI.ShowToast("物品兌換成功", eToastMessageLength.SHORT);
    }

    public void OnClose()
    {
        _Cut.OnAnimation(0, GetComponent<RectTransform>());
    }
}
