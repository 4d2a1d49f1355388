using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Finished-match results, newest first, loaded 20 per page.
/// </summary>
public class GameResult : MonoBehaviour
{
	public int totalPage = 0;
	public int nowPage = 0;

	public List<TeamMatchData> TeamMatchDataList;
	public TeamMatchContentFiller _Filler;
	public ListScrollRect listScrollRect;

	public void Init()
	{
		gameObject.SetActive( true );

		// Paging starts again, and matches are fetched, only when the filler is empty, so
		// reopening keeps the existing list and goes on from its next page.
		if(_Filler.TeamMatchDataList.Count <=0)
		{
			nowPage = 1;
			totalPage = 1;

			TeamMatchDataList = new List<TeamMatchData> ();

			GetTeamMatches();
		}
	}

	private void GetTeamMatches()
	{
		MainSetting.s_instance.SetLoading (true);
		AllMatchesRequestData requestData = new AllMatchesRequestData ();
		requestData.onlyUpcoming = false;
		requestData.onlyFinished = true;
		requestData.onlySubscribed = false;
		requestData.matchResults = true;
		requestData.direction = "1";
		requestData.teamIdExact = false;
		requestData.orderDateDescending = true;

		evviRixAPI.s_instance.GameGetAllMatches (requestData , 20, true , nowPage , GetTeamMatchesResult);	
	}

	private void GetTeamMatchesResult(JSONObject result)
	{
		// The page counter moves forward even when the page comes back empty.
		nowPage++;

		JSONObject dataObject = result.GetField ("data");

		// An empty array, or a first element without startDate, counts as an empty page; the list
		// is refreshed without adding anything.
		if(dataObject.list.Count == 0 || dataObject[0].GetField("startDate") == null)
		{
			_Filler.InsertDataList(TeamMatchDataList);
			listScrollRect.RefreshContent();
			MainSetting.s_instance.SetLoading (false);
			return;
		}

		totalPage = (int)result.GetField("totalPages").n;

		List<TeamMatchData> data = DataCenter.s_instance.ParseTeamMatchesResult (dataObject ,APIType.GAME_GET_ALL_MATCH);
		foreach (TeamMatchData tempTeamMatchData in data) {
			TeamMatchDataList.Add (tempTeamMatchData);
		}

		_Filler.InsertDataList(TeamMatchDataList);
		listScrollRect.RefreshContent();
		MainSetting.s_instance.SetLoading (false);
	}

	public void LoadNextPage()
	{
		// nowPage has already moved past the last fetched page, so stop once it exceeds totalPage.
		if (nowPage > totalPage)
		{
			return;
		}
		GetTeamMatches ();
	}
}
