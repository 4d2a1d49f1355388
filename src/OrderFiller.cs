/*
 * Supplies rows for the wallet's product list. InsertDataList takes DataCenter's order list and
 * sets the count from it. Every position is of one type and gets an OrderGridItem set up with the
 * entry at that index. A new row is created only when none is passed in for reuse.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrderFiller : MonoBehaviour, IContentFiller
{
    [SerializeField]
    private GameObject OrderItem;
    public int itemCount = 0;

    public List<OrderData> OrderDataList = new List<OrderData>();

    public GameObject GetListItem(int index, int itemType, GameObject obj)
    {
        if (obj == null)
        {
            obj = Instantiate(OrderItem);
        }

        OrderGridItem _item = obj.GetComponent<OrderGridItem>();
        _item.Setup(OrderDataList[index]);

        return obj;
    }

    public void InsertDataList()
    {
        OrderDataList = new List<OrderData>();
        OrderDataList = DataCenter.s_instance.OrderDataList;
        itemCount = OrderDataList.Count;
    }

    public int GetItemCount()
    {
        return itemCount;
    }

    public int GetItemType(int index)
    {
        return 0;
    }
}
