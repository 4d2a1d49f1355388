using System;
using System.Collections.Generic;
using UnityEngine;

public class LeaguesSelectPanel : MonoBehaviour
{
	public GameObject GridItemPrefab;

	public GameObject scrollContent;

	public List<LeaguesGridItem> LeaguesGridItemList = new List<LeaguesGridItem>();

	public void Setup(List<LeaguesData> LeaguesDataList)
	{
		base.gameObject.SetActive(value: true);
		// Grid items are built only on the first call, so later calls keep the old items and their
		// selection state even if the passed list differs.
		if (LeaguesGridItemList.Count <= 0)
		{
			foreach (LeaguesData leaguesData in LeaguesDataList)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(GridItemPrefab);
				gameObject.transform.SetParent(scrollContent.transform, worldPositionStays: false);
				LeaguesGridItem component = gameObject.GetComponent<LeaguesGridItem>();
				component.Setup(leaguesData);
				LeaguesGridItemList.Add(component);
			}
		}
	}

	public void OnClose()
	{
		// Collects the codes of every selected league; an empty list is still passed on when
		// nothing is selected.
		List<string> list = new List<string>();
		foreach (LeaguesGridItem leaguesGridItem in LeaguesGridItemList)
		{
			if (leaguesGridItem.onSelected)
			{
				list.Add(leaguesGridItem.leaguesData.code);
			}
		}
		Panel_Game.s_instance.gameWatch.SelectTeamMatch(list);
		base.gameObject.SetActive(value: false);
	}
}
