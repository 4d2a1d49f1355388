/*
 * Shows one comment under a news article. The time, text and nickname are set at once. The
 * commenter's head image is fetched by URL and cached under a key built from the user id and name.
 * Its container stays hidden until a non-null sprite arrives and fades in.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NewsMsgItem : MonoBehaviour
{
    public Text txtTime;
    public Text txtMessage;
    public Text txtName;
    public Image imgHead;

    private NewsMsgData msgData;
    public void Setup(NewsMsgData data)
    {
        msgData = data;
        txtTime.text = msgData.messageDate;
        txtMessage.text = msgData.message;
        txtName.text = msgData.nickName;

        imgHead.transform.parent.gameObject.SetActive(false);
        imgHead.color = Color.clear;
        if (!string.IsNullOrEmpty(msgData.imageUrl))
        {
            string keyName = "user_" + msgData.userId + msgData.userName;
            SpriteManager.Instance.LoadImage(msgData.imageUrl, keyName, ImageResult);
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
