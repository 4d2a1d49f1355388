/*
 * Supplies the rows of the news detail list. Position 0 is the article itself, taken from the
 * detail page's current data. Each later position is a message from DataCenter's message list. The
 * count is the message count plus one, so messages are shifted by one position.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewsMsgItemFiller : MonoBehaviour, IContentFiller
{
    [SerializeField]
    private GameObject DetailNewsItem;
    [SerializeField]
    private GameObject MessageItem;
    [SerializeField]
    private GameObject MessageItemSub;
    public int itemCount = 0;
    public List<NewsMsgData> NewsMsgDataList = new List<NewsMsgData>();


    public GameObject GetListItem(int index, int itemType, GameObject obj)
    {
        if (obj == null)
        {
            if (itemType == 0)
            {
                obj = Instantiate(DetailNewsItem);
            }
            else if (itemType == 1)
            {
                obj = Instantiate(MessageItem);
            }
        }
        if (itemType == 0)
        {
            NewsDetailItem _item = obj.GetComponent<NewsDetailItem>();
            _item.Setup(Panel_NewsList.s_instance.newsDetail.nowData);
        }
        else if (itemType == 1)
        {
            // Position 1 shows message 0. With 3 messages the count is 4, and the last position,
            // 3, reads message 2.
            NewsMsgData _data = NewsMsgDataList[index - 1];
            NewsMsgItem _item = obj.GetComponent<NewsMsgItem>();
            _item.Setup(_data);
        }


        return obj;
    }

    public void InsertDataList()
    {
        NewsMsgDataList = new List<NewsMsgData>();
        NewsMsgDataList = DataCenter.s_instance.NewsMsgDataList;
        itemCount = NewsMsgDataList.Count + 1;
    }
    public int GetItemCount()
    {
        return itemCount;
    }

    public int GetItemType(int index)
    {
        // Position 0 is always the article row, even when there are no messages and the count is
        // 1.
        if (index == 0)
        {
            return 0;
        }
        return 1;
    }
}
