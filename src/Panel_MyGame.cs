/*
 * Lists the signed-in user's subscribed matches page by page. Init resets paging, refreshes the
 * user data and requests page 1. Each response appends to TeamMatchDataList, hands the whole list
 * to the content filler and refreshes the scroll view. LoadNextPage asks for the next page while
 * nowPage has not passed totalPage.
 */
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class Panel_MyGame : MonoBehaviour
{
	public CutAnimation _Cut;

	public Button BtnBack;

	public MemberBasic memberBasic;

	public TeamMatchContentFiller _Filler;

	public ListScrollRect listScrollRect;

	public int totalPage;

	public int nowPage;

	public List<TeamMatchData> TeamMatchDataList;

	public Text coin;

	public Text gamble;

	public Text win;

	public Text loss;

	private void Start()
	{
		BtnBack.OnClickAsObservable().Subscribe(_ =>
		{
			OnClose();
			MainSetting.s_instance.SetMenu(true);
		}).AddTo(gameObject);
		// The panel starts hidden and is shown only when Init activates it.
		gameObject.SetActive(false);
	}

	public void Init()
	{
		gameObject.SetActive(true);
		string userToken = DataCenter.s_instance.currectUser.userToken;
		evviRixAPI.s_instance.GetUser(userToken, DataCenter.s_instance.GetUserDataResult);
		nowPage = 1;
		totalPage = 1;
		TeamMatchDataList = new List<TeamMatchData>();
		GetTeamMatches();
		MainSetting.s_instance.SetMenu(false);
		_Cut.OnAnimation(1, GetComponent<RectTransform>());
	}

	private void GetTeamMatches()
	{
		// The filler is emptied before each request, so its item count stays zero until the
		// response arrives.
		_Filler.TeamMatchDataList = new List<TeamMatchData>();
		_Filler.itemCount = 0;
		MainSetting.s_instance.SetLoading(true);
		AllMatchesRequestData requestData = new AllMatchesRequestData();
		requestData.onlyUpcoming = false;
		requestData.onlyFinished = false;
		requestData.onlySubscribed = true;
		requestData.matchResults = true;
		requestData.direction = "1";
		requestData.teamIdExact = false;
		evviRixAPI.s_instance.GameGetAllMatches(requestData, 20, true, nowPage, GetTeamMatchesResult);
	}

	private void GetTeamMatchesResult(JSONObject result)
	{
		// nowPage advances on every response, empty or not. After page 1 returns it is 2, so with
		// totalPage 3 the next LoadNextPage requests page 2.
		nowPage++;
		JSONObject data = result.GetField("data");
		// An empty array, or a first entry without startDate, is taken as an empty page: the list
		// is refreshed with what was already loaded and totalPage is left unchanged.
		if (data.list.Count == 0 || data[0].GetField("startDate") == null)
		{
			_Filler.InsertDataList(TeamMatchDataList);
			listScrollRect.RefreshContent();
			MainSetting.s_instance.SetLoading(false);
			return;
		}
		totalPage = (int)result.GetField("totalPages").n;
		List<TeamMatchData> matches = DataCenter.s_instance.ParseTeamMatchesResult(data, APIType.GAME_GET_ALL_MATCH);
		foreach (TeamMatchData item in matches)
		{
			TeamMatchDataList.Add(item);
		}
		_Filler.InsertDataList(TeamMatchDataList);
		listScrollRect.RefreshContent();
		MainSetting.s_instance.SetLoading(false);
	}

	public void LoadNextPage()
	{
		// For example, with totalPage 2, pages 1 and 2 load, nowPage becomes 3, and further calls
		// do nothing.
		if (nowPage <= totalPage)
		{
			GetTeamMatches();
		}
	}

	public void SetData(UserData data)
	{
		MainSetting.s_instance.SetLoading(false);
		memberBasic.Init();
	}

	public void OnClose()
	{
		_Cut.OnAnimation(0, GetComponent<RectTransform>());
	}

	public void setFake()
	{
		// Integer Random.Range excludes its upper bound, so coins fall in 100..9998. Losses are
		// shown as bets minus wins, so 30 bets and 12 wins give 18.
		int coins = Random.Range(100, 9999);
		coin.text = "金幣：" + coins;
		int bets = Random.Range(9, 99);
		gamble.text = "投注：" + bets;
		int wins = Random.Range(5, 45);
		win.text = "贏場：" + wins;
		loss.text = "輸場：" + (bets - wins);
	}
}
