/*
 * Rebuilds a scroll list of player rows. Setup destroys the rows from the previous call. It then
 * creates one prefab instance under scrollContent for each PlayerData and calls its Setup.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamMember : MonoBehaviour
{

    public GameObject GridItemPrefab;
    public GameObject scrollContent;
    public List<TeamMemberGridItem> TeamMemberGridItemList = new List<TeamMemberGridItem>();

    public void Setup(List<PlayerData> dataList)
    {
        if (TeamMemberGridItemList.Count > 0)
        {
            foreach (TeamMemberGridItem item in TeamMemberGridItemList)
            {
                Destroy(item.gameObject);
            }
            TeamMemberGridItemList.Clear();
            TeamMemberGridItemList = new List<TeamMemberGridItem>();
        }

        // dataList must not be null. An empty list leaves the content with no rows.
        foreach (PlayerData data in dataList)
        {
            GameObject go = Instantiate(GridItemPrefab);
            go.transform.SetParent(scrollContent.transform, false);

            TeamMemberGridItem gridItem = go.GetComponent<TeamMemberGridItem>();
            gridItem.Setup(data);

            TeamMemberGridItemList.Add(gridItem);
        }

    }
}
