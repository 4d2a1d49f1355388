/*
 * Supplies TeamMatchData items to a list scroll view through IContentFiller. The view asks for the
 * count, then builds or reuses one item per index, and every item after the first also receives
 * the previous match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TeamMatchContentFiller : MonoBehaviour, IContentFiller
{
	[SerializeField]
	private GameObject listItemPrefab;

	public int itemCount;

	public int SelectCount;

	public List<TeamMatchData> TeamMatchDataList = new List<TeamMatchData>();

	public TeamItemType teamItemType;

	public int GetItemCount()
	{
		return itemCount;
	}

	public GameObject GetListItem(int index, int itemType, GameObject obj)
	{
		if (obj == null)
		{
			obj = Instantiate(listItemPrefab);
		}
		TeamMatchGridItem item = obj.GetComponent<TeamMatchGridItem>();
		// Index 0 has no predecessor, so it gets the two-argument Setup.
		if (index != 0)
		{
			item.Setup(TeamMatchDataList[index], teamItemType, TeamMatchDataList[index - 1]);
		}
		else
		{
			item.Setup(TeamMatchDataList[index], teamItemType);
		}
		return obj;
	}

	public void InsertDataList(List<TeamMatchData> data)
	{
		if (data != null)
		{
			// The list is kept by reference, so later appends by Panel_MyGame show up here.
			// itemCount, however, changes only on the next InsertDataList.
			TeamMatchDataList = data;
			itemCount = TeamMatchDataList.Count;
		}
	}

	public void RefreshSubscription(string fennoliaId)
	{
		TeamMatchData unsubscribedMatch = new TeamMatchData();
		foreach (TeamMatchData match in TeamMatchDataList)
		{
			if (match.fennoliaId == fennoliaId)
			{
				if (!match.onSubscription)
				{
					match.onSubscription = true;
				}
				else
				{
					match.onSubscription = false;
					unsubscribedMatch = match;
				}
			}
		}
		// Only the MyList view removes the toggled match, and only when it was switched off.
		// Otherwise the new TeamMatchData is not in the list, so Remove changes nothing.
		if (teamItemType == TeamItemType.UpcomeList)
		{
			Panel_Game.s_instance.gameWatch.listScrollRect.RefreshContent();
		}
		else if (teamItemType == TeamItemType.EndList)
		{
			Panel_Game.s_instance.gameResult.listScrollRect.RefreshContent();
		}
		else if (teamItemType == TeamItemType.MyList)
		{
			TeamMatchDataList.Remove(unsubscribedMatch);
			itemCount = TeamMatchDataList.Count;
			Panel_Game.s_instance.myGame.listScrollRect.RefreshContent();
		}
		MainSetting.s_instance.SetLoading(false);
	}

	public int GetItemType(int position)
	{
		return 0;
	}
}
