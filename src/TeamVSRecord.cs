/*
 * Rebuilds a list of match rows. The rows from the previous call are destroyed. Each TeamMatchData
 * then becomes a prefab instance under scrollContent, set up as SimpleListB, which shows only the
 * opponent.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamVSRecord : MonoBehaviour
{

    public GameObject GridItemPrefab;
    public GameObject scrollContent;
    public List<TeamMatchGridItem> TeamMatchGridItemList = new List<TeamMatchGridItem>();
 
    public void Setup(List<TeamMatchData> dataList)
    {
        if (TeamMatchGridItemList.Count > 0)
        {
            foreach (TeamMatchGridItem item in TeamMatchGridItemList)
            {
                Destroy(item.gameObject);
            }
            TeamMatchGridItemList.Clear();
            TeamMatchGridItemList = new List<TeamMatchGridItem>();
        }

        // A null list just clears the rows. Rows get no data2, so each row keeps its date header
        // shown.
        if (dataList == null) return;

        foreach (TeamMatchData data in dataList)
        {
            GameObject go = Instantiate(GridItemPrefab);
            go.transform.SetParent(scrollContent.transform, false);

            TeamMatchGridItem gridItem = go.GetComponent<TeamMatchGridItem>();
            gridItem.Setup(data, TeamItemType.SimpleListB);

            TeamMatchGridItemList.Add(gridItem);
        }

    }
}
