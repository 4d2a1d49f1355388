/*
 * Shows one redeemable product in the wallet with its name, coin price and optional image.
 * Pressing the receive button sends the product's id to the wallet's redeem flow.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class OrderGridItem : MonoBehaviour
{
    public Text txtName;
    public Text txtCoin;
    public Text txtState;
    public Image imgHead;
    public Button btnReceive;

    private OrderData data;

    private void Start()
    {
        // Wired once; a row set up again redeems its current data.
        btnReceive.OnClickAsObservable().Subscribe(_ =>
        {
            Panel_Member.s_instance.memberWallet.OrderReceive(data.Id);

        }).AddTo(gameObject);
    }

    public void Setup(OrderData _data)
    {
        data = _data;
        txtName.text = data.name;
        txtCoin.text = data.coin.ToString();

        // The image is optional in the prefab. When present, its container stays hidden until a
        // sprite arrives, so a product without an image URL shows none.
        if (imgHead != null)
        {
            imgHead.transform.parent.gameObject.SetActive(false);
            imgHead.color = Color.clear;
            if (!string.IsNullOrEmpty(data.imageUrl))
            {
                string keyName = "user_" + data.Id + data.name;
                SpriteManager.Instance.LoadImage(data.imageUrl, keyName, ImageResult);
            }
        }
    }

    public void ImageResult(Sprite result)
    {
        if (result == null)
        {
            return;
        }
        imgHead.transform.parent.gameObject.SetActive(true);
        imgHead.sprite = result;
        imgHead.DOColor(Color.white, 0.3f);
    }
}
