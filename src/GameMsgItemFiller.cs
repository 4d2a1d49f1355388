/*
 * Supplies message rows to a recycling list; GetListItem reuses a passed row or instantiates one,
 * then fills it from NewsMsgDataList at that index.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameMsgItemFiller : MonoBehaviour, IContentFiller {
	
	[SerializeField]
	private GameObject MessageItem;
	public int itemCount;
	public List<NewsMsgData> NewsMsgDataList = new List<NewsMsgData>();

	public GameObject GetListItem(int index, int itemType,GameObject obj) {
		if(obj == null)
		{
			obj = Instantiate (MessageItem);
		}
		NewsMsgItem script = obj.GetComponent<NewsMsgItem>();
		script.Setup(NewsMsgDataList[index]);

		return obj;
	}

	public void InsertDataList()
	{
		// The list becomes DataCenter's own list object, while itemCount is fixed at the time of
		// this call.
		NewsMsgDataList = new List<NewsMsgData>();
		NewsMsgDataList = DataCenter.s_instance.NewsMsgDataList;
		itemCount = NewsMsgDataList.Count;
	}

	public int GetItemCount() {
		return itemCount;
	}

	public int GetItemType(int index) {
		return 0;
	}

}
