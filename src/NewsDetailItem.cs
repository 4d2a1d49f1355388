/*
 * Shows the full news article at the head of the detail list. Text fields are filled at once, and
 * `<br>` tags in the content become newlines. The picture loads asynchronously, then fades in with
 * a height scaled to a 960-unit width.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NewsDetailItem : MonoBehaviour
{
    public Text txtTitle;
    public Text txtTag;
    public Text txtTime;
    public Image imgPic;
    public Text txtSubText;

    public Text txtLike;
    public Text txtShare;
    public Text txtMessage;

    public void Setup(NewsData data)
    {
        txtTitle.text = data.title;
        txtTag.text = data.category;
        txtTime.text = data.newsDate;
        imgPic.color = Color.clear;
        if (!string.IsNullOrEmpty(data.imageUrl))
        {
            string keyName = "news_" + data.id + data.imageUrl;
            SpriteManager.Instance.LoadImage(data.imageUrl, keyName, ImageResult);
        }
        PraseContent(data.content);
    }

    public void ImageResult(Sprite result)
    {
        if (result == null)
        {
            return;
        }
        imgPic.sprite = result;
        imgPic.SetNativeSize();
        // The height scales by the width ratio. For example, a 480x300 sprite gives a factor of 2
        // and a preferred height of 600.
        float _xRate = 960 / result.rect.size.x;
        LayoutElement loutE = imgPic.GetComponent<LayoutElement>();
        loutE.preferredHeight = result.rect.size.y * _xRate;
        imgPic.DOColor(Color.white, 0.3f);
    }

    private void PraseContent(string _str)
    {
        string strPlus = _str.Replace("<br>", "\n");
        txtSubText.text = strPlus;
    }
}
