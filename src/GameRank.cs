/*
 * Shows the team ranking. Init requests the teams ranked 1 to 10. The reply, a JSON array, is
 * parsed into TeamData entries; the old rows are then destroyed and one RankGridItem is built per
 * team under scrollContent.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameRank : MonoBehaviour
{
	public GameObject GridItemPrefab;
	public GameObject scrollContent;
	public List<TeamData> TeamDataList = new List<TeamData>();
	public List<RankGridItem> RankGridItemList = new List<RankGridItem>();

	public void Init()
	{
		gameObject.SetActive(true);

		GetTeamRank();
	}

	private void GetTeamRank()
	{
		MainSetting.s_instance.SetLoading (true);
		TeamRequestData requestData = new TeamRequestData ();
		// Global ranking bounds 1 and 10 are sent as the requested range.
		requestData.globalRankingFrom = 1;
		requestData.globalRankingTo = 10;
		evviRixAPI.s_instance.GameGetTeam (requestData , GetTeamRankResult);
	}

	private void GetTeamRankResult(string result)
	{
		TeamDataList = new List<TeamData>();

		// Old rows are destroyed before the new ones are built, so reopening does not duplicate
		// them.
		if (RankGridItemList.Count > 0) 
		{
			foreach (RankGridItem temp in RankGridItemList) 
			{
				Destroy (temp.gameObject);
			}
			RankGridItemList.Clear();
			RankGridItemList = new List<RankGridItem>();
		}

		JSONObject dataObject = new JSONObject (result);

		// Values arrive as JSON numbers and are cast: ids, rankings, wins and losses to int, and
		// winLoss to float.
		foreach (JSONObject temp in dataObject.list) {
			TeamData data = new TeamData ();
			data.id = (int)temp.GetField ("id").n;
			data.code = temp.GetField ("code").str;
			data.name = temp.GetField ("name").str;
			data.logoUrl = temp.GetField ("logoUrl").str;
			data.globalRanking = (int)temp.GetField ("globalRanking").n;
			data.regionRanking = (int)temp.GetField ("regionRanking").n;
			data.lastWins = (int)temp.GetField ("lastWins").n;
			data.lastLoss = (int)temp.GetField ("lastLoss").n;
			data.winLoss = (float)temp.GetField ("winLoss").n;
			TeamDataList.Add (data);
		}

		foreach (TeamData data in TeamDataList) {
			GameObject temp = Instantiate (GridItemPrefab);
			temp.transform.SetParent (scrollContent.transform, false);
			RankGridItem script = temp.GetComponent<RankGridItem> ();
			script.Setup (data);
			RankGridItemList.Add (script);
		}

		MainSetting.s_instance.SetLoading (false);
	}
}
