/*
 * Wraps the game server's POST calls as methods of one scene singleton. Each public method packs
 * its arguments into a JSONObject, asks GlobalInfo.Get_Server_API_for_Post for a WWW request
 * tagged with an APIType, and subscribes to the observable from GlobalInfo.GetWWW for the reply.
 * Except in Login, the reply first goes through wwwResult, which reads a result code. A failing
 * code drops the reply, so the caller's callback is never invoked and the loading indicator is
 * turned off instead. Passing replies reach the callback as the whole parsed JSON, as its "data"
 * field alone, as the raw WWW, or not at all.
 */
using UnityEngine;
using UniRx;

using System;

public class evviRixAPI : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so it is null until this component has awoken; a later instance
	/// overwrites it with itself.
	/// </summary>
	public static evviRixAPI s_instance;
	
	/// <summary>
	/// Shared callback shape for the methods that hand back the whole parsed reply, not just its
	/// "data" field.
	/// </summary>
	public delegate void resultCallback(JSONObject result);
	/// <summary>
	/// Sends the session token whatever the login type; both flags go through
	/// StringPrase.bolToString rather than as JSON booleans.
	/// </summary>
	public void BetGetChoice(bool special, int betItemDefId, bool includeCoinItems, resultCallback Callback) {
		
		var data = new JSONObject();
		data.AddField("special", StringPrase.bolToString(special));
		data.AddField("betItemDefId", betItemDefId);
		data.AddField("includeCoinItems", StringPrase.bolToString(includeCoinItems));
		data.AddField("sessionToken", GlobalInfo.sessionToken);
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.BET_GET_CHOICE, data);
		// The Where predicate ignores its argument and checks www through wwwResult; on false the
		// Subscribe body is skipped, so Callback is not called for a failed request.
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.BET_GET_CHOICE)).Subscribe(x => {
            JSONObject _result = new JSONObject(www.text);
            Callback(_result);
        });
	}
	/// <summary>
	/// Same request pattern as BetGetChoice, without the includeCoinItems flag.
	/// </summary>
	public void BetGetCoins(bool special, int betItemDefId, resultCallback Callback) {
		
		var data = new JSONObject();
		data.AddField("special", StringPrase.bolToString(special));
		data.AddField("betItemDefId", betItemDefId);
		data.AddField("sessionToken", GlobalInfo.sessionToken);
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.BET_GET_COINS, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.BET_GET_COINS)).Subscribe(x => {
            JSONObject _result = new JSONObject(www.text);
            Callback(_result);
        });
	}
	/// <summary>
	/// gbTyep is written under the key gameRoundBetType; the session token is always included.
	/// </summary>
	public void BetGetItems(string fennoliaId, int gbTyep, bool onlySpecialItems, bool onlyGameItems, resultCallback Callback) {
		
		var data = new JSONObject();
		data.AddField("fennoliaId", fennoliaId);
		data.AddField("gameRoundBetType", gbTyep);
		data.AddField("onlySpecialItems", StringPrase.bolToString(onlySpecialItems));
		data.AddField("onlyGameItems", StringPrase.bolToString(onlyGameItems));
		data.AddField("sessionToken", GlobalInfo.sessionToken);
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.BET_GET_ITEM, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.BET_GET_ITEM)).Subscribe(x => {
            JSONObject _result = new JSONObject(www.text);
            Callback(_result);
        });
	}
	/// <summary>
	/// A null or empty fennoliaId or spId leaves that key out. maxAge 60, maxItems 20 and paging
	/// true are fixed here, so only page is chosen by the caller; the token is added only for
	/// Member logins.
	/// </summary>
	public void BetGetList(string fennoliaId, string spId, bool opBet, bool clBet, int page, resultCallback Callback) {
		
		var data = new JSONObject();
		if (!string.IsNullOrEmpty(fennoliaId)){
			data.AddField("fennoliaId", fennoliaId);
		}
		if (!string.IsNullOrEmpty(spId)){
			data.AddField("specialBetItemId", spId);
		}
		data.AddField("onlyOpenBets", StringPrase.bolToString(opBet));
		data.AddField("onlyClosedBets", StringPrase.bolToString(clBet));
		data.AddField("maxAge", 60);
		data.AddField("maxItems", 20);
		data.AddField("paging", StringPrase.bolToString(true));
		data.AddField("page", page);
		if (DataCenter.s_instance._logintype == LoginType.Member) {
			data.AddField("sessionToken", GlobalInfo.sessionToken);
		}
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.BET_GET_LIST, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.BET_GET_LIST)).Subscribe(x => {
            JSONObject _result = new JSONObject(www.text);
            Callback(_result);
        });
	}
	/// <summary>
	/// For non-member logins the request body is an empty JSON object.
	/// </summary>
	public void BetGetStatic(resultCallback Callback) {
		
		var data = new JSONObject();
		if (DataCenter.s_instance._logintype == LoginType.Member) {
			data.AddField("sessionToken", GlobalInfo.sessionToken);
		}
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.BET_GET_STATIC, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.BET_GET_STATIC)).Subscribe(x => {
            JSONObject _result = new JSONObject(www.text);
            Callback(_result);
        });
	}
	/// <summary>
	/// betId is sent under the key betItemDefId. A failing result code here also opens a dialog
	/// through PraseBetResult, and Callback is then not called.
	/// </summary>
	public void BetSetNormal(int betId, int betChoice, int coins, resultCallback Callback) {
		
		var data = new JSONObject();
		data.AddField("betItemDefId", betId);
		data.AddField("betChoice", betChoice);
		data.AddField("coins", coins);
		if (DataCenter.s_instance._logintype == LoginType.Member) {
			data.AddField("sessionToken", GlobalInfo.sessionToken);
		}
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.BET_SET_NORMAL, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.BET_SET_NORMAL)).Subscribe(x => {
            JSONObject _result = new JSONObject(www.text);
            Callback(_result);
        });
	}

	/// <summary>
	/// Optional filters are written only when set: ids only when above 0, codes and dates only when
	/// non-null. An empty teamCode string is therefore still sent, because only null is checked.
	/// </summary>
	public void GameGetAllMatches(AllMatchesRequestData dataT, int maxItems, bool paging, int page, resultCallback Callback) {
		
		var data = new JSONObject();
        if (DataCenter.s_instance._logintype == LoginType.Member)
        {
            data.AddField("sessionToken", GlobalInfo.sessionToken);
        }
		if (dataT.teamId > 0){
			data.AddField("teamId", dataT.teamId);
		}
		if (dataT.teamCode != null){
			data.AddField("teamCode", dataT.teamCode);
		}
		if (dataT.opTeamId > 0){
			data.AddField("opponentTeamId", dataT.opTeamId);
		}
		if (dataT.opTeamCode != null){
			data.AddField("opponentTeamCode", dataT.opTeamCode);
		}
		if (dataT.dateFrom != null){
			data.AddField("dateFrom", dataT.dateFrom);
		}
		if (dataT.dateTo != null){
			data.AddField("dateTo", dataT.dateTo);
		}
		data.AddField("onlyUpcoming", StringPrase.bolToString(dataT.onlyUpcoming));
		data.AddField("onlyFinished", StringPrase.bolToString(dataT.onlyFinished));
		data.AddField("onlySubscribed", StringPrase.bolToString(dataT.onlySubscribed));
		data.AddField("matchResults", StringPrase.bolToString(dataT.matchResults));
		// Only a false value is written; true leaves orderDateDescending out of the request.
		if (!dataT.orderDateDescending){
			data.AddField("orderDateDescending", StringPrase.bolToString(dataT.orderDateDescending));
		}
		// Each code is sent as a string value, as the leagues list hands it over.
		if (dataT.teamLeagueCodes != null){
			// An empty teamLeagueCodes array still produces the key, holding an empty JSON list;
			// only null skips it.
			var teamleague = new JSONObject();
			foreach (string s in dataT.teamLeagueCodes)
			{
				teamleague.Add(JSONObject.CreateStringObject(s));
			}
			data.AddField("teamLeagueCodes", teamleague);
		}
		// direction and teamIdExact are always sent, whatever the other filters hold.
		data.AddField("direction", dataT.direction);
		data.AddField("teamIdExact", StringPrase.bolToString(dataT.teamIdExact));
		// maxItems 0 leaves the key out. The paging keys here are capitalised "Paging" and "Page",
		// unlike the lower-case ones in BetGetList.
		if (maxItems != 0) {
			data.AddField("maxItems", maxItems);
		}
		if (paging){
			data.AddField("Paging", StringPrase.bolToString(paging));
		}
		// page is sent only when paging is true, so its value is ignored otherwise.
		if (paging){
			data.AddField("Page", page);
		}
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.GAME_GET_ALL_MATCH, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.GAME_GET_ALL_MATCH)).Subscribe(x => {
            JSONObject _result = new JSONObject(www.text);
            Callback(_result);
        });
	}
	
	/// <summary>
	/// Receives the reply's "data" field re-serialised to a string, so callers parse it again.
	/// </summary>
	public delegate void GameGetLeaguesCallback(string result);
	public void GameGetLeagues(bool topFive, GameGetLeaguesCallback Callback) {
		
		var data = new JSONObject();
		// topFive is passed to AddField as a bool directly rather than through
		// StringPrase.bolToString like the other flags here.
		data.AddField("top5only", topFive);
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.GAME_GET_LEAGUES, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.GAME_GET_LEAGUES)).Subscribe(x => {
			JSONObject _result = new JSONObject(www.text);
			// Only the "data" field of the reply is kept; the wrapper around it is discarded
			// before the callback.
			_result = _result.GetField("data");
			Callback(_result.ToString());
		});
	}

	public delegate void GameGetGameMessageCallback(JSONObject result);
	/// <summary>
	/// The token is sent only for Member logins. parentId of 0 or below is left out, so 0 is not
	/// sent while 1 is.
	/// </summary>
	public void GameGetGameMessage(string matchFennoliaId, int parentId, bool messagesRecursive, GameGetGameMessageCallback Callback) {
		
		var data = new JSONObject();
        if (DataCenter.s_instance._logintype == LoginType.Member)
        {
            data.AddField("sessionToken", GlobalInfo.sessionToken);
        }
        data.AddField("matchFennoliaId", matchFennoliaId);
		if(parentId > 0)
			data.AddField("parentId", parentId);
		data.AddField("recursive", StringPrase.bolToString(messagesRecursive));
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.GAME_MESSAGE_GET, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.GAME_MESSAGE_GET)).Subscribe(x => {
			JSONObject _result = new JSONObject(www.text);
			_result = _result.GetField("data");
			Callback(_result);
		});
	}

	public delegate void GameGetPlayerCallback(string result);
	/// <summary>
	/// Each numeric filter is sent only when nonzero and each string filter only when non-empty;
	/// leagueTop5only is always sent. A ranking range of 0 to 10 therefore sends only
	/// globalRankingTo 10.
	/// </summary>
	public void GameGetPlayer(PlayerRequestData dataT, GameGetPlayerCallback Callback) {

		var data = new JSONObject();
		if (dataT.roleId != 0){
			data.AddField("roleId", dataT.roleId);
		}
		if (!string.IsNullOrEmpty(dataT.roleNameEn)){
			data.AddField("roleNameEn", dataT.roleNameEn);
		}
		if (dataT.leagueId != 0){
			data.AddField("leagueId", dataT.leagueId);
		}
		if (!string.IsNullOrEmpty(dataT.leagueCode)){
			data.AddField("leagueCode", dataT.leagueCode);
		}
		data.AddField("leagueTop5only", StringPrase.bolToString(dataT.leagueTop5only));
		if (dataT.countryId != 0){
			data.AddField("countryId", dataT.countryId);
		}
		if (dataT.teamId != 0){
			data.AddField("teamId", dataT.teamId);
		}
		if (dataT.playerId != 0){
			data.AddField("playerId", dataT.playerId);
		}
		if (!string.IsNullOrEmpty(dataT.playerNameSearch)){
			data.AddField("playerNameSearch", dataT.playerNameSearch);
		}
		if (dataT.globalRankingFrom != 0){
			data.AddField("globalRankingFrom", dataT.globalRankingFrom);
		}
		if (dataT.globalRankingTo != 0){
			data.AddField("globalRankingTo", dataT.globalRankingTo);
		}
		if (dataT.regionRankFrom != 0){
			data.AddField("regionRankFrom", dataT.regionRankFrom);
		}
		if (dataT.regionRankTo != 0){
			data.AddField("regionRankTo", dataT.regionRankTo);
		}

		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.GAME_GET_PLAYER, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.GAME_GET_PLAYER)).Subscribe(x => {
			JSONObject _result = new JSONObject(www.text);
			_result = _result.GetField("data");
			Callback(_result.ToString());
		});
	}

	public delegate void GameGetPlayerHeroCallback(string result);
	/// <summary>
	/// Each of the three filters is optional: 0 or an empty name leaves its key out, and an
	/// all-empty call sends an empty body.
	/// </summary>
	public void GameGetPlayerHero(int playerId, string playerName, int queryType, GameGetPlayerHeroCallback Callback) {

		var data = new JSONObject();
		if (playerId != 0){
			data.AddField("playerId", playerId);
		}
		if (!string.IsNullOrEmpty(playerName)){
			data.AddField("playerName", playerName);
		}
		if (queryType != 0){
			data.AddField("queryType", queryType);
		}
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.GAME_GET_PLAYER_HEROS, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.GAME_GET_PLAYER_HEROS)).Subscribe(x => {
			JSONObject _result = new JSONObject(www.text);
			_result = _result.GetField("data");
			Callback(_result.ToString());
		});
	}

	public delegate void GameGetTeamCallback(string result);
	/// <summary>
	/// Same filter rule as GameGetPlayer: zero numbers and empty strings are dropped,
	/// leagueTop5only is always sent.
	/// </summary>
	public void GameGetTeam(TeamRequestData dataT, GameGetTeamCallback Callback) {

		var data = new JSONObject();
		if (dataT.leagueId != 0){
			data.AddField("leagueId", dataT.leagueId);
		}
		if (!string.IsNullOrEmpty(dataT.leagueCode)){
			data.AddField("leagueCode", dataT.leagueCode);
		}
		data.AddField("leagueTop5only", StringPrase.bolToString(dataT.leagueTop5only));
		if (dataT.countryId != 0){
			data.AddField("countryId", dataT.countryId);
		}
		if (dataT.teamId != 0){
			data.AddField("teamId", dataT.teamId);
		}
		if (!string.IsNullOrEmpty(dataT.teamCode)){
			data.AddField("teamCode", dataT.teamCode);
		}
		if (!string.IsNullOrEmpty(dataT.teamNameSearch)){
			data.AddField("teamNameSearch", dataT.teamNameSearch);
		}
		if (dataT.globalRankingFrom != 0){
			data.AddField("globalRankingFrom", dataT.globalRankingFrom);
		}
		if (dataT.globalRankingTo != 0){
			data.AddField("globalRankingTo", dataT.globalRankingTo);
		}
		if (dataT.regionRankFrom != 0){
			data.AddField("regionRankFrom", dataT.regionRankFrom);
		}
		if (dataT.regionRankTo != 0){
			data.AddField("regionRankTo", dataT.regionRankTo);
		}
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.GAME_GET_TEAM, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.GAME_GET_TEAM)).Subscribe(x => {
			JSONObject _result = new JSONObject(www.text);
			_result = _result.GetField("data");
			Callback(_result.ToString());
		});
	}

	public delegate void GameGetTeamMatchCallback(JSONObject result, APIType type);
	/// <summary>
	/// teamId and matchId are sent when 0 or above, so 0 is sent and only a negative value drops
	/// them. teamCode and the dates are dropped only when null; maxItems 0 is dropped.
	/// </summary>
	public void GameGetTeamMatch(int teamId, string teamCode, int matchId, string dateFrom, string dateTo, int maxItems, bool Paging, int Page, GameGetTeamMatchCallback Callback) {

		var data = new JSONObject();
		if (teamId >= 0){
			data.AddField("teamId", teamId);
		}
		if (teamCode != null){
			data.AddField("teamCode", teamCode);
		}
		if (matchId >= 0){
			data.AddField("matchId", matchId);
		}
		if (dateFrom != null){
			data.AddField("dateFrom", dateFrom);
		}
		if (dateTo != null){
			data.AddField("dateTo", dateTo);
		}
		if (maxItems != 0) {
			data.AddField("maxItems", maxItems);
		}
		if (Paging){
			data.AddField("Paging", StringPrase.bolToString(Paging));
		}
		if (Paging){
			data.AddField("Page", Page);
		}

		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.GAME_GET_TEAM_MATCH, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.GAME_GET_TEAM_MATCH)).Subscribe(x => {
			JSONObject _result = new JSONObject(www.text);
            // When the reply carries totalPages, it is stored in DataCenter and endNowPage is
            // advanced by one per successful reply. For example, totalPages 4 with endNowPage 2
            // leaves endTotalPages 4 and endNowPage 3. Nothing here resets the counter between
            // queries.
            if (_result.GetField("totalPages") != null)
            {
                DataCenter.s_instance.endTotalPages = (int)_result.GetField("totalPages").n;
                DataCenter.s_instance.endNowPage++;
            }
            _result = _result.GetField("data");

			// The callback gets the "data" field plus GAME_GET_TEAM_MATCH, the same delegate shape
			// GameGetUpcomeMatches uses with its own type.
			Callback(_result,APIType.GAME_GET_TEAM_MATCH);
		});
	}
	
	public delegate void GameGetTeamStatsCallback(string result);
	/// <summary>
	/// All three fields are sent unconditionally, including a null teamCode. The raw reply is
	/// printed before the "data" field is extracted.
	/// </summary>
	public void GameGetTeamStats(int teamId, string teamCode, int range, GameGetTeamStatsCallback Callback) {

		var data = new JSONObject();
		data.AddField("teamId", teamId);
		data.AddField("teamCode", teamCode);
		data.AddField("range", range);

		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.GAME_GET_TEAM_STATS, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.GAME_GET_TEAM_STATS)).Subscribe(x => {
            print(www.text);
			JSONObject _result = new JSONObject(www.text);
			_result = _result.GetField("data");
            
			Callback(_result.ToString());
		});
	}

	public delegate void GameGetUpcomeMatchesCallback(JSONObject result, APIType type);
	/// <summary>
	/// Same optional-filter rules as GameGetTeamMatch (teamId sent when 0 or above), but the
	/// DataCenter page counters are not touched.
	/// </summary>
	public void GameGetUpcomeMatches(int teamId, string matchType, string dateFrom, string dateTo, int maxItems, bool Paging, int Page, GameGetUpcomeMatchesCallback Callback) {

		var data = new JSONObject();
		if (teamId >= 0){
			data.AddField("teamId", teamId);
		}
		if (matchType != null){
			data.AddField("matchType", matchType);
		}
		if (dateFrom != null){
			data.AddField("dateFrom", dateFrom);
		}
		if (dateTo != null){
			data.AddField("dateTo", dateTo);
		}
		if (maxItems != 0) {
			data.AddField("maxItems", maxItems);
		}
		if (Paging){
			data.AddField("Paging", StringPrase.bolToString(Paging));
		}
		if (Paging){
			data.AddField("Page", Page);
		}
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.GAME_GET_UPCOME_MATCH, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.GAME_GET_UPCOME_MATCH)).Subscribe(x => {
			JSONObject _result = new JSONObject(www.text);
			_result = _result.GetField("data");
			Callback(_result,APIType.GAME_GET_UPCOME_MATCH);
		});
	}
	public delegate void GameSaveMessageCallback();
	/// <summary>
	/// The text goes in a nested message object whose id is set only when msgId is above 0. The
	/// reply is not parsed, and the callback takes no arguments.
	/// </summary>
	public void GameSaveMessage(string matchFennoliaId, int updateType, string message, int msgId, GameSaveMessageCallback Callback) {

		var _message = new JSONObject();
		if (msgId > 0)
			_message.AddField("id", msgId);
		_message.AddField("message", message);
		
		var data = new JSONObject();
		data.AddField("sessionToken", GlobalInfo.sessionToken);
		data.AddField("matchFennoliaId", matchFennoliaId);
		data.AddField("updateType", updateType);
		data.AddField("message", _message);
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.GAME_MESSAGE_SAVE, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.GAME_MESSAGE_SAVE)).Subscribe(x => {
            print ("Save Msg");
			Callback();
		});
	}

	public delegate void GameSubcriptionCallback(string fennoliaId,TeamItemType type);
	/// <summary>
	/// The callback echoes the fennoliaId and type the caller passed, not values from the reply;
	/// type itself is never sent to the server.
	/// </summary>
	public void GameSubcription(string fennoliaId, bool subscription, TeamItemType type, GameSubcriptionCallback Callback) {
		
		var data = new JSONObject();
		data.AddField("sessionToken", GlobalInfo.sessionToken);
		data.AddField("id", fennoliaId);
		data.AddField("subscription", StringPrase.bolToString(subscription));
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.GAME_SUBSCRIPTION, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.GAME_SUBSCRIPTION)) .Subscribe(x => {
			Callback(fennoliaId,type);
		});
	}
	
	/// <summary>
	/// The whole parsed reply goes to the callback, and the session token is always sent.
	/// </summary>
	public void LevelGetList(resultCallback Callback) {
		
		var data = new JSONObject();
		data.AddField("sessionToken", GlobalInfo.sessionToken);
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.USER_LEVEL, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.USER_LEVEL)).Subscribe(x => {
			JSONObject _result = new JSONObject(www.text);
			Callback(_result);
		});
	}
	
	public delegate void NewsAddLikeCallback(int likeId);
	/// <summary>
	/// A type other than 1 or 2 sends neither newsId nor messageId. The callback returns the likeId
	/// passed in once the server accepts the call.
	/// </summary>
	public void NewsAddLike(int type, int likeId, NewsAddLikeCallback Callback) {
		
		var data = new JSONObject();
		data.AddField("sessionToken", GlobalInfo.sessionToken);
		data.AddField("type", type);	//news:1 message:2
		if (type == 1) {
			data.AddField("newsId", likeId);
		}else if (type == 2) {
			data.AddField("messageId", likeId);
		}
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.NEWS_LIKE_ADD, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.NEWS_LIKE_ADD)) .Subscribe(x => {
			Callback(likeId);
		});
	}
	/// <summary>
	/// Identical body to NewsAddLike under NEWS_SHARE_ADD, and it reuses NewsAddLikeCallback.
	/// </summary>
	public void NewsAddShare(int type, int likeId, NewsAddLikeCallback Callback) {
		
		var data = new JSONObject();
		data.AddField("sessionToken", GlobalInfo.sessionToken);
		data.AddField("type", type);	//news:1 message:2
		if (type == 1) {
			data.AddField("newsId", likeId);
		}else if (type == 2) {
			data.AddField("messageId", likeId);
		}
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.NEWS_SHARE_ADD, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.NEWS_SHARE_ADD)) .Subscribe(x => {
			Callback(likeId);
		});
	}

	public delegate void NewsGetNewsMessageCallback(JSONObject result);
	/// <summary>
	/// parentId is sent when above -1, so 0 is included here, unlike GameGetGameMessage, which
	/// drops 0.
	/// </summary>
	public void NewsGetNewsMessage(int newsId, int parentId, bool messagesRecursive, NewsGetNewsMessageCallback Callback) {
		
		var data = new JSONObject();
        if (DataCenter.s_instance._logintype == LoginType.Member)
        {
            data.AddField("sessionToken", GlobalInfo.sessionToken);
        }
        data.AddField("newsId", newsId);
		if(parentId > -1)
			data.AddField("parentId", parentId);
		data.AddField("recursive", StringPrase.bolToString(messagesRecursive));
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.NEWS_MESSAGE_GET, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.NEWS_MESSAGE_GET)) .Subscribe(x => {
			JSONObject _result = new JSONObject(www.text);
			_result = _result.GetField("data");
			Callback(_result);
		});
	}

	public delegate void NewsGetNewsDetailCallback(JSONObject result);
	/// <summary>
	/// readMessages is sent only when readMsg is true, and messagesRecursive only when readMsg is
	/// true and msgRecursive false. So (true, true) sends readMessages alone, and (false, anything)
	/// sends neither.
	/// </summary>
	public void NewsGetNewsDetail(int newsId, bool readMsg, bool msgRecursive, NewsGetNewsDetailCallback Callback) {
		
		var data = new JSONObject();
		if(DataCenter.s_instance._logintype == LoginType.Member)
		{
			data.AddField("sessionToken", GlobalInfo.sessionToken);
		}
		data.AddField("newsId", newsId);
		if (readMsg){
			data.AddField("readMessages", StringPrase.bolToString(readMsg));
			if (!msgRecursive)
				data.AddField("messagesRecursive", StringPrase.bolToString(msgRecursive));
		}
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.NEWS_DETAIL, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.NEWS_DETAIL)) .Subscribe(x => {
			JSONObject _result = new JSONObject(www.text);
			_result = _result.GetField("data");
			Callback(_result);
		});
	}
	
	public delegate void NewsGetNewsListCallback(JSONObject result);
	/// <summary>
	/// OnlySubscribed is written only for Member logins, so onlySubscription has no effect for
	/// other login types. Unlike most news calls, the whole reply is returned, not its "data"
	/// field.
	/// </summary>
	public void NewsGetNewsList(NewsRequestData dataT, bool onlySubscription, NewsGetNewsListCallback Callback) {
		
		var data = new JSONObject();
        if (DataCenter.s_instance._logintype == LoginType.Member)
        {
            data.AddField("OnlySubscribed", StringPrase.bolToString(onlySubscription));
            data.AddField("sessionToken", GlobalInfo.sessionToken);
        }
		if (!string.IsNullOrEmpty(dataT.category)){
			data.AddField("categoey", dataT.category);
		}
		if (!string.IsNullOrEmpty(dataT.region)){
			data.AddField("region", dataT.region);
		}
		if (dataT.maxItems != 0) {
			data.AddField("maxItems", dataT.maxItems);
		}
		if (!string.IsNullOrEmpty(dataT.tags)){
			data.AddField("tags", dataT.tags);
		}
		data.AddField("includeContent", StringPrase.bolToString(dataT.includeContent));
		data.AddField("includeNewsInTickerList", StringPrase.bolToString(dataT.includeNewsInTickerList));

		if (dataT.Paging){
			data.AddField("Paging", StringPrase.bolToString(dataT.Paging));
		}
		if (dataT.Paging){
			data.AddField("Page", dataT.Page);
		}
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.NEWS_LIST, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.NEWS_LIST)).Subscribe(x => {
			JSONObject _result = new JSONObject(www.text);
			Callback(_result);
		});
	}

	public delegate void NewsGetNewsTickerCallback(JSONObject result);
	/// <summary>
	/// The body is empty, and this is the only request here that passes a third argument (false) to
	/// Get_Server_API_for_Post.
	/// </summary>
	public void NewsGetNewsTicker(NewsGetNewsTickerCallback Callback) {
		
		var data = new JSONObject();
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.NEWS_TIKER, data, false);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.NEWS_TIKER)).Subscribe(x => {
			JSONObject _result = new JSONObject(www.text);
			_result = _result.GetField("data");
			Callback(_result);
		});
	}
	
	public delegate void NewsRemoveLikeCallback(int likeId);
	/// <summary>
	/// Mirror of NewsAddLike for NEWS_LIKE_REMOVE: types other than 1 or 2 send no id, and the
	/// callback echoes likeId.
	/// </summary>
	public void NewsRemoveLike(int type, int likeId, NewsRemoveLikeCallback Callback) {
		
		var data = new JSONObject();
		data.AddField("sessionToken", GlobalInfo.sessionToken);
		data.AddField("type", type);	//news:1 message:2
		if (type == 1) {
			data.AddField("newsId", likeId);
		}else if (type == 2) {
			data.AddField("messageId", likeId);
		}
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.NEWS_LIKE_REMOVE, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.NEWS_LIKE_REMOVE)) .Subscribe(x => {
			Callback(likeId);
		});
	}

	public delegate void NewsSaveMessageCallback();
	/// <summary>
	/// Same nested-message layout as GameSaveMessage, keyed by newsId; the id is included only for
	/// msgId above 0.
	/// </summary>
	public void NewsSaveMessage(int newsId, int updateType, string message, int msgId, NewsSaveMessageCallback Callback) {

		var _message = new JSONObject();
		if (msgId > 0)
			_message.AddField("id", msgId);
		_message.AddField("message", message);
		
		var data = new JSONObject();
		data.AddField("sessionToken", GlobalInfo.sessionToken);
		data.AddField("newsId", newsId);
		data.AddField("updateType", updateType);
		data.AddField("message", _message);
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.NEWS_MESSAGE_SAVE, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.NEWS_MESSAGE_SAVE)).Subscribe(x => {
			print ("Save Msg");
			Callback();
		});
	}
	
	public delegate void NewsSubcriptionCallback(int newsId);
	/// <summary>
	/// The reply is ignored; the callback receives the caller's newsId once the call succeeds.
	/// </summary>
	public void NewsSubcription(int newsId, bool subscription, NewsSubcriptionCallback Callback) {
		
		var data = new JSONObject();
		data.AddField("sessionToken", GlobalInfo.sessionToken);
		data.AddField("id", newsId);
		data.AddField("subscription", StringPrase.bolToString(subscription));
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.NEWS_SUBSCRIPTION, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.NEWS_SUBSCRIPTION)) .Subscribe(x => {
			Callback(newsId);
		});
	}
	
	public delegate void ProductGetListCallback(JSONObject result);
	/// <summary>
	/// maxItems, paging and page are sent only together when paging is true, so maxItems is ignored
	/// on a non-paged call.
	/// </summary>
	public void ProductGetList(bool onlyAvailable, int maxItems,bool paging, int page, ProductGetListCallback Callback) {
		
		var data = new JSONObject();
		data.AddField("sessionToken", GlobalInfo.sessionToken);
		data.AddField("onlyAvailable", StringPrase.bolToString(onlyAvailable));
		if(paging){
			data.AddField("maxItems", maxItems);
			data.AddField("paging", StringPrase.bolToString(paging));
			data.AddField("page", page);
		}
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.PRODUCT_GET_LIST, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.PRODUCT_GET_LIST)).Subscribe(x => {
			JSONObject _result = new JSONObject(www.text);
			Callback(_result);
		});
	}
	
	public delegate void ProductReceiveCallback(JSONObject result);
	/// <summary>
	/// Posts under PRODUCT_ORDER and returns the whole parsed reply.
	/// </summary>
	public void ProductReceive(int productId, ProductReceiveCallback Callback) {
		
		var data = new JSONObject();
		data.AddField("sessionToken", GlobalInfo.sessionToken);
		data.AddField("productId", productId);
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.PRODUCT_ORDER, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.PRODUCT_ORDER)).Subscribe(x => {
			JSONObject _result = new JSONObject(www.text);
			Callback(_result);
		});
	}
	
	public delegate void RewardGetListCallback(JSONObject result);
	/// <summary>
	/// All four flags are always sent, each through bolToString; only the "data" field is returned.
	/// </summary>
	public void RewardGetList(bool onlyAvailable, bool onlyNotAssigned,bool onlyAssigned, bool onlyAchieved, RewardGetListCallback Callback) {
		
		var data = new JSONObject();
		data.AddField("sessionToken", GlobalInfo.sessionToken);
		data.AddField("onlyAvailable", StringPrase.bolToString(onlyAvailable));
		data.AddField("onlyNotAssigned", StringPrase.bolToString(onlyNotAssigned));
		data.AddField("onlyAssigned", StringPrase.bolToString(onlyAssigned));
		data.AddField("onlyAchieved", StringPrase.bolToString(onlyAchieved));
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.REWARD_GET_LIST, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.REWARD_GET_LIST)).Subscribe(x => {
			JSONObject _result = new JSONObject(www.text);
			_result = _result.GetField("data");
			Callback(_result);
		});
	}
	
	public delegate void RewardReceiveCallback(JSONObject result);
	/// <summary>
	/// Returns the whole reply rather than its "data" field, unlike RewardGetList.
	/// </summary>
	public void RewardReceive(int rewardId, RewardReceiveCallback Callback) {
		
		var data = new JSONObject();
		data.AddField("sessionToken", GlobalInfo.sessionToken);
		data.AddField("rewardId", rewardId);
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.REWARD_RECEIVE, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.REWARD_RECEIVE)).Subscribe(x => {
			JSONObject _result = new JSONObject(www.text);
			Callback(_result);
		});
	}
	public delegate void UserUpdateCallback(JSONObject result);
	/// <summary>
	/// loginType comes from DataCenter's current user, not from dataT. Empty strings are dropped,
	/// so this method cannot send an empty value. gender is sent when above -2, so -1 is sent and
	/// -2 is not.
	/// </summary>
	public void UserUpdate(UserData dataT, UserUpdateCallback Callback) {
		
		var data = new JSONObject();
		data.AddField("loginType", DataCenter.s_instance.currectUser.loginType);
		if (!string.IsNullOrEmpty(dataT.account)) {
			data.AddField("account", dataT.account);
		}
		if (!string.IsNullOrEmpty(dataT.userToken)) {
			data.AddField("userToken", dataT.userToken);
		}
		if (!string.IsNullOrEmpty(dataT.userName)) {
			data.AddField("name", dataT.userName);
		}
		if (!string.IsNullOrEmpty(dataT.nickName)) {
			data.AddField("nickname", dataT.nickName);
		}
		if (!string.IsNullOrEmpty(dataT.phone)) {
			data.AddField("phone", dataT.phone);
		}
		if (!string.IsNullOrEmpty(dataT.imageUrl)) {
			data.AddField("imageUrl", dataT.imageUrl);
		}
		if (dataT.gender > -2){
			data.AddField("gender", dataT.gender);
		}

		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.USER_UPDATE, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.USER_UPDATE)).Subscribe(x => {
            print(www.text);
			JSONObject _result = new JSONObject(www.text);
			Callback(_result);
		});
	}
	
	/// <summary>
	/// maxAgeDays is always sent; paging, page and maxItem are added only when paging is true.
	/// </summary>
	public void VideoGetList(bool onlyLive, bool onlyBanners, int maxDay, int maxItem, bool paging, int page, resultCallback Callback) {
		
		var data = new JSONObject();
		data.AddField("onlyLive", StringPrase.bolToString(onlyLive));
		data.AddField("onlyBanners", StringPrase.bolToString(onlyBanners));
		data.AddField("maxAgeDays", maxDay);
		if(paging){
			data.AddField("paging", StringPrase.bolToString(paging));
			data.AddField("page", page);
			data.AddField("maxItem", maxItem);
		}
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.VIDEO_LIST, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.VIDEO_LIST)).Subscribe(x => {
			JSONObject _result = new JSONObject(www.text);
			Callback(_result);
		});
	}
	
	/// <summary>
	/// videoId is sent as liveStreamLinkId; as in NewsGetNewsMessage, a parentId of 0 is sent and
	/// only negative values are dropped.
	/// </summary>
	public void VideoGetMessage(int videoId, int parentId, bool recursive, resultCallback Callback) {
		
		var data = new JSONObject();
        if (DataCenter.s_instance._logintype == LoginType.Member)
        {
            data.AddField("sessionToken", GlobalInfo.sessionToken);
        }
        data.AddField("liveStreamLinkId", videoId);
		if(parentId > -1)
			data.AddField("parentId", parentId);
		data.AddField("recursive", StringPrase.bolToString(recursive));
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.VIDEO_MESSAGE_GET, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.VIDEO_MESSAGE_GET)) .Subscribe(x => {
			JSONObject _result = new JSONObject(www.text);
			_result = _result.GetField("data");
			Callback(_result);
		});
	}

	public delegate void VideoSaveMessageCallback();
	/// <summary>
	/// Same nested-message layout as the other save calls, keyed by liveStreamLinkId, with the
	/// token always included.
	/// </summary>
	public void VideoSaveMessage(int videoId, int updateType, string message, int msgId, VideoSaveMessageCallback Callback) {

		var _message = new JSONObject();
		if (msgId > 0)
			_message.AddField("id", msgId);
		_message.AddField("message", message);
		
		var data = new JSONObject();
		data.AddField("sessionToken", GlobalInfo.sessionToken);
		data.AddField("liveStreamLinkId", videoId);
		data.AddField("updateType", updateType);
		data.AddField("message", _message);
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.VIDEO_MESSAGE_SAVE, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.VIDEO_MESSAGE_SAVE)).Subscribe(x => {
			print ("Save Msg");
			Callback();
		});
	}

	/// <summary>
	/// Always sends the session token, and hands back the whole parsed reply.
	/// </summary>
	public void VideoWatching(int linkId, resultCallback Callback) {

		var data = new JSONObject();
		data.AddField("sessionToken", GlobalInfo.sessionToken);
		data.AddField("liveStreamLinkId", linkId);
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.VIDEO_WATCHING, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.VIDEO_WATCHING)).Subscribe(x => {
			JSONObject _result = new JSONObject(www.text);
			Callback(_result);
		});
	}

	/// <summary>
	/// Registers the singleton; code reaching evviRixAPI through s_instance before this runs gets
	/// null.
	/// </summary>
	void Awake () {
		s_instance = this;
	}

	/// <summary>
	/// Turns the reply into an int code with GlobalInfo.Prase_WWW_Data and prints the type with the
	/// raw text for every reply. A code of 999 or anything below 1 fails, so 1 passes while 0, 999
	/// and -42 fail. The loading indicator is switched off only on failure; on success that is left
	/// to the caller.
	/// </summary>
	private bool wwwResult(WWW www, APIType _type)
	{
		int result = GlobalInfo.Prase_WWW_Data(www, _type);
		print(_type+"="+www.text);
        if (result == 999 || result < 1) {
			print ("WWW Fail : " + _type.ToString());
            // Only failed bet placements show a dialog; other failing calls just log and stop.
            if (_type == APIType.BET_SET_NORMAL)
                PraseBetResult(result);
            MainSetting.s_instance.SetLoading(false);
			return false;
		}
        
		return true;
	}
    /// <summary>
    /// Six specific codes each open a fixed dialog text. Any other failing code, including 0 and
    /// 999, falls to the default, which appends the code in parentheses, so 999 yields "(999)".
    /// </summary>
    private void PraseBetResult(int returnCode)
    {
        switch (returnCode)
        {
            case -37:
                DialogWindow.Instance.OpenDialog("创币不足无法下注");
                break;
            case -38:
                DialogWindow.Instance.OpenDialog("此场比赛已取消");
                break;
            case -39:
                DialogWindow.Instance.OpenDialog("此场比赛已结束");
                break;
            case -41:
                DialogWindow.Instance.OpenDialog("下注已达最大限额");
                break;
            case -42:
                DialogWindow.Instance.OpenDialog("比赛已开始，无法下注");
                break;
            case -43:
                DialogWindow.Instance.OpenDialog("无法竞猜，竞猜已关闭");
                break;
            default:
                DialogWindow.Instance.OpenDialog("竞猜异常(" + returnCode + ")");
                break;
        }
    }

	/// <summary>
	/// Identifies the user by the userToken argument and sends no session token; only the "data"
	/// field is returned.
	/// </summary>
	public void GetUser(string userToken, resultCallback Callback) {
		
		var data = new JSONObject();
		data.AddField("userToken", userToken);
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.USER_GET, data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.USER_GET)).Subscribe(x => {
			JSONObject _result = new JSONObject(www.text);
			_result = _result.GetField("data");
			Callback(_result);
		});
	}

	public delegate void LoginCallback(WWW result);
	/// <summary>
	/// No wwwResult filter here, so Callback receives the WWW for every reply GetWWW emits,
	/// including failing codes, and must judge success itself. The loading indicator is not reset,
	/// and mobileDeviceType is fixed at 1.
	/// </summary>
	public void Login(int loginType, string account, string userToken, string password, LoginCallback Callback) {
		
		var data = new JSONObject();
		data.AddField("loginType", loginType);
		data.AddField("account", account);
		data.AddField("userToken", userToken);
		data.AddField("pushToken", GlobalInfo.vPushToken);
		data.AddField("mobileDeviceType", 1);
		
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.USER_LOGIN, data);
		GlobalInfo.GetWWW(www).Subscribe(x => {
            print(www.text);
			Callback(www);
		});
	}
	public delegate void RegistCallback(WWW result);
	public void Regist(RegistRequestData data, RegistCallback Callback) {
		
		var _data = new JSONObject();
		_data.AddField("loginType", data.loginType);
		_data.AddField("account", data.account);
		_data.AddField("userToken", data.userToken);
		_data.AddField("nickName", data.nickName);
		_data.AddField("country", data.country);
		_data.AddField("province", data.province);
		_data.AddField("city", data.city);
		_data.AddField("language", data.language);
		_data.AddField("pushToken", GlobalInfo.vPushToken);
		_data.AddField("mobileDeviceType", 1);
		WWW www = GlobalInfo.Get_Server_API_for_Post(APIType.USER_REGIST, _data);
		GlobalInfo.GetWWW(www).Where(success => wwwResult(www, APIType.USER_REGIST)).Subscribe(x => {
			print (www.text);
			Callback(www);
		});
	}
}
