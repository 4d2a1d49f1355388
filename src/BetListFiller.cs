/*
 * Supplies rows to a scrolling list through IContentFiller. InsertDataList stores the list and its
 * count, GetItemCount reports that count, and GetListItem fills a reused or new row with the entry
 * at the index. Every row is type 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class BetListFiller : MonoBehaviour, IContentFiller {

	[SerializeField]
	private GameObject listItemPrefab;

	public int itemCount;

	public List<BetListData> BetListDataList = new List<BetListData>();

	public GameObject GetListItem(int index, int itemType, GameObject obj)
	{
		if (obj == null) {
			obj = GameObject.Instantiate(listItemPrefab);
		}

		if (itemType == 0) {
			MyBetGridItem item = obj.GetComponent<MyBetGridItem> ();
			item.Setup (BetListDataList [index]);
		}

		return obj;
	}

	public void InsertDataList(List<BetListData> list){
		BetListDataList = new List<BetListData> ();

		BetListDataList = list;

		itemCount = BetListDataList.Count;
	}

	public int GetItemCount()
	{
		return itemCount;
	}

	public int GetItemType(int position)
	{
		return 0;
	}
}
