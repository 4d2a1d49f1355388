/*
 * Shows one team's profile, roster and finished-match record. Init reuses the cached teamData when
 * the same team was already loaded with a name, and otherwise requests the team. That response
 * rebuilds teamData and then requests the players and the team's matches. The panel slides in when
 * the match response arrives, and the more-detail button opens the statistics panel with the
 * current teamData.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class Panel_TeamDetail : MonoBehaviour
{
	public CutAnimation _Cut;

	public Button BtnBack;

	public Button BtnMoreDetail;

	public TeamSimple teamSimple;

	public TeamMember teamMember;

	public TeamVSRecord teamVSRecord;

	public TeamData teamData;

	public List<PlayerData> PlayerDataList = new List<PlayerData>();

	private Sprite imgTeam;

	private Sprite imgLeague;

	private void Start()
	{
		BtnBack.OnClickAsObservable().Subscribe(_ =>
		{
			OnClose();
		}).AddTo(gameObject);
		BtnMoreDetail.OnClickAsObservable().Subscribe(_ =>
		{
			Panel_Game.s_instance.gameData.Setup(teamData);
		}).AddTo(gameObject);
	}

	public void Init(int teamId, Sprite _imgTeam, Sprite _imgLeague)
	{
		gameObject.SetActive(true);
		imgTeam = _imgTeam;
		imgLeague = _imgLeague;
		// The same id together with a name means a response was already parsed for this team, so
		// no request is sent and the panel slides in at once.
		if (teamData != null && teamData.id == teamId && teamData.name != null)
		{
			MainSetting.s_instance.SetMenu(false);
			_Cut.OnAnimation(1, GetComponent<RectTransform>());
			return;
		}
		// A new TeamData holding only the id (and no name) stands until the response arrives, so
		// after a failed request the team is asked for again.
		teamData = new TeamData();
		teamData.id = teamId;
		GameGetTeam();
	}

	public void GameGetTeam()
	{
		// Loading is turned off in GetTeamResult and again in GetTeamMatchesResult.
		MainSetting.s_instance.SetLoading(true);
		TeamRequestData requestData = new TeamRequestData
		{
			teamId = teamData.id
		};
		evviRixAPI.s_instance.GameGetTeam(requestData, GetTeamResult);
	}

	public void GetTeamResult(string result)
	{
		JSONObject teams = new JSONObject(result);
		// Fields come from the first array element. Ids, rankings and win or loss counts are cast
		// to int, and the rates to float. The JSON keys differ from the field names: fb fills
		// firstBlood, ft fills firstTurrent and towerDiffAt20 fills towerDiff.
		teamData = new TeamData();
		teamData.id = (int)teams[0].GetField("id").n;
		teamData.leagueId = (int)teams[0].GetField("leagueId").n;
		teamData.leagueName = teams[0].GetField("leagueName").str;
		teamData.code = teams[0].GetField("code").str;
		teamData.name = teams[0].GetField("name").str;
		teamData.countryId = (int)teams[0].GetField("countryId").n;
		teamData.countryName = teams[0].GetField("countryName").str;
		teamData.countryFlagUrl = teams[0].GetField("countryFlagUrl").str;
		teamData.globalRanking = (int)teams[0].GetField("globalRanking").n;
		teamData.regionRanking = (int)teams[0].GetField("regionRanking").n;
		teamData.lastWins = (int)teams[0].GetField("lastWins").n;
		teamData.lastLoss = (int)teams[0].GetField("lastLoss").n;
		teamData.winLoss = (float)teams[0].GetField("winLoss").n;
		teamData.firstBlood = (float)teams[0].GetField("fb").n;
		teamData.firstTurrent = (float)teams[0].GetField("ft").n;
		teamData.firstDragon = (float)teams[0].GetField("fd").n;
		teamData.firstBaron = (float)teams[0].GetField("fbaron").n;
		teamData.firstHerald = (float)teams[0].GetField("fh").n;
		teamData.towerDiff = (float)teams[0].GetField("towerDiffAt20").n;
		teamData.dragonDiff = (float)teams[0].GetField("dragonAt20").n;
		teamData.goldDiff = (float)teams[0].GetField("goldDiffAt25").n;
		// teamSimple is filled before the player and match requests go out. Those two answers
		// return independently, and only the match answer slides the panel in.
		teamSimple.Setup(teamData, imgTeam, imgLeague);
		MainSetting.s_instance.SetLoading(false);
		GetPlayer();
		GetTeamMatch();
	}

	public void GetPlayer()
	{
		PlayerRequestData requestData = new PlayerRequestData
		{
			teamId = teamData.id
		};
		evviRixAPI.s_instance.GameGetPlayer(requestData, GetPlayerResult);
	}

	public void GetPlayerResult(string result)
	{
		// The roster is replaced on each response rather than appended to, and every element of
		// the returned array becomes one PlayerData.
		PlayerDataList = new List<PlayerData>();
		JSONObject players = new JSONObject(result);
		foreach (JSONObject player in players.list)
		{
			PlayerData playerData = new PlayerData();
			playerData.id = (int)player.GetField("id").n;
			playerData.playerName = player.GetField("playerName").str;
			playerData.playerImageUrl = player.GetField("playerImageUrl").str;
			playerData.roleId = (int)player.GetField("roleId").n;
			playerData.roleName = player.GetField("roleName").str;
			playerData.roleNameEn = player.GetField("roleNameEn").str;
			playerData.leagueId = (int)player.GetField("leagueId").n;
			playerData.leagueName = player.GetField("leagueName").str;
			playerData.countryId = (int)player.GetField("countryId").n;
			playerData.countryName = player.GetField("countryName").str;
			playerData.countryFlagUrl = player.GetField("countryFlagUrl").str;
			playerData.teamId = (int)player.GetField("teamId").n;
			playerData.teamName = player.GetField("teamName").str;
			playerData.teamLogoUrl = player.GetField("teamLogoUrl").str;
			playerData.globalRanking = (int)player.GetField("globalRanking").n;
			playerData.regionRanking = (int)player.GetField("regionRanking").n;
			playerData.winLoss = (float)player.GetField("winLoss").n;
			playerData.avgKillParticipation = (float)player.GetField("avgKillParticipation").n;
			playerData.cs15Min = (float)player.GetField("cs15Min").n;
			playerData.carry = (float)player.GetField("carry").n;
			PlayerDataList.Add(playerData);
		}
		teamMember.Setup(PlayerDataList);
	}

	public void GetTeamMatch()
	{
		// Asks for finished matches of exactly this team (teamIdExact true), without match results
		// and with direction "0", unlike the record query in Panel_GameDetail. Only the first page
		// is taken.
		AllMatchesRequestData requestData = new AllMatchesRequestData();
		requestData.onlyUpcoming = false;
		requestData.onlyFinished = true;
		requestData.onlySubscribed = false;
		requestData.matchResults = false;
		requestData.direction = "0";
		requestData.teamIdExact = true;
		requestData.teamId = teamData.id;
		evviRixAPI.s_instance.GameGetAllMatches(requestData, 20, true, 1, GetTeamMatchesResult);
	}

	private void GetTeamMatchesResult(JSONObject result)
	{
		// Parsed matches go straight to teamVSRecord, and the slide-in follows, so the panel
		// appears only once the match list has arrived.
		teamVSRecord.Setup(DataCenter.s_instance.ParseTeamMatchesResult(result.GetField("data"), APIType.GAME_GET_ALL_MATCH));
		MainSetting.s_instance.SetLoading(false);
		MainSetting.s_instance.SetMenu(false);
		_Cut.OnAnimation(1, GetComponent<RectTransform>());
	}

	public void OnClose()
	{
		_Cut.OnAnimation(0, GetComponent<RectTransform>());
	}
}
