/*
 * Displays one news card in the list and handles its buttons. Enter opens the detail page, focus
 * and cancel toggle the subscription, and like toggles the user's like. Each action shows loading
 * and sends a request whose result goes to a DataCenter handler, not back to this card. The card's
 * buttons and colours therefore change only when Setup runs again with refreshed data. The
 * picture's container stays hidden until a sprite arrives.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using UnityEngine.UI;
using DG.Tweening;

public class NewsItem : MonoBehaviour
{
    public Text txtTitle;
    public Text txtTag;
    public Text txtTime;
    public Image imgPic;
    public Text txtSubText;
    public Button btnFocus;
    public Button btnCancel;
    public Button btnEnter;
    public Button btnLike;

    public Text txtLike;
    public Text txtMessage;
    public Text txtShare;

    public NewsData MyNewsData;
    public int NewsID;

    public int index = 0;

    public Color[] LikeColor;

    private void Start()
    {
        btnEnter.OnClickAsObservable().Subscribe(_ =>
        {
            Panel_NewsList.s_instance.OpenDetial(MyNewsData);
        }).AddTo(btnEnter.gameObject);

        btnFocus.OnClickAsObservable().Subscribe(_ =>
        {
            // Guests are sent to login before subscribing. Cancel has no such check, because Setup
            // shows the cancel button only when the item is already subscribed.
            if (DataCenter.s_instance._logintype == LoginType.Guest)
            {
                DialogWindow.Instance.OpenLogin();
                return;
            }
            OnSubscription();
        }).AddTo(btnFocus.gameObject);

        btnCancel.OnClickAsObservable().Subscribe(_ =>
        {
            OnSubscription();
        }).AddTo(btnCancel.gameObject);

        btnLike.OnClickAsObservable().Subscribe(_ =>
        {
            OnLike();
        }).AddTo(btnCancel.gameObject);
    }

    public void Setup(NewsData _data)
    {
        MyNewsData = _data;
        txtTitle.text = MyNewsData.title;
        txtTag.text = MyNewsData.category;
        txtTime.text = MyNewsData.newsDate;
        txtLike.text = MyNewsData.likesCount.ToString();
        txtMessage.text = MyNewsData.messagesCount.ToString();
        string strPlus = MyNewsData.content.Replace("<br>", "\n");
        txtSubText.text = strPlus;

        // Exactly one of the two subscription buttons is visible, chosen by the current
        // subscription state.
        btnFocus.gameObject.SetActive(!MyNewsData.subscription);
        btnCancel.gameObject.SetActive(MyNewsData.subscription);

        // LikeColor needs at least two entries: index 0 for not liked and index 1 for liked.
        if (!MyNewsData.userLike)
        {
            btnLike.image.color = LikeColor[0];
        }
        else
        {
            btnLike.image.color = LikeColor[1];
        }

        imgPic.transform.parent.gameObject.SetActive(false);
        imgPic.color = Color.clear;
        if (!string.IsNullOrEmpty(MyNewsData.imageUrl))
        {
            string keyName = "news_" + MyNewsData.id + MyNewsData.imageUrl;
            SpriteManager.Instance.LoadImage(MyNewsData.imageUrl, keyName, ImageResult);
        }
        NewsID = MyNewsData.id;
    }

    public void OnSubscription()
    {
        MainSetting.s_instance.SetLoading(true);
        // The request asks for the opposite of the current state: true subscribes and false
        // unsubscribes.
        bool _type = false;
        if (!MyNewsData.subscription)
        {
            _type = true;
        }
        evviRixAPI.s_instance.NewsSubcription(MyNewsData.id, _type, DataCenter.s_instance.NewsOnSubscriptionResult);
    }

    public void OnLike()
    {
        MainSetting.s_instance.SetLoading(true);
        if (!MyNewsData.userLike)
        {
            evviRixAPI.s_instance.NewsAddLike(1, MyNewsData.id, DataCenter.s_instance.NewsRefreshData);
        }
        else
        {
            evviRixAPI.s_instance.NewsRemoveLike(1, MyNewsData.id, DataCenter.s_instance.NewsRefreshData);
        }
    }

    public void ImageResult(Sprite result)
    {
        if (result == null)
        {
            return;
        }
        imgPic.transform.parent.gameObject.SetActive(true);
        imgPic.sprite = result;
        imgPic.SetNativeSize();
        // The picture is scaled uniformly to 960 units wide. For example, a sprite 320 wide gets a
        // scale of 3.
        float _xRate = 960 / result.rect.size.x;

        imgPic.transform.localScale = Vector3.one * _xRate;
        imgPic.DOColor(Color.white, 0.3f);
    }
}
