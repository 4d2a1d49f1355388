/*
 * Shows a list of league entries built once, and on close passes the codes of the selected entries
 * to the watch page of the game panel before hiding itself.
 */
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
		gameObject.SetActive(true);
		// Items are built only on the first Setup. Later calls just reactivate the panel, keeping
		// earlier selections and the first data list.
		if (LeaguesGridItemList.Count <= 0)
		{
			foreach (LeaguesData leaguesData in LeaguesDataList)
			{
				GameObject go = Instantiate(GridItemPrefab);
				go.transform.SetParent(scrollContent.transform, false);
				LeaguesGridItem gridItem = go.GetComponent<LeaguesGridItem>();
				gridItem.Setup(leaguesData);
				LeaguesGridItemList.Add(gridItem);
			}
		}
	}

	public void OnClose()
	{
		List<string> codes = new List<string>();
		foreach (LeaguesGridItem leaguesGridItem in LeaguesGridItemList)
		{
			if (leaguesGridItem.onSelected)
			{
				codes.Add(leaguesGridItem.leaguesData.code);
			}
		}
		Panel_Game.s_instance.gameWatch.SelectTeamMatch(codes);
		gameObject.SetActive(false);
	}
}
