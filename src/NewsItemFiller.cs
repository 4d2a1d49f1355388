/*
 * Supplies the news list's rows. InsertDataList takes the news list from DataCenter, builds the
 * subscribed subset, and sets the count to the size of the chosen list plus one. The extra last
 * position gets a lastItemPrefab row, which is never set up with data. Every other position is a
 * NewsItem bound to the entry at that index, in whichever list onSubscript selects.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewsItemFiller : MonoBehaviour, IContentFiller
{
    [SerializeField]
    private GameObject listItemPrefab;
    [SerializeField]
    private GameObject lastItemPrefab;
    public int itemCount = 0;

    public List<NewsData> NewsDataList = new List<NewsData>();
    public List<NewsData> NewsSubList = new List<NewsData>();

    public bool onSubscript = false;

    public GameObject GetListItem(int index, int itemType, GameObject obj)
    {
        if (obj == null)
        {
            if (itemType == 1)
            {
                obj = Instantiate(lastItemPrefab);
            }
            else
            {
                obj = Instantiate(listItemPrefab);
            }
        }
        // Only type 0 rows need data, so the trailing row is returned as it is, whether new or
        // reused.
        if (itemType == 0)
        {
            NewsItem _item = obj.GetComponent<NewsItem>();
            if (onSubscript)
            {
                _item.Setup(NewsSubList[index]);
            }
            else
            {
                _item.Setup(NewsDataList[index]);
            }
            _item.index = index;
        }

        return obj;
    }

    public void InsertDataList()
    {
        NewsDataList = new List<NewsData>();
        NewsDataList = DataCenter.s_instance.NewsDataList;
        NewsSubList = new List<NewsData>();
        foreach (NewsData item in NewsDataList)
        {
            if (item.subscription)
            {
                NewsSubList.Add(item);
            }
        }

        if (onSubscript)
        {
            // For example, 4 subscribed items give 5 positions, and position 4 is the trailing
            // row.
            itemCount = NewsSubList.Count + 1;
        }
        else
        {
            itemCount = NewsDataList.Count + 1;
        }
    }
    public int GetItemCount()
    {
        return itemCount;
    }

    public int GetItemType(int position)
    {
        if (position == itemCount - 1)
        {
            return 1;
        }
        return 0;
    }
}
