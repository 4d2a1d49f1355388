/*
 * Shows one match in detail under three tabs: bets (0), record (1) and comments (2). Init stores
 * the match, fills the header item, opens the requested tab (record by default) and requests the
 * names and descriptions of both teams. The record tab fetches finished matches between the two
 * teams and rebuilds the grid of match items. The panel slides in only while the main menu is
 * still showing, so switching tabs on an open panel does not replay the animation.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class Panel_GameDetail : MonoBehaviour
{
	public CutAnimation _Cut;

	public Button BtnBack;

	public ButtonSwitch BtnSwitch;

	[Header("Game Detail Page")]
	public GameDetailRecord gameDetailRecord;

	public GameDetailComment gameDetailComment;

	public GameDetailGamble gameDetailGamble;

	public Gamble_AddBet gambleAddBet;

	[Header("Bet Page")]
	public Gamble_More gambleMore;

	public Gamble_Set gambleSet;

	public Gamble_Detail gambleDetail;

	[Header("Team Match Record")]
	public TeamMatchGridItem nowGridItem;

	public TeamMatchData nowTeamMatch;

	public GameObject GridItemPrefab;

	public GameObject scrollContent;

	public List<TeamMatchData> TeamMatchDataList = new List<TeamMatchData>();

	public List<TeamMatchGridItem> TeamMatchGridItemList = new List<TeamMatchGridItem>();

	private void Start()
	{
		BtnBack.OnClickAsObservable().Subscribe(_ =>
		{
			// Back closes the panel and restores the main menu that opening it had hidden.
			OnClose();
			MainSetting.s_instance.SetMenu(true);
		}).AddTo(gameObject);
		foreach (ButtonSelectTab _tab in BtnSwitch.TabList)
		{
			_tab.GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
			{
				SwitchPage(_tab.Index);
			})
				.AddTo(gameObject);
		}
	}

	public void Init(TeamMatchData data, int page = 1)
	{
		gameObject.SetActive(true);
		nowTeamMatch = data;
		nowGridItem.Setup(nowTeamMatch, TeamItemType.SingleDetail);
		SwitchPage(page);
		GameGetTeam();
	}

	public void GameGetTeam()
	{
		// Old team texts are blanked first, so the previous match's teams do not show while the
		// two requests are pending. Each response fills only its own side, in whatever order the
		// responses arrive.
		gameDetailRecord.TeamTitle.text = string.Empty;
		gameDetailRecord.TeamMemo.text = string.Empty;
		gameDetailRecord.TeamTitle2.text = string.Empty;
		gameDetailRecord.TeamMemo2.text = string.Empty;
		TeamRequestData requestData = new TeamRequestData
		{
			teamId = nowTeamMatch.teamId
		};
		evviRixAPI.s_instance.GameGetTeam(requestData, GetTeamResult);
		requestData = new TeamRequestData
		{
			teamId = nowTeamMatch.opTeamId
		};
		evviRixAPI.s_instance.GameGetTeam(requestData, GetTeamResult2);
	}

	public void GetTeamResult(string result)
	{
		JSONObject teams = new JSONObject(result);
		// Only the first element of the returned array is used.
		gameDetailRecord.TeamTitle.text = teams[0].GetField("name").str;
		gameDetailRecord.TeamMemo.text = teams[0].GetField("description").str;
	}

	public void GetTeamResult2(string result)
	{
		JSONObject teams = new JSONObject(result);
		gameDetailRecord.TeamTitle2.text = teams[0].GetField("name").str;
		gameDetailRecord.TeamMemo2.text = teams[0].GetField("description").str;
	}

	private void GetTeamMatches()
	{
		MainSetting.s_instance.SetLoading(true);
		AllMatchesRequestData requestData = new AllMatchesRequestData();
		requestData.onlyUpcoming = false;
		requestData.onlyFinished = true;
		requestData.onlySubscribed = false;
		requestData.matchResults = true;
		requestData.direction = "1";
		requestData.teamIdExact = false;
		requestData.teamId = nowTeamMatch.teamId;
		requestData.opTeamId = nowTeamMatch.opTeamId;
		// Only page 1 is requested; in Panel_MyGame the same argument carries nowPage. The record
		// therefore shows a single page of finished matches, with results, involving both teams.
		evviRixAPI.s_instance.GameGetAllMatches(requestData, 20, true, 1, GetTeamMatchesResult);
	}

	private void GetTeamMatchesResult(JSONObject result)
	{
		// Existing grid items are destroyed and the list is replaced on every response, so
		// returning to the record tab rebuilds the grid instead of appending to it.
		TeamMatchDataList = new List<TeamMatchData>();
		if (TeamMatchGridItemList.Count > 0)
		{
			foreach (TeamMatchGridItem teamMatchGridItem in TeamMatchGridItemList)
			{
				Destroy(teamMatchGridItem.gameObject);
			}
			TeamMatchGridItemList.Clear();
			TeamMatchGridItemList = new List<TeamMatchGridItem>();
		}
		List<TeamMatchData> parsedTeamMatchDataList = DataCenter.s_instance.ParseTeamMatchesResult(result.GetField("data"), APIType.GAME_GET_ALL_MATCH);
		// When parsing yields null, the grid stays empty, but loading is still cleared and the
		// slide-in check still runs.
		if (parsedTeamMatchDataList != null)
		{
			foreach (TeamMatchData item in parsedTeamMatchDataList)
			{
				TeamMatchDataList.Add(item);
			}
			foreach (TeamMatchData teamMatchData in TeamMatchDataList)
			{
				GameObject go = Instantiate(GridItemPrefab);
				go.transform.SetParent(scrollContent.transform, false);
				TeamMatchGridItem gridItem = go.GetComponent<TeamMatchGridItem>();
				gridItem.Setup(teamMatchData, TeamItemType.SimpleListA);
				TeamMatchGridItemList.Add(gridItem);
			}
		}
		MainSetting.s_instance.SetLoading(false);
		// An active main menu is the sign that the panel is not yet open, so only then is the menu
		// hidden and the slide-in played.
		if (MainSetting.s_instance._Menu.gameObject.activeSelf)
		{
			MainSetting.s_instance.SetMenu(false);
			_Cut.OnAnimation(1, GetComponent<RectTransform>());
		}
	}

	public void SwitchPage(int index)
	{
		BtnSwitch.SwitchTab(index);
		// All three pages are hidden first. The record page is activated here, and the bet and
		// comment pages are left to their own Init.
		gameDetailGamble.gameObject.SetActive(false);
		gameDetailRecord.gameObject.SetActive(false);
		gameDetailComment.gameObject.SetActive(false);
		switch (index)
		{
		case 0:
			gameDetailGamble.Init(nowTeamMatch);
			if (MainSetting.s_instance._Menu.gameObject.activeSelf)
			{
				MainSetting.s_instance.SetMenu(false);
				_Cut.OnAnimation(1, GetComponent<RectTransform>());
			}
			break;
		case 1:
			gameDetailRecord.gameObject.SetActive(true);
			GetTeamMatches();
			break;
		case 2:
			gameDetailComment.Init();
			break;
		}
	}

	public void OnClose()
	{
		_Cut.OnAnimation(0, GetComponent<RectTransform>());
	}
}
