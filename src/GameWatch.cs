/*
 * Lists upcoming matches page by page, with an optional league filter. Init clears DataCenter's
 * match data, starts paging only when the filler is empty, and fetches the leagues while none are
 * cached. Each reply adds the parsed matches to TeamMatchDataList, hands the whole list to the
 * filler and refreshes the scroll view. SelectTeamMatch restarts at page 1 with new league codes,
 * and the leagues button passes the cached leagues to the selection panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UniRx;

public class GameWatch : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so other code can reach this page once it has awoken.
	/// </summary>
	public static GameWatch s_instance;

	public TeamMatchContentFiller _Filler;
	public ListScrollRect listScrollRect;
	public ButtonScroll btnAll;
	public Button btnLeagues;

	public int totalPage = 0;
	public int nowPage = 0;

	public List<TeamMatchData> TeamMatchDataList;
	/// <summary>
	/// League codes kept across pages; a null filters argument keeps the previous codes, so
	/// LoadNextPage stays on the same filter.
	/// </summary>
	public List<string> filterCode;

	public List<LeaguesData> LeaguesDataList = new List<LeaguesData>();

	private void Awake ()
	{
		s_instance = this;
	}

	private void Start ()
	{
		// Wired once here, so opening the page again adds no second handler.
		btnLeagues.OnClickAsObservable()
			.Subscribe( _ =>
				{	
					MainSetting.s_instance.leaguesSelectPanel.Setup(LeaguesDataList);
				});
	}

	public void Init()
	{
		gameObject.SetActive( true );

		DataCenter.s_instance.TeamMatchClear ();

		// Paging starts again only with an empty filler; reopening goes on from the next page.
		if(_Filler.TeamMatchDataList.Count <=0)
		{
			nowPage = 1;
			totalPage = 1;

			TeamMatchDataList = new List<TeamMatchData> ();

			GetTeamMatches();
		}

		if(LeaguesDataList.Count <= 0)
		{
			GetLeagues();
		}
	}


	public void SelectTeamMatch(List<string> filters = null)
	{
		// Paging restarts and the list is replaced; the filler changes only when the reply
		// arrives.
		nowPage = 1;
		totalPage = 1;

		TeamMatchDataList = new List<TeamMatchData> ();

		GetTeamMatches(filters);
	}

	public void GetTeamMatches(List<string> filters = null)
	{
		MainSetting.s_instance.SetLoading (true);
		AllMatchesRequestData requestData = new AllMatchesRequestData ();
		requestData.onlyUpcoming = true;
		requestData.onlyFinished = false;
		requestData.onlySubscribed = false;
		requestData.matchResults = false;
		requestData.teamIdExact = false;
		requestData.orderDateDescending = false;

		if(filters != null)
		{
			filterCode = filters;
		}

		// With no stored codes, teamLeagueCodes is left unset on the request.
		if (filterCode != null) 
		{
			requestData.teamLeagueCodes = filterCode;
		}

		// nowPage is the page requested; it advances only when the reply comes back.
		evviRixAPI.s_instance.GameGetAllMatches (requestData , 20, true , nowPage , GetTeamMatchesResult);	
	}

	private void GetTeamMatchesResult(JSONObject result)
	{
		nowPage++;

		JSONObject dataObject = result.GetField ("data");

		// An empty array, or a first element without startDate, is treated as no data; the filler
		// is refreshed with whatever has been gathered.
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
		// For example, after page 3 of 3 arrives, nowPage is 4, so no further request is sent.
		if (nowPage > totalPage)
		{
			return;
		}
		GetTeamMatches ();
	}

	private void GetLeagues()
	{
		MainSetting.s_instance.SetLoading (true);
		evviRixAPI.s_instance.GameGetLeagues (false , GetLeaguesResult);	
	}

	private void GetLeaguesResult(string result)
	{
		// Leagues come as a plain JSON array string; the cache is replaced, and Init refetches
		// only while it is empty.
		LeaguesDataList = new List<LeaguesData> ();

		JSONObject dataObject = new JSONObject(result);
		foreach (JSONObject temp in dataObject.list) {
			LeaguesData data = new LeaguesData();
			data.id = (int)temp.GetField ("id").n;
			data.code = temp.GetField ("code").str;
			data.name = temp.GetField ("name").str;
			data.flagUrl = temp.GetField ("flagUrl").str;
			data.logoUrl = temp.GetField ("logoUrl").str;
			data.isTop5 = temp.GetField ("isTop5").b;

			LeaguesDataList.Add(data);
		}

		MainSetting.s_instance.SetLoading (false);
	}

}
