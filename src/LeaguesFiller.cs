/*
 * Supplies league rows to a recycling list. InsertDataList adds one LeaguesData per entry of a
 * JSON array string, and GetListItem reuses the passed row or instantiates one from
 * listItemPrefab.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LeaguesFiller : MonoBehaviour, IContentFiller {
	[SerializeField]
	private GameObject AllItemPrefab;
	[SerializeField]
	private GameObject listItemPrefab;
	public int itemCount;

	private List<LeaguesData> LeaguesDataList = new List<LeaguesData> ();

	public int GetItemCount() {
		return itemCount;
	}

	public GameObject GetListItem(int index, int itemType,GameObject obj) {
		if(obj == null)
		{
			obj = Instantiate (listItemPrefab);
		}
		return obj;
	}

	public void InsertDataList(string data)
	{
		LeaguesDataList = new List<LeaguesData> ();

		JSONObject dataObject = new JSONObject(data);
		foreach (JSONObject temp in dataObject.list) {
			LeaguesDataList.Add(new LeaguesData());
		}

		// itemCount equals the number of entries in the parsed array.
		itemCount = LeaguesDataList.Count;
	}

	public int GetItemType(int position) {
		return 0;
	}
}
